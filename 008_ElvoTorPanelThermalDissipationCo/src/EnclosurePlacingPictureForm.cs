/*
 * Shows a dialog of twelve picture edits, one per placing letter A to M with no I, from which the
 * user picks one letter. Hovering a picture outlines it and shows its letter and a resource text
 * in two labels. Clicking stores the letter and marks that picture as selected with a black
 * background. Double-clicking stores the letter and closes the form with OK. The `selected` field
 * is shared by MakeSelected, which sets and paints it, and DeactivateAll, which resets every other
 * picture, so each click handler calls them in that order; the chosen letter is read back through
 * GetValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ElvoTor.PanelThermalDissipation.Controls
{
    /// <summary>
    /// Displays a modal form to get the placing (A - M).
    /// </summary>
    public class EnclosurePlacingPictureForm : XtraForm
    {
        /// <summary>
        /// Letter returned by GetValue; only the click and double-click handlers assign it, so it
        /// stays null until the user clicks a picture.
        /// </summary>
        private string value;

        /// <summary>
        /// Filled by the constructor with all twelve edits; DeactivateAll walks this list, so an
        /// edit missing here would keep its hover border or black background after the pointer
        /// leaves.
        /// </summary>
        private List<PictureEdit> pictureEdits = new List<PictureEdit>();

        /// <summary>
        /// Picture currently marked as the choice; DeactivateAll skips it, which is how its black
        /// background and simple border survive hover changes.
        /// </summary>
        private PictureEdit selected;

        private IContainer components;
        private Label labelPlacingLetter;
        private Label labelPlacingDescription;
        public PictureEdit pictureEditA;
        public PictureEdit pictureEditB;
        public PictureEdit pictureEditC;
        public PictureEdit pictureEditD;
        public PictureEdit pictureEditE;
        public PictureEdit pictureEditF;
        public PictureEdit pictureEditG;
        public PictureEdit pictureEditH;
        public PictureEdit pictureEditJ;
        public PictureEdit pictureEditK;
        public PictureEdit pictureEditL;
        public PictureEdit pictureEditM;
        private SimpleButton simpleButtonOK;
        private SimpleButton simpleButtonCancel;

        /// <summary>
        /// Gets the placing.
        /// </summary>
        public string GetValue
        {
            // Returns the stored letter, which may be null if the user closed the form without
            // clicking a picture.
            get { return value; }
        }


        /// <summary>
        /// The argument only preselects a picture and fills the labels; it is not copied into the
        /// value field, so GetValue reflects only what the user clicks afterwards.
        /// </summary>
        public EnclosurePlacingPictureForm(string value)
        {
            // Must run before the list is filled, because the picture edits are created here;
            // adding them earlier would put nulls into the list.
            InitializeComponent();
            pictureEdits.Add(pictureEditA);
            pictureEdits.Add(pictureEditB);
            pictureEdits.Add(pictureEditC);
            pictureEdits.Add(pictureEditD);
            pictureEdits.Add(pictureEditE);
            pictureEdits.Add(pictureEditF);
            pictureEdits.Add(pictureEditG);
            pictureEdits.Add(pictureEditH);
            pictureEdits.Add(pictureEditJ);
            pictureEdits.Add(pictureEditK);
            pictureEdits.Add(pictureEditL);
            pictureEdits.Add(pictureEditM);
            // With null, no picture is highlighted, but InitializeLabel still runs and the letter
            // label reads "():", since concatenating null yields an empty string.
            if (value != null)
            {
                MakeSelected(value);
            }
            InitializeLabel(value);
        }

        private void InitializeLabel(string value)
        {
            // For example "C" gives "(C):"; the letter is shown as passed, even if it matches no
            // case below.
            labelPlacingLetter.Text = "(" + value + "):";
            switch (value)
            {
                case "A":
                    labelPlacingDescription.Text = Properties.Resources.PictureAText;
                    break;
                case "B":
                    labelPlacingDescription.Text = Properties.Resources.PictureBText;
                    break;
                case "C":
                    labelPlacingDescription.Text = Properties.Resources.PictureCText;
                    break;
                case "D":
                    labelPlacingDescription.Text = Properties.Resources.PictureDText;
                    break;
                case "E":
                    labelPlacingDescription.Text = Properties.Resources.PictureEText;
                    break;
                case "F":
                    labelPlacingDescription.Text = Properties.Resources.PictureFText;
                    break;
                case "G":
                    labelPlacingDescription.Text = Properties.Resources.PictureGText;
                    break;
                case "H":
                    labelPlacingDescription.Text = Properties.Resources.PictureHText;
                    break;
                case "J":
                    labelPlacingDescription.Text = Properties.Resources.PictureJText;
                    break;
                case "K":
                    labelPlacingDescription.Text = Properties.Resources.PictureKText;
                    break;
                case "L":
                    labelPlacingDescription.Text = Properties.Resources.PictureLText;
                    break;
                case "M":
                    labelPlacingDescription.Text = Properties.Resources.PictureMText;
                    break;
            }
        }

        /// <summary>
        /// Each letter's MouseEnter handler follows this pattern: DeactivateAll first clears the
        /// outline left by any other hovered picture, then this picture gets a simple border and
        /// its letter and description are shown.
        /// </summary>
        private void pictureEditA_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditA.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(A):";
            labelPlacingDescription.Text = Properties.Resources.PictureAText;
        }
        /// <summary>
        /// Only borders and colours are reset here; the labels keep the text of the last hovered
        /// picture until another picture is entered.
        /// </summary>
        private void pictureEditA_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditB_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditB.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(B):";
            labelPlacingDescription.Text = Properties.Resources.PictureBText;
        }
        private void pictureEditB_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditC_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditC.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(C):";
            labelPlacingDescription.Text = Properties.Resources.PictureCText;
        }
        private void pictureEditC_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditD_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditD.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(D):";
            labelPlacingDescription.Text = Properties.Resources.PictureDText;
        }
        private void pictureEditD_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditE_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditE.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(E):";
            labelPlacingDescription.Text = Properties.Resources.PictureEText;
        }
        private void pictureEditE_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditF_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditF.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(F):";
            labelPlacingDescription.Text = Properties.Resources.PictureFText;
        }
        private void pictureEditF_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditK_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditK.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(K):";
            labelPlacingDescription.Text = Properties.Resources.PictureKText;
        }
        private void pictureEditK_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditL_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditL.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(L):";
            labelPlacingDescription.Text = Properties.Resources.PictureLText;
        }
        private void pictureEditL_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditM_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditM.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(M):";
            labelPlacingDescription.Text = Properties.Resources.PictureMText;
        }
        private void pictureEditM_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditJ_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditJ.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(J):";
            labelPlacingDescription.Text = Properties.Resources.PictureJText;
        }
        private void pictureEditJ_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditG_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditG.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(G):";
            labelPlacingDescription.Text = Properties.Resources.PictureGText;
        }
        private void pictureEditG_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        private void pictureEditH_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
            pictureEditH.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            labelPlacingLetter.Text = "(H):";
            labelPlacingDescription.Text = Properties.Resources.PictureHText;
        }
        private void pictureEditH_MouseLeave(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        /// <summary>
        /// Entering the form surface outside the pictures clears every hover outline except the
        /// selected picture's.
        /// </summary>
        private void EnclosurePlacingPictureForm_MouseEnter(object sender, EventArgs e)
        {
            DeactivateAll();
        }

        /// <summary>
        /// Restores the default border and transparent background on every picture except
        /// `selected`; with `selected` null, all twelve are reset.
        /// </summary>
        private void DeactivateAll()
        {
            foreach (PictureEdit pictureEdit in pictureEdits)
            {
                if (pictureEdit != selected)
                {
                    pictureEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
                    pictureEdit.BackColor = System.Drawing.Color.Transparent;
                }
            }
        }

        /// <summary>
        /// Each click handler follows this order: MakeSelected moves `selected` to the clicked
        /// picture before DeactivateAll runs, so the previously selected picture is no longer
        /// skipped and loses its black background. In the reverse order, for example after A then
        /// B, both A and B would stay black.
        /// </summary>
        private void pictureEditA_Click(object sender, EventArgs e)
        {
            value = "A";
            MakeSelected("A");
            DeactivateAll();
        }

        /// <summary>
        /// Maps a letter to its picture edit and paints it as selected. An unknown letter leaves
        /// `selected` unchanged, so a previous selection is simply repainted.
        /// </summary>
        private void MakeSelected(string letter)
        {
            switch (letter)
            {
                case "A":
                    selected = pictureEditA;
                    break;
                case "B":
                    selected = pictureEditB;
                    break;
                case "C":
                    selected = pictureEditC;
                    break;
                case "D":
                    selected = pictureEditD;
                    break;
                case "E":
                    selected = pictureEditE;
                    break;
                case "F":
                    selected = pictureEditF;
                    break;
                case "G":
                    selected = pictureEditG;
                    break;
                case "H":
                    selected = pictureEditH;
                    break;
                case "J":
                    selected = pictureEditJ;
                    break;
                case "K":
                    selected = pictureEditK;
                    break;
                case "L":
                    selected = pictureEditL;
                    break;
                case "M":
                    selected = pictureEditM;
                    break;
            }
            // Reached when nothing was ever selected and the letter matched no case, as when the
            // constructor gets an unknown letter.
            if (selected == null)
            {
                return;
            }
            // Black background plus simple border is the selection look; DeactivateAll turns other
            // pictures back to transparent with the default border.
            selected.BackColor = Color.Black;
            selected.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
        }

        private void pictureEditB_Click(object sender, EventArgs e)
        {
            value = "B";
            MakeSelected("B");
            DeactivateAll();
        }

        private void pictureEditC_Click(object sender, EventArgs e)
        {
            value = "C";
            MakeSelected("C");
            DeactivateAll();
        }

        private void pictureEditD_Click(object sender, EventArgs e)
        {
            value = "D";
            MakeSelected("D");
            DeactivateAll();
        }

        private void pictureEditE_Click(object sender, EventArgs e)
        {
            value = "E";
            MakeSelected("E");
            DeactivateAll();
        }

        private void pictureEditF_Click(object sender, EventArgs e)
        {
            value = "F";
            MakeSelected("F");
            DeactivateAll();
        }

        private void pictureEditG_Click(object sender, EventArgs e)
        {
            value = "G";
            MakeSelected("G");
            DeactivateAll();
        }

        private void pictureEditH_Click(object sender, EventArgs e)
        {
            value = "H";
            MakeSelected("H");
            DeactivateAll();
        }

        private void pictureEditJ_Click(object sender, EventArgs e)
        {
            value = "J";
            MakeSelected("J");
            DeactivateAll();
        }

        private void pictureEditK_Click(object sender, EventArgs e)
        {
            value = "K";
            MakeSelected("K");
            DeactivateAll();
        }

        private void pictureEditL_Click(object sender, EventArgs e)
        {
            value = "L";
            MakeSelected("L");
            DeactivateAll();
        }

        private void pictureEditM_Click(object sender, EventArgs e)
        {
            value = "M";
            MakeSelected("M");
            DeactivateAll();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
        }

        private void EnclosurePlacingPictureForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each double-click handler follows this pattern: setting DialogResult to OK before Close
        /// lets the code that opened the dialog see OK, and the letter is stored here as well as by
        /// the click that precedes the double click.
        /// </summary>
        private void pictureEditE_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "E";
            Close();
        }

        private void pictureEditF_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "F";
            Close();
        }
        private void pictureEditC_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "C";
            Close();
        }
        private void pictureEditA_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "A";
            Close();
        }

        private void pictureEditB_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "B";
            Close();
        }

        private void pictureEditD_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "D";
            Close();
        }

        private void pictureEditG_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "G";
            Close();
        }

        private void pictureEditH_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "H";
            Close();
        }

        private void pictureEditJ_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "J";
            Close();
        }

        private void pictureEditK_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "K";
            Close();
        }

        private void pictureEditL_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "L";
            Close();
        }

        private void pictureEditM_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            value = "M";
            Close();
        }

        /// <summary>
        /// KeyPreview is enabled in InitializeComponent, so this form-level handler sees Escape
        /// even when a child control has focus; closing without setting DialogResult leaves the
        /// result at Cancel for a modal form.
        /// </summary>
        private void EnclosurePlacingPictureForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Releases the designer component container when it exists, then lets the base form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the labels, the twelve picture edits and two buttons, and applies localized
        /// layout from the form's resources. Each picture edit is wired to its Click, DoubleClick,
        /// MouseEnter and MouseLeave handlers. The OK and Cancel buttons carry DialogResult values,
        /// so pressing them ends a modal dialog with that result without a click handler; OK leaves
        /// GetValue at whatever the last click stored. BeginInit and EndInit bracket the picture
        /// property setup, and layout is suspended until all controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EnclosurePlacingPictureForm));
            labelPlacingLetter = new Label();
            labelPlacingDescription = new Label();
            pictureEditA = new PictureEdit();
            pictureEditB = new PictureEdit();
            pictureEditC = new PictureEdit();
            pictureEditD = new PictureEdit();
            pictureEditE = new PictureEdit();
            pictureEditF = new PictureEdit();
            pictureEditG = new PictureEdit();
            pictureEditH = new PictureEdit();
            pictureEditJ = new PictureEdit();
            pictureEditK = new PictureEdit();
            pictureEditL = new PictureEdit();
            pictureEditM = new PictureEdit();
            simpleButtonOK = new SimpleButton();
            simpleButtonCancel = new SimpleButton();
            ((ISupportInitialize)pictureEditA.Properties).BeginInit();
            ((ISupportInitialize)pictureEditB.Properties).BeginInit();
            ((ISupportInitialize)pictureEditC.Properties).BeginInit();
            ((ISupportInitialize)pictureEditD.Properties).BeginInit();
            ((ISupportInitialize)pictureEditE.Properties).BeginInit();
            ((ISupportInitialize)pictureEditF.Properties).BeginInit();
            ((ISupportInitialize)pictureEditG.Properties).BeginInit();
            ((ISupportInitialize)pictureEditH.Properties).BeginInit();
            ((ISupportInitialize)pictureEditJ.Properties).BeginInit();
            ((ISupportInitialize)pictureEditK.Properties).BeginInit();
            ((ISupportInitialize)pictureEditL.Properties).BeginInit();
            ((ISupportInitialize)pictureEditM.Properties).BeginInit();
            SuspendLayout();
            // 
            // labelPlacingLetter
            // 
            resources.ApplyResources(labelPlacingLetter, "labelPlacingLetter");
            labelPlacingLetter.Name = "labelPlacingLetter";
            // 
            // labelPlacingDescription
            // 
            resources.ApplyResources(labelPlacingDescription, "labelPlacingDescription");
            labelPlacingDescription.Name = "labelPlacingDescription";
            // 
            // pictureEditA
            // 
            pictureEditA.EditValue = Properties.Resources.A;
            resources.ApplyResources(pictureEditA, "pictureEditA");
            pictureEditA.Name = "pictureEditA";
            pictureEditA.Properties.AllowFocused = false;
            pictureEditA.Properties.Appearance.BackColor = (Color)resources.GetObject("pictureEditA.Properties.Appearance.BackColor");
            pictureEditA.Properties.Appearance.Options.UseBackColor = true;
            pictureEditA.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditA.Click += new EventHandler(pictureEditA_Click);
            pictureEditA.DoubleClick += new EventHandler(pictureEditA_DoubleClick);
            pictureEditA.MouseEnter += new EventHandler(pictureEditA_MouseEnter);
            pictureEditA.MouseLeave += new EventHandler(pictureEditA_MouseLeave);
            // 
            // pictureEditB
            // 
            pictureEditB.EditValue = Properties.Resources.B;
            resources.ApplyResources(pictureEditB, "pictureEditB");
            pictureEditB.Name = "pictureEditB";
            pictureEditB.Properties.AllowFocused = false;
            pictureEditB.Properties.Appearance.BackColor = (Color)resources.GetObject("pictureEditB.Properties.Appearance.BackColor");
            pictureEditB.Properties.Appearance.Options.UseBackColor = true;
            pictureEditB.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditB.Click += new EventHandler(pictureEditB_Click);
            pictureEditB.DoubleClick += new EventHandler(pictureEditB_DoubleClick);
            pictureEditB.MouseEnter += new EventHandler(pictureEditB_MouseEnter);
            pictureEditB.MouseLeave += new EventHandler(pictureEditB_MouseLeave);
            // 
            // pictureEditC
            // 
            pictureEditC.EditValue = Properties.Resources.C;
            resources.ApplyResources(pictureEditC, "pictureEditC");
            pictureEditC.Name = "pictureEditC";
            pictureEditC.Properties.AllowFocused = false;
            pictureEditC.Properties.Appearance.BackColor = (Color)resources.GetObject("pictureEditC.Properties.Appearance.BackColor");
            pictureEditC.Properties.Appearance.Options.UseBackColor = true;
            pictureEditC.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditC.Click += new EventHandler(pictureEditC_Click);
            pictureEditC.DoubleClick += new EventHandler(pictureEditC_DoubleClick);
            pictureEditC.MouseEnter += new EventHandler(pictureEditC_MouseEnter);
            pictureEditC.MouseLeave += new EventHandler(pictureEditC_MouseLeave);
            // 
            // pictureEditD
            // 
            pictureEditD.EditValue = Properties.Resources.D;
            resources.ApplyResources(pictureEditD, "pictureEditD");
            pictureEditD.Name = "pictureEditD";
            pictureEditD.Properties.AllowFocused = false;
            pictureEditD.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditD.Click += new EventHandler(pictureEditD_Click);
            pictureEditD.DoubleClick += new EventHandler(pictureEditD_DoubleClick);
            pictureEditD.MouseEnter += new EventHandler(pictureEditD_MouseEnter);
            pictureEditD.MouseLeave += new EventHandler(pictureEditD_MouseLeave);
            // 
            // pictureEditE
            // 
            pictureEditE.EditValue = Properties.Resources.E;
            resources.ApplyResources(pictureEditE, "pictureEditE");
            pictureEditE.Name = "pictureEditE";
            pictureEditE.Properties.AllowFocused = false;
            pictureEditE.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditE.Click += new EventHandler(pictureEditE_Click);
            pictureEditE.DoubleClick += new EventHandler(pictureEditE_DoubleClick);
            pictureEditE.MouseEnter += new EventHandler(pictureEditE_MouseEnter);
            pictureEditE.MouseLeave += new EventHandler(pictureEditE_MouseLeave);
            // 
            // pictureEditF
            // 
            pictureEditF.EditValue = Properties.Resources.F;
            resources.ApplyResources(pictureEditF, "pictureEditF");
            pictureEditF.Name = "pictureEditF";
            pictureEditF.Properties.AllowFocused = false;
            pictureEditF.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditF.Click += new EventHandler(pictureEditF_Click);
            pictureEditF.DoubleClick += new EventHandler(pictureEditF_DoubleClick);
            pictureEditF.MouseEnter += new EventHandler(pictureEditF_MouseEnter);
            pictureEditF.MouseLeave += new EventHandler(pictureEditF_MouseLeave);
            // 
            // pictureEditG
            // 
            pictureEditG.EditValue = Properties.Resources.G;
            resources.ApplyResources(pictureEditG, "pictureEditG");
            pictureEditG.Name = "pictureEditG";
            pictureEditG.Properties.AllowFocused = false;
            pictureEditG.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditG.Click += new EventHandler(pictureEditG_Click);
            pictureEditG.DoubleClick += new EventHandler(pictureEditG_DoubleClick);
            pictureEditG.MouseEnter += new EventHandler(pictureEditG_MouseEnter);
            pictureEditG.MouseLeave += new EventHandler(pictureEditG_MouseLeave);
            // 
            // pictureEditH
            // 
            pictureEditH.EditValue = Properties.Resources.H;
            resources.ApplyResources(pictureEditH, "pictureEditH");
            pictureEditH.Name = "pictureEditH";
            pictureEditH.Properties.AllowFocused = false;
            pictureEditH.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditH.Click += new EventHandler(pictureEditH_Click);
            pictureEditH.DoubleClick += new EventHandler(pictureEditH_DoubleClick);
            pictureEditH.MouseEnter += new EventHandler(pictureEditH_MouseEnter);
            pictureEditH.MouseLeave += new EventHandler(pictureEditH_MouseLeave);
            // 
            // pictureEditJ
            // 
            pictureEditJ.EditValue = Properties.Resources.J;
            resources.ApplyResources(pictureEditJ, "pictureEditJ");
            pictureEditJ.Name = "pictureEditJ";
            pictureEditJ.Properties.AllowFocused = false;
            pictureEditJ.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditJ.Click += new EventHandler(pictureEditJ_Click);
            pictureEditJ.DoubleClick += new EventHandler(pictureEditJ_DoubleClick);
            pictureEditJ.MouseEnter += new EventHandler(pictureEditJ_MouseEnter);
            pictureEditJ.MouseLeave += new EventHandler(pictureEditJ_MouseLeave);
            // 
            // pictureEditK
            // 
            pictureEditK.EditValue = Properties.Resources.K;
            resources.ApplyResources(pictureEditK, "pictureEditK");
            pictureEditK.Name = "pictureEditK";
            pictureEditK.Properties.AllowFocused = false;
            pictureEditK.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditK.Click += new EventHandler(pictureEditK_Click);
            pictureEditK.DoubleClick += new EventHandler(pictureEditK_DoubleClick);
            pictureEditK.MouseEnter += new EventHandler(pictureEditK_MouseEnter);
            pictureEditK.MouseLeave += new EventHandler(pictureEditK_MouseLeave);
            // 
            // pictureEditL
            // 
            pictureEditL.EditValue = Properties.Resources.L;
            resources.ApplyResources(pictureEditL, "pictureEditL");
            pictureEditL.Name = "pictureEditL";
            pictureEditL.Properties.AllowFocused = false;
            pictureEditL.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditL.Click += new EventHandler(pictureEditL_Click);
            pictureEditL.DoubleClick += new EventHandler(pictureEditL_DoubleClick);
            pictureEditL.MouseEnter += new EventHandler(pictureEditL_MouseEnter);
            pictureEditL.MouseLeave += new EventHandler(pictureEditL_MouseLeave);
            // 
            // pictureEditM
            // 
            pictureEditM.EditValue = Properties.Resources.M;
            resources.ApplyResources(pictureEditM, "pictureEditM");
            pictureEditM.Name = "pictureEditM";
            pictureEditM.Properties.AllowFocused = false;
            pictureEditM.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEditM.Click += new EventHandler(pictureEditM_Click);
            pictureEditM.DoubleClick += new EventHandler(pictureEditM_DoubleClick);
            pictureEditM.MouseEnter += new EventHandler(pictureEditM_MouseEnter);
            pictureEditM.MouseLeave += new EventHandler(pictureEditM_MouseLeave);
            // 
            // simpleButtonOK
            // 
            resources.ApplyResources(simpleButtonOK, "simpleButtonOK");
            simpleButtonOK.DialogResult = DialogResult.OK;
            simpleButtonOK.Name = "simpleButtonOK";
            simpleButtonOK.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(simpleButtonCancel, "simpleButtonCancel");
            simpleButtonCancel.DialogResult = DialogResult.Cancel;
            simpleButtonCancel.Name = "simpleButtonCancel";
            simpleButtonCancel.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // EnclosurePlacingPictureForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(simpleButtonCancel);
            Controls.Add(simpleButtonOK);
            Controls.Add(pictureEditM);
            Controls.Add(pictureEditL);
            Controls.Add(pictureEditK);
            Controls.Add(pictureEditJ);
            Controls.Add(pictureEditH);
            Controls.Add(pictureEditG);
            Controls.Add(pictureEditF);
            Controls.Add(pictureEditE);
            Controls.Add(pictureEditD);
            Controls.Add(pictureEditC);
            Controls.Add(pictureEditB);
            Controls.Add(pictureEditA);
            Controls.Add(labelPlacingDescription);
            Controls.Add(labelPlacingLetter);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            Name = "EnclosurePlacingPictureForm";
            Load += new EventHandler(EnclosurePlacingPictureForm_Load);
            KeyDown += new KeyEventHandler(EnclosurePlacingPictureForm_KeyDown);
            MouseEnter += new EventHandler(EnclosurePlacingPictureForm_MouseEnter);
            ((ISupportInitialize)pictureEditA.Properties).EndInit();
            ((ISupportInitialize)pictureEditB.Properties).EndInit();
            ((ISupportInitialize)pictureEditC.Properties).EndInit();
            ((ISupportInitialize)pictureEditD.Properties).EndInit();
            ((ISupportInitialize)pictureEditE.Properties).EndInit();
            ((ISupportInitialize)pictureEditF.Properties).EndInit();
            ((ISupportInitialize)pictureEditG.Properties).EndInit();
            ((ISupportInitialize)pictureEditH.Properties).EndInit();
            ((ISupportInitialize)pictureEditJ.Properties).EndInit();
            ((ISupportInitialize)pictureEditK.Properties).EndInit();
            ((ISupportInitialize)pictureEditL.Properties).EndInit();
            ((ISupportInitialize)pictureEditM.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
