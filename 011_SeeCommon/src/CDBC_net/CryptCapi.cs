using System;
using System.Security.Cryptography;
using System.Text;

namespace CDBC_net
{
    ////////////////////////////////////////////////
    //
    // CryptCapi - connection string protection
    //
    ////////////////////////////////////////////////
    // Protects a connection string for the current user with the data protection API and gives it
    // as Base64; the reverse unprotects it. On failure the error code is the cryptography HRESULT.
    // The Go* forms take a key: it is the extra entropy of the protection, so a string protected
    // under one key opens only under the same key. Only strings protected here can be opened.
    static class CryptCapi
    {
        public const string m_ccsKey4_rw = "CCS4RW";
        public const string m_ccsKey4_ro = "CCS4RO";
        public const string m_ccsKey5 = "CCS5";
        public const string m_ccsKey6_rw = "CCS6RW";
        public const string m_ccsKey6_ro = "CCS6RO";
        public const string m_ccsKey7_1 = "CCS71";
        public const string m_ccsKey7_2 = "CCS72";

        public static bool GoEncrypt(string A_strClear, ref string A_strEncrypted, string A_strKey, ref int A_nWinCryptErrorCode)
        {
            return Protect(A_strClear, ref A_strEncrypted, Encoding.UTF8.GetBytes(A_strKey ?? ""), ref A_nWinCryptErrorCode);
        }

        public static bool GoDecrypt(string A_strEncrypted, ref string A_strClear, string A_strKey, ref int A_nWinCryptErrorCode)
        {
            return Unprotect(A_strEncrypted, ref A_strClear, Encoding.UTF8.GetBytes(A_strKey ?? ""), ref A_nWinCryptErrorCode);
        }

        public static bool CCSEncrypt(string A_strClear, ref string A_strEncrypted, ref int A_nWinCryptErrorCode)
        {
            return Protect(A_strClear, ref A_strEncrypted, null, ref A_nWinCryptErrorCode);
        }

        public static bool CCSDecrypt(string A_strEncrypted, ref string A_strClear, ref int A_nWinCryptErrorCode)
        {
            return Unprotect(A_strEncrypted, ref A_strClear, null, ref A_nWinCryptErrorCode);
        }

        private static bool Protect(string A_strClear, ref string A_strEncrypted, byte[] A_entropy, ref int A_nWinCryptErrorCode)
        {
            try
            {
                byte[] _protected = ProtectedData.Protect(Encoding.UTF8.GetBytes(A_strClear ?? ""), A_entropy, DataProtectionScope.CurrentUser);
                A_strEncrypted = Convert.ToBase64String(_protected);
                A_nWinCryptErrorCode = 0;
                return true;
            }
            catch (CryptographicException e)
            {
                A_nWinCryptErrorCode = e.HResult;
                return false;
            }
        }

        private static bool Unprotect(string A_strEncrypted, ref string A_strClear, byte[] A_entropy, ref int A_nWinCryptErrorCode)
        {
            try
            {
                byte[] _clear = ProtectedData.Unprotect(Convert.FromBase64String(A_strEncrypted ?? ""), A_entropy, DataProtectionScope.CurrentUser);
                A_strClear = Encoding.UTF8.GetString(_clear);
                A_nWinCryptErrorCode = 0;
                return true;
            }
            catch (CryptographicException e)
            {
                A_nWinCryptErrorCode = e.HResult;
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
