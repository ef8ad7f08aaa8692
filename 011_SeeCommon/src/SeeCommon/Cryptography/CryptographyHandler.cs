using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;

namespace SeeCommon.Cryptography
{
   /// <summary>
   /// Wraps the Windows data protection API. Data protected with the user scope decrypts only for
   /// the same user; machine scope decrypts for any account on the same machine.
   /// </summary>
   public class CryptographyHandler : ICryptographyHandler
   {
      /// <summary>
      /// Decrypts the string.
      /// </summary>
      /// <param name ="encryptedBytes">The encrypted bytes.</param>
      /// <param name ="useMachineKey">If set to true uses machine key, false otherwise. Use true for crosslang applications.</param>
      /// <returns>Decrypted string.</returns>
      public string DecryptString(byte[] encryptedBytes, bool useMachineKey = false)
      {
         // Empty input gives an empty string here, but a failed decryption gives null, so callers
         // must handle both.
         if (encryptedBytes == null || encryptedBytes.Length == 0)
         {
            return string.Empty;
         }

         string result = null;

         try
         {
            // Text is decoded as UTF-8, so text must round-trip
            // through EncryptString with the same encoding.
            result = Encoding.UTF8.GetString(ProtectedData.Unprotect(encryptedBytes, null, useMachineKey ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser));
         }
         catch (Exception ex)
         {
            // Errors are only traced; a failure shows up to the caller as a null result.
            Trace.WriteLine(ex.Message);
         }

         return result;
      }

      /// <summary>
      /// Encrypts the string. For crosslang appcliations use machine key, for all other cases use user key.
      /// </summary>
      /// <param name ="data">The data.</param>
      /// <param name ="useMachineKey">If set to true uses machine key. Use true for crosslang applications, false otherwise.</param>
      /// <returns>Encrypted data.</returns>
      public byte[] EncryptString(string data, bool useMachineKey = false)
      {
         if (data == null)
         {
            return null;
         }

         byte[] result = null;

         try
         {
            // Text is encoded as UTF-8, which gives the same bytes as ASCII for ASCII-only
            // text.
            result = ProtectedData.Protect(Encoding.UTF8.GetBytes(data), null, useMachineKey ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser);
         }
         catch (Exception ex)
         {
            Trace.WriteLine(ex.Message);
         }

         return result;
      }

      /// <summary>
      /// Decrypts the bytes.
      /// </summary>
      /// <param name ="encryptedBytes">The encrypted bytes.</param>
      /// <param name ="useMachineKey">If set to true uses machine key. Use true for crosslang applications, false otherwise.</param>
      /// <returns>Decrypted bytes.</returns>
      public byte[] DecryptBytes(byte[] encryptedBytes, bool useMachineKey = false)
      {
         // Unlike DecryptString, empty input returns null rather than an empty value.
         if (encryptedBytes == null || encryptedBytes.Length == 0)
         {
            return null;
         }

         byte[] result = null;

         try
         {
            result = ProtectedData.Unprotect(encryptedBytes, null, useMachineKey ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser);
         }
         catch (Exception ex)
         {
            Trace.WriteLine(ex.Message);
         }

         return result;
      }

      /// <summary>
      /// Encrypts the string. For crosslang appcliations use machine key, for all other cases use user key.
      /// </summary>
      /// <param name ="data">The data.</param>
      /// <param name ="useMachineKey">If set to true uses machine key, false otherwise. Use true for crosslang applications.</param>
      /// <returns>Encrypted data.</returns>
      public byte[] EncryptBytes(byte[] data, bool useMachineKey = false)
      {
         if (data == null)
         {
            return null;
         }

         byte[] result = null;

         try
         {
            result = ProtectedData.Protect(data, null, useMachineKey ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser);
         }
         catch (Exception ex)
         {
            Trace.WriteLine(ex.Message);
         }

         return result;
      }
   }
}
