/*
 * Event data that carries a caught exception plus a Handled flag, which stays false until a
 * handler sets it.
 */
using System;


namespace SeePropertyCard
{
	public class UIExceptionCatchedEventArgs : EventArgs
	{
		private Exception _Exception;
		private bool _Handled;

		public UIExceptionCatchedEventArgs (Exception exception)
		{
			_Exception = exception;

		}

		public Exception Exception
		{
			get {  return _Exception;  }
		}
		public bool Handled
		{
			get {  return _Handled;  }
			set { _Handled = value; }
		}
	}
}
