using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace See.Common.ActiveDirectorySupport
{
 
    /// <summary>
    /// Kernel32 imports for reading HGLOBAL data from the object picker. GlobalLock returns
    /// IntPtr.Zero on failure, and every GlobalLock must be matched by one GlobalUnlock on the same
    /// handle.
    /// </summary>
    class NativeMethods
    {
        /// <summary>
        /// Locks a global memory object and returns a pointer to the first byte of the object’s memory block.
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa366570%28v=vs.85%29.aspx
        /// </summary>
        /// <param name="hMem">Handle to the global memory object.</param>
        /// <returns></returns>
        [DllImport("Kernel32.dll")]
        public static extern IntPtr GlobalLock(IntPtr hMem);
        /// <summary>
        /// Decrements the lock count associated with a memory object that was allocated with GMEM_MOVEABLE. 
        /// This function has no effect on memory objects allocated with GMEM_FIXED.
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms645606%28v=vs.85%29.aspx
        /// </summary>
        /// <param name="hMem">Handle to the global memory object.</param>
        /// <returns></returns>
        [DllImport("Kernel32.dll")]
        public static extern Boolean GlobalUnlock(IntPtr hMem);
    }
}
