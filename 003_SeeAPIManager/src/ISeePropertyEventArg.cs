/*
 * Dispinterface for one property exchange: an integer id naming the property, and its Text, which
 * get handlers write and set handlers read.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
	#region ********** INTERFACE DEFINITIONS **********

	[Guid("D97DA3AA-C9C7-4D11-B5EE-163AEFCFD9B0")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]		//Interface won't show in type library.
	public interface ISeePropertyEventArg
	{
		#region ********** PROPERTIES **********

		[DispId(1)]
		int Id { get; set; }
		[DispId(2)]
		String Text { get; set; }

		#endregion ********** PROPERTIES **********
	}

	#endregion ********** INTERFACE DEFINITIONS **********
}
