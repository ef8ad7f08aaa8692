/*
 * Dispinterface for page-event data: the page object, its integer id, a template string and a flag
 * on deleting all entities. SeeProject.OpenPage sets PageId and reads Page back after raising
 * PageOpen.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
	#region ********** INTERFACE DEFINITIONS **********

	[Guid("7E3B5A5C-D9D5-4A55-BDEE-38F527107A53")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
	public interface ISeePageEventArg
	{
		#region ********** PROPERTIES **********

		[DispId(1)]
        SeePage Page { get; set; }
		[DispId(2)]
		int PageId { get; set; }
		[DispId(3)]
		String PageTemplate { get; set; }
		[DispId(4)]
		bool DeleteAllEntities { get; set; }

		#endregion ********** PROPERTIES **********
	}

	#endregion ********** INTERFACE DEFINITIONS **********
}
