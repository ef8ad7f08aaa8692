/*
 * Declares paired encrypt and decrypt calls for bytes and strings; strings go in as text and come
 * back as bytes, and every call takes a useMachineKey flag that defaults to false.
 */
namespace SeeCommon.Cryptography
{
    public interface ICryptographyHandler
    {
        byte[] DecryptBytes(byte[] encryptedBytes, bool useMachineKey = false);
        string DecryptString(byte[] encryptedBytes, bool useMachineKey = false);
        byte[] EncryptBytes(byte[] data, bool useMachineKey = false);
        byte[] EncryptString(string data, bool useMachineKey = false);
    }
}
