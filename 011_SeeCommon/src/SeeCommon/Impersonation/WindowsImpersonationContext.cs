/*
 * Logs a user on through the Win32 LogonUser call and impersonates that user on the current thread
 * from construction until Dispose. The constructor gets a token, wraps it in a WindowsIdentity and
 * starts impersonation. Dispose undoes the impersonation, then releases the identity and the
 * token. The finalizer only closes the raw token, and only when Dispose never ran.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace SeeCommon.Impersonation
{
    class WindowsImpersonationContext : IImpersonationContext, IDisposable
    {
        private IntPtr tokenHandle = IntPtr.Zero;

        private WindowsIdentity newWinIdentity;
        
        private System.Security.Principal.WindowsImpersonationContext impersonatedUser = null;

        private bool isDisposed = false;

        #region Constants
        const int LOGON32_PROVIDER_DEFAULT = 0;
        
        const int LOGON32_LOGON_INTERACTIVE = 2;
        #endregion



        #region External methods
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword,
            int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);
        #endregion



        #region Public methods
        public WindowsImpersonationContext(IImpersonationCredentials impCredentials)
        {
            // Uses an interactive logon with the default provider. On success tokenHandle receives
            // the new user's token, which this object owns and later closes.
            if (LogonUser(impCredentials.Username,
                impCredentials.Domain,
                impCredentials.Password,
                LOGON32_LOGON_INTERACTIVE,
                LOGON32_PROVIDER_DEFAULT,
                ref tokenHandle))
            {
                newWinIdentity = new WindowsIdentity(tokenHandle);
                impersonatedUser = newWinIdentity.Impersonate();
            }
            else
            {
                // SetLastError on the import lets GetLastWin32Error return LogonUser's failure
                // code; no impersonation has started at this point.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }


        ~WindowsImpersonationContext()
        {
            if (!isDisposed)
            {
                if (tokenHandle != IntPtr.Zero)
                {
                    CloseHandle(tokenHandle);
                }
            }
        }

        public void Dispose()
        {
            // Free the tokens.
            if (impersonatedUser != null)
            {
                // Undo comes first so the thread returns to its own identity before the identity
                // and token behind the impersonation are released.
                impersonatedUser.Undo();
                impersonatedUser.Dispose();
            }

            if (newWinIdentity != null)
            {
                newWinIdentity.Dispose();
            }

            if (tokenHandle != IntPtr.Zero)
            {
                CloseHandle(tokenHandle);
            }

            isDisposed = true;
        }
        #endregion

    }
}
