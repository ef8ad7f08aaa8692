namespace SeeDatabaseControls
{
  partial class SeeEquipmentEditorDialog
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeeEquipmentEditorDialog));
      this.seeEquipmentEditor = new SeeDatabaseControls.SeeEquipmentEditor();
      this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
      this.SuspendLayout();
      // 
      // seeEquipmentEditor
      // 
      resources.ApplyResources(this.seeEquipmentEditor, "seeEquipmentEditor");
      this.seeEquipmentEditor.Name = "seeEquipmentEditor";
      // 
      // SeeEquipmentEditorDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.seeEquipmentEditor);
      this.Name = "SeeEquipmentEditorDialog";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
      this.ResumeLayout(false);
    }

    private SeeEquipmentEditor seeEquipmentEditor;
    private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
  }
}
