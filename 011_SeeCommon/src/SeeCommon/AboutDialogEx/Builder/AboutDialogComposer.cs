using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Globalization;
using SeeCommon.AboutDialogEx.Builder.Internal;
using SeeCommon.AboutDialogEx.Data;
using SeeCommon.BusinessVersionInfoEx;
using SeeCommon.Properties;

namespace SeeCommon.AboutDialogEx.Builder
{
    /// <summary>
    /// IAboutDialogComposer implementor used to produce IAboutDialogData.
    /// Those object contains configuration data being passed to AboutDialog class
    /// to set AboutDialog appearance
    /// </summary>
    public class AboutDialogComposer : IAboutDialogComposer
    {
        #region Fields

        /// <summary>
        /// holder for configuration data as XDocument
        /// </summary>
        private XDocument config;

        /// <summary>
        /// Every composer wraps its own builder, so the elements of one composer never appear in
        /// another's data.
        /// </summary>
        private IAboutDialogBuilder aboutDialogBuilder = new AboutDialogBuilder();

        #endregion Fields

        /// <summary>
        /// Instantiate AboutDialogComposer using XML configuration file
        /// </summary>
        /// <param name="configFilePath">XML configuration file path</param>
        /// <exception cref="System.Xml.Schema.XmlSchemaValidationException">Thrown when XML data doesn't match a schema</exception>
        public AboutDialogComposer(string configFilePath)
        {
            // A missing or malformed file throws during load, before schema checking.
            this.config = XDocument.Load(configFilePath);
            // Validation happens once at construction, so the element lookups later can assume the
            // schema's layout.
            ValidateXsd();
        }

        /// <summary>
        /// Instantiate AboutDialogComposer using XML configuration file
        /// </summary>
        /// <param name="config">XDocument containing XML configuration data</param>
        /// <exception cref="System.ArgumentNullException">Thrown when config==null</exception>
        /// <exception cref="System.Xml.Schema.XmlSchemaValidationException">Thrown when XML data doesn't match a schema</exception>
        public AboutDialogComposer(XDocument config)
        {
            if (config == null)
                throw new ArgumentNullException("config");

            this.config = config;
            // An invalid document throws here, so no composer exists for it.
            ValidateXsd();
        }

        /// <summary>
        /// Concatenates parameter with predefined string and sets that string as application version to be displayed
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public IAboutDialogComposer SetVersion(string version)
        {
            // Null or empty input adds nothing, so no bare "Version" label appears.
            if (!string.IsNullOrEmpty(version))
            {
                // Each call adds another element; calling twice shows two version labels.
                this.aboutDialogBuilder
                    .AddElement(CreateAboutDialogElement
                    ("VersionLabel", Resources.AboutDlg_Version + " " + version));
            }

            return this;
        }

        /// <summary>
        /// Concatenates parameter with predefined string and sets that string as application build number to be displayed
        /// </summary>
        /// <param name="build"></param>
        /// <returns></returns>
        public IAboutDialogComposer SetBuild(string build)
        {
            if (!string.IsNullOrEmpty(build))
            {
                this.aboutDialogBuilder
                    .AddElement(CreateAboutDialogElement
                    ("BuildLabel", Resources.AboutDlg_Build + " " + build));
            }

            return this;
        }

        /// <summary>
        /// Sets hyperlink to base SEE web page
        /// </summary>
        /// <returns></returns>
        public IAboutDialogComposer SetLink()
        {
            // The link text always comes from resources; only this call passes true for a
            // hyperlink element.
            this.aboutDialogBuilder
                .AddElement(CreateAboutDialogElement
                ("LinkLabel", Resources.AboutDlg_Link, true));

            return this;
        }

        /// <summary>
        /// Sets message to be displayed
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public IAboutDialogComposer SetMessagge(string message)
        {
            // Unlike version and build, the message is added even when null or empty.
            this.aboutDialogBuilder
                .AddElement(CreateAboutDialogElement
                ("MessageLabel", message));

            return this;
        }

