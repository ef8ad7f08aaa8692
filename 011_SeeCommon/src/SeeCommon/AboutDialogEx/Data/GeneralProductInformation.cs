/*
 * Finds the legal documents of a product under GpiPath: each Get…FileName gives a fixed file name,
 * and each Get…FilePath hands that name with the LCID to GetFilePath, which joins it to the
 * language folder or the fallback one. Only the folder depends on the LCID; the file names never
 * do.
 */
using System;
using System.Globalization;
using System.IO;

namespace SeeCommon.AboutDialogEx.Data
{
    /// <summary>
    /// The general product information folder (GpiPath) holds the legal documents per language in a
    /// sub-folder named by the LCID (for example 1033). A language without its folder falls back
    /// to 1033. The EULA comes as a free or a full version.
    /// </summary>
    public class GeneralProductInformation : IGeneralProductInformation
    {
        private const int FallbackLcid = 1033;

        public GeneralProductInformation()
        {
        }

        public GeneralProductInformation(string gpiPath)
        {
            GpiPath = gpiPath;
        }

        public string GpiPath { get; set; }

        /// <summary>
        /// LCID is not used here; the name depends only on eulaType, and any value outside the two
        /// cases gives null, which makes GetEulaFilePath return null too.
        /// </summary>
        public string GetEulaFileName(Int32 LCID, EulaType eulaType)
        {
            switch (eulaType)
            {
                case EulaType.EulaFree:
                    return "EULA_Free.rtf";
                case EulaType.EulaFull:
                    return "EULA_Full.rtf";
                default:
                    return null;
            }
        }

        public string GetEulaFilePath(Int32 LCID, EulaType eulaType)
        {
            return GetFilePath(LCID, GetEulaFileName(LCID, eulaType));
        }

        public string GetLegalRightsFileName(Int32 LCID)
        {
            return "LegalRights.rtf";
        }

        public string GetLegalRightsFilePath(Int32 LCID)
        {
            return GetFilePath(LCID, GetLegalRightsFileName(LCID));
        }

        public string GetPrivacyPolicyFileName(Int32 LCID)
        {
            return "PrivacyPolicy.rtf";
        }

        public string GetPrivacyPolicyFilePath(Int32 LCID)
        {
            return GetFilePath(LCID, GetPrivacyPolicyFileName(LCID));
        }

        private string GetFilePath(int lcid, string fileName)
        {
            // Without a GpiPath or a file name no path is built, so callers get null rather than a
            // relative path.
            if (string.IsNullOrEmpty(GpiPath) || fileName == null)
                return null;
            string folder = Path.Combine(GpiPath, lcid.ToString(CultureInfo.InvariantCulture));
            // Only the language folder's existence is checked: for LCID 1031 with no "1031" folder
            // the result is GpiPath\1033\LegalRights.rtf, whether or not that file exists.
            if (!Directory.Exists(folder))
                folder = Path.Combine(GpiPath, FallbackLcid.ToString(CultureInfo.InvariantCulture));
            return Path.Combine(folder, fileName);
        }
    }
}
