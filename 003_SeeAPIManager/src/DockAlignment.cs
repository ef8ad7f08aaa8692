/*
 * COM-visible enum naming the edge a docking pane attaches to, with None first so that it has the
 * value 0.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
	#region ********** ENUMS **********

	[Guid("7137552C-5D0E-44C3-AE9D-8061624D4E93")]
	[ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public enum DockAlignment
	{
        None,
		Left,
		Right,
        Top,
		Bottom
	}

	#endregion ********** ENUMS **********
}
