/*
 * Holds a user name, domain and password for impersonation, and Flatten packs them into a byte
 * array. ImpersonationCredentialsFactory reads that array back through ReadValue, in the same
 * order: Username, Domain, Password.
 */
using System;
using System.IO;
using SeeCommon.Properties;

namespace SeeCommon.Impersonation
{
    [Serializable]
    class ImpersonationCredentials : IImpersonationCredentials
    {
        internal ImpersonationCredentials()
        {
            Domain = Password = Username = string.Empty;
        }

        internal ImpersonationCredentials(string username, string domain, string password)
        {
            Username = username;
            Domain = domain;
            Password = password;
        }

        internal ImpersonationCredentials(string loginWithDomain, string password)
        {
            string[] splittedLogin = loginWithDomain.Split('\\');
            if (splittedLogin.Length != 2)
            {
                throw new FormatException(string.Format(Resources.Exception_ImpersonationCredentials_InvalidLoginFormat, loginWithDomain));
            }

            Domain = splittedLogin[0];
            Username = splittedLogin[1];
            Password = password;
        }

        public string Username { get; set; }
        public string Domain { get; set; }
        public string Password { get; set; }

        public byte[] Flatten()
        {
            using (MemoryStream serializedStream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(serializedStream))
            {
                WriteValue(writer, Username);
                WriteValue(writer, Domain);
                WriteValue(writer, Password);
                writer.Flush();
                return serializedStream.ToArray();
            }
        }

        /// <summary>
        /// Each value is written as a presence flag, followed only when non-null by BinaryWriter's
        /// length-prefixed string. This way null and empty come back as different values, and
        /// ReadValue must mirror the format exactly.
        /// </summary>
        internal static void WriteValue(BinaryWriter writer, string value)
        {
            writer.Write(value != null);
            if (value != null)
            {
                writer.Write(value);
            }
        }

        internal static string ReadValue(BinaryReader reader)
        {
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }
    }
}
