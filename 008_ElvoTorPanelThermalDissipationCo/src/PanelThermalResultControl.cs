using System.Windows.Forms;
using DevExpress.XtraEditors;
using ElvoTor.PanelThermalDissipation.XmlModel;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace ElvoTor.PanelThermalDissipation.Controls
{
    /// <summary>
    /// Shows the results page for a project, choosing a caller-supplied template first and the
    /// default for the same temperature band otherwise.
    /// </summary>
    internal class PanelThermalResultControl : XtraUserControl
    {
        private string underOrEqual55Template;
        private string over55DegreesTemplate;
        private string defaultUnderOrEqual55Template;
        private string defaultOver55DegreesTemplate;
        private IContainer components;
        private WebBrowser webBrowser;

        #region Properties

        /// <summary>
        /// The environment directory, defines the path to HTML templates
        /// </summary>
        public string EnvironmentDirectory
        {
            // Each assignment reloads both defaults, using the UI culture current at that moment;
            // set it before PopulateResults, or both templates may be null.
            set => LoadDefaultTemplates(value);
        }

        #endregion

        #region Constructor method

        /// <summary>
        /// Constructor method
        /// </summary>
        public PanelThermalResultControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loads the default templates located in the specified environment directory.
        /// </summary>
        /// <param name="envDir">The environment directory</param>
        private void LoadDefaultTemplates(string envDir)
        {
            defaultUnderOrEqual55Template = GetTemplate(envDir, "HTML results - Under 55.html");
            if (string.IsNullOrEmpty(defaultUnderOrEqual55Template))
            {
                defaultUnderOrEqual55Template = Properties.Resources.HTML_results___Under_55;
            }

            defaultOver55DegreesTemplate = GetTemplate(envDir, "HTML results - Over 55.html");
            if (string.IsNullOrEmpty(defaultOver55DegreesTemplate))
            {
                defaultOver55DegreesTemplate = Properties.Resources.HTML_results___Over_55;
            }
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        /// <param name="envDir">The environment directory.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>The template content.</returns>
        private string GetTemplate(string envDir, string fileName)
        {
            var content = string.Empty;
            if (!string.IsNullOrEmpty(envDir))
            {
                // The culture name picks the subfolder, so under de-DE the file is read from
                // envDir\de-DE\HTML results - Under 55.html.
                var filePath = Path.Combine(envDir, Thread.CurrentThread.CurrentUICulture.Name, fileName);
                if (File.Exists(filePath))
                {
                    // Any read or parse failure leaves the content empty, which the caller treats
                    // as missing and replaces with the built-in resource.
                    try
                    {
                        var element = LoadElement(filePath);
                        // Only the root element is kept, so an XML declaration or anything outside
                        // the root does not reach the page.
                        content = element.ToString();
                    }
                    catch { }
                }
            }

            return content;
        }

        /// <summary>
        /// Loads an XML element from a file without resolving external resources.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The loaded element.</returns>
        private static XElement LoadElement(string filePath)
        {
            // DTDs are parsed, but with no resolver, external references in them are not fetched.
            var settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Parse,
                XmlResolver = null
            };
            using (var reader = XmlReader.Create(filePath, settings))
            {
                return XElement.Load(reader);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the HTML templates from XDocument values.
        /// </summary>
        /// <param name="htmlUnderOrEqual55Degrees">The html under or equal 55 degrees.</param>
        /// <param name="htmlOver55Degrees">The html over 55 degrees.</param>
        public void SetHtmlTemplates(XDocument htmlUnderOrEqual55Degrees, XDocument htmlOver55Degrees)
        {
            // Passing null clears that override so the default template is used again.
            underOrEqual55Template = htmlUnderOrEqual55Degrees?.ToString();
            over55DegreesTemplate = htmlOver55Degrees?.ToString();
        }

        /// <summary>
        /// Populates the results.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="installationTypeMaterial">The installation type material.</param>
        public void PopulateResults(ELVOTOR_PANEL_THERMAL_DISSIPATION project, string installationTypeMaterial)
        {
            string layout;
            // Exactly 55 counts as under-or-equal, so 55.0 uses the first template and 55.1 the
            // second.
            if (project.OutputData.TemperatureMaxInside <= 55)
            {
                // A template set through SetHtmlTemplates wins even when the default is also
                // loaded; only null falls back.
                layout = HtmlPopulator.Populate(project, underOrEqual55Template ?? defaultUnderOrEqual55Template, installationTypeMaterial);
            }
            else
            {
                layout = HtmlPopulator.Populate(project, over55DegreesTemplate ?? defaultOver55DegreesTemplate, installationTypeMaterial);
            }

            webBrowser.DocumentText = layout;
        }

        private static string GetDefinitionXmlString(string envDirectory, string fileName)
        {
            var element = LoadElement(Path.Combine(envDirectory, fileName));
            return element.ToString();
        }

        #endregion

        #region Components

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            webBrowser = new WebBrowser();
            SuspendLayout();
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.Location = new System.Drawing.Point(0, 0);
            webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            webBrowser.Name = "webBrowser";
            webBrowser.Size = new System.Drawing.Size(345, 249);
            webBrowser.TabIndex = 1;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(webBrowser);
            Name = "CalculationControl";
            Size = new System.Drawing.Size(345, 249);
            ResumeLayout(false);
        }

        #endregion
    }
}
