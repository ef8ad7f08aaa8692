/*
 * Dispinterface of application-level events that COM sinks receive by DispId: docking pane create,
 * show and hide, project open, project zip and unzip, and named extension commands.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
    #region ********** INTERFACE DEFINITIONS **********

    [Guid("6D00ED96-0F3B-4C1F-A9BD-E0EA1B5367E2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
	public interface ISeeAppEvents
	{
		#region ********** EVENTS **********

		[DispId(1)]
		void DockingPaneCreate(ISeeDockingPane _dockingPane);
		[DispId(2)]
		void DockingPaneShow(ISeeDockingPane _dockingPane);
		[DispId(3)]
		void DockingPaneHide(ISeeDockingPane _dockingPane);

		[DispId(4)]
		void ProjectOpen(ISeeProjectEventArg _eventArg);

		/// <summary>
		/// The Project and Page arguments are settable, so a handler can place the requested object
		/// in them for the raiser to read back. SeeProject.OpenPage uses the same exchange with its
		/// page argument.
		/// </summary>
		[DispId(5)]
		void ActiveProjectGet(ISeeProjectEventArg _eventArg);
		[DispId(6)]
		void ActivePageGet(ISeePageEventArg _eventArg);

		[DispId(7)]
		void ProjectZip(String _source, String _target, bool _failIfExists);
		[DispId(8)]
		void ProjectUnZip(String _source, String _target, bool _failIfExists);

        [DispId(9)]
        void ExecuteExtensionCommand(String _commandName, String _parameters);
		#endregion ********** EVENTS **********
	}

    #endregion ********** INTERFACE DEFINITIONS **********
}
