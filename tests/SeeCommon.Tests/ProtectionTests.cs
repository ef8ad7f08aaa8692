/*
 * Checks two pieces of the common library. CryptCapi must turn a connection string into different
 * text and give it back only under the same key. GeneralProductInformation must build paths to the
 * legal documents under the root folder it is given. The second test works in a temporary folder
 * of its own and removes it afterwards.
 */
using System;
using System.IO;
using CDBC_net;
using SeeCommon.AboutDialogEx.Data;
using Xunit;

namespace SeeCommon.Tests
{
    public class ProtectionTests
    {
        /// <summary>
        /// A connection string protected under one key opens under that key only.
        /// </summary>
        [Fact]
        public void CryptCapi_RoundTripUnderItsKey_AndRefusesAnotherKey()
        {
            string encrypted = "", clear = "", other = "";
            int error = 0;
            Assert.True(CryptCapi.GoEncrypt("Data Source=db;User ID=u", ref encrypted, CryptCapi.m_ccsKey5, ref error));
            Assert.NotEqual("Data Source=db;User ID=u", encrypted);
            Assert.True(CryptCapi.GoDecrypt(encrypted, ref clear, CryptCapi.m_ccsKey5, ref error));
            Assert.Equal("Data Source=db;User ID=u", clear);
            // Decrypting under another key is reported through the false return value; the test
            // expects no exception.
            Assert.False(CryptCapi.GoDecrypt(encrypted, ref other, CryptCapi.m_ccsKey6_rw, ref error));
        }

        /// <summary>
        /// The legal documents come from the language's folder, or from 1033 when the language has
        /// none.
        /// </summary>
        [Fact]
        public void GeneralProductInformation_UsesLanguageFolderOrFallsBackTo1033()
        {
            // The GUID in "N" form makes the folder name unique, so runs never share a folder.
            string gpi = Path.Combine(Path.GetTempPath(), "gpi_" + Guid.NewGuid().ToString("N"));
            // Only the 1031 language folder exists, so 1031 is looked up in place and any other
            // language has to fall back.
            Directory.CreateDirectory(Path.Combine(gpi, "1031"));
            try
            {
                var info = new GeneralProductInformation(gpi);
                Assert.Equal(Path.Combine(gpi, "1031", "EULA_Full.rtf"), info.GetEulaFilePath(1031, EulaType.EulaFull));
                // 1036 has no folder here, so the path falls back to 1033, although the 1033
                // folder was never created; the lookup must not require the fallback folder to
                // exist.
                Assert.Equal(Path.Combine(gpi, "1033", "LegalRights.rtf"), info.GetLegalRightsFilePath(1036));
                // An unknown EULA type gives null rather than a path.
                Assert.Null(info.GetEulaFilePath(1031, EulaType.EulaUnknown));
            }
            finally
            {
                // Recursive delete in finally clears the folder even when an assertion fails.
                Directory.Delete(gpi, true);
            }
        }
    }
}
