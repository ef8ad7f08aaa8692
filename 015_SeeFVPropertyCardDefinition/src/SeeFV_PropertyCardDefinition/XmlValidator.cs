using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using SeeCommon.XmlReport;
using SeeFV_PropertyCardDefinition.Properties;

namespace SeeFV_PropertyCardDefinition
{
    #region Interface IXmlValidator

    /// <summary>
    /// Interface defines methods to validate XML.
    /// </summary>
    public interface IXmlValidator
    {
        /// <summary>
        /// 	Method provides the complex XML validation.
        /// </summary>
        /// <param name="xmlDocument">Xml document.</param>
        /// <param name="validationReport">String report about xml file validation. Can be empty string.</param>
        /// <returns>True - if xml document is valid, False - otherwise.</returns>
        bool Validate(string xmlDocument, out string validationReport);
    }

    #endregion

    /// <summary>
    /// Class defines methods to validate data model XML.
    /// </summary>
    public class XmlValidator : IXmlValidator
    {
        #region Vars

        /// <summary>
        /// The xml report.
        /// </summary>
        private XmlReport xmlReport = new XmlReport();

        /// <summary>
        /// If during validation any error will be triggered - the value must turn to false (look at ValidationEventHandler method).
        /// </summary>
        private bool validationByXsdResult = true;

        #endregion

        #region IXmlValidator interface implementation

        /// <summary>
        /// Method provides the complex XML validation.
        /// </summary>
        /// <param name="strXmlDocument">Xml document.</param>
        /// <param name="validationReport">String report about xml file validation. Can be empty string.</param>
        /// <returns>True - if xml document is valid, False - otherwise.</returns>
        public bool Validate(string strXmlDocument, out string validationReport)
        {
            var validationResult = false;
            xmlReport = new XmlReport();

            try
            {
                if (strXmlDocument == null)
                    throw new ArgumentNullException("strXmlDocument");

                if (string.IsNullOrEmpty(strXmlDocument))
                    throw new ArgumentException("Argument strXmlDocument is empty string", "strXmlDocument");

                var xmlDocument = new XmlDocument();
                // Setting the resolver to null stops LoadXml from fetching external DTDs or
                // entities while parsing the input.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(strXmlDocument);

                // Validation sequence.
                if (ValidateXmlByXsd(xmlDocument) && ValidateMainNodesQuantity(xmlDocument))
                {
                    validationResult = true;
                }
                else
                {
                    // A single general error is added after the specific messages already written
                    // by the failed check.
                    xmlReport.WriteMessage(XmlReportMessageType.Error, Resources.GeneralValidationError);
                }
            }
            catch (XmlException exc)
            {
                xmlReport.WriteMessage(XmlReportMessageType.Error, exc.Message);
                // Parse errors are logged and then rethrown, so the caller gets an exception
                // instead of false; the finally block still fills validationReport.
                throw exc;
            }
            finally
            {
                // Runs on every exit path, so the report holds all messages written so far; the
                // report object is replaced at the start of each call, so it covers this document only.
                validationReport = xmlReport.SaveAsString();
            }

            return validationResult;
        }

        #endregion

        #region Validation by compatibility version XSD

