/*
 * Dispinterface of events a page raises to COM sinks: property text get and set, content and
 * template refresh or change, symbol load, component creation and page close.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
	#region ********** INTERFACE DEFINITIONS **********

	[Guid("32074813-A46E-48A1-9A12-FEC6E781A10E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
	public interface ISeePageEvents
	{
		#region ********** EVENTS **********

        [DispId(1)]
        void PropertyGetText(ISeePropertyEventArg _eventArg);

        [DispId(2)]
        void PropertySetText(ISeePropertyEventArg _eventArg);

        [DispId(3)]
        void ContentRefresh(bool _refreshAllEntities);
        [DispId(4)]
        void TemplateRefresh();
        [DispId(5)]
        void TemplateChange(ISeePageEventArg _eventArg);
        /// <summary>
        /// _Options defaults to an empty string, which the type library exposes as an optional
        /// parameter, so callers may omit it.
        /// </summary>
        [DispId(6)]
        void SymbolLoad(String _symbolPath, String _Options = "");

        [DispId(7)]
        void BlackBoxComponentCreate(ISeeComponentEventArg _eventArg);

        [DispId(8)]
        void PageClose();

		#endregion ********** EVENTS **********
	}

	#endregion ********** INTERFACE DEFINITIONS **********
}
