/*
 * Signs two version files in a temporary folder, reads them back through both version-info
 * readers, then edits each file and expects reading to fail. The older Version.xml layout has a
 * Patch field and is read by both readers. The newer Business_Version_Info.xml layout has no Patch
 * and is read through the three-value overload. Each handler signs the file that Load opened, so
 * Load must come first.
 */
using System;
using System.IO;
using Xunit;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// Version information job: a Version.xml (2.00, MD5) or Business_Version_Info.xml (3.00, CRC32) is
    /// signed by VersionInfoHandler.SignFile and then read by BusinessVersionInfo(Ex); a file edited
    /// after signing is refused.
    /// </summary>
    public class VersionInfoTests
    {
        [Fact]
        public void SignedFiles_Read_AndTamperedFilesFail()
        {
            string dir = Path.Combine(Path.GetTempPath(), "verinfo_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string v2 = Path.Combine(dir, "Version.xml");
                // The signature starts empty, and SignFile fills it in.
                File.WriteAllText(v2, "<ELVOTOR_VERSION_INFO XSDVersion=\"2.00\"><INFO Name=\"Demo Product\" Version=\"8.2\" Patch=\"1\" Build=\"4711\" Signature=\"\" /></ELVOTOR_VERSION_INFO>");
                var h2 = new SeeCommon.BusinessVersionInfoEx.VersionInfoHandler();
                h2.Load(v2);
                h2.SignFile();

                string name, version, patch, build;
                // The older reader and the extended one both accept the signed file and agree on
                // the build.
                new SeeCommon.BusinessVersionInfo.BusinessVersionInfo().GetVersionInformations(v2, out name, out version, out patch, out build);
                Assert.Equal(new[] { "Demo Product", "8.2", "1", "4711" }, new[] { name, version, patch, build });
                new SeeCommon.BusinessVersionInfoEx.BusinessVersionInfo().GetVersionInformations(v2, out name, out version, out patch, out build);
                Assert.Equal("4711", build);

                string v3 = Path.Combine(dir, "Business_Version_Info.xml");
                // Here the signature starts as 0 and SignFile replaces it in the same way.
                File.WriteAllText(v3, "<ELVOTOR_VERSION_INFO XSDVersion=\"3.00\"><INFO Name=\"Demo Product Suite\" Version=\"2024.1\" Build=\"20240515.3\" Signature=\"0\" /></ELVOTOR_VERSION_INFO>");
                var h3 = new SeeCommon.BusinessVersionInfoEx.VersionInfoHandler();
                h3.Load(v3);
                h3.SignFile();
                new SeeCommon.BusinessVersionInfoEx.BusinessVersionInfo().GetVersionInformations(v3, out name, out version, out build);
                Assert.Equal(new[] { "Demo Product Suite", "2024.1", "20240515.3" }, new[] { name, version, build });

                // Changing only the version text after signing makes the read fail with exactly
                // System.Exception, since Assert.Throws does not accept subclasses.
                File.WriteAllText(v3, File.ReadAllText(v3).Replace("2024.1", "2025.1"));
                Assert.Throws<Exception>(() => new SeeCommon.BusinessVersionInfoEx.BusinessVersionInfo().GetVersionInformations(v3, out name, out version, out build));
                // The same holds for the older file and reader when the build is changed.
                File.WriteAllText(v2, File.ReadAllText(v2).Replace("4711", "4712"));
                Assert.Throws<Exception>(() => new SeeCommon.BusinessVersionInfo.BusinessVersionInfo().GetVersionInformations(v2, out name, out version, out patch, out build));
            }
            finally
            {
                // Removes both files whatever the outcome.
                Directory.Delete(dir, true);
            }
        }
    }
}
