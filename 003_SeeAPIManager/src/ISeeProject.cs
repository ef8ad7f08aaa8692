/*
 * Dual COM interface of a project, with its file path and name as read-write strings plus Dispose.
 * SeeProject implements it and is reached from COM only through these members, since it declares
 * no class interface.
 */
using System.Runtime.InteropServices;

namespace See.API.Manager
{
    #region ********** INTERFACE DEFINITIONS **********

    [Guid("9503D771-FE21-4FDB-9D7A-300E94E9286C")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
    public interface ISeeProject
    {
        #region ********** PROPERTIES **********

        [DispId(1)]
        string FilePathName
        { get; set; }

        [DispId(2)]
        string Name
        { get; set; }

        #endregion ********** PROPERTIES **********

	    #region ********** METHODS **********

        [DispId(3)]
        void Dispose();

	    #endregion ********** METHODS **********
    }

    #endregion ********** INTERFACE DEFINITIONS **********
}