        /// <summary>
        /// Add a path to a local file containing Legal Rights
        /// </summary>
        /// <param name="path">Path to a file</param>
        /// <returns></returns>
        public IAboutDialogComposer AddLegalRightsFilePath(string path)
        {
            this.aboutDialogBuilder.AddLegalRightsFilePath(path);

            return this;
        }

        /// <summary>
        /// Add a path to a local file containing End User License Agreement
        /// </summary>
        /// <param name="path">Path to a file</param>
        /// <returns></returns>
        public IAboutDialogComposer AddEndUserLicenseAgreementFilePath(string path)
        {
            this.aboutDialogBuilder.AddEndUserLicenseAgreementFilePath(path);

            return this;
        }

        /// <summary>
        /// Add a path to folder containing enclosed licenses
        /// </summary>
        /// <param name="path">Path to a folder</param>
        /// <returns></returns>
        public IAboutDialogComposer AddEnclosedLicensesDirectoryPath(string path)
        {
            this.aboutDialogBuilder.AddEnclosedLicensesDirectoryPath(path);

            return this;
        }

        /// <summary>
        /// Add a path to a local file containing Privacy Information
        /// </summary>
        /// <param name="path">Path to a file</param>
        /// <returns></returns>
        public IAboutDialogComposer AddPrivacyInformationFilePath(string path)
        {
            this.aboutDialogBuilder.AddPrivacyInformationFilePath(path);

            return this;
        }

        /// <summary>
        /// Add the option for the display of the Protection Information licenses
        /// </summary>
        /// <returns></returns>
        public IAboutDialogComposer AddProtectionInformation()
        {
            this.aboutDialogBuilder.AddProtectionInformation();

            return this;
        }

        /// <summary>
        /// Adds background image
        /// </summary>
        /// <param name="imgPath">local file path</param>
        /// <returns></returns>
        public IAboutDialogComposer AddBackgroundImage(string imgPath)
        {
            this.aboutDialogBuilder.AddBackgroundImage(imgPath);

            return this;
        }

        /// <summary>
        /// Set the background image as ImageBrush object
        /// </summary>
        /// <param name="image">ImageBrush object</param>
        /// <returns></returns>
        public IAboutDialogComposer AddBackgroundImage(ImageBrush image)
        {
            this.aboutDialogBuilder.AddBackgroundImage(image);

            return this;
        }

        /// <summary>
        /// Set the background image as long image
        /// </summary>
        /// <param name="image">long image</param>
        /// <returns></returns>
        public IAboutDialogComposer AddBackgroundImage(long image)
        {
            this.aboutDialogBuilder.AddBackgroundImage(image);

            return this;
        }

        /// <summary>
        /// Set the background image as bitmap
        /// </summary>
        /// <param name="bitmap">Bitmap object</param>
        /// <returns></returns>
        public IAboutDialogComposer AddBackgroundImage(System.Drawing.Bitmap bitmap)
        {
            this.aboutDialogBuilder.AddBackgroundImage(bitmap);

            return this;
        }

        /// <summary>
        /// Set the background image as IAboutBackgroundImage object
        /// </summary>
        /// <param name="image">IAboutBackgroundImage object</param>
        /// <returns></returns>
        public IAboutDialogComposer AddBackgroundImage(IAboutBackgroundImage image)
        {
            this.aboutDialogBuilder.AddBackgroundImage(image);

            return this;
        }

        /// <summary>
        /// Sets the language using LCID
        /// </summary>
        /// <param name="LCID"></param>
        /// <returns></returns>
        public IAboutDialogComposer SetLanguage(int LCID)
        {
            this.aboutDialogBuilder.SetCultureInfo(LCID);

            return this;
        }

        /// <summary>
        /// Sets the language using CultureInfo
        /// </summary>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public IAboutDialogComposer SetLanguage(CultureInfo cultureInfo)
        {
            this.aboutDialogBuilder.SetCultureInfo(cultureInfo);

            return this;
        }

