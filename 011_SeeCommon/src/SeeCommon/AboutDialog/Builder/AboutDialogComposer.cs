/*
 * Builds the data for an About dialog from an XML layout file and caller-supplied text. The
 * constructors load the XML and check it against a schema held in the project's resources before
 * any other call can use it. Each text setter looks up its layout node in the XML, reads the
 * position and font from that node, and hands the finished element to an internal builder. The
 * path and background-image methods pass their arguments straight to the builder. Each method
 * returns the composer so that calls can be chained, and GenerateData ends the chain with whatever
 * the builder has collected.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace SeeCommon.AboutDialog.Builder {
    public class AboutDialogComposer : IAboutDialogComposer {
        /// <summary>
        /// Each composer owns its own builder. Every chained call on this composer adds to this one
        /// instance, and GenerateData reads the result from it.
        /// </summary>
        private IAboutDialogBuilder abouDialogBuilder = new AboutDialogBuilder();
        private XDocument config;

        /// <summary>
        /// XDocument.Load accepts a file path or a URI. A file that is missing or holds malformed
        /// XML throws here, before the schema is checked.
        /// </summary>
        public AboutDialogComposer(string configFilePath) {
            this.config = XDocument.Load(configFilePath);
            this.ValidateXsd();
        }

        /// <summary>
        /// The config is stored before ValidateXsd runs because ValidateXsd reads this.config. A
        /// document that fails validation makes the constructor throw.
        /// </summary>
        public AboutDialogComposer(XDocument config) {
            if (config == null) {
                throw new ArgumentNullException("config");
            }

            this.config = config;
            this.ValidateXsd();
        }

        /// <summary>
        /// 设置应用名称
        /// </summary>
        public IAboutDialogComposer SetApplicationName(string appName) {
            // The string is the name of the XML element that holds this label's layout. The schema
            // and the config file have to use the same name.
            this.abouDialogBuilder.AddElement(this.CreateAboutDialogElement("ApplicationNameLabel", appName));
            return this;
        }

        /// <summary>
        /// 设置版本信息
        /// </summary>
        /// <param name="version">比如V1.0.0.0</param>
        public IAboutDialogComposer SetVersion(string version) {
            this.abouDialogBuilder.AddElement(this.CreateAboutDialogElement("VersionLabel", version));
            return this;

        }

        /// <summary>
        /// 设置构建信息
        /// </summary>
        /// <param name="build">比如Buil20000101</param>
        public IAboutDialogComposer SetBuild(string build) {
            this.abouDialogBuilder.AddElement(this.CreateAboutDialogElement("BuildLabel", build));
            return this;
        }

        /// <summary>
        /// 设置链接信息
        /// </summary>
        public IAboutDialogComposer SetLink(string link) {
            // This is the only setter that passes true, so the link text becomes a
            // HyperlinkAboutDialogElement instead of a plain AboutDialogElement.
            this.abouDialogBuilder.AddElement(this.CreateAboutDialogElement("LinkLabel", link, true));
            return this;
        }

        /// <summary>
        /// 设置消息
        /// </summary>
        /// <param name="message">版权所有，侵权必究</param>
        public IAboutDialogComposer SetMessagge(string message) {
            this.abouDialogBuilder.AddElement(this.CreateAboutDialogElement("MessageLabel", message));
            return this;
        }

        /// <summary>
        /// 添加一份RTF文件的路径
        /// </summary>
        public IAboutDialogComposer AddLegalRightsFilePath(string path) {
            this.abouDialogBuilder.AddLegalRightsFilePath(path);
            return this;
        }

        /// <summary>
        /// 添加一份RTF文件的路径
        /// </summary>
        public IAboutDialogComposer AddEndUserLicenseAgreementFilePath(string path) {
            this.abouDialogBuilder.AddEndUserLicenseAgreementFilePath(path);
            return this;
        }

        /// <summary>
        /// 添加关于开源说明文件的路径
        /// </summary>
        public IAboutDialogComposer AddEnclosedLicensesDirectoryPath(string path) {
            this.abouDialogBuilder.AddEnclosedLicensesDirectoryPath(path);
            return this;
        }

        /// <summary>
        /// 指示为了产品安全，Splash Screen反编译说明
        /// </summary>
        public IAboutDialogComposer AddProtectionInformation() {
            this.abouDialogBuilder.AddProtectionInformation();
            return this;
        }

        /// <summary>
        /// 添加XML中起作用的背景图片
        /// </summary>
        public IAboutDialogComposer AddBackgroundImage(string imgPath) {
            this.abouDialogBuilder.AddBackgroundImage(imgPath);
            return this;
        }

        /// <summary>
        /// 添加窗口背景图片
        /// </summary>
        public IAboutDialogComposer AddBackgroundImage(System.Windows.Media.ImageBrush image) {
            this.abouDialogBuilder.AddBackgroundImage(image);
            return this;
        }

        /// <summary>
        /// 添加窗口背景图片
        /// </summary>
        public IAboutDialogComposer AddBackgroundImage(long image) {
            this.abouDialogBuilder.AddBackgroundImage(image);
            return this;
        }

        /// <summary>
        /// 添加窗口背景图片
        /// </summary>
        public IAboutDialogComposer AddBackgroundImage(System.Drawing.Bitmap bitmap) {
            this.abouDialogBuilder.AddBackgroundImage(bitmap);
            return this;
        }

        public IAboutDialogComposer AddBackgroundImage(Data.IAboutBackgroundImage image) {
            this.abouDialogBuilder.AddBackgroundImage(image);
            return this;
        }

        /// <summary>
        /// 根据这构建器构建的数据
        /// </summary>
        /// <returns>AboutDialog返回的类，使用这个类构建AboutDialog的窗口</returns>
        public Data.IAboutDialogData GenerateData() {
            // The builder creates the data, so its content depends on which Set and Add calls ran
            // before this one.
            return this.abouDialogBuilder.GenerateData();
        }

        private Data.IAboutDialogElement CreateAboutDialogElement(string configNodeName, string displayText, bool isHyperlink = false) {
            // Descendants searches the whole tree and FirstOrDefault keeps the first match in
            // document order. If no element has this name, node is null and the next attribute
            // access throws a NullReferenceException.
            var node = this.config.Descendants(configNodeName).FirstOrDefault();
            Data.IAboutDialogElement aboutDialogElement = isHyperlink ? new Data.HyperlinkAboutDialogElement() : new Data.AboutDialogElement();
            // X and Y are parsed with the invariant culture, so "12.5" means 12.5 even on a
            // machine that uses a comma as the decimal separator.
            double x = double.Parse(node.Attribute("X").Value, System.Globalization.CultureInfo.InvariantCulture);
            double y = double.Parse(node.Attribute("Y").Value, System.Globalization.CultureInfo.InvariantCulture);

            Data.IAboutFont font = new Data.AboutFont();
            // Size is parsed as an integer with the current culture. "12" works, but "12.5" throws
            // a FormatException.
            font.FontSize = int.Parse(node.Element("Font").Attribute("Size").Value);
            font.FontStyle = (FontStyle)new FontStyleConverter().ConvertFromString(node.Element("Font").Attribute("Style").Value);
            // Style and Weight take WPF names such as "Italic" or "Bold". Color goes through
            // BrushConverter, so a value such as "#FF0000" or "Red" gives a SolidColorBrush.
            font.FontColor = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString(node.Element("Font").Attribute("Color").Value);
            font.FontWeight = (FontWeight)new FontWeightConverter().ConvertFromString(node.Element("Font").Attribute("Weight").Value);
            font.FontFamily = (System.Windows.Media.FontFamily)new System.Windows.Media.FontFamilyConverter().ConvertFromString(node.Element("Font").Attribute("Family").Value);

            aboutDialogElement.Font = font;
            aboutDialogElement.Position = new System.Windows.Point(x, y);
            aboutDialogElement.DisplayText = displayText;
            return aboutDialogElement;
        }

        private void ValidateXsd() {
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            // The schema is added with an empty target namespace, so the config elements must not
            // be in any XML namespace.
            schemaSet.Add("", XmlReader.Create(new System.IO.StringReader(SeeCommon.Properties.Resources.ELVOTOR_Dialog_About_1_00)));
            // No event handler is passed, so the first validation error throws an
            // XmlSchemaValidationException.
            this.config.Validate(schemaSet, null);
        }
    }
}
