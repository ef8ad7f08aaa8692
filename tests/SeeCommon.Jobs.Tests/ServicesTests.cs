/*
 * Tests the database script builder and four helpers: string encryption, impersonation
 * credentials, XML serialization and writing, and XSD validation. AppScriptBuilder supplies only
 * the two create statements, so every other statement checked comes from DbScriptBuilderBase. Each
 * builder call appends to one script that GenerateDbScript returns and Clear empties.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using SeeCommon.Cryptography;
using SeeCommon.DatabaseCreation.Models.Abstract;
using SeeCommon.Handlers;
using SeeCommon.Impersonation;
using Xunit;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// Database creation script text and the small services the jobs rest on.
    /// </summary>
    public class ServicesTests
    {
        // The application's builder: it adds its own CREATE DATABASE text, the base class the rest.
        class AppScriptBuilder : DbScriptBuilderBase
        {
            /// <summary>
            /// Append is the base class's way of adding a statement; the StartsWith check shows
            /// that each statement ends up on its own line.
            /// </summary>
            public override void CreateEmptyDb(string databaseName) { Append("CREATE DATABASE [" + databaseName + "]"); }
            public override void CreateEmptyDbStructure(string databaseName) { Append("CREATE TABLE [T] ([Id] INT)"); }
        }

        [Fact]
        public void DbScriptBuilder_BuildsTheScriptText_WithQuotedNames()
        {
            // Statements are appended in the order of the calls: create, use, login, user, owner.
            IDbScriptBuilder builder = new AppScriptBuilder();
            builder.CreateEmptyDb("Db1");
            builder.UseDatabase("Db1");
            builder.CreateLoginSqlAuth("o'neil", "p'w");
            builder.CreateUser("dom\\a]b");
            builder.SetOwner("sa", "Db1");
            string script = builder.GenerateDbScript();

            // Statements are joined with Environment.NewLine, so the check holds with either line
            // ending.
            Assert.StartsWith("CREATE DATABASE [Db1]" + Environment.NewLine + "USE [Db1]", script);
            // A single quote inside a string literal is doubled: o'neil becomes o''neil.
            Assert.Contains("WHERE name = 'o''neil')", script);
            Assert.Contains("WITH PASSWORD='p''w'", script);
            // A closing bracket inside a bracketed name is doubled, so a]b becomes a]]b, and the
            // backslash stays as it is.
            Assert.Contains("CREATE USER [dom\\a]]b] FOR LOGIN [dom\\a]]b]", script);
            Assert.Contains("ALTER AUTHORIZATION ON DATABASE::[Db1] TO [sa]", script);
            builder.Clear();
            Assert.Equal("", builder.GenerateDbScript());
        }

        public class Sample
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        [Fact]
        public void SmallServices_RoundTrip()
        {
            var crypto = new CryptographyHandler();
            // The cipher bytes must differ from the plain UTF-8 bytes, and the round trip keeps
            // non-ASCII letters such as ü.
            byte[] secret = crypto.EncryptString("connection secret");
            Assert.NotEqual(Encoding.UTF8.GetBytes("connection secret"), secret);
            Assert.Equal("connection secret", crypto.DecryptString(secret));
            Assert.Equal("Kennwort f\u00fcr M\u00fcller", crypto.DecryptString(crypto.EncryptString("Kennwort f\u00fcr M\u00fcller")));

            var factory = new ImpersonationCredentialsFactory();
            IImpersonationCredentials credentials = factory.CreateCredentials("DOM\\user", "pw");
            // Flatten gives one string that CreateCredentials turns back into domain, user name
            // and password.
            IImpersonationCredentials back = factory.CreateCredentials(credentials.Flatten());
            Assert.Equal(new[] { "DOM", "user", "pw" }, new[] { back.Domain, back.Username, back.Password });
            // A user name without a backslash has no domain part and is refused with
            // FormatException.
            Assert.Throws<FormatException>(() => factory.CreateCredentials("user-without-domain", "pw"));

            var serializer = new XmlSerializer();
            string xml;
            // Serialize hands its text back through an out parameter, and deserializing that text
            // restores Count 3.
            serializer.Serialize(new Sample { Name = "A", Count = 3 }, out xml);
            Assert.Equal(3, serializer.Deserialize<Sample>(xml).Count);

            var text = new StringBuilder();
            // The wrapper writes into the StringBuilder given to Create, and the text is read only
            // after the using block has disposed the writer.
            using (var writer = new XmlWriter())
            {
                writer.Create(text);
                writer.WriteStartDocument();
                writer.WriteStartElement("ROOT");
                writer.WriteAttributeString("A", "1");
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            Assert.Equal("1", (string)XElement.Parse(text.ToString()).Attribute("A"));

            // Root.xsd is read from a Data folder beside the test assembly; the second check
            // relies on it requiring attribute A.
            string xsd = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Root.xsd"));
            Assert.True(new TXmlValidator().ValidateXMLStringXSD(XDocument.Parse("<ROOT A=\"1\" />"), xsd));
            Assert.False(new TXmlValidator().ValidateXMLStringXSD(XDocument.Parse("<ROOT />"), xsd));
        }
    }
}
