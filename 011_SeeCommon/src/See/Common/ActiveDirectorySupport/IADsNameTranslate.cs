using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace See.Common.ActiveDirectorySupport
{
    // The IADsNameTranslate interface allows client applications to convert strings in various name formats to other name formats supported by this interface. 
    // IADsNameTranslate provides methods to support initialization, translation, and error-checking.
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("B1B272A3-3625-11D1-A3A4-00C04FB950DC")]
    internal interface IADsNameTranslate
    {
        // The ChaseReferral property indicates whether the NameTranslate object will chase referrals to other servers that 
        // may contain the requested objects when searching for user names or other objects to be translated. 
        [DispId(1)]
        Int32 ChaseReferral { [MethodImplAttribute(MethodImplOptions.InternalCall), DispId(1)] [param: In] set; }

        // The Init method initializes the NameTranslate object. 
        // This is the simplest initialization method to use on Init (as opposed to InitEx). 
        // The credentials of the user running the client application are used to bind to the server.
        [DispId(2), MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Init([In] Int32 lnSetType, [In, MarshalAs(UnmanagedType.BStr)] String bstrADsPath);

        // The InitEx method initializes the NameTranslate object with information specifying the account name and password to use when binding to the server. 
        // This is an alternative initialization method to use on Init, which uses the credentials of the user running the client application to bind to the server.
        [DispId(3), MethodImplAttribute(MethodImplOptions.InternalCall)]
        void InitEx([In] Int32 lnSetType, [In, MarshalAs(UnmanagedType.BStr)] String bstrADsPath, [In, MarshalAs(UnmanagedType.BStr)] String bstrUserID, [In, MarshalAs(UnmanagedType.BStr)] String bstrDomain, [In, MarshalAs(UnmanagedType.BStr)] String bstrPassword);

        // The Set method assigns the name to the NameTranslate object. 
        // The Get method is used to retrieve names after they have been assigned to the object by the Set method.
        [DispId(4), MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Set([In] Int32 lnSetType, [In, MarshalAs(UnmanagedType.BStr)] String bstrADsPath);

        // The Get method retrieves names that have been assigned to the NameTranslate object by the Set method.
        [DispId(5), MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        String Get([In] Int32 lnFormatType);

        // The SetEx method assigns on or more names to the NameTranslate object, which allows sets of names to be specified for some directory service providers. 
        // To retrieve the name after it has been assigned to the object, use the GetEx method.
        [DispId(6), MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetEx([In] Int32 lnFormatType, [MarshalAs(UnmanagedType.Struct), In] Object pVar);

        // The GetEx method retrieves one or more names that have been assigned to the NameTranslate object by the Set or SetEx method.
        [DispId(7), MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        Object GetEx([In] Int32 lnFormatType);
    }
}
