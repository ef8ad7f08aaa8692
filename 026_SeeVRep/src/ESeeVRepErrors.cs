using System;

namespace SeeVRep
{
	/// <summary>
	/// Results of the ISeeVRep_1 methods. eOK is 0 so COM clients can test for success against 0.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public enum ESeeVRepErrors
	{
		eOK = 0,
		eRepositoryNotFound,
		eRepositoryNotSet,
		eWrongPassword,
		eFileOrLabelNotFound,
		eInvalidParameter,
		eIOError
	}
}
