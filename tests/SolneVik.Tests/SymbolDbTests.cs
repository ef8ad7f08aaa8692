/*
 * Tests the symbol library database against a real SQLite file. NewLibrary builds the file in a
 * unique temp folder by running SQL scripts through the sqlite3 command-line tool, which Sqlite
 * starts once per command. The single test then follows one library through folder creation,
 * symbol creation and loading, renaming, a read-only lock, and deletion. The order matters because
 * each step uses ids and names created by the steps before it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using devDept.Geometry;
using Xunit;

namespace SolneVik.Tests
{
    public class SymbolDbTests
    {
        /// <summary>A new symbol library "Lib.ses3d" made from the stand-in's symbol database SQL (library version 210).</summary>
        internal static string NewLibrary()
        {
            // The GUID folder name gives each call its own library, so runs never share a database
            // file.
            string dir = Path.Combine(Path.GetTempPath(), "solnevik-db-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string db = Path.Combine(dir, "Lib.ses3d");
            string output = Path.GetDirectoryName(typeof(SymbolDbTests).Assembly.Location);
            // The two scripts are run in this order against the same file. They are expected to
            // sit next to the test assembly, and sqlite3 must be on the PATH.
            foreach (string sql in new[] { "symboldb.sql", "SolneVik.sql" })
                Sqlite(db, ".read '" + Path.Combine(output, sql) + "'");
            Assert.True(File.Exists(db));
            return db;
        }

        /// <summary>Runs one sqlite3 command on the database file.</summary>
        internal static void Sqlite(string db, string command)
        {
            // The database path and the command are quoted as separate arguments. Standard input
            // is redirected and closed at once, so sqlite3 reads no commands from it, and
            // WaitForExit ensures the file is complete before it is checked.
            var p = Process.Start(new ProcessStartInfo("sqlite3", "\"" + db + "\" \"" + command + "\"") { UseShellExecute = false, RedirectStandardInput = true });
            p.StandardInput.Close();
            p.WaitForExit();
        }

        private static byte[] RelayData()
        {
            var symbol = new SeeSymbol("K1", "Relay", new Point3D(0, 0, 0), 0);
            symbol.Blocks.Add(TestPaper.BoxBlock("RelayBox"));
            symbol.Entities.Add(TestPaper.Component("RelayBox", 1, 0, new Point3D(0, 0, 0), "$Product", "K1"));
            return symbol.GetBytesData();
        }

        [Fact]
        public void LibraryHoldsFoldersAndSymbolsThroughRenameLockAndDelete()
        {
            string db = NewLibrary();
            // The database object is built on the library's folder, while each call names the
            // library file itself.
            var symbolDb = new SeeSymbolDb(Path.GetDirectoryName(db));
            long control, relays, symbolId, relation;
            Assert.True(symbolDb.CreateFolder(db, "Control", 0, false, out control));
            Assert.True(symbolDb.CreateFolder(db, "Relays", control, false, out relays));
            bool edit;
            string file;
            // Besides the symbol id, CreateSymbol returns the id of the folder relation and the
            // path of the model file it wrote.
            Assert.True(symbolDb.CreateSymbol(db, "K1", "Relay", relays, RelayData(), SeeSymbolLinkType.Normal, false, out symbolId, out relation, out edit, out file));
            Assert.True(File.Exists(file));

            // Loading takes a folder path relative to the library, while SymbolExists takes a full
            // name that starts with "Lib", the library file's base name.
            var loaded = symbolDb.LoadSymbol(db, "Control\\Relays", "K1");
            Assert.Equal("K1", loaded.Name);
            Assert.Equal("K1", SeeBaseUtility.GetAttributeValue(loaded.Entities[0], "$Product"));
            Assert.Single(symbolDb.LoadSymbols(db, "Control\\Relays"));

            long foundId;
            bool macro;
            Assert.True(symbolDb.SymbolExists("Lib\\Control\\Relays\\K1", true, out foundId, out macro));
            Assert.Equal(symbolId, foundId);

            Assert.True(symbolDb.UpdateSymbol(db, symbolId, "K2", "Relay renamed"));
            Assert.Null(symbolDb.LoadSymbol(db, "Control\\Relays", "K1"));
            Assert.Equal("Relay renamed", symbolDb.LoadSymbol(db, "Control\\Relays", "K2").Description);

            // A library locked read-only is found but refused where an update is asked for.
            Assert.True(symbolDb.LockUnlockSymbolDB(db, 1));
            // With the library locked by 1, the lookup that passes true is refused, and the one
            // that passes false still finds the symbol. Passing 0 unlocks it.
            Assert.False(symbolDb.SymbolExists("Lib\\Control\\Relays\\K2", true, out foundId, out macro));
            Assert.True(symbolDb.SymbolExists("Lib\\Control\\Relays\\K2", false, out foundId, out macro));
            Assert.True(symbolDb.LockUnlockSymbolDB(db, 0));

            Assert.True(symbolDb.DeleteSymbol(db, symbolId));
            // A folder without symbols yields null rather than an empty list.
            Assert.Null(symbolDb.LoadSymbols(db, "Control\\Relays"));

            // A folder goes with its subfolders and every symbol linked into them, also a symbol linked elsewhere too.
            long other, k3, k3Other;
            Assert.True(symbolDb.CreateFolder(db, "Other", 0, false, out other));
            Assert.True(symbolDb.CreateSymbol(db, "K3", "Relay", relays, RelayData(), SeeSymbolLinkType.Normal, false, out k3, out relation, out edit, out file));
            Assert.True(symbolDb.CreateSymbolFolderRelation(db, k3, other, 0, out k3Other));
            Assert.Single(symbolDb.LoadSymbols(db, "Other"));
            var deleted = new HashSet<long>();
            // The deleted set receives the ids of the removed folders, which are Control and its
            // subfolder Relays but not Other. K3 disappears from Other too, because the symbol
            // itself is deleted and not just its link under Relays.
            Assert.True(symbolDb.DeleteFolder(db, control, deleted));
            Assert.Equal(new HashSet<long> { control, relays }, deleted);
            Assert.False(symbolDb.SymbolExists("Lib\\Control\\Relays\\K3", false, out foundId, out macro));
            Assert.Null(symbolDb.LoadSymbols(db, "Other"));
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
