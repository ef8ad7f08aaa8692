using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SeeSymbolSelector
{
    /// <summary>
    /// Lets the user pick a symbol from the symbol library folder (SymbolPath): every symbol file
    /// there is listed by name, with the subfolder it lies in. On OK, SelectedSymbolChannelName holds
    /// the chosen name. ExtensionID narrows the list to one kind of file when it is not 0.
    /// </summary>
    public class SeeSymbolSelectorForm : DevExpress.XtraEditors.XtraForm
    {
        private readonly ListView listView = new ListView();
        private readonly SeeDatabaseControls.SeeOkCancel seeOkCancelCtrl = new SeeDatabaseControls.SeeOkCancel();

        public string SymbolPath { get; set; } = "";
        public int ExtensionID { get; set; }
        public string SelectedSymbolChannelName { get; private set; } = "";

        /// <summary>
        /// The file kinds by ExtensionID; 0 lists every file.
        /// </summary>
        private static readonly string[] extensions = { "*", "*.sym", "*.mac" };

        public SeeSymbolSelectorForm()
        {
            Text = "Symbol";
            Size = new Size(420, 480);
            StartPosition = FormStartPosition.CenterParent;
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            listView.MultiSelect = false;
            listView.Columns.Add(SeeDatabaseControls.Properties.Resources.ColumnHeaderName, 200);
            listView.Columns.Add(SeeDatabaseControls.Properties.Resources.ColumnHeaderFolder, 180);
            listView.DoubleClick += (s, e) => OnOK();
            Controls.Add(listView);
            Controls.Add(seeOkCancelCtrl);
            seeOkCancelCtrl.OnOkCancelDialogOK += OnOK;
            seeOkCancelCtrl.OnOkCancelDialogCancel += () => { DialogResult = DialogResult.Cancel; Close(); };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            listView.Items.Clear();
            if (string.IsNullOrEmpty(SymbolPath) || !Directory.Exists(SymbolPath)) return;
            string pattern = ExtensionID > 0 && ExtensionID < extensions.Length ? extensions[ExtensionID] : "*";
            foreach (string file in Directory.GetFiles(SymbolPath, pattern, SearchOption.AllDirectories).OrderBy(f => f))
            {
                string folder = Path.GetDirectoryName(file).Substring(SymbolPath.TrimEnd(Path.DirectorySeparatorChar).Length).Trim(Path.DirectorySeparatorChar);
                listView.Items.Add(new ListViewItem(new[] { Path.GetFileNameWithoutExtension(file), folder }));
            }
        }

        private void OnOK()
        {
            if (listView.SelectedItems.Count == 0) return;
            SelectedSymbolChannelName = listView.SelectedItems[0].Text;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
