/*
 * Plain Exception subclass with three constructors, each passing its arguments to the base
 * Exception.
 */
using System;

namespace SeeCommon.XmlReport
{
	public class XmlReportException : Exception
	{
		public XmlReportException()
		{

		}

		public XmlReportException(string message)
			: base(message)
		{

		}

		public XmlReportException(string message, Exception innerException)
			: base(message, innerException)
		{

		}
	}
}
