/*
 * Shows two symbols or two page templates side by side in two SeeX viewers and colours their
 * entities so that shared ones are dimmed and, optionally, the ones found on one side only stand
 * out. The caller sets the path, folder and name properties and TemplateViewMode before the form
 * loads. OnLoad resolves the user settings folder and calls OnReLoadDrawings, which imports the
 * colour settings file, loads both drawings, collects keyed entities from each side and recolours
 * them by comparing keys. The settings button edits the same five colour fields, writes them to
 * the XML file and reloads, so the fields, the file and the viewers stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using devDept.Eyeshot.Entities;

using SeeXControl;

namespace SeeSymbolSelector
{
    public partial class SeeCompareSymbolsDialog : XtraForm
    {        
        /// <summary>
        /// Escape closes the dialog from whichever child control has focus; returning true marks
        /// the key as handled so it is not passed on.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #region members
        /// <summary>
        /// When true, both viewers show page templates from the database paths alone, and the
        /// folder and name properties are not used.
        /// </summary>
        private bool templateViewMode = false;

        /// <summary>
        /// Left-side database path; with SymbolFolder1 and SymbolName1 it must be set before the
        /// form loads, because OnLoad reads these values.
        /// </summary>
        public string SymbolDbPath1
        { 
            get { return symbolDbPath1; }
            set { symbolDbPath1 = value; } 
        }
        public string SymbolFolder1
        {
            get { return symbolFolder1; }
            set { symbolFolder1 = value; }
        }
        public string SymbolName1
        {
            get { return symbolName1; }
            set { symbolName1 = value; }
        }

        /// <summary>
        /// Right-side counterpart of SymbolDbPath1, shown in the second viewer.
        /// </summary>
        public string SymbolDbPath2
        {
            get { return symbolDbPath2; }
            set { symbolDbPath2 = value; }
        }
        public string SymbolFolder2
        {
            get { return symbolFolder2; }
            set { symbolFolder2 = value; }
        }
        public string SymbolName2
        {
            get { return symbolName2; }
            set { symbolName2 = value; }
        }
        public bool TemplateViewMode
        {
            get { return templateViewMode; }
            set { templateViewMode = value; }
        }

        /// <summary>
        /// User settings folder, filled in OnLoad; it is joined to the file name by plain string
        /// concatenation, so it needs a trailing separator for the file to land inside the folder.
        /// </summary>
        private String commonPath = "";
        /// <summary>
        /// Prefix and postfix wrap the form Name to give the settings file name, for example
        /// "_SeeCompareSymbolsDialog.xmld".
        /// </summary>
        private String prefix = "_";
        private String postfix = ".xmld";
        private string symbolDbPath1 = "";
        private string symbolFolder1 = "";
        private string symbolName1 = "";
        private string symbolDbPath2 = "";
        private string symbolFolder2 = "";
        private string symbolName2 = "";

        /// <summary>
        /// The five colour settings below are what ExportSettings writes and ImportSettings
        /// restores; the initializers are the defaults used while no settings file exists.
        /// </summary>
        private bool useDifferenceColor = false;
        private System.Drawing.Color dimmingColor = System.Drawing.Color.Gray;
        private System.Drawing.Color differenceColor = System.Drawing.Color.Firebrick;
        private System.Drawing.Color backgroundTopColor = System.Drawing.SystemColors.InactiveCaption;
        private System.Drawing.Color backgroundBottomColor = System.Drawing.Color.White;
    
        #endregion
        public SeeCompareSymbolsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The settings path must be known before OnReLoadDrawings, since its first step reads the
        /// settings file from there.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            System.Reflection.Assembly assembly = typeof(SeeCompareSymbolsDialog).Assembly;
            this.commonPath = HelperFunctions.GetUserSettingPath(assembly);

            this.OnReLoadDrawings();
        }         

        private void OnReLoadDrawings()
        {
            // Import runs before the viewers are configured, so colours from the file already
            // apply to the backgrounds and to the entity colouring in this pass.
            this.ImportSettings();

            this.seeXCtrl1.ShowToolBar = true;
            this.seeXCtrl1.EnableRotation = false;
            this.seeXCtrl1.BackgroundTopColor = this.backgroundTopColor;
            this.seeXCtrl1.BackgroundBottomColor = this.backgroundBottomColor;

            this.seeXCtrl2.ShowToolBar = true;
            this.seeXCtrl2.EnableRotation = false;
            this.seeXCtrl2.BackgroundTopColor = this.backgroundTopColor;
            this.seeXCtrl2.BackgroundBottomColor = this.backgroundBottomColor;

            this.seeXCtrl1.UseCache = false;
            this.seeXCtrl2.UseCache = false;
            // Template mode shows only the page template of each database; otherwise each viewer
            // loads the named symbol from its database path and folder.
            if (this.templateViewMode == true)
            {
                this.seeXCtrl1.ShowPageTemplate(this.symbolDbPath1);
                this.seeXCtrl2.ShowPageTemplate(this.symbolDbPath2);
            }
            else
            {
                this.seeXCtrl1.ShowSymbol(this.symbolDbPath1, this.symbolFolder1, this.symbolName1, false);
                this.seeXCtrl2.ShowSymbol(this.symbolDbPath2, this.symbolFolder2, this.symbolName2, false);
            }

            // Both dictionaries are handed to ParseEntity for each top-level entity of their own
            // drawing; only their keys are compared below to decide which entities match.
            Dictionary<String, Entity> dic_entities1 = new Dictionary<String, Entity>();
            Dictionary<String, Entity> dic_entities2 = new Dictionary<String, Entity>();

            foreach (Entity ent in this.seeXCtrl1.DrawingObject.Entities)
            {
                this.ParseEntity(ent, dic_entities1, this.seeXCtrl1);
            }

            foreach (Entity ent in this.seeXCtrl2.DrawingObject.Entities)
            {
                this.ParseEntity(ent, dic_entities2, this.seeXCtrl2);
            }

            // With difference colouring on, every collected entity is first painted in the
            // difference colour; the next loop repaints the shared ones, so only entities whose
            // key exists on one side alone keep it.
            if (this.useDifferenceColor == true)
            {
                foreach (KeyValuePair<String, Entity> kvp in dic_entities1)
                    kvp.Value.Color = this.differenceColor;
                foreach (KeyValuePair<String, Entity> kvp in dic_entities2)
                    kvp.Value.Color = this.differenceColor;
            }

            // A key present in both dictionaries marks a matching pair, and both entities get the
            // dimming colour. Example: keys {a, b} on the left and {b, c} on the right dim both b
            // entries, while a and c keep their loaded colour or the difference colour.
            foreach (KeyValuePair<String, Entity> kvp in dic_entities1)
            {
                if (dic_entities2.ContainsKey(kvp.Key) == true)
                {
                    kvp.Value.Color = this.dimmingColor;
                    dic_entities2[kvp.Key].Color = this.dimmingColor;
                }
            }

            // Zoom fit runs last so each view frames its drawing after loading and recolouring.
            this.seeXCtrl1.DrawingObject.ZoomFit();
            this.seeXCtrl2.DrawingObject.ZoomFit();
        }

        /// <summary>
        /// Close button handler: the dialog yields no value to accept, so it always ends with
        /// Cancel.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Writes the five colour fields as Property elements with name and value attributes under
        /// Settings/Properties. Colours are stored as Color.ToString text, which ParseXmlColor
        /// reads back. Nothing is written when the settings folder does not exist.
        /// </summary>
        private void ExportSettings()
        {
            String fileName = this.prefix + this.Name + this.postfix;

            if (System.IO.Directory.Exists(this.commonPath) == true && fileName != "")
            {
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(this.commonPath + fileName))
                {
                    writer.WriteStartDocument();

                    writer.WriteStartElement("Settings");
                    writer.WriteStartElement("Properties");

                    writer.WriteStartElement("Property");
                    writer.WriteAttributeString("name", "useDifferenceColor");
                    // A bool formats as True or False, which Boolean.Parse accepts on import.
                    writer.WriteAttributeString("value", String.Format("{0}", this.useDifferenceColor));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Property");
                    writer.WriteAttributeString("name", "dimmingColor");
                    // A named colour formats as "Color [Gray]", any other as "Color [A=255, R=10,
                    // G=20, B=30]"; ParseXmlColor handles both shapes.
                    writer.WriteAttributeString("value", String.Format("{0}", this.dimmingColor));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Property");
                    writer.WriteAttributeString("name", "differenceColor");
                    writer.WriteAttributeString("value", String.Format("{0}", this.differenceColor));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Property");
                    writer.WriteAttributeString("name", "backgroundTopColor");
                    writer.WriteAttributeString("value", String.Format("{0}", this.backgroundTopColor));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Property");
                    writer.WriteAttributeString("name", "backgroundBottomColor");
                    writer.WriteAttributeString("value", String.Format("{0}", this.backgroundBottomColor));
                    writer.WriteEndElement();
                 
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteEndDocument();
                }
            }
        }

        /// <summary>
        /// Reads every Property element and updates only the field whose name matches and whose
        /// value is not empty; unknown names are ignored and properties missing from the file keep
        /// their current value.
        /// </summary>
        private void ImportSettings()
        {
            String fileName = this.prefix + this.Name + this.postfix;

            if (System.IO.Directory.Exists(this.commonPath) == true && fileName != "" && System.IO.File.Exists(this.commonPath + fileName) == true)
            {
                // Any read or parse failure is swallowed: fields set before the failing property
                // stay changed, later properties are skipped, and the dialog carries on with what
                // it has.
                try
                {
                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(this.commonPath + fileName))
                    {
                        reader.MoveToContent();
                        while (reader.Read())
                        {
                            if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "Property")
                            {
                                String propertyName = reader.GetAttribute("name");
                                String propertyValue = reader.GetAttribute("value");
                                if (propertyName == "useDifferenceColor" && propertyValue != "")
                                {
                                    this.useDifferenceColor = Boolean.Parse(propertyValue);
                                }
                                else if (propertyName == "dimmingColor" && propertyValue != "")
                                {
                                    this.dimmingColor = this.ParseXmlColor(propertyValue, this.dimmingColor);
                                }
                                else if (propertyName == "differenceColor" && propertyValue != "")
                                {
                                    this.differenceColor = this.ParseXmlColor(propertyValue, this.differenceColor);
                                }
                                else if (propertyName == "backgroundTopColor" && propertyValue != "")
                                {
                                    this.backgroundTopColor = this.ParseXmlColor(propertyValue, this.backgroundTopColor);
                                }
                                else if (propertyName == "backgroundBottomColor" && propertyValue != "")
                                {
                                    this.backgroundBottomColor = this.ParseXmlColor(propertyValue, this.backgroundBottomColor);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Turns Color.ToString text back into a colour and returns the given colour when the text
        /// has neither one nor four comma-separated parts. Example: "Color [A=255, R=10, G=20,
        /// B=30]" loses its prefix, brackets and channel labels, becomes "255, 10, 20, 30", splits
        /// into four parts and yields FromArgb(255, 10, 20, 30); "Color [Gray]" becomes "Gray" and
        /// goes to FromName.
        /// </summary>
        private System.Drawing.Color ParseXmlColor(String value, System.Drawing.Color color)
        {
            value = value.Replace("Color ", "");
            value = value.Replace("[", "");
            value = value.Replace("]", "");
            value = value.Replace("A=", "");
            value = value.Replace("R=", "");
            value = value.Replace("G=", "");
            value = value.Replace("B=", "");

            List<String> items = new List<String>();
            items = value.Split(new char[] { ',' }).ToList();
            if (items.Count == 1)
            {
                return System.Drawing.Color.FromName(value.Trim());
            }
            else if (items.Count == 4)
            {
                // A channel that is not a number, or lies outside 0 to 255, throws here; the only
                // caller, ImportSettings, catches it.
                return System.Drawing.Color.FromArgb(Int32.Parse(items[0].Trim()), Int32.Parse(items[1].Trim()), Int32.Parse(items[2].Trim()), Int32.Parse(items[3].Trim()));
            }
            else
            {
                return color;
            }
        }

        /// <summary>
        /// Opens the settings dialog on a copy of the current colour fields; on OK the fields are
        /// taken back, saved and the drawings reloaded, on cancel nothing changes.
        /// </summary>
        private void OnSettings(object sender, EventArgs e)
        {
            using (SeeCompareSettingsDialog dialog = new SeeCompareSettingsDialog())
            {
                dialog.UseDifferenceColor = this.useDifferenceColor;
                dialog.DimmingColor = this.dimmingColor;
                dialog.DifferenceColor = this.differenceColor;
                dialog.BackgroundTopColor = this.backgroundTopColor;
                dialog.BackgroundBottomColor = this.backgroundBottomColor;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.useDifferenceColor = dialog.UseDifferenceColor;
                    this.dimmingColor = dialog.DimmingColor;
                    this.differenceColor = dialog.DifferenceColor;
                    this.backgroundTopColor = dialog.BackgroundTopColor;
                    this.backgroundBottomColor = dialog.BackgroundBottomColor;

                    // Export must come before the reload, because OnReLoadDrawings starts by
                    // importing the file; writing first means it reads back the new values instead
                    // of replacing them with the old ones.
                    this.ExportSettings();
                    this.OnReLoadDrawings();
                }
            }
            // Focus returns to the left viewer whether the dialog was accepted or cancelled.
            this.seeXCtrl1.Focus();
        }
    }
}
