/*
 * Checks an XDocument against the XSD text returned by PanelThermalDissipationXsd, and throws one
 * exception holding every reported message if any issue is found. The schema is parsed again on
 * each call.
 */
using ElvoTor.PanelThermalDissipation.DataLib;
using System.IO;
using System.Xml.Linq;
using System.Xml.Schema;

namespace ElvoTor.PanelThermalDissipation.Controls
{
    static class XmlValidator
    {
        #region Methods
        public static void ValidateXml( XDocument xmlData )
        {
            using( var xsdStream = new StringReader( PanelThermalDissipationXsd.GetXmlSchemaAsString() ) )
            {
                var s = System.Xml.Schema.XmlSchema.Read(xsdStream, null);
                var schemas = new XmlSchemaSet();
                schemas.Add( s );
                ThermalDissipationXmlValidationException ex = null;
                // The handler collects messages instead of throwing, so validation goes on past
                // the first problem. The exception is only created on the first report, so a
                // document with no issues leaves ex null.
                xmlData.Validate( schemas, (o, e) =>
                {
                    if (ex == null)
                    {
                        ex = new ThermalDissipationXmlValidationException("Xml validation failed!");
                    }

                    if (e.Severity == XmlSeverityType.Warning)
                    {
                        ex.AddWarning(e.Message);
                    }
                    else if (e.Severity == XmlSeverityType.Error)
                    {
                        ex.AddError(e.Message);
                    }
                });
                // A warning on its own also leads to the throw, because ex is created for any
                // severity.
                if (ex != null)
                {
                    throw ex;
                }
            }
        }
        #endregion
    }
}
