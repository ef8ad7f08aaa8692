/*
 * Declares the COM-side types used by the catalog import: two enums passed as arguments, and two
 * interfaces through which a web import object is opened, asked to choose data, read and closed.
 * Both interfaces and enums are marked with TypeIdentifier, so the runtime treats them as
 * equivalent to types with the same identifier rather than matching them by assembly. In the shown
 * caller, the object is cast to IGUISettings to set a language, then opened with OpenEx, filtered
 * with ChooseData, read through the three collection properties and closed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SeeWebCatalog
{
    [TypeIdentifier("5548D9AB-99D1-44A0-8DBB-DA9ADC6DAE28", "SeeWebCatalog.EApplicationType")]
    public enum EApplicationType
    {
        eCT_UnknownApplication,
        eCT_SeeXPApplication,
        eCT_SeeElectricalApplication
    }

    [TypeIdentifier("5548D9AB-99D1-44A0-8DBB-DA9ADC6DAE28", "SeeWebCatalog.EImportedDataType")]
    public enum EImportedDataType
    {
        /// <summary>
        /// Numbering starts at 1, so the members are 1 and 2, and the default value 0 of this enum
        /// matches no named member.
        /// </summary>
        eEquipments = 1,
        eSymbols,
    }

    [ComImport, TypeIdentifier, Guid("99931364-D8F1-4C67-BC05-8BAAC22C1CFB")]
    public interface IDBWebImport : _IDBWebImport_1
    {
        DBEquipments Equipments
        {
            [DispId(1)][return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        DBSymbols EquipmentSymbols
        {
            [DispId(2)][return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        DBSymbols Symbols
        {
            [DispId(3)][return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Reserves two vtable slots, matching the absent dispatch IDs 4 and 5, so that ChooseData
        /// and Close stay at their COM positions; removing or reordering these placeholders would
        /// shift every later method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        void _VtblGap1_2();
        /// <summary>
        /// Each optional argument is marshalled as a VARIANT; the shown caller passes 0 as the
        /// version, a number as the flags and empty strings for all eight filters.
        /// </summary>
        [DispId(6)]
        bool ChooseData([In] EImportedDataType A_Type, [MarshalAs(UnmanagedType.Struct), In] object A_Version, [MarshalAs(UnmanagedType.Struct), In, Optional] object A_Flags, [MarshalAs(UnmanagedType.Struct), In, Optional] object A_ClassFilter, [MarshalAs(UnmanagedType.Struct), In, Optional] object A_CodeFilter, [MarshalAs(UnmanagedType.Struct), In, Optional] object A_ManufacturerFilter, [MarshalAs(UnmanagedType.Struct), In, Optional] object A_SerieFilter, [MarshalAs(UnmanagedType.Struct), In, Optional] object A_SchematicFilter, [MarshalAs(UnmanagedType.Struct), In, Optional] object A_AttributesFilter, [MarshalAs(UnmanagedType.Struct), In, Optional] object A_UserFilter, [MarshalAs(UnmanagedType.Struct), In, Optional] object A_DateFilter);
        [DispId(7)]
        bool Close();
        /// <summary>
        /// Reserves five slots, matching the jump from dispatch ID 7 for Close to 13 for OpenEx.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        void _VtblGap2_5();
        /// <summary>
        /// A_Server is optional and is left out by the shown caller.
        /// </summary>
        [DispId(13)]
        bool OpenEx([MarshalAs(UnmanagedType.BStr), In] string A_User, [MarshalAs(UnmanagedType.BStr), In] string A_Password, [In] EApplicationType A_ApplicationType, [MarshalAs(UnmanagedType.Struct), In, Optional] object A_Server);
    }

    [ComImport, Guid("2F5F5B6A-D9C4-4013-8076-A3EB6BFD1998"), TypeIdentifier]
    public interface IGUISettings
    {
        [DispId(1)]
        int LanguageID
        {
            [DispId(1)]
            get;
            [param: In]
            [DispId(1)]
            set;
        }
    }
}
