using System;
using System.Runtime.InteropServices;

namespace See.Common.ActiveDirectorySupport
{
    /// <summary>
    /// Object picker filter flags for uplevel (Active Directory) scopes, laid out as the native
    /// DSOP_UPLEVEL_FILTER_FLAGS.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DSOP_UPLEVEL_FILTER_FLAGS
    {
        public uint flBothModes;
        public uint flMixedModeOnly;
        public uint flNativeModeOnly;
    }

    /// <summary>
    /// Object picker filter flags of a scope, laid out as the native DSOP_FILTER_FLAGS.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DSOP_FILTER_FLAGS
    {
        public DSOP_UPLEVEL_FILTER_FLAGS Uplevel;
        public uint flDownlevel;
    }

    /// <summary>
    /// Object picker initialization, laid out as the native DSOP_INIT_INFO; aDsScopeInfos points
    /// to cDsScopeInfos DSOP_SCOPE_INIT_INFO structures.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DSOP_INIT_INFO
    {
        public uint cbSize;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzTargetComputer;
        public uint cDsScopeInfos;
        public IntPtr aDsScopeInfos;
        public uint flOptions;
        public uint cAttributesToFetch;
        public IntPtr apwzAttributeNames;
    }
}
