using System.IO;
using SeeCommon.Properties;

namespace SeeCommon.Impersonation
{
    public class ImpersonationCredentialsFactory : IImpersonationCredentialsFactory
    {
        public IImpersonationCredentials CreateCredentials(string username, string domain, string password)
        {
            return new ImpersonationCredentials(username, domain, password);
        }

        public IImpersonationCredentials CreateCredentials(string usernameWithDomain, string password)
        {
            return new ImpersonationCredentials(usernameWithDomain, password);
        }

        public IImpersonationCredentials CreateCredentials(byte[] flattenedData)
        {
            using (MemoryStream serializedStream = new MemoryStream(flattenedData))
            using (BinaryReader reader = new BinaryReader(serializedStream))
            {
                try
                {
                    // Reads must stay in Flatten's write order: Username, Domain, Password. Any
                    // bytes left after the third value are ignored.
                    string username = ImpersonationCredentials.ReadValue(reader);
                    string domain = ImpersonationCredentials.ReadValue(reader);
                    string password = ImpersonationCredentials.ReadValue(reader);

                    return new ImpersonationCredentials(username, 
                                                        domain, 
                                                        password);
                }
                catch (IOException)
                {
                    throw new System.FormatException(Resources.Exception_ImpersonationCredentials_InvalidFlattenedData);
                }
            }
        }
    }
}
