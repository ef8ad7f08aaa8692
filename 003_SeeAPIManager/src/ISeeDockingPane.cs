/*
 * Dual COM interface describing a docking pane passed to the DockingPane events: its name, title,
 * integer size, edge, and whether it shows a close button.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
    #region ********** INTERFACE DEFINITIONS **********

    [Guid("D2701B67-CBC3-48A0-98E5-08CDFFBE3D20")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
    public interface ISeeDockingPane
    {
        #region ********** PROPERTIES **********

        [DispId(1)]
        String Name { get; set; }
        [DispId(2)]
        String Title { get; set; }
        [DispId(3)]
        int Width { get; set; }
        [DispId(4)]
        int Height { get; set; }
        /// <summary>
        /// Typed as the DockAlignment enum, so COM callers pass its integer values, 0 for None
        /// through 4 for Bottom.
        /// </summary>
        [DispId(5)]
        DockAlignment Alignment { get; set; }
        [DispId(6)]
        bool HasCloseButton { get; set; }

        #endregion ********** PROPERTIES **********
    }

    #endregion ********** INTERFACE DEFINITIONS **********
}
