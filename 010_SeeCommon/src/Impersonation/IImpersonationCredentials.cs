/*
 * Holds a user name, domain and password, and flattens them to a byte array that
 * IImpersonationCredentialsFactory can turn back into credentials.
 */
namespace SeeCommon.Impersonation
{
    public interface IImpersonationCredentials
    {
        string Username { get; set; }
        string Domain { get; set; }
        string Password { get; set; }

        byte[] Flatten();
    }
}
