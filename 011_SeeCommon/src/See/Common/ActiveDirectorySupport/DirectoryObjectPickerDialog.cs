using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace See.Common.ActiveDirectorySupport
{
    // Flags specifying the types of objects the user can select.
    // These can be combined to allow multiple object types.
    internal enum EDSOP_DOWNLEVEL : int
    {
        // The user can select built-in users. Not supported when the picker is used to select groups.
        DSOP_DOWNLEVEL_FILTER_USERS = 0x0001,

        // The user can select built-in local groups. This includes well-known security groups that are prepopulated during installation.
        DSOP_DOWNLEVEL_FILTER_LOCAL_GROUPS = 0x0002,

        // The user can select built-in global groups. This includes well-known security groups that are prepopulated during installation.
        DSOP_DOWNLEVEL_FILTER_GLOBAL_GROUPS = 0x0004,

        // The user can select computers. Not supported when the picker is used to select groups.
        DSOP_DOWNLEVEL_FILTER_COMPUTERS = 0x0008,

        // The user can select the Everyone security group. Not supported when the picker is used to select groups.
        DSOP_DOWNLEVEL_FILTER_WORLD = 0x0010,

        // The user can select the authenticated users security group. Not supported when the picker is used to select groups.
        DSOP_DOWNLEVEL_FILTER_AUTHENTICATED_USER = 0x0020,

        // The user can select the local anonymous logon account.
        DSOP_DOWNLEVEL_FILTER_ANONYMOUS = 0x0040,

        // The user can select the batch security group.
        DSOP_DOWNLEVEL_FILTER_BATCH = 0x0080,

        // The user can select the creator/owner security group. Not supported when the picker is used to select groups.
        DSOP_DOWNLEVEL_FILTER_CREATOR_OWNER = 0x0100,

        // The user can select the creator group security group. Not supported when the picker is used to select groups.
        DSOP_DOWNLEVEL_FILTER_CREATOR_GROUP = 0x0200,

        // The user can select the dial-up security group.
        DSOP_DOWNLEVEL_FILTER_DIALUP = 0x0400,

        // The user can select the interactive security group.
        DSOP_DOWNLEVEL_FILTER_INTERACTIVE = 0x0800,

        // The user can select the network security group.
        DSOP_DOWNLEVEL_FILTER_NETWORK = 0x1000,

        // The user can select the service security group.
        DSOP_DOWNLEVEL_FILTER_SERVICE = 0x2000,

        // The user can select the SYSTEM security group.
        DSOP_DOWNLEVEL_FILTER_SYSTEM = 0x4000,

        // Do not include built-in groups that are prepopulated during Microsoft Windows NT®, Microsoft Windows® 2000, Windows XP, and Windows Server™ 2003 operating system installation. To allow the user to select built-in groups, set DSOP_FILTER_LOCAL_GROUPS or DSOP_DOWNLEVEL_FILTER_GLOBAL_GROUPS.
        DSOP_DOWNLEVEL_FILTER_EXCLUDE_BUILTIN_GROUPS = 0x00008000,

        // The user can select the remote logon security group.
        DSOP_DOWNLEVEL_FILTER_TERMINAL_SERVER = 0x00010000,

        // The user can select all well-known security groups that are prepopulated during installation. These include the well-known security groups represented by picker filters and well-known security groups represented in the account rights user interface. Use these type flags to create a security descriptors user interface. Not supported when the picker is used to select groups.
        DSOP_DOWNLEVEL_FILTER_ALL_WELLKNOWN_SIDS = 0x00020000,

        // The user can select the Local service security group. This option is supported beginning with operating system version Windows 2000 with SP3.
        DSOP_DOWNLEVEL_FILTER_LOCAL_SERVICE = 0x00040000,

        // The user can select the Network service security group. This option is supported beginning with Windows 2000 with SP3.
        DSOP_DOWNLEVEL_FILTER_NETWORK_SERVICE = 0x00080000,

        // The user can select the remote logon security group. This option is supported beginning with Windows 2000 with SP3.
        DSOP_DOWNLEVEL_FILTER_REMOTE_LOGON = 0x00100000,

        // This constant is reserved for future use.
        DSOP_DOWNLEVEL_FILTER_INTERNET_USER = 0x00200000,

        // The user can select the Owner of group account right. This option is supported beginning with Windows 2000 Server. This flag is only supported when DSOP_FLAG_MULTISELECT is not used.
        DSOP_DOWNLEVEL_FILTER_OWNER_RIGHTS = 0x00400000,

        // These security principals are local security accounts used by the Windows NT service control manager. This option is supported beginning with Windows 2000 Server. This flag is only supported when DSOP_FLAG_MULTISELECT is not used.
        DSOP_DOWNLEVEL_FILTER_SERVICES = 0x00800000
    }

    // These values are passed to specify the desired media for transferring data. 
    internal enum EDVASPECT : int
    {
        /// <summary>
        /// Values are single bits, so aspects can be combined with bitwise OR; they map onto the
        /// native DVASPECT constants and must not be renumbered.
        /// </summary>
        DVASPECT_CONTENT = 1,
        /// <summary>
        /// Requests a thumbnail rendering of the object rather than its full content.
        /// </summary>
        DVASPECT_THUMBNAIL = 2,
        /// <summary>
        /// Requests an icon rendering of the object.
        /// </summary>
        DVASPECT_ICON = 4,
        /// <summary>
        /// Requests the rendering that would be printed.
        /// </summary>
        DVASPECT_DOCPRINT = 8
    }

    // The FORMATETC structure is a generalized Clipboard format. 
    // It is used by most of the data transfer functions.
    internal struct FORMATETC
    {
        // The clipboard format.
        public int cfFormat;

        // A target device pointer.
        public IntPtr ptd;

        // An aspect of the data that is of interest, before or after rendering.
        public uint dwAspect;

        // The portion of the data that is of interest.
        public int lindex;

        // The medium to be used in the transfer.
        public uint tymed;
    }
    
    // The STGMEDIUM structure is very much like an HGLOBAL but is specialized for OLE storage usage.
    // The following three operations can be performed on the data that the structure contains.
    // · Read
    // · Write
    // · Seek
    internal struct STGMEDIUM
    {
        // A clipboard format initially used to specify what form the data should be rendered in. 
        // When set during use, it describes the portion of the data to be transferred.
        public uint tymed;

        // A handle to the global memory block that contains the data. The method can decide whether or not to own the memory block. 
        // If it owns the memory block and it has the real data, it is responsible for releasing the memory block.
        public IntPtr hGlobal;

        // A pointer to an interface that is used to perform the memory transfer. 
        // If pUnkForRelease is non-NULL, it is up to the client to determine whether data is to be passed by value or by reference. 
        // Therefore, the pointer is copied, not the data it points to. 
        // The pUnkForRelease member is left NULL for a by-value copy to be performed and the pUnkForRelease member is set to non-NULL for a by-reference copy to be performed
        public object pUnkForRelease;
    }

    // The IDataObject interface is implemented on a data object. It is used for data transfer and notification of data changes in a data object. 
    // This is one of the standard OLE data transfer interfaces. Two other standard methods of data transfer are structured storage and the IAdviseSink interface.
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000010e-0000-0000-C000-000000000046")]
    internal interface IDataObject
    {
        // Retrieves data from a source data object.
        [PreserveSig]
        int GetData(ref FORMATETC pformatetcIn, ref STGMEDIUM pmedium);

        // Retrieves data from a source data object. 
        // This method differs from the GetData method in that the caller must allocate and free the specified storage medium.
        [PreserveSig]
        int GetDataHere(ref FORMATETC pformatetc, ref STGMEDIUM pmedium);

        // Determines whether a data object is capable of rendering the data described in the FORMATETC structure. 
        // Objects attempting a paste or drop operation can call this method before calling IDataObject::GetData to get an indication of whether the operation may be successful.
        [PreserveSig]
        int QueryGetData(IntPtr pformatetc);

        // Provides a potentially different, but logically equivalent, FORMATETC structure.
        [PreserveSig]
        int GetCanonicalFormatEtc(IntPtr pformatectIn, IntPtr pformatetcOut);

        // Called by an object containing a data source to transfer data to the object that implements this method.
        [PreserveSig]
        int SetData(IntPtr pformatetc, IntPtr pmedium, int fRelease);

        // Creates an object for enumerating the FORMATETC structures for a data object. 
        // These structures are used in calls to the IDataObject::GetData or IDataObject::SetData methods.
        [PreserveSig]
        int EnumFormatEtc(UInt32 dwDirection, IntPtr ppenumFormatEtc);

        // Called by an object that supports an advisory sink if it wants to be informed of changes in the data held by a data object. 
        // As a result of the IAdviseSink::OnDataChange method being called, an object supporting this interface can call the data object's IDataObject::GetData method.
        [PreserveSig]
        int DAdvise(IntPtr pformatetc, uint advf, IntPtr pAdvSink, ref uint pdwConnection);

        // Destroys a notification that was previously established.
        [PreserveSig]
        int DUnadvise(UInt32 dwConnection);

        // Creates an object that can be used to enumerate the current advisory connections.
        [PreserveSig]
        int EnumDAdvise(IntPtr ppenumAdvise);
    }

    // This interface allows the creator of the DsObjectPicker object to specify the types of objects from which to choose, 
    // setting it up for modal or modeless operation, as well as to specify a name to assist in identifying the picker. 
    // The user interface can be invoked later with a call to IDsObjectPicker::InvokeDialog.
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0C87E64C-3B7A-11D2-B9E0-00C04FD8DBF7")]
    internal interface IDsObjectPicker
    {
        // Initializes and appends a scope to the collection of scopes that the enumerator returns.
        [PreserveSig]
        int Initialize(ref DSOP_INIT_INFO pInitInfo);

        // Invokes the Directory Object Picker user interface.
        [PreserveSig]
        int InvokeDialog(IntPtr hwndParent, out IDataObject ppdoSelections);
    }
}
