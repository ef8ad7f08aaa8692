using System.ComponentModel;

using DevExpress.XtraEditors;

using devDept.Eyeshot.Entities;

using SolneVik;

namespace SeeSymbolSelector
{
    partial class SeeSymbolPreview
    {
        private IContainer components = null;
        private SeeXControl.SeeXCtrl seeXCtrl1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.seeXCtrl1 = new SeeXControl.SeeXCtrl();
            this.SuspendLayout();
            // 
            // seeXCtrl1
            // 
            this.seeXCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.seeXCtrl1.Location = new System.Drawing.Point(0, 0);
            this.seeXCtrl1.Name = "seeXCtrl1";
            this.seeXCtrl1.Size = new System.Drawing.Size(529, 436);
            this.seeXCtrl1.TabIndex = 13;
            // 
            // SeeSymbolPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.seeXCtrl1);
            this.Name = "SeeSymbolPreview";
            this.Size = new System.Drawing.Size(529, 436);
            this.ResumeLayout(false);
        }
    }
}
