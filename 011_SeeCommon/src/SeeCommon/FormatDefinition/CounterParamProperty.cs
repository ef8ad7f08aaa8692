/*
 * Holds the yes/no choices of a counter format block, plus a free user attribute name, and edits
 * them in a WPF panel. The constructor, called by the XML reader and by Clone, fills the public
 * properties. GetPropertyUI then builds fresh controls seeded from those properties, and
 * UpdateData copies the control state back, optionally dropping the control references afterwards.
 * The attribute name text box and its label are shown only while the user-attribute check box is
 * ticked; this rule is applied when the panel is built and again on every check or uncheck. The
 * stored values live in the auto-properties, so they outlast the controls.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    /// <summary> Classe définissant les propriétés pour un format compteur </summary>
    class CounterParamProperty : BaseProperty
    {
        /// <summary>
        /// Checkbox Primary node
        /// </summary>
        public bool CounterParam_WireType { set; get; }
        public bool CounterParam_Gauge { set; get; }
        public bool CounterParam_PartNumber { set; get; }
        public bool CounterParam_ColorRequirement { set; get; }
        public bool CounterParam_Segregation { set; get; }
        public bool CounterParam_Net { set; get; }
        public bool CounterParam_Harness { set; get; }
        public bool CounterParam_FunctionalGroup { set; get; }
        public bool CounterParam_UserAttribute { set; get; }
        /// <summary>
        /// Free attribute name, kept even when CounterParam_UserAttribute is false; the writer
        /// stores an empty string in that case, so the name does not survive a save while the box
        /// is unticked.
        /// </summary>
        public string CounterParam_UserAttributeName { set; get; }

        /// <summary>
        /// Graphic Controls
        /// </summary>
        private CheckBox _CounterParam_WireType;
        /// <summary>
        /// The control fields stay null until GetPropertyUI runs; UpdateData and RB_Checked test
        /// them for null before reading.
        /// </summary>
        private CheckBox _CounterParam_Gauge;
        private CheckBox _CounterParam_PartNumber;
        private CheckBox _CounterParam_ColorRequirement;
        private CheckBox _CounterParam_Segregation;
        private CheckBox _CounterParam_Net;
        private CheckBox _CounterParam_Harness;
        private CheckBox _CounterParam_FunctionalGroup;
        private CheckBox _CounterParam_UserAttribute;
        private Label _CounterParam_UserAttributeLabel;
        private TextBox _CounterParam_UserAttributeName;



        /// <summary>
        /// Constructeur avec des parametres de base.
        /// - Editable
        /// - CounterParam_WireType
        /// </summary>
        /// <param name="editable"></param>
        /// <param name="A_CounterParam_WireType"></param>
        public CounterParamProperty(bool editable, bool A_CounterParam_WireType, bool A_CounterParam_Gauge, bool A_CounterParam_PartNumber,
                                                    bool A_CounterParam_ColorRequirement, bool A_CounterParam_Segregation, bool A_CounterParam_Net,
                                                    bool A_CounterParam_Harness, bool A_CounterParam_FunctionalGroup, bool A_CounterParam_UserAttribute, string A_CounterParam_UserAttributeName)
        {
            // The editable flag goes into the base class field; Clone passes this.Editable back
            // into this constructor.
            this._Editable = editable;
            this.CounterParam_WireType = A_CounterParam_WireType;
            this.CounterParam_Gauge = A_CounterParam_Gauge;
            this.CounterParam_PartNumber = A_CounterParam_PartNumber;
            this.CounterParam_ColorRequirement = A_CounterParam_ColorRequirement;
            this.CounterParam_Segregation = A_CounterParam_Segregation;
            this.CounterParam_Net = A_CounterParam_Net;
            this.CounterParam_Harness = A_CounterParam_Harness;
            this.CounterParam_FunctionalGroup = A_CounterParam_FunctionalGroup;
            this.CounterParam_UserAttribute = A_CounterParam_UserAttribute;
            // The name is stored as given; the reader passes an empty string when the attribute is
            // absent, since GetAttribute never returns null.
            this.CounterParam_UserAttributeName = A_CounterParam_UserAttributeName;
        }



        /// <summary> Construit l'UI pour la propriéte compteur </summary>
        /// <returns></returns>
        public override FrameworkElement GetPropertyUI()
        {
            // Each call creates a new set of controls and overwrites the fields, so UpdateData
            // reads only from the panel returned last, not from any panel built earlier.
            _CounterParam_WireType = new CheckBox();
            _CounterParam_Gauge = new CheckBox();
            _CounterParam_PartNumber = new CheckBox();
            _CounterParam_ColorRequirement = new CheckBox();
            _CounterParam_Segregation = new CheckBox();
            _CounterParam_Net = new CheckBox();
            _CounterParam_Harness = new CheckBox();
            _CounterParam_FunctionalGroup = new CheckBox();
            _CounterParam_UserAttribute = new CheckBox();
            _CounterParam_UserAttributeLabel = new Label();
            _CounterParam_UserAttributeName = new TextBox();

            // Captions come from the localized resource strings.
            _CounterParam_WireType.Content = Properties.Resources.CounterParam_WireType;
            _CounterParam_Gauge.Content = Properties.Resources.CounterParam_Gauge;
            _CounterParam_PartNumber.Content = Properties.Resources.CounterParam_PartNumber;
            _CounterParam_ColorRequirement.Content = Properties.Resources.CounterParam_ColorRequirement;
            _CounterParam_Segregation.Content = Properties.Resources.CounterParam_Segregation;
            _CounterParam_Net.Content = Properties.Resources.CounterParam_Net;
            _CounterParam_Harness.Content = Properties.Resources.CounterParam_Harness;
            _CounterParam_FunctionalGroup.Content = Properties.Resources.CounterParam_FunctionalGroup;
            _CounterParam_UserAttributeLabel.Content = Properties.Resources.CounterParam_UserAttributeLabel;

            _CounterParam_UserAttribute.Content = Properties.Resources.CounterParam_UserAttribute;
            // Both events go to the same handler, which recomputes visibility from IsChecked
            // rather than from which event fired.
            _CounterParam_UserAttribute.Checked += this.RB_Checked;
            _CounterParam_UserAttribute.Unchecked += this.RB_Checked;

            // The controls are seeded after the handlers are attached and after the label and text
            // box exist, so setting IsChecked to true raises Checked and RB_Checked already finds
            // all three controls.
            _CounterParam_WireType.IsChecked = CounterParam_WireType;
            _CounterParam_Gauge.IsChecked = CounterParam_Gauge;
            _CounterParam_PartNumber.IsChecked = CounterParam_PartNumber;
            _CounterParam_ColorRequirement.IsChecked = CounterParam_ColorRequirement;
            _CounterParam_Segregation.IsChecked = CounterParam_Segregation;
            _CounterParam_Net.IsChecked = CounterParam_Net;
            _CounterParam_Harness.IsChecked = CounterParam_Harness;
            _CounterParam_FunctionalGroup.IsChecked = CounterParam_FunctionalGroup;
            _CounterParam_UserAttribute.IsChecked = CounterParam_UserAttribute;
            _CounterParam_UserAttributeName.Text = CounterParam_UserAttributeName;

            // Assigning false to an unticked box raises no event, so visibility is set explicitly
            // here; without it the label and text box would keep their default Visible state.
            _CounterParam_UserAttributeLabel.Visibility = _CounterParam_UserAttribute.IsChecked.GetValueOrDefault(false) ? Visibility.Visible : Visibility.Collapsed;
            _CounterParam_UserAttributeName.Visibility = _CounterParam_UserAttribute.IsChecked.GetValueOrDefault(false) ? Visibility.Visible : Visibility.Collapsed;

            // Each check box docks Top, so they stack vertically in the order they are added to
            // panelFull.
            DockPanel.SetDock(_CounterParam_WireType, Dock.Top);
            DockPanel.SetDock(_CounterParam_Gauge, Dock.Top);
            DockPanel.SetDock(_CounterParam_PartNumber, Dock.Top);
            DockPanel.SetDock(_CounterParam_ColorRequirement, Dock.Top);
            DockPanel.SetDock(_CounterParam_Segregation, Dock.Top);
            DockPanel.SetDock(_CounterParam_Net, Dock.Top);
            DockPanel.SetDock(_CounterParam_Harness, Dock.Top);
            DockPanel.SetDock(_CounterParam_FunctionalGroup, Dock.Top);
            DockPanel.SetDock(_CounterParam_UserAttribute, Dock.Top);
            DockPanel panelFull = new DockPanel() { Children = { _CounterParam_WireType, _CounterParam_Gauge, _CounterParam_PartNumber, _CounterParam_ColorRequirement, _CounterParam_Segregation,
                _CounterParam_Net, _CounterParam_Harness, _CounterParam_FunctionalGroup, _CounterParam_UserAttribute} };


            // The label is added first with the default Left dock and keeps its own width; the
            // text box is the last child, so the DockPanel's default last-child fill stretches it
            // over the rest of the row.
            DockPanel.SetDock(_CounterParam_UserAttributeName, Dock.Right);
            DockPanel panelUserName = new DockPanel();
            // A left margin of 5 indents the label and a right margin of 2 separates it from the
            // text box.
            _CounterParam_UserAttributeLabel.Margin = new Thickness(5, 0, 2, 0);
            panelUserName.Children.Add(_CounterParam_UserAttributeLabel);
            panelUserName.Children.Add(_CounterParam_UserAttributeName);

            // The name row is docked Top and added after the check boxes, so it sits directly
            // below the user-attribute box.
            DockPanel.SetDock(panelUserName, Dock.Top);
            panelFull.Children.Add(panelUserName);

            return panelFull;
        }



        /// <summary> Récupère lévenement CHECK de la checkbox </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RB_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            
            // The guard skips events raised before all three controls exist, or after
            // UpdateData(true) has cleared the references.
            if (this._CounterParam_UserAttribute != null && this._CounterParam_UserAttributeName != null && this._CounterParam_UserAttributeLabel != null)
            {
                // An indeterminate (null) IsChecked counts as unticked and collapses both
                // controls.
                _CounterParam_UserAttributeName.Visibility = this._CounterParam_UserAttribute.IsChecked.GetValueOrDefault(false) ? Visibility.Visible : Visibility.Collapsed;
                _CounterParam_UserAttributeLabel.Visibility = this._CounterParam_UserAttribute.IsChecked.GetValueOrDefault(false) ? Visibility.Visible : Visibility.Collapsed;
            }
        }



        /// <summary>UpdateData</summary>
        /// <param name="removeUI"></param>
        public override void UpdateData(bool removeUI)
        {
            // Each value is read back only if its control exists, so a call made before
            // GetPropertyUI, or after UpdateData(true), leaves the stored values as they were; an
            // indeterminate box is saved as false.
            if (this._CounterParam_WireType != null)
                this.CounterParam_WireType = this._CounterParam_WireType.IsChecked.GetValueOrDefault(false);

            if (this._CounterParam_Gauge != null)
                this.CounterParam_Gauge = this._CounterParam_Gauge.IsChecked.GetValueOrDefault(false);

            if (this._CounterParam_PartNumber != null)
                this.CounterParam_PartNumber = this._CounterParam_PartNumber.IsChecked.GetValueOrDefault(false);

            if (this._CounterParam_ColorRequirement != null)
                this.CounterParam_ColorRequirement = this._CounterParam_ColorRequirement.IsChecked.GetValueOrDefault(false);

            if (this._CounterParam_Segregation != null)
                this.CounterParam_Segregation = this._CounterParam_Segregation.IsChecked.GetValueOrDefault(false);

            if (this._CounterParam_Net != null)
                this.CounterParam_Net = this._CounterParam_Net.IsChecked.GetValueOrDefault(false);

            if (this._CounterParam_Harness != null)
                this.CounterParam_Harness = this._CounterParam_Harness.IsChecked.GetValueOrDefault(false);

            if (this._CounterParam_FunctionalGroup != null)
                this.CounterParam_FunctionalGroup = this._CounterParam_FunctionalGroup.IsChecked.GetValueOrDefault(false);

            if (this._CounterParam_UserAttribute != null)
                this.CounterParam_UserAttribute = this._CounterParam_UserAttribute.IsChecked.GetValueOrDefault(false);

            // The text is saved even while the user-attribute box is unticked.
            if (this._CounterParam_UserAttributeName != null)
                this.CounterParam_UserAttributeName = this._CounterParam_UserAttributeName.Text;

            // Clearing the references detaches this object from the panel, so later UpdateData
            // calls keep the stored values and RB_Checked ignores events from that panel.
            if (removeUI)
            {
                _CounterParam_WireType = null;
                _CounterParam_Gauge = null;
                _CounterParam_PartNumber = null;
                _CounterParam_ColorRequirement = null;
                _CounterParam_Segregation = null;
                _CounterParam_Net = null;
                _CounterParam_Harness = null;
                _CounterParam_FunctionalGroup = null;
                _CounterParam_UserAttribute = null;
                _CounterParam_UserAttributeName = null;
            }
        }



        /// <summary>Clone de la propriété</summary>
        /// <returns></returns>
        public override BaseProperty Clone()
        {
            // Only the stored values are copied, not the controls, so any edits still held in the
            // panel must be read back with UpdateData before cloning.
            return new CounterParamProperty(this.Editable, this.CounterParam_WireType, this.CounterParam_Gauge, this.CounterParam_PartNumber,
                                            this.CounterParam_ColorRequirement, this.CounterParam_Segregation, this.CounterParam_Net, this.CounterParam_Harness,
                                            this.CounterParam_FunctionalGroup, this.CounterParam_UserAttribute, this.CounterParam_UserAttributeName);
        }



        /// <summary>Valide la propriété</summary>
        /// <param name="prop"></param>
        /// <returns>VRAI = validée</returns>
        public override bool ValidateProperty(BaseProperty prop)
        {
            // Any CounterParamProperty instance, a subclass included, passes whatever its flag
            // values are; only null or another property type is rejected.
            if (prop as CounterParamProperty == null)
                return false;
            return true;
        }
    }
}
