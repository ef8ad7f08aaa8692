/*
 * Plain holder of a single settable message string.
 */
namespace SeeCommon.XmlReport
{
	public class SimpleReportDialogViewModel
	{
		public string Message { get; set; }
	}
}
