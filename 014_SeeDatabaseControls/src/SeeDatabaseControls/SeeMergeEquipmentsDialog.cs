/*
 * Compares two equipment databases type by type. ReadTypes loads every type's property map from
 * each database into typesFirst and typesSecond. ScanItems walks the union of type names, adds one
 * row per type and labels differing property ids with the first database's descriptions. CopyItem
 * writes a type into the other database from those cached maps, so it relies on ScanItems having
 * filled them and copies the values as they were read at scan time.
 */
using SeeTypeDbUtilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;

namespace SeeDatabaseControls
{
    /// <summary>
    /// Merges two equipment (type) databases: every type is compared by its properties
    /// (SeeTypeDbQueries.GetDbMapOfTypeProperties, without the creation and change dates); a type
    /// found in one database only, or with other properties, is copied one way with AddDbType or
    /// EditDbType.
    /// </summary>
    public class SeeMergeEquipmentsDialog : SeeMergeDialogBase
    {
        /// <summary>
        /// Cache of the last scan for each database, mapping type name to a map of property id to
        /// value; CopyItem reads it again.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> typesFirst = new Dictionary<string, Dictionary<string, string>>();
        private Dictionary<string, Dictionary<string, string>> typesSecond = new Dictionary<string, Dictionary<string, string>>();

        public SeeMergeEquipmentsDialog()
        {
            AddColumn("Type", Properties.Resources.ColumnHeaderType);
            AddColumn("Description", Properties.Resources.ColumnHeaderDescription);
            AddColumn("Manufacturer", Properties.Resources.ColumnHeaderManufacturer);
            AddColumn("Goodsgroup", Properties.Resources.ColumnHeaderGoodsgroup);
            AddColumn("Database", Properties.Resources.ColumnHeaderDatabase);
            AddColumn(ColumnWarning, Properties.Resources.ColumnHeaderWarning);
            Text = Properties.Resources.DialogMerge + " - " + Properties.Resources.DialogGroupEquipment;
        }

        // First equipment database
        public string DbPathFirst { get { return pathFirst; } set { pathFirst = value ?? ""; } }

        // Second equipment database
        public string DbPathSecond { get { return pathSecond; } set { pathSecond = value ?? ""; } }

        protected override string SelectPath(string current, bool first)
        {
            return SelectFile(current, Properties.Resources.ScanEquipmentDatabasesFileFilter);
        }

        protected override bool ValidatePaths()
        {
            // The && operator short-circuits, so no database is opened unless both file checks
            // pass, and the second database is not probed if the first is rejected.
            return ValidateFile(pathFirst, Properties.Resources.ScanEquipmentDatabaseSelectFirst) && ValidateFile(pathSecond, Properties.Resources.ScanEquipmentDatabaseSelectSecond) && IsEquipmentDatabase(pathFirst) && IsEquipmentDatabase(pathSecond);
        }

        private bool IsEquipmentDatabase(string dbPath)
        {
            // The connection opened here is closed right after the check, before any message box
            // is shown.
            SeeTypeDbQueries queries = new SeeTypeDbQueries(dbPath, false);
            OleDbConnection connection = queries.OpenDbConnection(true);
            bool result = queries.IsEquipmentDatabase(connection);
            queries.CloseDbConnection(connection);
            if (!result)
            {
                System.Windows.Forms.MessageBox.Show(this, Properties.Resources.ValidateUnsupportedFileFormat + "\n" + dbPath, Properties.Resources.DialogWarning);
            }
            return result;
        }

        protected override void ScanItems()
        {
            typesFirst = ReadTypes(pathFirst, 1);
            typesSecond = ReadTypes(pathSecond, 2);
            // Property descriptions come from the first database only. An id with no description
            // there, or an empty one, is shown by its raw id.
            Dictionary<string, string> descriptions = new SeeTypeDbQueries(pathFirst, false).GetDbMapOfTypePropertiesDescriptions();

            // Types of the first database come in their read order, then those found only in the
            // second. Unlike the folder merge, these rows are not sorted.
            foreach (string type in typesFirst.Keys.Concat(typesSecond.Keys.Where(t => !typesFirst.ContainsKey(t))))
            {
                Dictionary<string, string> first, second;
                bool inFirst = typesFirst.TryGetValue(type, out first);
                bool inSecond = typesSecond.TryGetValue(type, out second);
                // For a type on one side only the list stays empty, so the flag passed to StateOf
                // is true for it.
                List<string> differences = inFirst && inSecond ? Differences(first, second) : new List<string>();
                Dictionary<string, string> shown = inFirst ? first : second;
                AddItem(type, StateOf(inFirst, inSecond, differences.Count == 0), type, Value(shown, SeeTypeIDs.descriptionId), Value(shown, SeeTypeIDs.supplierId), Value(shown, SeeTypeIDs.goodsgroupId), Where(inFirst, inSecond),
                    string.Join(", ", differences.Select(id => descriptions.ContainsKey(id) && descriptions[id] != "" ? descriptions[id] : id)));
            }
            AddOutput(Fill(Properties.Resources.ValidateMergeUniqueEquipments, tableItems.Rows.Count));
        }

