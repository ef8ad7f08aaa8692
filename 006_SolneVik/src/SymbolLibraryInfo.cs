using System.Collections.Generic;
using System.Xml.Serialization;

namespace SolneVik
{
    /// <summary>
    /// One symbol library as listed in the update server's Version.xml.
    /// </summary>
    public class SymbolLibraryInfo
    {
        public string LibraryName { get; set; }
        public int LibraryVersion { get; set; }
        public long FileSize { get; set; }
        public LibraryStatus Status { get; set; }
    }

    /// <summary>
    /// Root of Version.xml: the list of libraries.
    /// </summary>
    [XmlRoot("SymbolLibrariesInfos")]
    public class SymbolLibrariesInfos
    {
        [XmlArray("Libraries")]
        [XmlArrayItem("SymbolLibraryInfo")]
        public List<SymbolLibraryInfo> Libraries { get; set; } = new List<SymbolLibraryInfo>();
    }
}