        /// <summary>
        /// Validating of xsd version in the xml document and in the application.
        /// </summary>
        private bool ValidateXsdVersion(XmlDocument xmlDoc)
        {
            string xsdVersionInFile = GetXsdVersion(xmlDoc);
            if (xsdVersionInFile == null)
            {
                return false;
            }

            // 3.18 -> 3.
            string xsdDataModelDefition = Settings.Default.XsdVersion.Split('.')[0];

            // 3.17 -> 3.
            string xsdInFile = xsdVersionInFile.Split('.')[0];

            if (!xsdDataModelDefition.Equals(xsdInFile))
            {
                xmlReport.WriteMessage(XmlReportMessageType.Error,
                    string.Format(Resources.FileNotSupported, xsdVersionInFile, Settings.Default.XsdVersion));
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Checks whether the number of nodes in node does not exceed the parameter
        /// </summary>
        private bool ValidateMainNodesQuantity(XmlDocument xmlDocument)
        {
            // The node cannot be more than one.
            if (!CheckNodesCount(xmlDocument, "/ELVOTOR_PROPERTY_CARD_DEFINITION/MultilanguageValuesLanguageList", 1) ||
                !CheckNodesCount(xmlDocument, "/ELVOTOR_PROPERTY_CARD_DEFINITION/ActionScripts", 1) ||
                !CheckNodesCount(xmlDocument, "/ELVOTOR_PROPERTY_CARD_DEFINITION/SelectedProperty", 1) ||
                !CheckNodesCount(xmlDocument, "/ELVOTOR_PROPERTY_CARD_DEFINITION/CustomizationSettings", 1) ||
                !CheckNodesCount(xmlDocument, "/ELVOTOR_PROPERTY_CARD_DEFINITION/Messages", 1))
                return false;
            return true;
        }

        /// <summary>
        /// Checks whether the number of nodes does not exceed the parameter
        /// </summary>
        /// <param name="xmlDocument">Xml Document</param>
        /// <param name="nodeName">tag name</param>
        /// <param name="maxNodeCount">The maximum number</param>
        private bool CheckNodesCount(XmlDocument xmlDocument, string nodeName, int maxNodeCount)
        {
            var taskNodesCount = xmlDocument.SelectNodes(nodeName);
            //When there is more nodes than expected
            if (taskNodesCount != null && taskNodesCount.Count > maxNodeCount)
            {
                xmlReport.WriteMessage(XmlReportMessageType.Error, string.Format(Resources.ValidationError_WrongNumberOfNodes, nodeName, maxNodeCount));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Getting target xsd version based on xml document.
        /// </summary>
        public string GetXsdVersion(XmlDocument xmlDoc)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException("xmlDoc");
            }

            // The relative path matches only when the root element has this name; any other root
            // is reported and gives null.
            XmlNode mainNode = xmlDoc.SelectSingleNode("ELVOTOR_PROPERTY_CARD_DEFINITION");
            if (mainNode == null)
            {
                xmlReport.WriteMessage(XmlReportMessageType.Error, Resources.XsdMainNodeNotFound);
                return null;
            }

            if (mainNode.Attributes == null)
            {
                xmlReport.WriteMessage(XmlReportMessageType.Error, Resources.XsdLackOfAttributesInMainNode);
                return null;
            }

            XmlAttribute xsdVersion = mainNode.Attributes["XSDversion"];
            // A missing XSDversion attribute is reported as an error and gives null rather than
            // throwing.
            if (xsdVersion == null || xsdVersion.Value == null)
            {
                xmlReport.WriteMessage(XmlReportMessageType.Error, Resources.XsdVersionNotFound);
                return null;
            }

            return xsdVersion.Value;
        }

        #endregion

        #region Interception of validation events by XSD

        /// <summary>
        /// Обработчик событий при возникновении проблем в процессе валидации файла (вызывается только в случае Error or Warning) по словарю данных.
        /// </summary>
        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            switch (e.Severity)
            {
                case XmlSeverityType.Error:

                    // Any schema error makes the result false for the current validation; warnings
                    // are only reported and do not change it.
                    validationByXsdResult = false;

                    xmlReport.WriteMessage(XmlReportMessageType.Error,
                        string.Format(Resources.Error_XsdValidationError, e.Message));

                    break;

                case XmlSeverityType.Warning:

                    xmlReport.WriteMessage(XmlReportMessageType.Warning,
                        string.Format(Resources.Warning_XsdValidationWarning,
                            e.Message));

                    break;
            }
        }

        #endregion

        #region Validation by XSD

        /// <summary>
        /// 	Метод, выполняющий функцию получения XSD-схемы в которой закодирован словарь данных.
        /// </summary>
        /// <returns>Строка, представляющая собой словарь данных.</returns>
        private string GetXsdString()
        {
            var thisAssembly = Assembly.GetExecutingAssembly();
            // The resource name is the default namespace, the XSD folder and the file name from
            // settings, so renaming the embedded file means updating the setting too.
            var resourceName = "SeeFV_PropertyCardDefinition.XSD." + Settings.Default.XsdFileName;

            string strXsdDocument;

            using (var fileStream = thisAssembly.GetManifestResourceStream(resourceName))
            {
                if (fileStream != null)
                    using (var reader = new StreamReader(fileStream))
                    {
                        strXsdDocument = reader.ReadToEnd();
                    }
                else
                    throw new NullReferenceException("Cannot get ManifestResourceStream based on resource name: "+ resourceName );
            }

            return strXsdDocument;
        }

        /// <summary>
        /// Метод, выполняющий функцию валидции файла XML-сообщения по XSD-схеме, требующей от файлов определенной структуры.
        /// </summary>
        public bool ValidateXmlByXsd(XmlDocument xmlDoc)
        {
            // Validation of xml file to xsd version.
            if (xmlDoc == null)
            {
                throw new ArgumentNullException("xmlDoc");
            }

            var strXsd = GetXsdString();
            if (string.IsNullOrEmpty(strXsd))
            {
                xmlReport.WriteMessage(XmlReportMessageType.Error, string.Format(Resources.Error_XsdValidationError, Resources.Error_CannotReadXsdFromResources));
                return false;
            }
            var schema = new XmlSchema();
            validationByXsdResult = true;

            // The schema is read with the same handler, so problems in the schema are reported
            // alongside document errors and also set the result to false.
            schema = XmlSchema.Read(new XmlTextReader(new StringReader(strXsd)), ValidationEventHandler);

            xmlDoc.Schemas.Add(schema);

            // Validate checks the document against every schema in xmlDoc.Schemas and reports each
            // problem through the handler instead of throwing.
            xmlDoc.Validate(ValidationEventHandler);

            return validationByXsdResult;
        }

        #endregion
    }
}
