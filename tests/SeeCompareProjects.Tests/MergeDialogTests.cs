/*
 * Runs three merge dialogs (equipment databases, symbol databases and folders) from start to end.
 * Each test builds two sources with TestData and opens the dialog on them. Merge then drives the
 * dialog through Ui, answering each confirmation with Yes, copying everything from the first to
 * the second and back, and reading the grid's State column after each step. Once the dialog is
 * closed, direct SQL or file reads check what was actually written. xUnit makes a new instance for
 * each test, so each test gets its own TestData, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using SeeDatabaseControls;
using Xunit;

namespace SeeCompareProjects.Tests
{
    /// <summary>
    /// Each merge dialog as the host's bridge starts it: both sources given, scanned at load; the
    /// differences copied one way and back after the confirmation, then everything is identical.
    /// </summary>
    public class MergeDialogTests : IDisposable
    {
        /// <summary>
        /// One folder for each test instance, deleted in Dispose.
        /// </summary>
        private readonly TestData data = new TestData();

        public void Dispose()
        {
            data.Dispose();
        }

        private static Dictionary<string, int> States(Form dialog)
        {
            DataTable table = (DataTable)Ui.Find<GridControl>(dialog, "gridControlItems").DataSource;
            // Each Key must occur once, or ToDictionary throws. The states in these tests are 0
            // for the same in both, 1 for only in the first, 2 for only in the second and 3 for
            // different.
            return table.Rows.Cast<DataRow>().ToDictionary(r => (string)r["Key"], r => (int)r["State"]);
        }

        /// <summary>
        /// Checks the states after the scan, copies all from the first to the second and all back,
        /// checking the states after each; returns the questions asked.
        /// </summary>
        private static List<string> Merge(Form dialog, Dictionary<string, int> scanned, Dictionary<string, int> afterFirstToSecond)
        {
            List<string> asked = new List<string>();
            // Show, not ShowDialog, so the test keeps control; the scan has already run when the
            // states are read on the next line.
            dialog.Show();
            Assert.Equal(scanned, States(dialog));
            // Ui.Run answers the modal question with Yes while the click runs, and returns the
            // texts of the windows it saw.
            asked.AddRange(Ui.Run(Ui.Find<Button>(dialog, "simpleButtonCopyAllFirstSecond").PerformClick, DialogResult.Yes));
            // Copying first to second clears states 1 and 3, but entries found only in the second
            // keep state 2.
            Assert.Equal(afterFirstToSecond, States(dialog));
            asked.AddRange(Ui.Run(Ui.Find<Button>(dialog, "simpleButtonCopyAllSecondFirst").PerformClick, DialogResult.Yes));
            // After the copy back every entry is identical.
            Assert.True(States(dialog).Values.All(s => s == 0));
            // The copy-all button is disabled once nothing differs.
            Assert.False(Ui.Find<Button>(dialog, "simpleButtonCopyAllFirstSecond").Enabled);
            dialog.Close();
            return asked;
        }

        /// <summary>
        /// The Types rows below refer to this supplier and goods group as 1.
        /// </summary>
        private const string Suppliers = "INSERT INTO Supplier (Name) VALUES ('ACME'); INSERT INTO GoodsGroup ([Group], Description) VALUES ('Relays', 'Relays');";

        [Fact]
        public void Equipments_DifferencesCopiedBothWays()
        {
            // TypeCounter follows the order of the Types rows: in the first database 1 is R-1, 2
            // is R-2 and 3 is R-3.
            string first = data.Database("first.mdb", "typedb", Suppliers +
                "INSERT INTO Types (Type, Description, Supplier, GoodsGroup) VALUES ('R-1', 'Relay 1', 1, 1), ('R-2', 'Relay 2', 1, 1), ('R-3', 'Relay 3', 1, 1);" +
                "INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES (1, 12000040, '18'), (2, 12000040, '22'), (3, 12000050, '90');");
            // Here 3 is R-4. R-2 has '25' instead of '22' and an extra 12000055, which makes R-2
            // state 3.
            string second = data.Database("second.mdb", "typedb", Suppliers +
                "INSERT INTO Types (Type, Description, Supplier, GoodsGroup) VALUES ('R-1', 'Relay 1', 1, 1), ('R-2', 'Relay 2', 1, 1), ('R-4', 'Relay 4', 1, 1);" +
                "INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES (1, 12000040, '18'), (2, 12000040, '25'), (2, 12000055, '70'), (3, 12000040, '30');");

            using (SeeMergeEquipmentsDialog dialog = new SeeMergeEquipmentsDialog { DbPathFirst = first, DbPathSecond = second })
            {
                List<string> asked = Merge(dialog,
                    new Dictionary<string, int> { { "R-1", 0 }, { "R-2", 3 }, { "R-3", 1 }, { "R-4", 2 } },
                    new Dictionary<string, int> { { "R-1", 0 }, { "R-2", 0 }, { "R-3", 0 }, { "R-4", 2 } });
                // One question for each copy-all click.
                Assert.Equal(2, asked.Count);
                Assert.Contains("ersten Datenbank vorhanden sind und anschließend würden in der zweiten", asked[0]);
            }
            // the second's extra property of R-2 is gone, R-4 came to the first
            Assert.Equal("22", TestData.Scalar(second, "SELECT TypeProperty FROM TypeProperties p JOIN Types t ON t.Counter = p.TypeCounter WHERE t.Type = 'R-2' AND p.TypePropertyID = 12000040"));
            Assert.Equal(0L, TestData.Scalar(second, "SELECT COUNT(*) FROM TypeProperties p JOIN Types t ON t.Counter = p.TypeCounter WHERE t.Type = 'R-2' AND p.TypePropertyID = 12000055"));
            // The copy back brought R-4 with its '30' into the first.
            Assert.Equal("30", TestData.Scalar(first, "SELECT TypeProperty FROM TypeProperties p JOIN Types t ON t.Counter = p.TypeCounter WHERE t.Type = 'R-4' AND p.TypePropertyID = 12000040"));
        }

        [Fact]
        public void Symbols_DifferencesCopiedBothWays()
        {
            // Keys are "Folder\Group". Lamp has blob 02 here and FF in the second, so its state is
            // 3.
            string first = data.Database("first.db", "symboldb",
                "INSERT INTO Folder (Folder) VALUES ('IEC');" +
                "INSERT INTO [Group] (FolderCounter, GroupName, GroupDescription, NewDebugger) VALUES (1, 'Motor', 'Motor', X'01'), (1, 'Lamp', 'Lamp', X'02'), (1, 'Fuse', 'Fuse', X'03');");
            // Switch sits in the NFPA folder, which only the second has.
            string second = data.Database("second.db", "symboldb",
                "INSERT INTO Folder (Folder) VALUES ('IEC'); INSERT INTO Folder (Folder) VALUES ('NFPA');" +
                "INSERT INTO [Group] (FolderCounter, GroupName, GroupDescription, NewDebugger) VALUES (1, 'Motor', 'Motor', X'01'), (1, 'Lamp', 'Lamp', X'FF'), (2, 'Switch', 'Switch', X'04');");

            using (SeeMergeSymbolsDialog dialog = new SeeMergeSymbolsDialog { DbPathFirst = first, DbPathSecond = second })
            {
                Merge(dialog,
                    new Dictionary<string, int> { { "IEC\\Motor", 0 }, { "IEC\\Lamp", 3 }, { "IEC\\Fuse", 1 }, { "NFPA\\Switch", 2 } },
                    new Dictionary<string, int> { { "IEC\\Motor", 0 }, { "IEC\\Lamp", 0 }, { "IEC\\Fuse", 0 }, { "NFPA\\Switch", 2 } });
            }
            // Lamp in the second now holds the first's blob, read back as a byte array.
            Assert.Equal(new byte[] { 2 }, TestData.Scalar(second, "SELECT NewDebugger FROM [Group] WHERE GroupName = 'Lamp'"));
            // Switch reached the first together with an NFPA folder it did not have before.
            Assert.Equal(1L, TestData.Scalar(first, "SELECT COUNT(*) FROM [Group] g JOIN Folder f ON f.Counter = g.FolderCounter WHERE f.Folder = 'NFPA' AND g.GroupName = 'Switch'"));
        }

        [Fact]
        public void Directories_DifferencesCopiedBothWays_MissingFolderScannedAsEmpty()
        {
            string first = Path.Combine(data.Folder, "one");
            string second = Path.Combine(data.Folder, "two");
            Directory.CreateDirectory(Path.Combine(first, "sub"));
            Directory.CreateDirectory(second);
            File.WriteAllText(Path.Combine(first, "same.txt"), "same");
            File.WriteAllText(Path.Combine(second, "same.txt"), "same");
            File.WriteAllText(Path.Combine(first, "changed.txt"), "old");
            File.WriteAllText(Path.Combine(second, "changed.txt"), "new");
            File.WriteAllText(Path.Combine(first, "sub", "only1.txt"), "1");
            File.WriteAllText(Path.Combine(second, "only2.txt"), "2");
            // Keys are relative paths with the platform separator, so Path.Combine builds the
            // expected key.
            string only1 = Path.Combine("sub", "only1.txt");

            using (SeeMergeDirectoriesDialog dialog = new SeeMergeDirectoriesDialog { PathFirst = first, PathSecond = second })
            {
                Merge(dialog,
                    new Dictionary<string, int> { { "changed.txt", 3 }, { "only2.txt", 2 }, { "same.txt", 0 }, { only1, 1 } },
                    new Dictionary<string, int> { { "changed.txt", 0 }, { "only2.txt", 2 }, { "same.txt", 0 }, { only1, 0 } });
            }
            // The first-to-second copy overwrote "new" with "old"; the copy back then had nothing
            // to change for this file.
            Assert.Equal("old", File.ReadAllText(Path.Combine(second, "changed.txt")));
            Assert.Equal("1", File.ReadAllText(Path.Combine(second, only1)));

            // a folder that does not exist yet: everything is only in the first, and is copied there
            string third = Path.Combine(data.Folder, "three");
            using (SeeMergeDirectoriesDialog dialog = new SeeMergeDirectoriesDialog { PathFirst = first, PathSecond = third })
            {
                dialog.Show();
                // A missing folder is scanned as empty, so every entry is only in the first.
                Assert.True(States(dialog).Values.All(s => s == 1));
                // Only the first-to-second copy is run here; the texts seen are not checked.
                Ui.Run(Ui.Find<Button>(dialog, "simpleButtonCopyAllFirstSecond").PerformClick, DialogResult.Yes);
                Assert.True(States(dialog).Values.All(s => s == 0));
                dialog.Close();
            }
        }
    }
}
