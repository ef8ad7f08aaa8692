/*
 * Source dispinterface for SeeProject, whose COM sinks receive its events by DispId. Each method
 * name matches a SeeProject event so that the interop layer can route them. Property text and lock
 * state travel in ISeePropertyEventArg, and page opening in ISeePageEventArg.
 */
using System.Runtime.InteropServices;

namespace See.API.Manager
{
	#region ********** INTERFACE DEFINITIONS **********

	[Guid("EFCD93B9-4A06-49D2-85BC-21F9864DB609")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
	public interface ISeeProjectEvents
	{
		#region ********** EVENTS **********

        [DispId(1)]
        void PropertyGetText(ISeePropertyEventArg _eventArg);

        [DispId(2)]
        void PropertySetText(ISeePropertyEventArg _eventArg);

        [DispId(3)]
        void PageOpen(ISeePageEventArg _eventArg);

		[DispId(4)]
        void AllPagesRefresh(bool _refreshAllEntities);

         [DispId(5)]
        void AllPageTemplatesRefresh();

         [DispId(6)]
        void ProjectTreeReload();

        [DispId(7)]
        void ProjectSave();
       
        [DispId(8)]
        void PropertyWindowRefresh();

        [DispId(9)]
        void ProjectClose();

        /// <summary>
        /// The lock events reuse the property argument. The state is written as text under the id
        /// that SeeProject.SetLocked and GetLocked both use.
        /// </summary>
        [DispId(10)]
        void PropertySetLocked(ISeePropertyEventArg _eventArg);
        [DispId(11)]
        void PropertyGetLocked(ISeePropertyEventArg _eventArg);

		#endregion ********** EVENTS **********
	}

	#endregion ********** INTERFACE DEFINITIONS **********
}
