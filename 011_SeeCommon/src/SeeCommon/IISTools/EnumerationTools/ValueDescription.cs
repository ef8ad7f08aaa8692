/*
 * A value paired with its display text for list binding.
 */
namespace SeeCommon.IISTools.EnumerationTools
{
	public class ValueDescription
	{
		public object Value { get; set; }
		public object Description { get; set; }
	}
}
