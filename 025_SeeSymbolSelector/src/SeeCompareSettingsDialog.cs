/*
 * A fixed-size settings form whose five properties read and write its editors directly, so a
 * caller sets them before ShowDialog and reads them back after an OK result. InitializeComponent
 * creates the check box, the four label-and-colour rows (through PlaceRow) and the two buttons.
 * The buttons close the form through their DialogResult values and the AcceptButton and
 * CancelButton settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace SeeSymbolSelector
{
    /// <summary>
    /// Edits the compare dialogs' display settings: whether entities found on one side only take
    /// the difference colour, the colour of shared entities (dimming) and the two background
    /// colours. OK keeps the edited values; Cancel leaves the caller's values alone.
    /// </summary>
    public partial class SeeCompareSettingsDialog : XtraForm
    {
        public SeeCompareSettingsDialog()
        {
            InitializeComponent();
        }

        public bool UseDifferenceColor
        {
            get { return this.checkUseDifferenceColor.Checked; }
            set { this.checkUseDifferenceColor.Checked = value; }
        }
        public Color DimmingColor
        {
            get { return this.colorDimming.Color; }
            set { this.colorDimming.Color = value; }
        }
        public Color DifferenceColor
        {
            get { return this.colorDifference.Color; }
            set { this.colorDifference.Color = value; }
        }
        public Color BackgroundTopColor
        {
            get { return this.colorBackgroundTop.Color; }
            set { this.colorBackgroundTop.Color = value; }
        }
        public Color BackgroundBottomColor
        {
            get { return this.colorBackgroundBottom.Color; }
            set { this.colorBackgroundBottom.Color = value; }
        }

        #region Designer

        private CheckEdit checkUseDifferenceColor;
        private LabelControl labelDimming;
        private ColorPickEdit colorDimming;
        private LabelControl labelDifference;
        private ColorPickEdit colorDifference;
        private LabelControl labelBackgroundTop;
        private ColorPickEdit colorBackgroundTop;
        private LabelControl labelBackgroundBottom;
        private ColorPickEdit colorBackgroundBottom;
        private SimpleButton okCtrl;
        private SimpleButton cancelCtrl;

        /// <summary>
        /// Layout is suspended while the controls are created and placed, and resumed once at the
        /// end. The check box sits at 12 and the rows follow 28 pixels apart from 40. The buttons
        /// at 160 fit inside the 195-pixel-high client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkUseDifferenceColor = new CheckEdit();
            this.labelDimming = new LabelControl();
            this.colorDimming = new ColorPickEdit();
            this.labelDifference = new LabelControl();
            this.colorDifference = new ColorPickEdit();
            this.labelBackgroundTop = new LabelControl();
            this.colorBackgroundTop = new ColorPickEdit();
            this.labelBackgroundBottom = new LabelControl();
            this.colorBackgroundBottom = new ColorPickEdit();
            this.okCtrl = new SimpleButton();
            this.cancelCtrl = new SimpleButton();
            this.SuspendLayout();

            this.checkUseDifferenceColor.Location = new Point(12, 12);
            this.checkUseDifferenceColor.Size = new Size(260, 20);
            this.checkUseDifferenceColor.Name = "checkUseDifferenceColor";
            this.checkUseDifferenceColor.Text = Properties.Resources.Use_difference_color;

            this.PlaceRow(this.labelDifference, this.colorDifference, "colorDifference", Properties.Resources.Difference_color, 40);
            this.PlaceRow(this.labelDimming, this.colorDimming, "colorDimming", Properties.Resources.Dimming_color, 68);
            this.PlaceRow(this.labelBackgroundTop, this.colorBackgroundTop, "colorBackgroundTop", Properties.Resources.Background_top_color, 96);
            this.PlaceRow(this.labelBackgroundBottom, this.colorBackgroundBottom, "colorBackgroundBottom", Properties.Resources.Background_bottom_color, 124);

            this.okCtrl.Location = new Point(116, 160);
            this.okCtrl.Size = new Size(75, 23);
            this.okCtrl.Name = "okCtrl";
            this.okCtrl.Text = Properties.Resources.OK;
            this.okCtrl.DialogResult = DialogResult.OK;

            this.cancelCtrl.Location = new Point(197, 160);
            this.cancelCtrl.Size = new Size(75, 23);
            this.cancelCtrl.Name = "cancelCtrl";
            this.cancelCtrl.Text = Properties.Resources.Cancel;
            this.cancelCtrl.DialogResult = DialogResult.Cancel;

            this.Controls.Add(this.checkUseDifferenceColor);
            this.Controls.Add(this.okCtrl);
            this.Controls.Add(this.cancelCtrl);
            this.AcceptButton = this.okCtrl;
            this.CancelButton = this.cancelCtrl;
            this.ClientSize = new Size(284, 195);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "SeeCompareSettingsDialog";
            this.Text = Properties.Resources.Settings_caption;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The label is placed 3 pixels lower than the 20-pixel-high picker so their text lines up.
        /// The 130-pixel label starts at x 12 and the picker starts at x 148 beside it.
        /// </summary>
        private void PlaceRow(LabelControl _label, ColorPickEdit _color, string _name, string _text, int _top)
        {
            _label.Location = new Point(12, _top + 3);
            _label.Size = new Size(130, 16);
            _label.Text = _text;
            _color.Location = new Point(148, _top);
            _color.Size = new Size(124, 20);
            _color.Name = _name;
            this.Controls.Add(_label);
            this.Controls.Add(_color);
        }

        #endregion
    }
}
