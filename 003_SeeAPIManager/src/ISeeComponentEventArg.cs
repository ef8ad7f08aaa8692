/*
 * Dispinterface for the data of one component: an integer object type, width and height as
 * doubles, and text fields from component code through symbol path. It is passed to
 * ISeePage.FireBlackBoxComponentInserted and to the BlackBoxComponentCreate page event.
 */
using System.Runtime.InteropServices;

namespace See.API.Manager
{
    #region ********** INTERFACE DEFINITIONS **********

    [Guid("B77AD8E8-E6AD-46C5-A335-3B96DE8AE5E3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
    public interface ISeeComponentEventArg
    {
        #region ********** PROPERTIES **********

        /// <summary>
        /// Every property has a setter, so one instance can be filled on one side and read by
        /// handlers on the other.
        /// </summary>
        [DispId(1)]
        int ObjectType { get; set; }
        [DispId(2)]
        double Width { get; set; }
        [DispId(3)]
        double Height { get; set; }
        [DispId(4)]
        string ComponentCode { get; set; }
        [DispId(5)]
        string Function { get; set; }
        [DispId(6)]
        string Location { get; set; }
        [DispId(7)]
        string Name { get; set; }
        [DispId(8)]
        string Equipment { get; set; }
        [DispId(9)]
        string Description { get; set; }
        [DispId(10)]
        string SymbolPath { get; set; }

        #endregion ********** PROPERTIES **********
    }

    #endregion ********** INTERFACE DEFINITIONS **********
}
