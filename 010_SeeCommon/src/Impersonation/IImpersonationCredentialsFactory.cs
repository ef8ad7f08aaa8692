namespace SeeCommon.Impersonation
{
    /// <summary>
    /// Builds credentials from a combined user-and-domain name, from the separate parts, or from
    /// the byte array produced by Flatten.
    /// </summary>
    public interface IImpersonationCredentialsFactory
    {
        IImpersonationCredentials CreateCredentials(string usernameWithDomain, string password);
        IImpersonationCredentials CreateCredentials(string username, string domain, string password);
        IImpersonationCredentials CreateCredentials(byte[] flattenedData);
    }
}
