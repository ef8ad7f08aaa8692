/*
 * Hosts a thermal-dissipation project editor in which a navigation bar switches a shared property
 * card between lazily built documents (panel surface, temperatures, concurrency factor,
 * equipments, busbar, project attributes) and a results view. Every link handler first flushes the
 * open document through SaveActiveDocument, which can veto the switch when temperatures are
 * inconsistent, and then builds its document on first use and caches it. AcceptChanges copies all
 * cached documents back into the parsed project model through PropertyCardPopulator. Data enters
 * through LoadThermalDissipationData, which validates, parses and resets the caches. It leaves
 * through GetThermalDissipationData, which flushes, flags changed equipment and runs the
 * calculation before serializing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraNavBar.ViewInfo;
using ElvoTor.PanelThermalDissipation.Calculation;
using ElvoTor.PanelThermalDissipation.XmlModel;
using SeePropertyCard.Api;
using CultureId = SeePropertyCard.Api.CultureID;
using Button = System.Windows.Forms.Button;

namespace ElvoTor.PanelThermalDissipation.Controls
{
    public class PanelThermalDissipationControl : XtraUserControl
    {
        /// <summary>
        /// Result of the last SaveActiveDocument call; PrepareSave and the results handler read it
        /// to skip the calculation and keep the results hidden while the temperatures are invalid.
        /// </summary>
        private bool _allowControlChange = true;
        /// <summary>
        /// Parsed project model; it is null until SetData runs, and every handler and save path
        /// works on it.
        /// </summary>
        private ELVOTOR_PANEL_THERMAL_DISSIPATION project;
        /// <summary>
        /// Snapshot of each part number with the power dissipation it had at load, used to mark
        /// later edits as Modified.
        /// </summary>
        private List<ctPartNumber> defaultEquipments;
        /// <summary>
        /// Cached property-card documents, one per navigation item; null means not yet built, or
        /// dropped by SetData or ReloadEnvironment so the next click rebuilds it from the model.
        /// </summary>
        private ApiDocument equipmentsDocument;
        private ApiDocument busbarDocument;
        private ApiDocument concurrencyFactorDocument;
        private ApiDocument temperaturesDocument;
        private ApiDocument panelDocument;
        private ApiDocument projectAttrDocument;

        private IContainer components = null;
        private PanelThermalResultControl calculationControl;
        private PropertyCardElementHost propertyCardElementHost;
        private NavBarItem navBarItemEquipmentsList;
        private NavBarItem navBarItemTemperatures;
        private NavBarItem navBarItemPanelSurface;
        private NavBarItem navBarItemBusbar;
        private NavBarItem navBarItemShowResults;
        private NavBarItem navBarItemGeneral;
        private NavBarGroup navBarGroupElectricPanel;
        private NavBarGroup navBarGroupEquipments;
        private NavBarGroup navBarGroupCalculation;
        private NavBarControl navBarControl;
        private NavBarGroup navBarGroupProject;
        private NavBarItem navBarItemProjectAttributes;

        public PanelThermalDissipationControl()
        {
            InitializeComponent();
            // The result control must share the same environment folder as the property-card
            // definitions.
            environmentDirectory = GetDefaultEnvironment();
            calculationControl.EnvironmentDirectory = environmentDirectory;
            // Stays disabled until SetData has a project, because every link handler dereferences
            // project.
            navBarControl.Enabled = false;

            // Setup of "roll up" NavBarGroups
            navBarControl.MouseClick += navBarControl_MouseClick;

            // Expand Electric Panel and activate Panel surface item.
            navBarGroupElectricPanel.SelectedLinkIndex = 0;

            // Hide Project Attributes by default
            navBarGroupProject.Visible = false;
        }

        private string environmentDirectory;

        public event EventHandler<PanelPartNumberEventArgs> PanelPartNumberSelect;

        public string EnvironmentDirectory
        {
            get { return environmentDirectory; }
            // Ignores paths that do not exist and repeats of the current value, so a reload runs
            // only on a real change to an existing folder.
            set
            {
                if (Directory.Exists(value) && environmentDirectory != value)
                {
                    environmentDirectory = value;
                    ReloadEnvironment();
                }
            }
        }

        /// <summary>
        /// Pushes pending edits into the model before dropping every cached document, so the
        /// rebuilt documents pick up the new environment without losing user input.
        /// </summary>
        private void ReloadEnvironment()
        {
            calculationControl.EnvironmentDirectory = environmentDirectory;
            if (project != null)
            {
                AcceptChanges();
                equipmentsDocument = null;
                busbarDocument = null;
                concurrencyFactorDocument = null;
                temperaturesDocument = null;
                panelDocument = null;
                projectAttrDocument = null;
                // Re-clicking the selected link rebuilds and shows the current page at once rather
                // than leaving the old document on screen.
                if (navBarControl.SelectedLink != null)
                {
                    navBarControl.SelectedLink.PerformClick();
                }
            }
        }

        /// <summary>
        /// Resolves the "Env" folder beside the assembly's folder; an assembly in ".../App/bin"
        /// gives ".../App/Env".
        /// </summary>
        private static string GetDefaultEnvironment()
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "..", "Env"));
        }

        private void SetPropertyCardLanguage()
        {
            // The property card gets its display language from the current UI culture's LCID.
            CultureId displayCulture = new CultureId(Thread.CurrentThread.CurrentUICulture.LCID);
            propertyCardElementHost.DisplayCulture = displayCulture;
        }

        /// <summary>
        /// Loads the thermal dissipationData data.
        /// If the xmlData does not comply to the schema, then the method throws XmlException
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        public void LoadThermalDissipationData(XDocument xmlData)
        {
            XmlValidator.ValidateXml(xmlData);
            SetData(xmlData);
        }

        /// <summary>
        /// Gets the thermal dissipationData data.
        /// </summary>
        /// <returns></returns>
        public XDocument GetThermalDissipationData()
        {
            // PrepareSave runs the calculation, so the returned XML carries current results as
            // well as inputs.
            PrepareSave();
            // Round-trips through a string, so the caller gets a separate XDocument rather than
            // the model itself.
            return XDocument.Parse(project.ToString());
        }

        private void PrepareSave()
        {
            // The calculation below runs only when the active document passed validation;
            // otherwise the model is serialized as it stood before the refused edits.
            AcceptChanges();

            if (_allowControlChange)
            {
                CheckForEquipmentsModification();
                ThermalDissipationCalculation.Calculate(project);
            }
        }

        private void CheckForEquipmentsModification()
        {
            // Compares each current dissipation with the load-time snapshot: a snapshot of 12.5
            // with a current 15 gives "Yes", and editing it back to 12.5 gives "No". First throws
            // if a snapshot part number is no longer in the project's list.
            foreach (ctPartNumber item in defaultEquipments)
            {
                ctPartNumber individualPN = project.InputData.Equipments.PartNumber.First(e => e.PartNumber == item.PartNumber);
                if (individualPN.PowerDissipation != item.PowerDissipation)
                {
                    individualPN.Modified = "Yes";
                }
                else
                {
                    individualPN.Modified = "No";
                }
            }
        }

        /// <summary>
        /// Document values reach the model only when the active document was accepted.
        /// </summary>
        private void AcceptChanges()
        {
            if (SaveActiveDocument())
            {
                SaveToModel();
            }
        }

        /// <summary>
        /// Commits the card currently shown and reports whether navigation may proceed.
        /// </summary>
        private bool SaveActiveDocument()
        {
            _allowControlChange = true;
            if (propertyCardElementHost.Document != null)
            {
                // Compares references, which tells whether the card shown is the cached
                // temperatures document.
                if ((object)propertyCardElementHost.Document == (object)temperaturesDocument)
                {
                    _allowControlChange = ValidateTemperaturesDocument();
                    if (_allowControlChange)
                    {
                        propertyCardElementHost.Document.AcceptChanges();
                    }
                    else
                    {
                        // Link 1 of the Electric Panel group is Temperatures, so the selection
                        // goes back to the page whose values were refused.
                        navBarControl.SelectedLink = navBarGroupElectricPanel.ItemLinks[1];
                        return _allowControlChange;
                    }
                }
                else
                {
                    propertyCardElementHost.Document.AcceptChanges();
                }
            }

            return _allowControlChange;
        }

        private void SaveToModel()
        {
            // Every cached document is passed, including ones never opened and still null.
            PropertyCardPopulator.SaveBusbarValue(project, busbarDocument);
            PropertyCardPopulator.SaveConcurrencyFactorValue(project, concurrencyFactorDocument);
            PropertyCardPopulator.SaveEquipmentsValues(project, equipmentsDocument);
            PropertyCardPopulator.SavePanelValues(project, panelDocument);
            PropertyCardPopulator.SaveTemperaturesValues(project, temperaturesDocument);
            PropertyCardPopulator.SaveProjectAttributeValues(project.InputData.UserAttribute, projectAttrDocument);
        }

        public void SetHtmlTemplates(XDocument underOrEqual55DegreesHtmlTemplate, XDocument over55DegreesHtmlTemplate)
        {
            calculationControl.SetHtmlTemplates(underOrEqual55DegreesHtmlTemplate, over55DegreesHtmlTemplate);
        }

        private void SetData(XDocument xmlData)
        {
            // Temperatures missing from the input are filled with zeros, so the temperature page
            // and the calculation always have an object to work on.
            project = ELVOTOR_PANEL_THERMAL_DISSIPATION.Parse(xmlData.ToString());
            if (project.InputData.Temperature == null)
            {
                project.InputData.Temperature = new ctTemperature
                {
                    MaxInside = 0,
                    MinInside = 0,
                    MaxOutside = 0,
                    MinOutside = 0
                };
            }
            equipmentsDocument = null;
            temperaturesDocument = null;
            concurrencyFactorDocument = null;
            panelDocument = null;
            busbarDocument = null;
            projectAttrDocument = null;
            // Copies only part number and dissipation into new objects, so later edits to the
            // model do not alter the snapshot.
            defaultEquipments = project.InputData.Equipments.PartNumber.Select(pn => new ctPartNumber { PartNumber = pn.PartNumber, PowerDissipation = pn.PowerDissipation }).ToList();
            // Calls the handler directly to show the panel surface page; it also creates a default
            // Panel when the input has none. Index 0 then highlights the matching link.
            navBarItemPanelSurface_LinkClicked(null, null);
            navBarGroupElectricPanel.SelectedLinkIndex = 0;
            navBarControl.Enabled = true;
        }

        private void ShowPropertyCard()
        {
            propertyCardElementHost.Show();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Event handlers are called only from DevExpress NavBar.")]
        private void navBarItemProjectAttributes_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            if (SaveActiveDocument())
            {
                ShowPropertyCard();

                // Built once per project or environment and reused, so edits made before leaving
                // the page are kept in the cached document.
                if (projectAttrDocument == null)
                {
                    projectAttrDocument = PropertyCardPopulator.CreateProjectAttributesDefinition(project.InputData.UserAttribute, environmentDirectory);
                }

                SetPropertyCardLanguage();
                propertyCardElementHost.SetDocument(projectAttrDocument);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Event handlers are called only from DevExpress NavBar.")]
        private void navBarItemEquipmentsList_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            if (SaveActiveDocument())
            {
                ShowPropertyCard();

                if (equipmentsDocument == null)
                {
                    equipmentsDocument = PropertyCardPopulator
                        .CreateEquipmentsDefinition(project.InputData.Equipments, environmentDirectory);
                }

                propertyCardElementHost.SetDocument(equipmentsDocument);
                SetPropertyCardLanguage();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Event handlers are called only from DevExpress NavBar.")]
        private void navBarItemBusbar_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            if (SaveActiveDocument())
            {
                ShowPropertyCard();

                if (busbarDocument == null)
                {
                    // A missing busbar gets a zero-dissipation default, so the definition always
                    // has an object to bind to.
                    if (project.InputData.Busbar == null)
                    {
                        project.InputData.Busbar = new ctBusbar { PowerDissipation = 0 };
                    }
                    busbarDocument = PropertyCardPopulator.CreateBusbarDefinition(project.InputData.Busbar, environmentDirectory);
                }
                propertyCardElementHost.SetDocument(busbarDocument);
                SetPropertyCardLanguage();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Event handlers are called only from DevExpress NavBar.")]
        private void navBarItemPanelSurface_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            if (SaveActiveDocument())
            {
                ShowPropertyCard();

                if (panelDocument == null)
                {
                    // A missing panel defaults to steel with placing type "A".
                    if (project.InputData.Panel == null)
                    {
                        project.InputData.Panel = new ctPanel { Material = "Steel", PlacingType = "A" };
                    }

                    panelDocument = PropertyCardPopulator.CreatePanelSurfaceDefinition(project.InputData.Panel, environmentDirectory);
                    // Subscribed only when the document is created, so each panel document gets
                    // exactly one button handler.
                    PanelSurfaceEventsSubscription(panelDocument);
                }

                propertyCardElementHost.SetDocument(panelDocument);
                SetPropertyCardLanguage();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Event handlers are called only from DevExpress NavBar.")]
        private void navBarItemTemperatures_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            if (SaveActiveDocument())
            {
                ShowPropertyCard();

                if (temperaturesDocument == null)
                {
                    temperaturesDocument = PropertyCardPopulator.CreateTemperaturesDefinition(project.InputData.Temperature, environmentDirectory);
                }

                propertyCardElementHost.SetDocument(temperaturesDocument);
                SetPropertyCardLanguage();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Event handlers are called only from DevExpress NavBar.")]
        private void navBarItemShowResults_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            // Runs the save and calculation itself instead of SaveActiveDocument, so the results
            // reflect every edited page.
            PrepareSave();
            if (_allowControlChange)
            {
                propertyCardElementHost.Hide();
                // The caches may be empty after an environment reload; the panel document is
                // rebuilt because the material text is read from it.
                if (panelDocument == null)
                {
                    panelDocument = PropertyCardPopulator.CreatePanelSurfaceDefinition(project.InputData.Panel, environmentDirectory);
                    PanelSurfaceEventsSubscription(panelDocument);
                }
                StringProperty materialProperty = panelDocument.GetPropertyById<StringProperty>("MaterialProperty", "");
                // Finds the predefined entry selected in the material property, then its text in
                // the card's display culture; without a translation the raw Value is used. First
                // throws if ValueID matches no predefined entry.
                MultilanguageValue materialMultilanguage = materialProperty.PredefinedValues.First(val => val.Id == materialProperty.ValueID)
                    .MultilanguagePresentation.FirstOrDefault(lang => lang.Language == propertyCardElementHost.DisplayCulture);
                string panelMaterial = materialMultilanguage != null ? materialMultilanguage.Value : materialProperty.Value;

                calculationControl.PopulateResults(project, panelMaterial);
                calculationControl.Show();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Event handlers are called only from DevExpress NavBar.")]
        private void navBarItemGeneral_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            if (SaveActiveDocument())
            {
                ShowPropertyCard();

                if (concurrencyFactorDocument == null)
                {
                    concurrencyFactorDocument = PropertyCardPopulator
                        .CreateConcurrencyFactorDefinition(project.InputData.Equipments.ConcurrencyFactor, environmentDirectory);
                }
                propertyCardElementHost.SetDocument(concurrencyFactorDocument);
                SetPropertyCardLanguage();
            }
        }

        private void navBarControl_CustomDrawGroupCaption(object sender, CustomDrawNavBarElementEventArgs e)
        {
            ((NavGroupInfoArgs)e.ObjectInfo).ButtonBounds = Rectangle.Empty;
        }

        private void navBarControl_MouseClick(object sender, MouseEventArgs e)
        {
            // Toggles a group when its caption is clicked with the left button and no modifier
            // keys. Clicks on the group's own button are left to the control.
            if ((e.Button == MouseButtons.Left) && (ModifierKeys == Keys.None))
            {
                if (navBarControl.State == NavBarState.Normal)
                {
                    Point cp = navBarControl.PointToClient(MousePosition);
                    NavBarHitInfo hi = navBarControl.CalcHitInfo(cp);

                    if (hi.InGroupCaption && !hi.InGroupButton)
                    {
                        hi.Group.Expanded = !hi.Group.Expanded;
                    }
                }
            }
        }

        private void PanelSurfaceEventsSubscription(ApiDocument document)
        {
            // Button 1 of PartNumber asks the host, through PanelPartNumberSelect, for a panel and
            // fills the card from it; nothing changes when there is no subscriber or no panel is
            // returned. Button 2 clears the part number and unlocks the fields.
            document.StringPropertyButtonClicked += delegate (object s, StringPropertyButtonClickedEventArgs a)
            {
                if (a.Property.Id == "PartNumber")
                {
                    if (a.ButtonIndex == 1)
                    {
                        if (PanelPartNumberSelect != null)
                        {
                            PanelPartNumberEventArgs args = new PanelPartNumberEventArgs();
                            PanelPartNumberSelect(this, args);
                            if (args.PanelPartNumber != null)
                            {
                                PopulatePanelSurfaceData(args.PanelPartNumber);
                            }
                        }
                    }
                    else if (a.ButtonIndex == 2)
                    {
                        PropertyCardPopulator.SetPanelDataReadOnly(document, false);
                        project.InputData.Panel.PartNumber = null;

                        document.GetPropertyById<StringWithButtonsProperty>("PartNumber", "").Value = null;

                        // Re-setting the same document makes the card show the cleared value and
                        // the editable fields.
                        propertyCardElementHost.SetDocument(document);
                    }
                }
                //Manage placingType property
                else if (a.Property.Id == "PlacingTypе")
                {
                    ShowPlacingPositionsDialog(document);
                }
            };
        }

        private void PopulatePanelSurfaceData(PanelPartNumber panelSurfaceData)
        {
            // Writes into the shown document, which is the panel document because this runs from
            // its button handler.
            ApiDocument document = propertyCardElementHost.Document;
            string material = GetMaterialAsString(panelSurfaceData.Material);
            StringProperty materialProperty = document.GetPropertyById<StringProperty>("MaterialProperty", "");

            // Check if string is not empty
            if (material != String.Empty)
            {
                materialProperty.Value = material;
                materialProperty.ReadOnly = true;
            }
            else
            {
                XtraMessageBox.Show(Properties.Resources.IncorrectEnclosureMaterial, Properties.Resources.Warning);
                materialProperty.Value = "Stainless Steel";
                materialProperty.ReadOnly = false;
            }
            DoubleProperty depthProperty = document.GetPropertyById<DoubleProperty>("Depth", "");
            // Dimensions come from the chosen panel and are locked so they stay consistent with
            // its part number.
            depthProperty.Value = (decimal)panelSurfaceData.Depth;
            depthProperty.ReadOnly = true;

            DoubleProperty heightProperty = document.GetPropertyById<DoubleProperty>("Height", "");
            heightProperty.Value = (decimal)panelSurfaceData.Height;
            heightProperty.ReadOnly = true;

            DoubleProperty widthProperty = document.GetPropertyById<DoubleProperty>("Width", "");
            widthProperty.Value = (decimal)panelSurfaceData.Width;
            widthProperty.ReadOnly = true;

            document.GetPropertyById<StringWithButtonsProperty>("PartNumber", "").Value = panelSurfaceData.PartNumber;

            // Commits at once, so the values survive even if the user leaves the page without
            // further edits.
            document.AcceptChanges();
            propertyCardElementHost.SetDocument(document);
            SetPropertyCardLanguage();
        }

        /// <summary>
        /// Maps the enum to the display text the material property uses, for example
        /// MaterialType.StainlessSteel to "Stainless Steel".
        /// </summary>
        private static string GetMaterialAsString(MaterialType? material)
        {
            if (material != null)
            {
                switch (material)
                {
                    case MaterialType.Steel:
                        return "Steel";
                    case MaterialType.Plastic:
                        return "Plastic";
                    case MaterialType.StainlessSteel:
                        return "Stainless Steel";
                    case MaterialType.Aluminium:
                        return "Aluminium";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Shows the placing positions dialog.
        /// </summary>
        /// <param name="document">The document.</param>
        private void ShowPlacingPositionsDialog(ApiDocument document)
        {
            // The dialog opens at the current placing type and inherits the navigation bar's look
            // and feel; the using block disposes it after it closes.
            using (EnclosurePlacingPictureForm placingFrm = new EnclosurePlacingPictureForm(project.InputData.Panel.PlacingType))
            {
                placingFrm.LookAndFeel.ParentLookAndFeel = navBarControl.LookAndFeel;
                placingFrm.ShowDialog();

                if (placingFrm.DialogResult == DialogResult.OK)
                {
                    SeePropertyCard.Api.StringWithButtonsProperty prop = document.GetPropertyById<SeePropertyCard.Api.StringWithButtonsProperty>("PlacingTypе", "");

                    // Writes to the property and the model together, so the choice holds even
                    // before the document is next saved.
                    if (placingFrm.GetValue != null)
                    {
                        prop.Value = placingFrm.GetValue;
                        project.InputData.Panel.PlacingType = placingFrm.GetValue;
                    }

                }
            }
        }
        /// <summary>
        /// Validates the temperatures document. Checks min and max values are valid numbers.
        /// </summary>
        /// <returns></returns>
        private bool ValidateTemperaturesDocument()
        {
            Decimal? minInnTemp = temperaturesDocument.GetPropertyById<DoubleProperty>("MinInside", "").Value;
            Decimal? maxInnTemp = temperaturesDocument.GetPropertyById<DoubleProperty>("MaxInside", "").Value;
            Decimal? minOutTemp = temperaturesDocument.GetPropertyById<DoubleProperty>("MinOutside", "").Value;
            Decimal? maxOutTemp = temperaturesDocument.GetPropertyById<DoubleProperty>("MaxOutside", "").Value;
            bool returnValue = true;

            // Nullable comparisons are false when either side is null, so an empty field passes.
            // Min 40 with max 30 fails; the outside pair is checked only when the inside pair
            // passes, so at most one warning appears.
            if (minInnTemp > maxInnTemp)
            {
                XtraMessageBox.Show(Properties.ResourcesXml.MinTemperatureNotValid,
                        Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                returnValue = false;
            }
            else
            {
                if (minOutTemp > maxOutTemp)
                {
                    XtraMessageBox.Show(Properties.ResourcesXml.MaxTemperatureNotValid,
                        Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    returnValue = false;
                }
            }

            return returnValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PanelThermalDissipationControl));
            calculationControl = new PanelThermalResultControl();
            propertyCardElementHost = new PropertyCardElementHost();
            navBarItemEquipmentsList = new NavBarItem();
            navBarItemTemperatures = new NavBarItem();
            navBarItemPanelSurface = new NavBarItem();
            navBarItemBusbar = new NavBarItem();
            navBarItemShowResults = new NavBarItem();
            navBarItemGeneral = new NavBarItem();
            navBarGroupElectricPanel = new NavBarGroup();
            navBarGroupEquipments = new NavBarGroup();
            navBarGroupCalculation = new NavBarGroup();
            navBarControl = new NavBarControl();
            navBarGroupProject = new NavBarGroup();
            navBarItemProjectAttributes = new NavBarItem();
            ((ISupportInitialize)navBarControl).BeginInit();
            SuspendLayout();
            // 
            // calculationControl
            // 
            resources.ApplyResources(calculationControl, "calculationControl");
            calculationControl.Name = "calculationControl";
            // 
            // propertyCardElementHost
            // 
            propertyCardElementHost.BackColor = Color.DarkGray;
            propertyCardElementHost.BackColorTransparent = true;
            resources.ApplyResources(propertyCardElementHost, "propertyCardElementHost");
            propertyCardElementHost.Name = "propertyCardElementHost";
            propertyCardElementHost.ReadOnly = false;
            // 
            // navBarItemEquipmentsList
            // 
            resources.ApplyResources(navBarItemEquipmentsList, "navBarItemEquipmentsList");
            navBarItemEquipmentsList.Name = "navBarItemEquipmentsList";
            navBarItemEquipmentsList.LinkClicked += navBarItemEquipmentsList_LinkClicked;
            // 
            // navBarItemTemperatures
            // 
            resources.ApplyResources(navBarItemTemperatures, "navBarItemTemperatures");
            navBarItemTemperatures.Name = "navBarItemTemperatures";
            navBarItemTemperatures.LinkClicked += navBarItemTemperatures_LinkClicked;
            // 
            // navBarItemPanelSurface
            // 
            navBarItemPanelSurface.Appearance.ForeColor = (Color)resources.GetObject("navBarItemPanelSurface.Appearance.ForeColor");
            resources.ApplyResources(navBarItemPanelSurface, "navBarItemPanelSurface");
            navBarItemPanelSurface.Name = "navBarItemPanelSurface";
            navBarItemPanelSurface.LinkClicked += navBarItemPanelSurface_LinkClicked;
            // 
            // navBarItemBusbar
            // 
            resources.ApplyResources(navBarItemBusbar, "navBarItemBusbar");
            navBarItemBusbar.Name = "navBarItemBusbar";
            navBarItemBusbar.LinkClicked += navBarItemBusbar_LinkClicked;
            // 
            // navBarItemShowResults
            // 
            resources.ApplyResources(navBarItemShowResults, "navBarItemShowResults");
            navBarItemShowResults.Name = "navBarItemShowResults";
            navBarItemShowResults.LinkClicked += navBarItemShowResults_LinkClicked;
            // 
            // navBarItemGeneral
            // 
            resources.ApplyResources(navBarItemGeneral, "navBarItemGeneral");
            navBarItemGeneral.Name = "navBarItemGeneral";
            navBarItemGeneral.LinkClicked += navBarItemGeneral_LinkClicked;
            // 
            // navBarGroupElectricPanel
            // 
            resources.ApplyResources(navBarGroupElectricPanel, "navBarGroupElectricPanel");
            navBarGroupElectricPanel.Expanded = true;
            navBarGroupElectricPanel.ItemLinks.AddRange(new NavBarItemLink[]
            {
                new NavBarItemLink(navBarItemPanelSurface),
                new NavBarItemLink(navBarItemTemperatures)
            });
            navBarGroupElectricPanel.Name = "navBarGroupElectricPanel";
            // 
            // navBarGroupEquipments
            // 
            resources.ApplyResources(navBarGroupEquipments, "navBarGroupEquipments");
            navBarGroupEquipments.Expanded = true;
            navBarGroupEquipments.ItemLinks.AddRange(new NavBarItemLink[]
            {
                new NavBarItemLink(navBarItemGeneral),
                new NavBarItemLink(navBarItemEquipmentsList),
                new NavBarItemLink(navBarItemBusbar)
            });
            navBarGroupEquipments.Name = "navBarGroupEquipments";
            // 
            // navBarGroupCalculation
            // 
            resources.ApplyResources(navBarGroupCalculation, "navBarGroupCalculation");
            navBarGroupCalculation.Expanded = true;
            navBarGroupCalculation.ItemLinks.AddRange(new NavBarItemLink[]
            {
                new NavBarItemLink(navBarItemShowResults)
            });
            navBarGroupCalculation.Name = "navBarGroupCalculation";
            // 
            // navBarControl
            // 
            navBarControl.ActiveGroup = navBarGroupElectricPanel;
            navBarControl.BackColor = SystemColors.ActiveBorder;
            resources.ApplyResources(navBarControl, "navBarControl");
            navBarControl.DragDropFlags = NavBarDragDrop.None;
            navBarControl.Groups.AddRange(new NavBarGroup[]
            {
                navBarGroupProject,
                navBarGroupElectricPanel,
                navBarGroupEquipments,
                navBarGroupCalculation
            });
            navBarControl.Items.AddRange(new NavBarItem[]
            {
                navBarItemEquipmentsList,
                navBarItemTemperatures,
                navBarItemPanelSurface,
                navBarItemBusbar,
                navBarItemShowResults,
                navBarItemGeneral,
                navBarItemProjectAttributes
            });
            navBarControl.LinkSelectionMode = LinkSelectionModeType.OneInControl;
            navBarControl.Name = "navBarControl";
            navBarControl.OptionsNavPane.ExpandedWidth = (int)resources.GetObject("resource.ExpandedWidth");
            navBarControl.StoreDefaultPaintStyleName = true;
            // 
            // navBarGroupProject
            // 
            resources.ApplyResources(navBarGroupProject, "navBarGroupProject");
            navBarGroupProject.Expanded = true;
            navBarGroupProject.ItemLinks.AddRange(new NavBarItemLink[]
            {
                new NavBarItemLink(navBarItemProjectAttributes)
            });
            navBarGroupProject.Name = "navBarGroupProject";
            navBarGroupProject.SelectedLinkIndex = 0;
            // 
            // navBarItemProjectAttributes
            // 
            resources.ApplyResources(navBarItemProjectAttributes, "navBarItemProjectAttributes");
            navBarItemProjectAttributes.Name = "navBarItemProjectAttributes";
            navBarItemProjectAttributes.LinkClicked += navBarItemProjectAttributes_LinkClicked;
            // 
            // PanelThermalDissipationControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(propertyCardElementHost);
            Controls.Add(calculationControl);
            Controls.Add(navBarControl);
            Name = "PanelThermalDissipationControl";
            ((ISupportInitialize)navBarControl).EndInit();
            ResumeLayout(false);
        }
    }
}
