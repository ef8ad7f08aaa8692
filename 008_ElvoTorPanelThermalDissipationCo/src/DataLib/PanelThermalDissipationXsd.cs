using System.IO;

namespace ElvoTor.PanelThermalDissipation.DataLib
{
    /// <summary>
    /// The schema of the thermal dissipation project, embedded beside this class.
    /// </summary>
    public static class PanelThermalDissipationXsd
    {
        public static string GetXmlSchemaAsString()
        {
            using (Stream stream = typeof(PanelThermalDissipationXsd).Assembly.GetManifestResourceStream("ElvoTor.PanelThermalDissipation.DataLib.PanelThermalDissipation.xsd"))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
