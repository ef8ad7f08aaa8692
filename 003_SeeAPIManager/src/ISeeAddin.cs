/*
 * Dual COM contract for an add-in. Init receives the ISeeApp it works against, and Exit ends it;
 * both report success as a bool. Late-bound callers bind to the DispIds, so these must stay fixed.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
    #region ********** INTERFACE DEFINITIONS **********

    [Guid("14C7AE19-0EF2-4C82-A7F1-4BE7A836D608")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
    public interface ISeeAddin
    {
        #region ********** METHODS **********

        [DispId(1)]
        bool Init(ISeeApp _seeApp);
        [DispId(2)]
        bool Exit();

        #endregion ********** METHODS **********
}

    #endregion ********** INTERFACE DEFINITIONS **********
}
