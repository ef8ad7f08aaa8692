/*
 * Locates product documents under GpiPath: EULA, legal rights and privacy policy, each chosen by
 * Windows LCID. The EULA is also chosen by EulaType. Each is available as a full path or a file
 * name.
 */
using System;

namespace SeeCommon.AboutDialogEx.Data
{
    public interface IGeneralProductInformation
    {
        string GpiPath { get; set; }

        string GetEulaFilePath(Int32 LCID, EulaType eulaType);
        string GetEulaFileName(Int32 LCID, EulaType eulaType);
        string GetLegalRightsFilePath(Int32 LCID);
        string GetLegalRightsFileName(Int32 LCID);
        string GetPrivacyPolicyFilePath(Int32 LCID);
        string GetPrivacyPolicyFileName(Int32 LCID);
    }
}
