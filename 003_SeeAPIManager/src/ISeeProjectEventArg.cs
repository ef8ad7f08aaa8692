/*
 * Dispinterface carrying a project object and a file path as settable properties, so ProjectOpen
 * and ActiveProjectGet sinks can read the path or supply the project.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
	#region ********** INTERFACE DEFINITIONS **********

    [Guid("11602CF4-31BB-45E3-89B9-EAA15E20738D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
    public interface ISeeProjectEventArg
    {
        #region ********** PROPERTIES **********

        [DispId(1)]
        SeeProject Project { get; set; }
        [DispId(2)]
        String FilePathName { get; set; }

        #endregion ********** PROPERTIES **********
    }

	#endregion ********** INTERFACE DEFINITIONS **********
}
