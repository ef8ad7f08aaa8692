using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace SeeWebCatalogCalviRa.Tests
{
    /// <summary>
    /// 014's SeeEquipmentGrid.OnCatalog: the bridge is loaded from its install folder by
    /// reflection, given the config folder, asked for equipments and symbols, the spreadsheet
    /// is read back with 014's own importer, and the symbols file is imported into the symbol
    /// library. (Under Mono the Common Program Files folder is empty, so the test lays the install
    /// folder out under a temporary folder.)
    /// </summary>
    public class OnCatalogTests : IDisposable
    {
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "oncatalogtest_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void OnCatalog_ReachesBridgeByReflection()
        {
            string bin = Path.GetDirectoryName(typeof(OnCatalogTests).Assembly.Location);
            string install = Path.Combine(m_dir, "ZENSADEX+ELRABEX", "SeeWebCatalog", "3");
            Directory.CreateDirectory(install);
            foreach (string name in new[] { "SeeWebCatalogCalviRa.v3.1.dll", "SeeWebCatalog.dll" })
                File.Copy(Path.Combine(bin, name), Path.Combine(install, name));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\SeeWebCatalog"))
                key.SetValue("DatabaseServerURI", Path.Combine(bin, "SampleCatalogue.xml"));
            string fileName = Path.Combine(m_dir, "SeeWebCatalog.xml");
            string symbolPath = m_dir + Path.DirectorySeparatorChar;

            Assembly assemblyWebCatalog = Assembly.LoadFrom(Path.Combine(install, "SeeWebCatalogCalviRa.v3.1.dll"));
            Type type = assemblyWebCatalog.GetType("SeeWebCatalogCalviRa.WebCatalog");
            type.InvokeMember("SetConfigFolder", BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod,
                null, null, new object[] { bin });
            int result = (int)type.InvokeMember("GetEquipmentsAndSymbols", BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod,
                null, null, new object[] { "demo", "demo", 1033, fileName, symbolPath + "SeeWebCatalogSymbols.xml" });

            Assert.Equal(1, result);
            Assert.True(File.Exists(symbolPath + "SeeWebCatalogSymbols.xml"));
            DataSet dataSet = new SeeTypeDbUtilities.SeeDbQueries("").ImportXmlSpreadsheetFile(fileName);
            DataTable sheet = dataSet.Tables["Sheet1"];
            Assert.Equal("1000", sheet.Columns[0].ColumnName);
            // The descriptions row, then the three equipments.
            Assert.Equal(4, sheet.Rows.Count);
            Assert.Equal("LC1D09", sheet.Rows[1]["1000"]);
            Assert.Equal("12.5", sheet.Rows[1]["1023"]);

            // Then the symbols file goes into the symbol library of each symbol's family (Contacts.ses
            // made from the OleDb stand-in's symboldb.sql; Contactors has no library and is skipped).
            string library = Path.Combine(m_dir, "Contacts.ses");
            var sqlite = Process.Start(new ProcessStartInfo("sqlite3", "\"" + library + "\" \".read '" + Path.Combine(bin, "symboldb.sql") + "'\"") { UseShellExecute = false, RedirectStandardInput = true });
            sqlite.StandardInput.Close();
            sqlite.WaitForExit();
            new SeeTypeDbUtilities.SeeTypeDbQueries(Path.Combine(m_dir, "unused.mdb"), false).ImportSeeWebXmlSymbols(symbolPath, "SeeWebCatalogSymbols.xml");
            Assert.Equal(new[] { "Contacts\\CONTACT_NO" }, new SeeTypeDbUtilities.SeeSymbolDbQueries(library).GetDbMapOfSymbols().Keys);
        }
    }
}
