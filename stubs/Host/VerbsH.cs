// Host verbs for the equipment database controls (014, SeeDatabaseControls.v2.0.dll): the host goes
// through PelvaVel.SeeEquipmentBrowser, which loads the controls by reflection from the folder of
// this program, as the CAD host does. Type databases are SQLite files made from
// stubs/OleDb/typedb.sql (e.g. `sqlite3 types.mdb < stubs/OleDb/typedb.sql`).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelvaVel;

namespace HostStandIn
{
    public static partial class Verbs
    {
        /// <summary>
        /// equipment-editor db [settingsDir] [symbolsDir]: opens the equipment editor on the type
        /// database, as the host's "edit equipment database" command (no CAD interface, so PelvaVel
        /// loads the editor dialog itself).
        /// </summary>
        public static int equipment_editor(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: equipment-editor db [settingsDir] [symbolsDir]"); return 2; }
            string db = Path.GetFullPath(args[0]);
            string settings = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.GetDirectoryName(db);
            string symbols = (args.Length > 2 ? Path.GetFullPath(args[2]) : Path.GetDirectoryName(db)) + Path.DirectorySeparatorChar;
            bool result = new SeeEquipmentBrowser().ShowEquipmentEditor(null, settings + Path.DirectorySeparatorChar, db, symbols);
            Console.WriteLine("result: " + result);
            return result ? 0 : 1;
        }

        /// <summary>
        /// equipment-browser db type[;type...] [symbolsDir]: reads the chosen types without showing
        /// anything (GetEquipmentsInfo) and prints what PelvaVel makes of them.
        /// </summary>
        public static int equipment_browser(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: equipment-browser db type[;type...] [symbolsDir]"); return 2; }
            string db = Path.GetFullPath(args[0]);
            List<string> types = args[1].Split(';').Where(t => t.Trim() != "").ToList();
            string symbols = args.Length > 2 ? Path.GetFullPath(args[2]) : Path.GetDirectoryName(db);
            SeeDbEquipments equipments;
            bool result = new SeeEquipmentBrowser().GetEquipmentsInfo(symbols, db, types, out equipments);
            Console.WriteLine("result: " + result);
            if (equipments != null)
            {
                for (int i = 0; i < equipments.Count; ++i)
                {
                    SeeDbEquipment e = equipments[i];
                    Console.WriteLine(e.Name + " | " + e.Description + " | " + e.GroupName + " | " + e.Manufacturer + " | connections: " + e.GetConnectionsAsText());
                }
            }
            return result ? 0 : 1;
        }

        /// <summary>
        /// equipment-select db [settingsDir]: shows the equipment browser dialog (the host's "add
        /// symbol from equipment database") and prints the chosen types.
        /// </summary>
        public static int equipment_select(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: equipment-select db [settingsDir]"); return 2; }
            string db = Path.GetFullPath(args[0]);
            string settings = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.GetDirectoryName(db);
            SeeDbEquipments equipments;
            bool result = new SeeEquipmentBrowser().AddSymbolFromEquipmentDb(null, settings + Path.DirectorySeparatorChar, db, Path.GetDirectoryName(db), out equipments);
            Console.WriteLine("result: " + result);
            if (equipments != null)
            {
                for (int i = 0; i < equipments.Count; ++i) Console.WriteLine(equipments[i].Name + " | " + equipments[i].Description);
            }
            return result ? 0 : 1;
        }

        /// <summary>
        /// type-import db file: imports a spreadsheet (Excel 2003 XML, .xlsx/.xls, or .csv) into the
        /// type database, as the editor's Import does without its dialogs, and prints the types.
        /// </summary>
        public static int type_import(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: type-import db file"); return 2; }
            var queries = new SeeTypeDbUtilities.SeeTypeDbQueries(Path.GetFullPath(args[0]));
            string ext = Path.GetExtension(args[1]).ToLowerInvariant();
            try
            {
                System.Data.DataSet set = ext == ".xml" ? queries.ImportXmlSpreadsheetFile(args[1])
                    : ext == ".csv" ? SeeTypeDbUtilities.CsvFileReader.ImportCsvSpreadsheetFile(args[1])
                    : queries.ImportXlsSpreadsheetFile(args[1]);
                queries.ImportTypesByDataSet(set);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("import failed: " + ex.Message);
                return 1;
            }
            foreach (string type in queries.GetDbMapOfAllTypes().Keys.OrderBy(t => t)) Console.WriteLine(type);
            return 0;
        }

        /// <summary>
        /// type-export db file [type;type...]: writes the types (all by default) to an Excel 2003
        /// XML or .csv spreadsheet, as the editor's Export.
        /// </summary>
        public static int type_export(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: type-export db file [type;type...]"); return 2; }
            var queries = new SeeTypeDbUtilities.SeeTypeDbQueries(Path.GetFullPath(args[0]));
            List<string> types = args.Length > 2 ? args[2].Split(';').ToList() : queries.GetDbMapOfAllTypes().Keys.ToList();
            System.Data.DataSet set = queries.GetDbDataSetOfTypesByListOfEquipments(types);
            if (Path.GetExtension(args[1]).ToLowerInvariant() == ".csv") SeeTypeDbUtilities.CsvFileReader.ExportCsvSpreadsheetFile(args[1], set);
            else queries.ExportXmlSpreadsheetFile(args[1], set);
            Console.WriteLine(types.Count + " types -> " + args[1]);
            return 0;
        }

        /// <summary>
        /// catalog-convert input output [format]: converts a catalogue file (CSV/XML/XLSX with catalogue
        /// columns, or a BMEcat/eCl@ss XML) to the catalogue spreadsheet (format 0 web catalogue,
        /// 1 electrical, 2 building).
        /// </summary>
        public static int catalog_convert(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: catalog-convert input output [format]"); return 2; }
            var catalogue = new SeeTypeDbUtilities.SeeWebCatalogInterface { OutputFormatId = args.Length > 2 ? int.Parse(args[2]) : 0 };
            catalogue.Import(args[0]);
            catalogue.Export(args[1]);
            Console.WriteLine(catalogue.GetNumberOfEquipments() + " equipments -> " + args[1]);
            return 0;
        }
    }
}