        /// <summary>Every type of one database with its properties.</summary>
        private Dictionary<string, Dictionary<string, string>> ReadTypes(string dbPath, int number)
        {
            Stopwatch watch = Stopwatch.StartNew();
            SeeTypeDbQueries queries = new SeeTypeDbQueries(dbPath, false);
            Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
            // Only the keys of this map are used, as the type names whose properties are then read
            // over one connection.
            Dictionary<string, string> types = queries.GetDbMapOfAllTypes();
            OleDbConnection connection = queries.OpenDbConnection(true);
            foreach (string type in types.Keys)
            {
                result[type] = queries.GetDbMapOfTypeProperties(type, connection);
            }
            queries.CloseDbConnection(connection);
            AddOutput(Fill(Properties.Resources.ScanEquipmentDatabaseElapsed, number, Elapsed(watch.Elapsed)));
            AddOutput(Fill(Properties.Resources.ScanEquipmentDatabasesNumberOf, result.Count));
            return result;
        }

        /// <summary>The property ids whose values differ (a missing property counts as empty).</summary>
        private static List<string> Differences(Dictionary<string, string> first, Dictionary<string, string> second)
        {
            // A missing property counts as empty, so an absent property equals an empty one.
            // Example: first {A=x}, second {A=x, B=""} gives no difference; first {A=x}, second
            // {B=y} gives A and B.
            return first.Keys.Union(second.Keys).Where(id => Value(first, id) != Value(second, id)).ToList();
        }

        private static string Value(Dictionary<string, string> properties, string id)
        {
            string value;
            return properties.TryGetValue(id, out value) ? value : "";
        }

        /// <summary>
        /// A type missing in the target is added; an existing one gets the source's values, and its
        /// properties that the source lacks are emptied (EditDbType removes them).
        /// </summary>
        protected override void CopyItem(DataRow row, bool firstToSecond)
        {
            string type = row[ColumnKey].ToString();
            Dictionary<string, Dictionary<string, string>> source = firstToSecond ? typesFirst : typesSecond;
            Dictionary<string, Dictionary<string, string>> target = firstToSecond ? typesSecond : typesFirst;
            // The queries object points at the target database, the one being written.
            SeeTypeDbQueries queries = new SeeTypeDbQueries(firstToSecond ? pathSecond : pathFirst, false);
            // This is a copy, so adding empty values below does not change the cached source map.
            Dictionary<string, string> properties = new Dictionary<string, string>(source[type]);
            if (target.ContainsKey(type))
            {
                // Example: source {A, B} and target {A, C} send {A, B, C=""} to EditDbType.
                foreach (string id in target[type].Keys.Where(id => !properties.ContainsKey(id)).ToList())
                {
                    properties.Add(id, "");
                }
                queries.EditDbType(type, properties);
            }
            else
            {
                queries.AddDbType(properties);
            }
        }

        protected override string CopyQuestion(bool firstToSecond, bool all)
        {
            if (all)
            {
                return firstToSecond ? Properties.Resources.ValidateCopyAllEquipmentsFirstSecond : Properties.Resources.ValidateCopyAllEquipmentsSecondFirst;
            }
            return firstToSecond ? Properties.Resources.ValidateCopyEquipmentsFirstSecond : Properties.Resources.ValidateCopyEquipmentsSecondFirst;
        }

        protected override IEnumerable<string> Summary(int identical, int different, int onlyFirst, int onlySecond)
        {
            // When nothing differs the summary is a single line with the identical count.
            // Otherwise only the three difference counts are listed.
            if (different == 0 && onlyFirst == 0 && onlySecond == 0)
            {
                return new[] { Fill(Properties.Resources.OutputMergeDatabaseIdentical, identical) };
            }
            return new[]
            {
                Fill(Properties.Resources.OutputMergeDatabasesDifference, different),
                Fill(Properties.Resources.OutputMergeDatabasesOnlyFirst, onlyFirst),
                Fill(Properties.Resources.OutputMergeDatabasesOnlySecond, onlySecond),
            };
        }
    }
}
