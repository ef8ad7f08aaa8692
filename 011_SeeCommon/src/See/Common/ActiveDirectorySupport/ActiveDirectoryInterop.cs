/*
 * Declares the interop types for Active Directory name-translation initialization and
 * object-picker scope and selection data. The structs use sequential layout so the platform
 * marshaler can map them to their native counterparts field by field.
 */
using System;
using System.Runtime.InteropServices;

namespace See.Common.ActiveDirectorySupport
{
    /// <summary>
    /// Each member has an explicit integer value, so reordering the members does not change the
    /// numbers they carry.
    /// </summary>
    public enum ADS_NAME_INITTYPE_ENUM : int
    {
        ADS_NAME_INITTYPE_DOMAIN = 1,
        ADS_NAME_INITTYPE_SERVER = 2,
        ADS_NAME_INITTYPE_GC = 3,
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct DSOP_SCOPE_INIT_INFO
    {
        public uint cbSize;
        public uint flType;
        public uint flScope;
        [MarshalAs(UnmanagedType.Struct)]
        public DSOP_FILTER_FLAGS FilterFlags;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzDcName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzADsPath;
        public uint hr;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct DS_SELECTION
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzADsPath;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzClass;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzUPN;
        /// <summary>
        /// Kept as a raw pointer, so the marshaler does not convert it and any data behind it has
        /// to be read manually.
        /// </summary>
        public IntPtr pvarFetchedAttributes;
        public uint flScopeType;
    }
}
