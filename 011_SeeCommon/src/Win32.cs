/*
 * Declares P/Invoke signatures for the CryptoAPI functions in advapi32.dll, covering provider
 * contexts, key import, encryption and hashing. SetLastError is set on each so callers can read
 * the Win32 error after a false return. Every acquired context, key or hash handle needs its
 * matching release or destroy call.
 */
using System;
using System.Runtime.InteropServices;

class Win32
{
    /// <summary>
    /// CharSet.Auto lets the marshaller pick the ANSI or Unicode form of the function and of both
    /// name strings.
    /// </summary>
    [DllImport("advapi32.dll", SetLastError=true, CharSet=CharSet.Auto)]
    public static extern bool CryptAcquireContext(ref IntPtr hProv, string pszContainer, string pszProvider, uint dwProvType, uint dwFlags);

    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern bool CryptReleaseContext(IntPtr hProv, uint dwFlags);

    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern bool CryptImportKey(IntPtr hProv, [In, Out] byte[] pbData, ref uint dwDataLen, IntPtr hPubKey, uint dwFlags, ref IntPtr phKey);

    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern bool CryptDestroyKey(IntPtr hKey);

    /// <summary>
    /// pdwDataLen is declared as a ref IntPtr, so the length travels in a pointer-sized value.
    /// pbData is both input and output and is transformed in place.
    /// </summary>
    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern bool CryptEncrypt(IntPtr hKey, IntPtr hHash, Int16 Final, uint dwFlags, [In, Out] byte[] pbData, ref IntPtr pdwDataLen, uint dwBufLen);

    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern bool CryptDecrypt(IntPtr hKey, IntPtr hHash, Int16 Final, uint dwFlags, [In, Out] byte[] pbData, ref IntPtr pdwDataLen);

    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern bool CryptHashData(IntPtr hHash, [In, Out] byte[] pbData, uint dwDataLen, uint dwFlags);

    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern bool CryptCreateHash(IntPtr hProv, uint Algid, IntPtr hKey, uint dwFlags, ref IntPtr phHash);

    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern bool CryptGetHashParam(IntPtr hHash, uint dwParam, [In, Out] byte[] pbData, ref IntPtr pdwDataLen, uint dwFlags);

    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern bool CryptDestroyHash(IntPtr hHash);
}