        /// <summary>
        /// Add standard product license agreements files
        /// </summary>
        /// <param name="generalProductInformation">Source of the file paths</param>
        /// <param name="eulaType">Type of the EULA</param>
        /// <returns></returns>
        public IAboutDialogComposer AddGeneralProductInformation(GeneralProductInformation generalProductInformation, EulaType eulaType)
        {
            this.aboutDialogBuilder.AddGeneralProductInformation(generalProductInformation, eulaType);

            return this;
        }

        /// <summary>
        /// Initialize form with Business_Version_Info.xml file
        /// </summary>
        /// <param name="xmlFilePath"></param>
        /// <returns></returns>
        public IAboutDialogComposer AddBusinessVersionInfo(string xmlFilePath)
        {
            // Values the reader does not fill stay empty, and SetBuild and SetVersion then skip
            // them.
            var bi = new BusinessVersionInfoEx.BusinessVersionInfo();
            var productName = string.Empty;
            var productVersion = string.Empty;
            var productBuild = string.Empty;
            bi.GetInformation(xmlFilePath, ref productName, ref productVersion, ref productBuild);
            // Build is added before version, so it comes first in the element list.
            this.SetBuild(productBuild);
            this.SetVersion(productVersion);

            return this;
        }

        /// <summary>
        /// Get encapsulated data internal state
        /// </summary>
        /// <returns></returns>
        public IAboutDialogData GenerateData()
        {
            return this.aboutDialogBuilder.GenerateData();
        }

        /// <summary>
        /// Create a fully-functional AboutDialogElement object from XML configuration data
        /// </summary>
        /// <param name="configNodeName">Name of the XML configuration node to create object from</param>
        /// <param name="displayText">String to be displayed</param>
        /// <returns></returns>
        private IAboutDialogElement CreateAboutDialogElement(string configNodeName, string displayText,
                                                             bool isHyperlink = false)
        {
            // If the node is absent, xmlElement is null and the next attribute access throws a
            // NullReferenceException.
            var xmlElement = config.Descendants(configNodeName).FirstOrDefault();

            var dialogElement = isHyperlink
                                    ? new HyperlinkAboutDialogElement()
                                    : new AboutDialogElement();
            // Invariant culture keeps "12.5" parsing as 12.5 whatever the user's locale.
            var x = double.Parse(xmlElement.Attribute("X").Value, CultureInfo.InvariantCulture);
            var y = double.Parse(xmlElement.Attribute("Y").Value, CultureInfo.InvariantCulture);
            var font = new AboutFont();
            // The font size is parsed with the current culture, unlike the position.
            font.FontSize = int.Parse(xmlElement.Element("Font").Attribute("Size").Value);
            // The converters throw on text they cannot read, such as an unknown style or color
            // name.
            font.FontStyle = (FontStyle)(new FontStyleConverter()).ConvertFromString
                             (xmlElement.Element("Font").Attribute("Style").Value);
            // The cast fails with an InvalidCastException if the color text makes a brush that is
            // not a SolidColorBrush.
            font.FontColor = (SolidColorBrush)(new BrushConverter()).ConvertFromString
                             (xmlElement.Element("Font").Attribute("Color").Value);
            font.FontWeight = (FontWeight)(new FontWeightConverter()).ConvertFromString
                              (xmlElement.Element("Font").Attribute("Weight").Value);
            font.FontFamily = (FontFamily)(new FontFamilyConverter()).ConvertFromString
                              (xmlElement.Element("Font").Attribute("Family").Value);

            dialogElement.Font = font;
            dialogElement.Position = new Point(x, y);
            dialogElement.DisplayText = displayText;

            return dialogElement;
        }

        /// <summary>
        /// Validate local XML configuration file
        /// </summary>
        private void ValidateXsd()
        {
            XmlSchemaSet sc = new XmlSchemaSet();
            // An empty namespace means the configuration elements must have no namespace to match
            // the schema.
            sc.Add("", XmlReader.Create(new StringReader(Resources.ELVOTOR_Dialog_About_2_00)));
            // A null handler makes the first schema error throw an XmlSchemaValidationException
            // rather than being collected.
            this.config.Validate(sc, null);
        }
    }
}
