/*
 * Dual COM interface of the application object, covering loading and disposing add-ins, forwarding
 * a toolbox command string, and its own Dispose. Late-bound callers bind to the DispId values, so
 * renumbering breaks them.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
    #region ********** INTERFACE DEFINITIONS **********

    [Guid("177ADB02-0677-44E1-B282-0109D368572B")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
    public interface ISeeApp
    {
	    #region ********** METHODS **********

        [DispId(1)]
        bool LoadAddins();
        [DispId(2)]
        bool DisposeAddins();
        [DispId(3)]
        void FireToolboxButtonClick(String _command);
        [DispId(4)]
        void Dispose();

	    #endregion ********** METHODS **********
    }

    #endregion ********** INTERFACE DEFINITIONS **********
}
