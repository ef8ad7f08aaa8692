/*
 * Drives the equipment editor dialog and the single-equipment dialog through their real controls
 * against a TestDb. Find and All walk the control and tree-node hierarchies to reach the inner
 * TreeView, grids and buttons. Application.DoEvents lets pending messages run before controls are
 * read. WinForms timers answer the modal windows (file dialog, pin dialog) that block the clicking
 * code. Changes made in a dialog are written through SeeTypeDbQueries and checked with SQL, and
 * MessageBoxWatch requires that no message box appeared.
 */
using System.Linq;
using System.Windows.Forms;
using SeeTypeDbUtilities;
using Xunit;

namespace SeeDatabaseControls.Tests
{
    public class EquipmentEditorTests
    {
        /// <summary>
        /// Depth-first: the root itself if it matches, otherwise the first match in child order,
        /// and null if there is none.
        /// </summary>
        internal static T Find<T>(Control root) where T : Control
        {
            if (root is T t) return t;
            foreach (Control c in root.Controls)
            {
                T found = Find<T>(c);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Lazily yields every node in pre-order, each parent before its children.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in All(n.Nodes)) yield return c;
            }
        }

        [Fact]
        public void EditorDialogOpensOnTheTypeDatabase()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            using (var dialog = new SeeEquipmentEditorDialog("", false))
            {
                dialog.SetDbPath(db.Path);
                dialog.SetCommonPath(db.Folder);
                dialog.SetSystemPath(db.Folder);
                dialog.SetSymbolPath(db.Folder);
                dialog.SetSeeTypeDbQueries(new SeeTypeDbQueries(db.Path));
                // All paths and the queries object are set before Initialize.
                dialog.Initialize();
                dialog.Show();
                Application.DoEvents();
                // The grid stays empty until a catalogue is chosen in the tree: choose manufacturer ACME.
                var tree = Find<TreeView>(dialog);
                // First throws if the tree has no ACME node.
                TreeNode acme = All(tree.Nodes).First(n => n.Text == "ACME");
                tree.SelectedNode = acme;
                Application.DoEvents();
                // The grid control holds a DataGridView, and the rows are read from that.
                var grid = Find<DataGridView>(Find<DevExpress.XtraGrid.GridControl>(dialog));
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("R-100", grid.Rows[0].Cells["160040"].Value);
                Assert.Empty(watch.Messages);
                dialog.Close();
            }
        }
    
        /// <summary>
        /// The caller owns and disposes the returned dialog, which is already shown.
        /// </summary>
        internal static SeeEquipmentEditorDialog OpenEditor(TestDb db)
        {
            var dialog = new SeeEquipmentEditorDialog("", false);
            dialog.SetDbPath(db.Path);
            dialog.SetCommonPath(db.Folder + System.IO.Path.DirectorySeparatorChar);
            dialog.SetSystemPath(db.Folder);
            dialog.SetSymbolPath(db.Folder);
            dialog.Initialize();
            dialog.Show();
            Application.DoEvents();
            return dialog;
        }

        /// <summary>Add to favourites from the grid's row menu (written to Favorites.xml in the
        /// settings folder); a new editor reads them back into the Favourites catalogue.</summary>
        [Fact]
        public void FavouritesExportAndImport()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            {
                using (var dialog = OpenEditor(db))
                {
                    var tree = Find<TreeView>(dialog);
                    tree.SelectedNode = All(tree.Nodes).First(n => n.Text == "ACME");
                    Application.DoEvents();
                    var gridControl = Find<DevExpress.XtraGrid.GridControl>(dialog);
                    var view = (DevExpress.XtraGrid.Views.Grid.GridView)gridControl.MainView;
                    DevExpress.XtraGrid.Views.Grid.GridViewMenu menu = null;
                    // The handler keeps the menu and sets Allow to false, so no popup appears but
                    // its items can still be clicked.
                    view.PopupMenuShowing += (s, e) => { menu = e.Menu; e.Allow = false; };
                    var grid = Find<DataGridView>(gridControl);
                    var cell = grid.GetCellDisplayRectangle(1, 0, false);
                    // A right button release inside cell (column 1, row 0) is simulated by calling
                    // the protected OnMouseUp through reflection; the test needs it to raise
                    // PopupMenuShowing.
                    typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0) });
                    // The click writes Favorites.xml before returning, so the file can be read at
                    // once.
                    menu.Items[0].GenerateClickEvent();
                    Assert.Contains("R-100", System.IO.File.ReadAllText(System.IO.Path.Combine(db.Folder, "Favorites.xml")));
                    dialog.Close();
                }
                using (var dialog = OpenEditor(db))
                {
                    var tree = Find<TreeView>(dialog);
                    // Favourites is the first root node and has no child nodes; selecting it lists
                    // the favourite types.
                    TreeNode favourites = tree.Nodes[0];
                    Assert.Empty(favourites.Nodes);
                    tree.SelectedNode = favourites;
                    Application.DoEvents();
                    var grid = Find<DataGridView>(Find<DevExpress.XtraGrid.GridControl>(dialog));
                    // Exactly R-100, the type added by the first editor.
                    Assert.Equal(new[] { "R-100" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["160040"].Value).ToArray());
                    dialog.Close();
                }
                Assert.Empty(watch.Messages);
            }
        }

        /// <summary>Import opens its file dialog with the spreadsheet filter (a filter lacking its
        /// "|pattern" part throws before the dialog opens).</summary>
        [Fact]
        public void ImportOpensTheSpreadsheetFileDialog()
        {
            using (var db = new TestDb())
            using (new MessageBoxWatch())
            using (var dialog = OpenEditor(db))
            {
                bool shown = false;
                // PerformClick blocks while the file dialog is modal, so a timer polls every 100
                // ms for the window with this title.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form fileDialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Datenbank importieren");
                    if (fileDialog == null) return;
                    timer.Stop();
                    shown = true;
                    // Closing the window lets PerformClick return.
                    fileDialog.Close();
                };
                timer.Start();
                ((Button)dialog.Controls.Find("importCtrl", true)[0]).PerformClick();
                timer.Dispose();
                // Set only if the file dialog actually opened.
                Assert.True(shown);
            }
        }

        /// <summary>Copy in the equipment dialog: the copy keeps the cable cores of its original.</summary>
        [Fact]
        public void CopyATypeWithItsCores()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            using (var dialog = new SeeEquipmentDialog())
            {
                var queries = new SeeTypeDbQueries(db.Path);
                dialog.SeeTypeDbQueries = queries;
                // Mode and type id are set before Show, which loads the type into the dialog.
                dialog.EditorMode = SeeEquipmentDialog.editorModes.Copy;
                dialog.EquipmentId = "C-3G15";
                dialog.Show();
                Application.DoEvents();
                Control type = dialog.Controls.Find("typeTextEdit", true)[0];
                Assert.Equal("C-3G15", type.Text);
                type.Text = "C-5G25";
                ((Button)dialog.Controls.Find("okCtrl", true)[0]).PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                // The dialog only gathers changes in MapOfChanges; AddDbType writes the new type
                // to the database.
                queries.AddDbType(dialog.MapOfChanges);
                Assert.Equal("BN;BU;GNYE", queries.GetDbMapOfTypeProperties("C-5G25")["12000212"]);
                // The three cores in the property value above match three CableCores rows for the
                // copy.
                Assert.Equal(3L, db.Scalar("SELECT COUNT(*) FROM CableCores WHERE TypeCounter = (SELECT Counter FROM Types WHERE Type = 'C-5G25')"));
                Assert.Empty(watch.Messages);
            }
        }
    
        /// <summary>Edit in the equipment dialog: the pin numbers cell's button opens the pin
        /// dialog; a pin added there is saved with the type.</summary>
        [Fact]
        public void EditThePinsOfAType()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            using (var dialog = new SeeEquipmentDialog())
            {
                var queries = new SeeTypeDbQueries(db.Path);
                dialog.SeeTypeDbQueries = queries;
                dialog.EditorMode = SeeEquipmentDialog.editorModes.Edit;
                dialog.EquipmentId = "R-100";
                dialog.Show();
                // Several passes let the property grid fill before it is searched.
                for (int i = 0; i < 5; i++) Application.DoEvents();

                var grid = Find<DataGridView>(Find<SeeDataGrid>(dialog));
                // From the check below, this row holds the pin count.
                DataGridViewRow pins = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Id"].Value == "12001000");
                grid.CurrentCell = pins.Cells["Value"];
                // Editing the cell brings up its "..." button as a child control of the grid.
                grid.BeginEdit(true);

                // the pin dialog is modal: add pin A3 there and confirm
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var pinDialog = Application.OpenForms.OfType<SeePinNumbersDialog>().FirstOrDefault();
                    if (pinDialog == null || !pinDialog.Visible) return;
                    timer.Stop();
                    // The new pin goes straight into the pin grid's table before OK is clicked.
                    Find<SeeDataGrid>(pinDialog).GetDataTable().Rows.Add("A3", "Aux");
                    ((Button)pinDialog.Controls.Find("okCtrl", true)[0]).PerformClick();
                };
                timer.Start();
                // The click blocks until the pin dialog closes.
                grid.Controls.OfType<Button>().First(b => b.Text == "...").PerformClick();
                timer.Dispose();
                Assert.Empty(watch.Messages);
                // The count rose from two to three.
                Assert.Equal("3", pins.Cells["Value"].Value);

                ((Button)dialog.Controls.Find("okCtrl", true)[0]).PerformClick();
                queries.EditDbType("R-100", dialog.MapOfChanges);
                Assert.Equal("A1;A2;A3", queries.GetDbMapOfTypeProperties("R-100")["12001001"]);
                // The test takes R-100 to have type counter 1.
                Assert.Equal(3L, db.Scalar("SELECT COUNT(*) FROM ConnectorPins WHERE TypeCounter = 1"));
                Assert.Empty(watch.Messages);
            }
        }
    }
}
