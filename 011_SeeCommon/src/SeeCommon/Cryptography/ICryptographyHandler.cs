/*
 * Encrypts and decrypts raw bytes or strings, where strings go to bytes and back. Each method has
 * an optional flag, false by default, that selects machine-key use.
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
