/*
 * Dual COM interface of a page identified by an integer Id. Through it a symbol path or a
 * component argument can be reported as inserted, and the page can be disposed.
 */
using System.Runtime.InteropServices;

namespace See.API.Manager
{
	#region ********** INTERFACE DEFINITIONS **********

    [Guid("D7E9E601-8DF4-4F7C-9ACB-87D3F71EFDBD")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
    public interface ISeePage
    {
        #region ********** PROPERTIES **********

        [DispId(1)]
        int Id
        { get; set; }

        #endregion ********** PROPERTIES **********

        #region ********** METHODS **********

        /// <summary>
        /// Takes only the symbol's path as text; the richer component case goes through
        /// ISeeComponentEventArg.
        /// </summary>
        [DispId(2)]
        void FireSymbolInserted(string _symbolPath);
        [DispId(3)]
        void FireBlackBoxComponentInserted(ISeeComponentEventArg _eventArg);
        [DispId(4)]
        void Dispose();

        #endregion ********** METHODS **********
    }

	#endregion ********** INTERFACE DEFINITIONS **********
}
