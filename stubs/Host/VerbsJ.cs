// Host verbs of the merge dialogs of part 014 (SeeDatabaseControls). The host's bridge (001_part)
// creates the dialog, keeps it behind a GCHandle and shows it with the two sources the user chose;
// here the dialog is created with both paths, scans them at load, and its grid and output are
// printed (--show: it stays open until closed).
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SeeDatabaseControls;

namespace HostStandIn
{
    public static partial class Verbs
    {
        /// <summary>merge-equipments &lt;first type database&gt; &lt;second&gt; [--show]</summary>
        public static int merge_equipments(string[] a)
        {
            return RunMergeDialog(a, (first, second) => new SeeMergeEquipmentsDialog { DbPathFirst = first, DbPathSecond = second });
        }

        /// <summary>merge-symbols &lt;first symbol database&gt; &lt;second&gt; [--show]</summary>
        public static int merge_symbols(string[] a)
        {
            return RunMergeDialog(a, (first, second) => new SeeMergeSymbolsDialog { DbPathFirst = first, DbPathSecond = second });
        }

        /// <summary>merge-directories &lt;first folder&gt; &lt;second folder&gt; [--show]</summary>
        public static int merge_directories(string[] a)
        {
            return RunMergeDialog(a, (first, second) => new SeeMergeDirectoriesDialog { PathFirst = first, PathSecond = second });
        }

        private static int RunMergeDialog(string[] a, Func<string, string, Form> create)
        {
            bool show = a.Contains("--show");
            a = a.Where(s => s != "--show").ToArray();
            if (a.Length != 2)
            {
                Console.Error.WriteLine("usage: <first> <second> [--show]");
                return 2;
            }
            using (Form dialog = create(a[0], a[1]))
            {
                if (show)
                {
                    dialog.ShowDialog();
                    return 0;
                }
                // Taken before the dialog loads: a dialog whose load fails is disposed with its controls.
                var grid = (DevExpress.XtraGrid.GridControl)dialog.Controls.Find("gridControlItems", true).Single();
                Control output = dialog.Controls.Find("memoEditOutput", true).Single();
                dialog.Show();
                Application.DoEvents();
                string[] states = { "identical", "only first", "only second", "different" };
                if (grid.DataSource is DataTable table)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        Console.WriteLine(states[(int)row[SeeMergeDialogBase.ColumnState]] + "\t" + row[SeeMergeDialogBase.ColumnKey] + "\t" + row[SeeMergeDialogBase.ColumnWarning]);
                    }
                }
                Console.Write(output.Text);
                // A scan that ran wrote its summary; a dialog that scanned nothing refused the sources.
                bool scanned = !dialog.IsDisposed && output.Text != "";
                dialog.Close();
                return scanned ? 0 : 1;
            }
        }
    }
}
