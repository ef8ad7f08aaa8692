/*
 * Settable name and value pair with a type, implementing IMetadataItem.
 */
namespace SeeCommon.XmlReport
{
	public class MetadataItem : IMetadataItem
	{
		public string Name { get; set; }
		public string Value { get; set; }

		public MetadataItemType Type { get; set; }
	}
}
