/*
 * Pairs a string value with a list of metadata items; both start null.
 */
using System.Collections.Generic;

namespace SeeCommon.XmlReport
{
	public class TableCell
	{
		public string Value { get; set; }
		public IList<IMetadataItem> Metadata { get; set; }
	}
}
