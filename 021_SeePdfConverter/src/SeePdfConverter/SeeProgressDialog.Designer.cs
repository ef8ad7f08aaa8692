using System.Windows.Forms;
using System;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace SeePdfConverter
{
    public class SeeProgressDialog : XtraForm
    {
        int numberOfSteps;

        public int NumberOfSteps
        {
            get { return numberOfSteps; }
            set { numberOfSteps = value; }
        }

        private IContainer components;
        private ProgressBarControl progressBarControl1;

        //-------------------------------------------------------------------------
        public SeeProgressDialog()
        {
            InitializeComponent();
        }
        //-------------------------------------------------------------------------
        private void OnLoad(object sender, System.EventArgs e)
        {
            progressBarControl1.Properties.Step = 1;
            progressBarControl1.Properties.ShowTitle = true;
            progressBarControl1.Properties.PercentView = true;
            progressBarControl1.Properties.Maximum = numberOfSteps;
            progressBarControl1.Properties.Minimum = 0;
        }
        //-------------------------------------------------------------------------
        public void PerformStep()
        {
            progressBarControl1.PerformStep();
            progressBarControl1.Update();
        }
        //-------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //-------------------------------------------------------------------------        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeeProgressDialog));
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBarControl1
            // 
            resources.ApplyResources(this.progressBarControl1, "progressBarControl1");
            this.progressBarControl1.Name = "progressBarControl1";
            // 
            // SeeProgressDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressBarControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SeeProgressDialog";
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
