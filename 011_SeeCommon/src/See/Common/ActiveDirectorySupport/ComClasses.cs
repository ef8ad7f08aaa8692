using System;
using System.Runtime.InteropServices;

namespace See.Common.ActiveDirectorySupport
{
    /// <summary>
    /// The Windows directory object picker (COM class; used through IDsObjectPicker).
    /// </summary>
    [ComImport, Guid("17D6CCD8-3B7B-11D2-B9E0-00C04FD8DBF7")]
    internal class DSObjectPicker
    {
    }

    /// <summary>
    /// The Active Directory name translator (COM class; used through IADsNameTranslate).
    /// </summary>
    [ComImport, Guid("274FAE1F-3626-11D1-A3A4-00C04FB950DC")]
    internal class NameTranslate
    {
    }

    /// <summary>
    /// Object picker constants of objsel.h.
    /// </summary>
    internal static class NativeMethodsADS
    {
        public const uint S_OK = 0;
        public const uint DSOP_SCOPE_TYPE_TARGET_COMPUTER = 0x00000001;
        public const uint DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN = 0x00000002;
    }

    /// <summary>
    /// Data object aspect (DVASPECT of objidl.h).
    /// </summary>
    internal enum DVASPECT : uint
    {
        DVASPECT_CONTENT = 1,
        DVASPECT_THUMBNAIL = 2,
        DVASPECT_ICON = 4,
        DVASPECT_DOCPRINT = 8
    }

    /// <summary>
    /// Storage medium type (TYMED of objidl.h).
    /// </summary>
    internal enum TYMED : uint
    {
        TYMED_NULL = 0,
        TYMED_HGLOBAL = 1,
        TYMED_FILE = 2,
        TYMED_ISTREAM = 4,
        TYMED_ISTORAGE = 8
    }
}
