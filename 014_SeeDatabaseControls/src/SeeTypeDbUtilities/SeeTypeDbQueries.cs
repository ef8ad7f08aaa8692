/*
 * Reads and maintains an equipment type catalogue reached through OLE DB: the Types table with its
 * Supplier and GoodsGroup lookups, per-type rows in TypeProperties, CableCores and ConnectorPins,
 * and per-property flags and texts in TypePropertyDescription. Public methods open a connection
 * from the base class, passing true when that connection only runs queries and false when it
 * writes. They hand it to private helpers and close it before returning. Construction can load
 * property descriptions into an in-memory translation map, set category labels and fill gaps in
 * type rows. Adding and editing types turn supplier and goods group names into counters, creating
 * missing ones, and move cable core and pin lists into their own tables. Imports turn DataSet rows
 * or mapped XML into property maps, ask an event before changing existing types, and can write a
 * report of what changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Xml;
using System.IO;
using System.Linq;

namespace SeeTypeDbUtilities
{
    /// <summary>
    /// All database access goes through members of SeeDbQueries (OpenConnection, CloseConnection,
    /// GetDataSetByQuery, ExecuteOleDbCommand, SqlCharactorMapping). This class keeps no connection
    /// in its own fields. The state carried between calls is the translation and category maps plus
    /// the filter, analysis and added flags below.
    /// </summary>
    public class SeeTypeDbQueries : SeeDbQueries
    {
        /// <summary>
        /// Signature of the callback ImportTypesByDataSet invokes for an existing type whose
        /// imported values differ from the database. It receives the type name, the properties read
        /// from the database and the remaining changed properties. A result of 0 or more lets that
        /// row be written through EditType, and a negative result skips it. A result of 2 or -2 is
        /// also remembered, so later rows of the same import reuse that answer without raising the
        /// event again.
        /// </summary>
        public delegate int OnEditTypeEventHandler(string equipmentId, Dictionary<string, string> mapOfProperty, Dictionary<string, string> mapOfChanges);
        /// <summary>
        /// ImportTypesByDataSet checks for a handler before raising it; with none attached its
        /// result stays 0, so every existing type with differing values is edited without being
        /// asked.
        /// </summary>
        public event OnEditTypeEventHandler OnEditTypeDialog;

        /// <summary>
        /// Cache of property id to description text. FillTranslationMap reads it from
        /// TypePropertyDescription, and SetDbDescriptionProperty, CreateTypePropertyDescription and
        /// DeletePropertyDescription keep it in step. GetTranslation reads it, and
        /// FillEquipmentsProperties copies it instead of querying when it is not empty.
        /// </summary>
        private Dictionary<string, string> mapOfTranslations = new Dictionary<string, string>();
        /// <summary>
        /// Category id to label, filled only by FillTranslationMap; when the constructor skips
        /// initialisation it stays empty and GetCategory answers "Unknown" for every id.
        /// </summary>
        private Dictionary<string, string> mapOfCategories = new Dictionary<string, string>();

        /// <summary>
        /// When true, GetDbDataSetOfTypesByShowInGrid always runs its query even with every filter
        /// empty, ignores the free-text dbFilter, and afterwards drops rows whose type
        /// GetMapOfContactFilteredTypes does not accept.
        /// </summary>
        private bool contactFilter = false;
        public bool ContactFilter
        {
            get { return contactFilter; }
            set { contactFilter = value; }
        }

        /// <summary>
        /// Module number searched for in channel texts. It is matched as "$" plus the number inside
        /// property 12500000, and then as the first ';' field of each '$' item in the properties
        /// scanned by GetMapOfContactFilteredTypes.
        /// </summary>
        private int contactFilterModuleId;
        public int ContactFilterModuleId
        {
            get { return contactFilterModuleId; }
            set { contactFilterModuleId = value; }
        }

        /// <summary>
        /// Requirements for the contact filter, keyed by the third ';' field of a channel item as
        /// text. A value of "0" means the key must not occur, and a plain count such as "2" means
        /// it must occur exactly that often. The values "1x1", "1x2", "1x3", "1x4" and "3x1" are
        /// checked against accumulated second fields. The entry count also sets the fewest channel
        /// rows a candidate may have. The setter replaces the whole dictionary.
        /// </summary>
        private Dictionary<string, string> mapOfContactFilter = new Dictionary<string, string>();
        public Dictionary<string, string> MapOfContactFilter 
        {
            get { return mapOfContactFilter; }
            set { mapOfContactFilter = value; }
        }

        /// <summary>
        /// When true, ImportTypesByDataSet builds one report table per imported table listing
        /// added, failed and edited types, and writes them to AnalyseChanges.xml in the temp
        /// folder.
        /// </summary>
        private bool analyseChanges = false;
        public bool AnalyseChanges 
        {
            get { return analyseChanges; }
            set { analyseChanges = value; }
        }

        /// <summary>
        /// Set to true by AddSupplier whenever it inserts a Supplier row. AddDbType and EditDbType
        /// reset it first; the constructor's supplier repair and ImportTypesByDataSet do not, so
        /// after those it can still be true from earlier work.
        /// </summary>
        private bool supplierAdded = false;
        public bool SupplierAdded 
        {
            get { return supplierAdded; }
            set { supplierAdded = value; }
        }

        /// <summary>
        /// Goods group counterpart of supplierAdded, set by AddGoodsGroup and reset by AddDbType
        /// and EditDbType.
        /// </summary>
        private bool goodsGroupAdded = false;
        public bool GoodsGroupAdded 
        {
            get { return goodsGroupAdded; }
            set { goodsGroupAdded = value; }
        }

        /// <summary>
        /// Runs the full initialisation against the database at _dbPath. It loads translations and
        /// category labels, deletes Types rows without a Type, and sets missing descriptions. It
        /// then points unresolvable supplier and goods group counters at "_Undefined" entries. The
        /// later steps write to the database, so constructing an instance can change it.
        /// </summary>
        public SeeTypeDbQueries(string _dbPath) : base(_dbPath)
        {
            FillTranslationMap();
            UpdateUnknownTypes();
            UpdateUnknownDescription();
            UpdateUnknownSupplier();
            UpdateUnknownGoodsGroup();
        }

        /// <summary>
        /// With _initAllData false only the base is set up: both maps stay empty, GetTranslation
        /// returns ids unchanged apart from channel ids, GetCategory answers "Unknown", and no
        /// repair queries run.
        /// </summary>
        public SeeTypeDbQueries(string _dbPath, bool _initAllData) : base(_dbPath)
        {
            if (_initAllData)
            {
                FillTranslationMap();
                UpdateUnknownTypes();
                UpdateUnknownDescription();
                UpdateUnknownSupplier();
                UpdateUnknownGoodsGroup();
            }
        }
        
        /// <summary>
        /// Rebuilds the translation map from TypePropertyDescription on its own read connection,
        /// then sets the eight category labels. Clearing first means a second call also reflects
        /// rows deleted from the table.
        /// </summary>
        private void FillTranslationMap()
        {
            mapOfTranslations.Clear();

            OleDbConnection connection = this.OpenConnection(true);
            Dictionary<string, string> dbMap = GetMapOfTypePropertiesDescriptions(connection);
            foreach (KeyValuePair<string, string> pair in dbMap)
            {
                SetTranslation(pair.Key, pair.Value);
            }
            CloseConnection(connection);

            // Category ids "0" to "7" are the values GetCategoryId returns, and GetCategory looks
            // labels up by the same ids, so a new category needs both a label here and a branch in
            // each of those methods.
            SetCategory("0", "General");
            SetCategory("2", "Logical");
            SetCategory("3", "Cable Cores");
            SetCategory("4", "Pin Numbers");
            SetCategory("5", "Subtypes");
            SetCategory("6", "Channels");
            SetCategory("1", "Physical");
            SetCategory("7", "Miscellaneous");
        }

        /// <summary>
        /// Returns the Version of the first Info row, or an empty string when the query yields no
        /// table or no rows.
        /// </summary>
        private string GetVersion()
        {
            OleDbConnection connection = this.OpenConnection(true);
            string version = "";

            string queryString = "SELECT Info.Version FROM Info";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                version = dataSet.Tables[0].Rows[0]["Version"].ToString();
            }
            CloseConnection(connection);

            return version;
        }

        /// <summary>
        /// Deletes Types rows whose Type is null or equal to the literal in the condition. The
        /// constructors run it before the other repairs, so those never see the removed rows.
        /// </summary>
        private void UpdateUnknownTypes()
        {
            OleDbConnection connection = this.OpenConnection(false);
            string queryString = String.Format("DELETE * FROM Types WHERE (Type is null or Type = '''')");
            ExecuteOleDbCommand(queryString, connection);
            CloseConnection(connection);
        }

        /// <summary>
        /// Gives every type whose description is null or equal to the literal in the condition the
        /// description "_Undefined", the same default AddType uses when none is supplied.
        /// </summary>
        private void UpdateUnknownDescription()
        {
            OleDbConnection connection = this.OpenConnection(false);
            string defaultValue = "_Undefined";
            string queryString = String.Format("UPDATE Types SET Description='{0}' WHERE (Description is null or Description = '''')", defaultValue);
            ExecuteOleDbCommand(queryString, connection);
            CloseConnection(connection);
        }

        /// <summary>
        /// Finds supplier counters used by Types that no Supplier row resolves and points all such
        /// types at a supplier named "_Undefined", creating it if needed. Example: Types uses
        /// counters 3, 7 and null, and Supplier only has 3. The null becomes "" and is skipped, 7
        /// fails, and every Types row with Supplier 7 is updated to the "_Undefined" counter.
        /// </summary>
        private void UpdateUnknownSupplier()
        {
            OleDbConnection connection = this.OpenConnection(false);

            List<string> allCounters = GetListOfUsedSupplierCounters(connection);
            List<string> failedCounters = new List<string>();
            foreach (string counter in allCounters)
            {
                // Empty counters come from null Supplier columns. They are skipped because
                // GetSupplierName places the value unquoted in its query and would leave the
                // comparison without a value.
                if (counter != "")
                {
                    // A counter counts as failed when its Supplier row is missing or has an empty
                    // Name, since both make GetSupplierName return "".
                    if (GetSupplierName(counter, connection) == "")
                    {
                        failedCounters.Add(counter);
                    }
                }
            }

            // Nothing is written, and no "_Undefined" supplier is created, when every used counter
            // resolves.
            if (failedCounters.Count > 0)
            {
                string supplierName = "_Undefined";
                string supplierCounter = GetSupplierCounter(supplierName, connection);
                if (supplierCounter == "")
                {
                    // AddSupplier also sets supplierAdded, so the flag can be true straight after
                    // construction.
                    AddSupplier(supplierName, connection);
                    supplierCounter = GetSupplierCounter(supplierName, connection);
                }

                // If the insert did not produce a findable row, the failed counters are left as
                // they are.
                if (supplierCounter != "")
                {
                    foreach (string failedCounter in failedCounters)
                    {
                        // One UPDATE per failed counter; each counter came from the database
                        // itself and goes unquoted into the numeric comparison.
                        string queryStringUpdate = String.Format("UPDATE Types SET Supplier={0} WHERE ((Supplier)={1})", supplierCounter, failedCounter);
                        ExecuteOleDbCommand(queryStringUpdate, connection);
                    }
                }
            }
            CloseConnection(connection);
        }

        /// <summary>
        /// Same repair as UpdateUnknownSupplier for the GoodsGroup column. Used counters without a
        /// resolvable Group text are redirected to a goods group named "_Undefined", which is
        /// created first when missing and then sets goodsGroupAdded.
        /// </summary>
        private void UpdateUnknownGoodsGroup()
        {
            OleDbConnection connection = this.OpenConnection(false);

            List<string> allCounters = GetListOfUsedGoodsGroupCounters(connection);
            List<string> failedCounters = new List<string>();
            foreach (string counter in allCounters)
            {
                if (counter != "")
                {
                    if (GetGoodsGroupName(counter, connection) == "")
                    {
                        failedCounters.Add(counter);
                    }
                }
            }

            if (failedCounters.Count > 0)
            {
                string goodsGroupName = "_Undefined";
                string goodsGroupCounter = GetGoodsGroupCounter(goodsGroupName, connection);
                if (goodsGroupCounter == "")
                {
                    AddGoodsGroup(goodsGroupName, connection);
                    goodsGroupCounter = GetGoodsGroupCounter(goodsGroupName, connection);
                }

                if (goodsGroupCounter != "")
                {
                    foreach (string failedCounter in failedCounters)
                    {
                        string queryStringUpdate = String.Format("UPDATE Types SET GoodsGroup={0} WHERE ((GoodsGroup)={1})", goodsGroupCounter, failedCounter);
                        ExecuteOleDbCommand(queryStringUpdate, connection);
                    }
                }
            }

            CloseConnection(connection);
        }


        /// <summary>
        /// Resolves a property id to display text, and the cached description wins. Otherwise an id
        /// that SeeTypeIDs.IsChannel accepts is shown as "Channel" plus its distance from 12500000,
        /// and anything else is returned as given. Example: "12500007" with no cached text gives
        /// "Channel7".
        /// </summary>
        public string GetTranslation(string id)
        {
            if (mapOfTranslations.ContainsKey(id))
            {
                return mapOfTranslations[id];
            }
            else if (SeeTypeIDs.IsChannel(id))
            {
                // int.Parse runs only after IsChannel accepted the id, and throws if such an id is
                // not a decimal integer.
                int pos = int.Parse(id);
                pos -= 12500000;

                return "Channel" + pos.ToString();
            }
            else
            {
                return id;
            }
        }
        /// <summary>
        /// Adds or overwrites one cached translation in memory only; SetDbDescriptionProperty calls
        /// it after writing the database, and FillTranslationMap for each loaded row.
        /// </summary>
        public void SetTranslation(string id, string value)
        {
            if (!mapOfTranslations.ContainsKey(id))
            {
                mapOfTranslations.Add(id, value);
            }
            else
            {
                mapOfTranslations[id] = value;
            }
        }

        /// <summary>
        /// Classifies a property id with the SeeTypeIDs predicates, tested in the order user,
        /// physical, logical. Logical ids are split further into "3", "4", "5" or "6" only when
        /// expandMode is true. Any other logical id, and every logical id with expandMode false,
        /// gives "2", and ids matching no predicate give "0".
        /// </summary>
        public string GetCategoryId(string id, bool expandMode = true)
        {
            if (SeeTypeIDs.IsUser(id))
            {
                return "7";
            }
            else if (SeeTypeIDs.IsPhysical(id))
            {
                return "1";
            }
            else if (SeeTypeIDs.IsLogical(id))
            {
                if (expandMode)
                {
                    // The literal id beside each predicate is accepted as a member of that
                    // subgroup too, but only once IsLogical has accepted it.
                    if (SeeTypeIDs.IsCableCore(id) || id == "12000210")
                    {
                        return "3";
                    }
                    else if (SeeTypeIDs.IsPinnumber(id) || id == "12001000")
                    {
                        return "4";
                    }
                    else if (SeeTypeIDs.IsSubType(id) || id == "12100000")
                    {
                        return "5";
                    }
                    else if (SeeTypeIDs.IsChannel(id) || id == "12499999")
                    {
                        return "6";
                    }
                }

                // Example: a pin id with expandMode false skips the subgroup tests and lands here
                // with "2".
                return "2";
            }

            return "0";
        }
        /// <summary>
        /// Returns the label for the same classification as GetCategoryId, but each branch also
        /// requires its label in mapOfCategories. When a label is missing, the id falls through to
        /// later tests and finally to the "0" label. The result is "Unknown" only when that label
        /// is missing too.
        /// </summary>
        public string GetCategory(string id, bool expandMode = true)
        {
            // A user id whose "7" label is missing is tested next as physical and logical, so its
            // result then depends on those predicates as well.
            if (SeeTypeIDs.IsUser(id) && mapOfCategories.ContainsKey("7"))
            {
                return mapOfCategories["7"];
            }
            else if (SeeTypeIDs.IsPhysical(id) && mapOfCategories.ContainsKey("1"))
            {
                return mapOfCategories["1"];
            }
            else if (SeeTypeIDs.IsLogical(id))
            {
                if (expandMode)
                {
                    if (SeeTypeIDs.IsCableCore(id) || id == "12000210")
                    {
                        if (mapOfCategories.ContainsKey("3"))
                        {
                            return mapOfCategories["3"];
                        }
                    }
                    else if (SeeTypeIDs.IsPinnumber(id) || id == "12001000")
                    {
                        if (mapOfCategories.ContainsKey("4"))
                        {
                            return mapOfCategories["4"];
                        }
                    }
                    else if (SeeTypeIDs.IsSubType(id) || id == "12100000")
                    {
                        if (mapOfCategories.ContainsKey("5"))
                        {
                            return mapOfCategories["5"];
                        }
                    }
                    else if (SeeTypeIDs.IsChannel(id) || id == "12499999")
                    {
                        if (mapOfCategories.ContainsKey("6"))
                        {
                            return mapOfCategories["6"];
                        }
                    }
                }

                // Reached for logical ids that matched no subgroup, or whose subgroup label is
                // missing.
                if (mapOfCategories.ContainsKey("2"))
                {
                    return mapOfCategories["2"];
                }
            }

            if (mapOfCategories.ContainsKey("0"))
            {
                return mapOfCategories["0"];
            }

            // Only reachable when the "0" label is absent, as happens when the constructor skipped
            // initialisation.
            return "Unknown";
        }
        public void SetCategory(string id, string value)
        {
            if (!mapOfCategories.ContainsKey(id))
            {
                mapOfCategories.Add(id, value);
            }
            else
            {
                mapOfCategories[id] = value;
            }
        }

        /// <summary>
        /// Looks up the Counter of the first Types row with exactly this Type, or "" when none
        /// exists. That "" is how AddType, EditType, DeleteType, GetDbTypeAdded and the import
        /// decide whether a type exists.
        /// </summary>
        private string GetTypeCounter(string typeId, OleDbConnection connection)
        {
            // A null typeId skips the character mapping; string concatenation then turns it into
            // an empty literal in the query.
            if (typeId != null)
            {
                typeId = SeeDbQueries.SqlCharactorMapping(typeId);
            }
            string queryString = "SELECT Counter FROM Types WHERE (((Type)='" + typeId + "'));";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                return dataSet.Tables[0].Rows[0]["Counter"].ToString();
            }

            return "";
        }

        /// <summary>
        /// Returns the Counter of the first Supplier row whose Name equals the mapped supplierId,
        /// or "" when none matches.
        /// </summary>
        private string GetSupplierCounter(string supplierId, OleDbConnection connection)
        {
            //Limited support of special charactors in query
            supplierId = SeeDbQueries.SqlCharactorMapping(supplierId);
            string queryString = "SELECT Counter FROM Supplier WHERE (((Name)='" + supplierId + "'));";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                return dataSet.Tables[0].Rows[0]["Counter"].ToString();
            }

            return "";
        }
        /// <summary>
        /// Here supplierId is a counter, not a name, and goes unquoted into a numeric comparison;
        /// the Name or "" is returned.
        /// </summary>
        private string GetSupplierName(string supplierId, OleDbConnection connection)
        {
            string queryString = "SELECT Name FROM Supplier WHERE (((Counter)=" + supplierId + "));";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                return dataSet.Tables[0].Rows[0]["Name"].ToString();
            }

            return "";
        }
        /// <summary>
        /// Returns each distinct Supplier value used in Types as text; a null column becomes ""
        /// through DBNull.ToString, which callers filter out.
        /// </summary>
        private List<string> GetListOfUsedSupplierCounters(OleDbConnection connection)
        {
            List<string> mapOfManufacturer = new List<string>();

            string queryString = "SELECT DISTINCT Supplier FROM Types";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    mapOfManufacturer.Add(row["Supplier"].ToString());
                }
            }

            return mapOfManufacturer;
        }

        /// <summary>
        /// Goods group counterpart of GetSupplierCounter, matching on the Group column.
        /// </summary>
        private string GetGoodsGroupCounter(string goodsGroupId, OleDbConnection connection)
        {
            //Limited support of special charactors in query
            goodsGroupId = SeeDbQueries.SqlCharactorMapping(goodsGroupId);
            string queryString = "SELECT Counter FROM GoodsGroup WHERE (((Group)='" + goodsGroupId + "'));";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                return dataSet.Tables[0].Rows[0]["Counter"].ToString();
            }

            return "";
        }
        /// <summary>
        /// Goods group counterpart of GetSupplierName: goodsgroupId is a counter compared unquoted,
        /// and the Group text or "" is returned.
        /// </summary>
        private string GetGoodsGroupName(string goodsgroupId, OleDbConnection connection)
        {
            string queryString = "SELECT Group FROM GoodsGroup WHERE (((Counter)=" + goodsgroupId + "));";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                return dataSet.Tables[0].Rows[0]["Group"].ToString();
            }

            return "";
        }
        /// <summary>
        /// Distinct GoodsGroup values used in Types, with null columns turned into "".
        /// </summary>
        private List<string> GetListOfUsedGoodsGroupCounters(OleDbConnection connection)
        {
            List<string> mapOfGoodsGroups = new List<string>();

            string queryString = "SELECT DISTINCT GoodsGroup FROM Types";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    mapOfGoodsGroups.Add(row["GoodsGroup"].ToString());
                }
            }

            return mapOfGoodsGroups;
        }

        /// <summary>
        /// Inserts a Supplier row only when no row with that name exists, and records the insert in
        /// supplierAdded. Callers look the counter up again afterwards because the insert does not
        /// return it.
        /// </summary>
        private void AddSupplier(string supplierId, OleDbConnection connection)
        {
            //Limit support of special charactors in query
            supplierId = SeeDbQueries.SqlCharactorMapping(supplierId);
            string supplierCounter = GetSupplierCounter(supplierId, connection);
            if (supplierCounter == "")
            {
                string queryString = String.Format("INSERT INTO Supplier (Name) VALUES ('{0}');", supplierId);
                ExecuteOleDbCommand(queryString, connection);
                supplierAdded = true;
            }
        }

        /// <summary>
        /// Inserts a GoodsGroup row only when the name is not present yet; Group is bracketed in
        /// the INSERT column list, and goodsGroupAdded records the insert.
        /// </summary>
        private void AddGoodsGroup(string goodsGroupId, OleDbConnection connection)
        {
            //Limit support of special charactors in query
            goodsGroupId = SeeDbQueries.SqlCharactorMapping(goodsGroupId);
            string goodsGroupCounter = GetGoodsGroupCounter(goodsGroupId, connection);
            if (goodsGroupCounter == "")
            {
                string queryString = String.Format("INSERT INTO GoodsGroup ( [Group] ) VALUES ('{0}');", goodsGroupId);
                ExecuteOleDbCommand(queryString, connection);
                goodsGroupAdded = true;
            }
        }

        /// <summary>
        /// Does nothing when the name has no counter. Otherwise it runs a DELETE on the Types rows
        /// that refer to that counter, then one on the Supplier row itself.
        /// </summary>
        private void DeleteSupplier(string supplierId, OleDbConnection connection)
        {
            //Limit support of special charactors in query
            supplierId = SeeDbQueries.SqlCharactorMapping(supplierId);

            string supplierCounter = GetSupplierCounter(supplierId, connection);
            if (supplierCounter != "")
            {
                string queryUpdateString = String.Format("DELETE Types.Supplier FROM Types WHERE Types.Supplier={0}", supplierCounter);
                ExecuteOleDbCommand(queryUpdateString, connection);

                queryUpdateString = String.Format("DELETE Supplier.Counter FROM Supplier WHERE Supplier.Counter={0}", supplierCounter);
                ExecuteOleDbCommand(queryUpdateString, connection);
            }
        }
        /// <summary>
        /// Same sequence as DeleteSupplier for goods groups: first the Types rows using the
        /// counter, then the GoodsGroup row.
        /// </summary>
        private void DeleteGoodsGroup(string goodsGroupId, OleDbConnection connection)
        {
            //Limit support of special charactors in query
            goodsGroupId = SeeDbQueries.SqlCharactorMapping(goodsGroupId);

            string goodsGroupCounter = GetGoodsGroupCounter(goodsGroupId, connection);
            if (goodsGroupCounter != "")
            {
                string queryUpdateString = String.Format("DELETE Types.GoodsGroup FROM Types WHERE Types.GoodsGroup={0}", goodsGroupCounter);
                ExecuteOleDbCommand(queryUpdateString, connection);

                queryUpdateString = String.Format("DELETE GoodsGroup.Counter FROM GoodsGroup WHERE GoodsGroup.Counter={0}", goodsGroupCounter);
                ExecuteOleDbCommand(queryUpdateString, connection);
            }
        }

        /// <summary>
        /// Renames by counter, so every type keeps its link to the supplier. A missing old name
        /// leaves the database unchanged; a null newName skips mapping and String.Format writes it
        /// as an empty literal.
        /// </summary>
        private void RenameSupplier(string supplierId, string newName, OleDbConnection connection)
        {
            //Limit support of special charactors in query
            supplierId = SeeDbQueries.SqlCharactorMapping(supplierId);

            string supplierCounter = GetSupplierCounter(supplierId, connection);
            if (supplierCounter != "")
            {
                if (newName != null)
                {
                    newName = SeeDbQueries.SqlCharactorMapping(newName);
                }

                string queryUpdateString = String.Format("UPDATE Supplier SET Supplier.[Name] = '{0}' WHERE Supplier.[Counter] = {1}", newName, supplierCounter);
                ExecuteOleDbCommand(queryUpdateString, connection);
            }
        }
        /// <summary>
        /// Goods group version of RenameSupplier, writing the Group column.
        /// </summary>
        private void RenameGoodsGroup(string goodsGroupId, string newName, OleDbConnection connection)
        {
            //Limit support of special charactors in query
            goodsGroupId = SeeDbQueries.SqlCharactorMapping(goodsGroupId);

            string goodsGroupCounter = GetGoodsGroupCounter(goodsGroupId, connection);
            if (goodsGroupCounter != "")
            {
                if (newName != null)
                {
                    newName = SeeDbQueries.SqlCharactorMapping(newName);
                }

                string queryUpdateString = String.Format("UPDATE GoodsGroup SET GoodsGroup.[Group] = '{0}' WHERE GoodsGroup.[Counter] = {1}", newName, goodsGroupCounter);
                ExecuteOleDbCommand(queryUpdateString, connection);
            }
        }
        /// <summary>
        /// Writes a goods group's Description. An empty newName is stored as a single space; a null
        /// newName skips both that rule and the mapping and String.Format writes it as an empty
        /// literal.
        /// </summary>
        private void RenameGoodsGroupDescription(string goodsGroupId, string newName, OleDbConnection connection)
        {
            //Limit support of special charactors in query
            goodsGroupId = SeeDbQueries.SqlCharactorMapping(goodsGroupId);

            string goodsGroupCounter = GetGoodsGroupCounter(goodsGroupId, connection);
            if (goodsGroupCounter != "")
            {
                if (newName == "")
                {
                    newName = " ";
                }
                if (newName != null)
                {
                    newName = SeeDbQueries.SqlCharactorMapping(newName);
                }

                string queryUpdateString = String.Format("UPDATE GoodsGroup SET GoodsGroup.[Description] = '{0}' WHERE GoodsGroup.[Counter] = {1}", newName, goodsGroupCounter);
                ExecuteOleDbCommand(queryUpdateString, connection);
            }
        }

        /// <summary>
        /// True when at least one TypeProperties row uses this property id. Tables[0] is read
        /// directly, so the query must return a table.
        /// </summary>
        private bool IsTypePropertyUsed(string id, OleDbConnection connection)
        {
            string queryString = "SELECT TOP 1 TypePropertyID FROM TypeProperties WHERE (((TypePropertyID)=" + id + "))";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the stored TypeProperty text for one type counter and property id, or null when
        /// no row exists. EditType relies on null (missing) being distinct from "" (present but
        /// empty).
        /// </summary>
        private string GetTypeProperty(string typeId, string propertyId, OleDbConnection connection)
        {
            string queryString = "SELECT * FROM TypeProperties WHERE (((TypeCounter)=" + typeId + ") AND ((TypePropertyID)=" + propertyId + "));";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                return dataSet.Tables[0].Rows[0]["TypeProperty"].ToString();
            }

            return null;
        }

        /// <summary>
        /// Builds one type's full property map keyed by property id. The four base values sit under
        /// SeeTypeIDs ids and TypeProperties rows under their own ids. Pin and core details from
        /// their own tables are added when the matching count property is present. An unknown type
        /// gives an empty map.
        /// </summary>
        private Dictionary<string, string> GetMapOfTypeProperties(string typeId, OleDbConnection connection)
        {
            Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();
            typeId = SeeDbQueries.SqlCharactorMapping(typeId);

            string counterId = "";
            string queryString = "SELECT Types.Type ";
            queryString += ", Types.Counter";
            queryString += ", Types.Description";
            queryString += ", Supplier.Name";
            queryString += ", GoodsGroup.Group";
            queryString += ", TypeProperties.TypePropertyID";
            queryString += ", TypeProperties.TypeProperty";
            // The RIGHT JOINs keep the type when its supplier or goods group is missing, and the
            // LEFT JOIN keeps it when it has no properties. Each result row therefore carries the
            // same base columns plus at most one TypeProperties pair.
            queryString += " FROM (GoodsGroup RIGHT JOIN (Supplier RIGHT JOIN Types ON Supplier.Counter = Types.Supplier) ON GoodsGroup.Counter = Types.GoodsGroup) LEFT JOIN TypeProperties ON Types.Counter = TypeProperties.TypeCounter";
            queryString += " WHERE (((Types.Type)='" + typeId + "'))";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    // Base values are read from the first row only, because every row repeats
                    // them.
                    if (rowCounter == 0)
                    {
                        counterId = row["Counter"].ToString();
                        mapOfProperties.Add(SeeTypeIDs.typeId, row["Type"].ToString());
                        mapOfProperties.Add(SeeTypeIDs.descriptionId, row["Description"].ToString());
                        mapOfProperties.Add(SeeTypeIDs.supplierId, row["Name"].ToString());
                        mapOfProperties.Add(SeeTypeIDs.goodsgroupId, row["Group"].ToString());
                    }
                    // A type without properties produces one row with a null TypePropertyID, which
                    // becomes "" and is skipped. Two rows with the same id for one type would make
                    // Add throw ArgumentException.
                    if(row["TypePropertyID"].ToString() != "") 
                    {
                        mapOfProperties.Add(row["TypePropertyID"].ToString(), row["TypeProperty"].ToString());
                    }
                }
            }

            // counterId stays "" when no row came back, so the child table lookups are skipped.
            if (counterId != "")
            {
                if (mapOfProperties.ContainsKey(SeeTypeIDs.pinNumbersNumberOfId))
                {
                    // Pin lists are added only when the pin count property is stored, so
                    // ConnectorPins rows without that property do not show up here.
                    Dictionary<string, string> mapOfChildProperties = GetMapOfConnectorPinsProperties(counterId, connection);
                    // Union followed by ToDictionary merges the child entries. A key present in
                    // both maps with different values would make ToDictionary throw.
                    mapOfProperties = mapOfProperties.Union(mapOfChildProperties).ToDictionary(x => x.Key, x => x.Value);
                }

                if (mapOfProperties.ContainsKey(SeeTypeIDs.cableCoresNumberOfId))
                {
                    Dictionary<string, string> mapOfChildProperties = GetMapOfCableCoresProperties(counterId, connection);
                    mapOfProperties = mapOfProperties.Union(mapOfChildProperties).ToDictionary(x => x.Key, x => x.Value);
                }
            }

            // Orders entries by the numeric value of their key, so "9" comes before "10" where
            // text order would not. int.Parse requires every key, including the SeeTypeIDs base
            // ids, to be a decimal integer, or a FormatException is raised.
            mapOfProperties = mapOfProperties.OrderBy(key => int.Parse(key.Key)).ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);

            return mapOfProperties;
        }

        /// <summary>
        /// Property id to description text for every TypePropertyDescription row in PropertyCounter
        /// order. Blank descriptions are kept, unlike in the direct reader in
        /// FillEquipmentsProperties.
        /// </summary>
        private Dictionary<string, string> GetMapOfTypePropertiesDescriptions(OleDbConnection connection)
        {
            string queryString = "SELECT PropertyCounter, Description FROM TypePropertyDescription ORDER BY PropertyCounter";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, string> mapOfDescriptions = new Dictionary<string, string>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    mapOfDescriptions.Add(row["PropertyCounter"].ToString(), row["Description"].ToString());
                }
            }

            return mapOfDescriptions;
        }

        /// <summary>
        /// Property id to ShowInGrid flag for every TypePropertyDescription row.
        /// </summary>
        private Dictionary<string, bool> GetMapOfShowInGridTypeProperties(OleDbConnection connection)
        {
            string queryString = "SELECT PropertyCounter, ShowInGrid FROM TypePropertyDescription ORDER BY PropertyCounter";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, bool> mapOfShow = new Dictionary<string, bool>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    // A boolean column converts to "True" or "False", so comparing with
                    // Boolean.TrueString works; a null column gives "" and counts as false.
                    if (row["ShowInGrid"].ToString() == Boolean.TrueString)
                    {
                        mapOfShow.Add(row["PropertyCounter"].ToString(), true);
                    }
                    else
                    {
                        mapOfShow.Add(row["PropertyCounter"].ToString(), false);
                    }
                }
            }

            return mapOfShow;
        }

        /// <summary>
        /// Returns the type names, as keys with empty values, that pass the contact filter for
        /// contactFilterModuleId and mapOfContactFilter. A first query narrows the candidates. Each
        /// candidate's channel properties are then counted per component key and checked entry by
        /// entry against mapOfContactFilter.
        /// </summary>
        private Dictionary<string, string> GetMapOfContactFilteredTypes(string manufacturer, string goodsgroup, OleDbConnection connection)
        {
            Dictionary<string, string> mapOfFilteredTypes = new Dictionary<string, string>();
            Dictionary<string, string> mapOfCountersTypes = new Dictionary<string, string>();

            string queryString = "SELECT Types.Counter, Types.Type";
            // The INNER JOINs drop types lacking a supplier, goods group or property rows. The
            // WHERE keeps only types that have property 12500000 and whose supplier and goods
            // group have Unload 0.
            queryString += " FROM (GoodsGroup INNER JOIN (Supplier INNER JOIN Types ON Supplier.Counter = Types.Supplier) ON GoodsGroup.Counter = Types.GoodsGroup) INNER JOIN TypeProperties ON Types.Counter = TypeProperties.TypeCounter";
            queryString += " WHERE (((TypeProperties.TypePropertyID)=12500000) AND ((Supplier.Unload)=0) AND ((GoodsGroup.Unload)=0) ";
            // An empty manufacturer or goodsgroup means no restriction on that column; non-empty
            // values are compared exactly.
            if (manufacturer != "")
            {
                queryString += " AND ((Supplier.Name)='" + manufacturer + "')";
            }
            if (goodsgroup != "")
            {
                queryString += " AND ((GoodsGroup.Group)='" + goodsgroup + "')";
            }
            // The module id must appear after a '$' somewhere in the 12500000 text, using %
            // wildcards. GROUP BY then yields one row per type counter, so the Add below meets
            // each counter once.
            queryString += " AND ((TypeProperties.TypeProperty) LIKE '%$" + contactFilterModuleId + "%')";
            queryString += ") GROUP BY Types.Counter, Types.Type";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    mapOfCountersTypes.Add(row["Counter"].ToString(), row["Type"].ToString());
                }
            }
            // Second stage, run per candidate: reads its properties from 12500000 up to but not
            // including 12600000, in id order.
            foreach (KeyValuePair<string, string> itemCounterType in mapOfCountersTypes)
            {
                queryString = "SELECT TypeCounter, TypePropertyID, TypeProperty";
                queryString += " FROM TypeProperties";
                queryString += " WHERE (((TypeCounter)=" + itemCounterType.Key + ") AND (([TypePropertyID])>=12500000 And ([TypePropertyID])<12600000))";
                queryString += " ORDER BY TypePropertyID;";
                DataSet dataSet2 = GetDataSetByQuery(queryString, connection);

                Dictionary<string, int> mapOfCounters = new Dictionary<string, int>();
                Dictionary<string, string> mapOfWireFlow = new Dictionary<string, string>();
                bool breakLoop = false;
                foreach (DataTable datatable in dataSet2.Tables)
                {
                    // A candidate with fewer such rows than filter entries is rejected at once.
                    // Example: three filter entries and two channel rows reject the type without
                    // parsing any text.
                    if (datatable.Rows.Count < this.mapOfContactFilter.Count)
                    {
                        breakLoop = true;
                        break;
                    }
                    for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter )
                    {
                        if (breakLoop)
                        {
                            break;
                        }

                        // A row's text is split into items on '$'; the part before the first '$'
                        // becomes an item too and is subject to the same checks.
                        List<string> channelItemList = datatable.Rows[rowCounter]["TypeProperty"].ToString().Split('$').ToList<string>();
                        if (channelItemList.Count > 0)
                        {
                            foreach (string channelItem in channelItemList)
                            {
                                // This substring test is only a quick pre-check; the exact
                                // comparison against the first ';' field follows.
                                if (channelItem.Contains(contactFilterModuleId.ToString()))
                                {
                                    string currentModuleId = "";
                                    List<string> channelSubItemList = channelItem.Split(';').ToList<string>();
                                    // An item needs at least three ';' fields, and its first field
                                    // must equal the module id. Example: "1000;3,4;11900;S" with
                                    // module 1000 gives the key "11900" from field three and "3,4"
                                    // from field two.
                                    if (channelSubItemList.Count >= 3 && channelSubItemList[0] == contactFilterModuleId.ToString())
                                    {
                                        currentModuleId = channelSubItemList[2];
                                        if (currentModuleId != "")
                                        {
                                            // The third field must be an integer, or int.Parse
                                            // throws FormatException.
                                            int key = int.Parse(currentModuleId);
                                            // Only keys from 11600 to 11999 that also appear in
                                            // mapOfContactFilter are counted; all other items are
                                            // ignored.
                                            if (key >= 11600 && key <= 11999 && mapOfContactFilter.ContainsKey(currentModuleId))
                                            {
                                                // A repeat occurrence raises the count; the first
                                                // occurrence is recorded in the else branch with a
                                                // count of 1.
                                                if (mapOfCounters.ContainsKey(currentModuleId))
                                                {
                                                    int counter = mapOfCounters[currentModuleId];
                                                    counter++;
                                                    mapOfCounters[currentModuleId] = counter;

                                                    // Keys 11900, 11905 and 11910 collect their second
                                                    // fields comma-joined instead of being capped. For
                                                    // any other key, exceeding the required number
                                                    // rejects the type. Example: with a filter value of
                                                    // "2", a third occurrence sets breakLoop.
                                                    switch (key)
                                                    {
                                                        case 11900:
                                                        case 11905:
                                                        case 11910:
                                                            mapOfWireFlow[currentModuleId] += "," + channelSubItemList[1];
                                                            break;
                                                        default:
                                                            if(mapOfCounters[currentModuleId] > int.Parse(mapOfContactFilter[currentModuleId]))
                                                            {
                                                                // breakLoop stops only the row loop, at its next
                                                                // iteration; the remaining items of the current row
                                                                // are still scanned.
                                                                breakLoop = true;
                                                            } 
                                                            break;
                                                    }
                                                }
                                                else
                                                {
                                                    // First occurrence: the count starts at 1, and for
                                                    // the collected keys the second field starts the
                                                    // joined text.
                                                    mapOfCounters.Add(currentModuleId, 1);

                                                    switch (key)
                                                    {
                                                        case 11900:
                                                        case 11905:
                                                        case 11910:
                                                            mapOfWireFlow.Add(currentModuleId, channelSubItemList[1]);
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Third stage, only for candidates not rejected. Each filter entry is checked in
                // dictionary order, and checkCounter counts the ones that pass. Any break leaves
                // checkCounter below the entry count and rejects the type.
                if (!breakLoop)
                {
                    int checkCounter = 0;
                    foreach (KeyValuePair<string, string> itemContactFilter in mapOfContactFilter)
                    {
                        // A "0" entry passes when its key was never counted.
                        if (itemContactFilter.Value == "0" && !mapOfCounters.ContainsKey(itemContactFilter.Key))
                        {
                            ++checkCounter;
                        }
                        else if(itemContactFilter.Value.Contains('x'))
                        {
                            // A pattern entry needs its key counted, otherwise checking stops
                            // here.
                            if(!mapOfCounters.ContainsKey(itemContactFilter.Key))
                            {
                                break;
                            }
                            string currentValue = itemContactFilter.Value;
                            List<string> currentValueList = itemContactFilter.Value.Split('x').ToList<string>();
                            // Each pattern pairs a required occurrence count with a required
                            // number of comma-separated pieces in the joined second fields.
                            // Example for "1x1": one occurrence with second field "5,6" gives 2
                            // pieces and passes. For "3x1", three occurrences "1,2", "3,4" and
                            // "5,6" join to 6 pieces and pass.
                            if (currentValue == "1x1" && mapOfCounters[itemContactFilter.Key] == 1)
                            {
                                if (mapOfWireFlow.ContainsKey(itemContactFilter.Key) && mapOfWireFlow[itemContactFilter.Key].Split(',').ToList<string>().Count == 2)
                                {
                                    ++checkCounter;
                                }
                            }
                            else if (currentValue == "1x2" && mapOfCounters[itemContactFilter.Key] == 1)
                            {
                                if (mapOfWireFlow.ContainsKey(itemContactFilter.Key) && mapOfWireFlow[itemContactFilter.Key].Split(',').ToList<string>().Count == 4)
                                {
                                    ++checkCounter;
                                }
                            }
                            else if (currentValue == "1x3" && mapOfCounters[itemContactFilter.Key] == 1)
                            {
                                if (mapOfWireFlow.ContainsKey(itemContactFilter.Key) && mapOfWireFlow[itemContactFilter.Key].Split(',').ToList<string>().Count == 6)
                                {
                                    ++checkCounter;
                                }
                            }
                            else if (currentValue == "1x4" && mapOfCounters[itemContactFilter.Key] == 1)
                            {
                                if (mapOfWireFlow.ContainsKey(itemContactFilter.Key) && mapOfWireFlow[itemContactFilter.Key].Split(',').ToList<string>().Count == 8)
                                {
                                    ++checkCounter;
                                }
                            }
                            else if (currentValue == "3x1" && mapOfCounters[itemContactFilter.Key] == 3)
                            {
                                if(mapOfWireFlow.ContainsKey(itemContactFilter.Key) && mapOfWireFlow[itemContactFilter.Key].Split(',').ToList<string>().Count == 6)
                                {
                                    ++checkCounter;
                                }
                            }
                            else
                            {
                                // Pattern values other than the five above, or a pattern whose
                                // occurrence count does not match, end the checking and reject the
                                // type.
                                break;
                            }
                        }
                        else if (mapOfCounters.ContainsKey(itemContactFilter.Key) && mapOfCounters[itemContactFilter.Key] == int.Parse(itemContactFilter.Value))
                        {
                            // A plain count passes only when the key occurred exactly that often;
                            // int.Parse throws if the value is neither a number nor a pattern.
                            ++checkCounter;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // All entries passed, so the type name is recorded; the same name arriving
                    // under a second counter would make Add throw.
                    if (checkCounter == mapOfContactFilter.Count)
                    {
                        mapOfFilteredTypes.Add(itemCounterType.Value, "");
                    }
                }
            }

            return mapOfFilteredTypes;
        }

        /// <summary>
        /// Maps every property id of one type counter to its text, keeping the first value when an
        /// id occurs more than once.
        /// </summary>
        private Dictionary<string, string> GetMapOfAdditionalProperties(string counterId, OleDbConnection connection)
        {
            Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();
            string queryString = "SELECT TypePropertyID, TypeProperty FROM TypeProperties WHERE (((TypeCounter)=" + counterId + "))";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    string key = row["TypePropertyID"].ToString();
                    if (!mapOfProperties.ContainsKey(key))
                    {
                        mapOfProperties.Add(key, row["TypeProperty"].ToString());
                    }
                }
            }

            return mapOfProperties;
        }

        /// <summary>
        /// Joins a type's pin ids and pin names, each with ';', in the order the rows come back,
        /// since the query has no ORDER BY. Example: pins (1, A) and (2, B) give "1;2" and "A;B".
        /// An empty counterId returns an empty map, while a counter with no pins still yields both
        /// keys with "".
        /// </summary>
        private Dictionary<string, string> GetMapOfConnectorPinsProperties(string counterId, OleDbConnection connection)
        {
            Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();
            if (counterId == "")
            {
                return mapOfProperties;
            }

            List<string> pinList = new List<string>();
            List<string> pinNameList = new List<string>();
            string queryString = String.Format("SELECT PinId, PinName, TypeCounter FROM ConnectorPins WHERE (((TypeCounter)={0}))", counterId);
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    pinList.Add(row["PinId"].ToString());
                    pinNameList.Add(row["PinName"].ToString());
                }
            }
            mapOfProperties.Add(SeeTypeIDs.pinNumbersIndexesId, string.Join(";", pinList));
            mapOfProperties.Add(SeeTypeIDs.pinNumbersNamesId, string.Join(";", pinNameList));

            return mapOfProperties;
        }

        /// <summary>
        /// Cable core version of the pin reader: core counters, colours and cross sections become
        /// three ';'-joined lists in row order, so entry n of each list describes the same core,
        /// the alignment AddCableCoreProperties expects when it splits them again.
        /// </summary>
        private Dictionary<string, string> GetMapOfCableCoresProperties(string counterId, OleDbConnection connection)
        {
            Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();
            if (counterId == "")
            {
                return mapOfProperties;
            }

            List<string> coreList = new List<string>();
            List<string> colorList = new List<string>();
            List<string> crossSectionList = new List<string>();
            string queryString = String.Format("SELECT CoreCounter, Color, CrossSection, TypeCounter FROM CableCores WHERE (((TypeCounter)={0}))", counterId);
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    coreList.Add(row["CoreCounter"].ToString());
                    colorList.Add(row["Color"].ToString());
                    crossSectionList.Add(row["CrossSection"].ToString());
                }
            }
            mapOfProperties.Add(SeeTypeIDs.cableCoresIndexesId, string.Join(";", coreList));
            mapOfProperties.Add(SeeTypeIDs.cableCoresColorsId, string.Join(";", colorList));
            mapOfProperties.Add(SeeTypeIDs.cableCoresCrossSectionsId, string.Join(";", crossSectionList));

            return mapOfProperties;
        }

        /// <summary>
        /// Reads every type's sub-equipment names (properties 12100001 to 12199999) and expands
        /// them recursively. It returns each type name mapped to the flattened list of all nested
        /// sub-equipments, with names compared case-insensitively. The result is null when the
        /// query yields no rows or no usable type names.
        /// </summary>
        private Dictionary<string, List<string>> GetAllSubEquipments(OleDbConnection _connection)
        {
            Dictionary<string, List<string>> dicResult = null;

            //select types, with their type properties where they are subequipments (i.e. type properties with id beetween 12100001 and 12199999)
            //ordered by they counter and type property id
            string queryString = "SELECT Types.Type AS 160040, Types.Counter, TypeProperties.TypePropertyID, TypeProperties.TypeProperty FROM Types INNER JOIN TypeProperties ON Types.Counter = TypeProperties.TypeCounter WHERE (((TypeProperties.TypePropertyID)>=12100001 And (TypeProperties.TypePropertyID)<=12199999)) ORDER BY Types.Counter, TypeProperties.TypePropertyID";
            // Rows arrive sorted by Types.Counter, so all rows of one type are adjacent and a new
            // list starts whenever the counter changes. The type name is read through
            // SeeTypeIDs.typeId, which must therefore match the alias given to Types.Type in the
            // query.
            DataSet ds = GetDataSetByQuery(queryString, _connection);
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dt = ds.Tables[0];

                if (dt.Rows.Count > 0)
                {
                    Dictionary<string, List<string>> dicData = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

                    string currentCounter = "";
                    string lastCounter = "";

                    List<string> lstSubEquipments = null;
                    string typeName = "";

                    //run all the results
                    foreach (DataRow dr in dt.Rows)
                    {
                        currentCounter = dr["Counter"].ToString();

                        //if the equipment id has changed...
                        if (currentCounter != lastCounter)
                        {
                            //get which is the type name of this equipment
                            typeName = dr[SeeTypeIDs.typeId].ToString().Trim();

                            //if its empty then continue (probably is deprecated)
                            if (string.IsNullOrEmpty(typeName))
                            {
                                // The skip happens before lastCounter is updated, so every
                                // following row of the same counter re-enters this branch and is
                                // skipped as well; nothing leaks into the previous type's list.
                                continue;
                            }

                            //create a new list of string with all subequipments of this equipment (this new list will be filled on each iteration)
                            lstSubEquipments = new List<string>();

                            //and add it to a dictionary with "equipment name as key" -> "list of string subequipments"
                            dicData[typeName] = lstSubEquipments;
                        }

                        // The dictionary indexer above overwrites, so two counters whose names are
                        // equal ignoring case keep only the later counter's list. typeName is
                        // reused here for the sub-equipment text.
                        typeName = dr["TypeProperty"].ToString().Trim();

                        //only add if the subequipment string is not empty
                        if (!string.IsNullOrEmpty(typeName))
                        {
                            // Blank sub-equipment entries are dropped, so a type can end with an
                            // empty list.
                            lstSubEquipments.Add(typeName);
                        }

                        lastCounter = currentCounter;
                    }

                    //free resources
                    if (dicData.Count > 0)
                    {
                        //create new dictionary
                        dicResult = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

                        //and fill it with the recursive informacion of all subequipments (subequipment of subequipment ... etc.)
                        GetAllExplodedSubEquipments(dicData, dicResult);

                        // The grouped source is cleared once its exploded copy exists; only
                        // dicResult is returned.
                        dicData.Clear();
                    }
                }
            }

            return dicResult;
        }

        /// <summary>
        /// For each source type, builds the list of all sub-equipments reachable from it, depth
        /// first in stored order, with each name once. The used set starts with the type itself, so
        /// a type never lists itself, and is cleared after each type has been expanded. Example: A
        /// -&gt; [B, C] and B -&gt; [C, D] give A -&gt; [B, C, D] and B -&gt; [C, D].
        /// </summary>
        private void GetAllExplodedSubEquipments(Dictionary<string, List<string>> _dicSource, Dictionary<string, List<string>> _dicTarget)
        {
            //in this hashset we will flag the added equipments to target dictionary to avoid cicles
            HashSet<string> hsUsedEquipments = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            //declare an auxiliar variable to hold all subequipments of an equipment
            List<string> lstSubEquipments = null;

            //run the source dictionary
            foreach (var pair in _dicSource)
            {
                //mark the key as used
                hsUsedEquipments.Add(pair.Key);


                //if no subequipment then continue
                if (pair.Value == null || pair.Value.Count == 0)
                {
                    // Types whose list is null or empty get no entry in the target.
                    continue;
                }

                //create a new list to hold the string subequipments exploded
                lstSubEquipments = new List<string>();

                //add to target dictionary this entry
                _dicTarget[pair.Key] = lstSubEquipments;

                //and call the second recursive function to fill subequipments
                GetAllExplodedSubEquipments(pair.Value, _dicSource, lstSubEquipments, hsUsedEquipments);

                //release used indexes
                hsUsedEquipments.Clear();
            }
        }

        /// <summary>
        /// Appends each unused item to the target list, marks it, then recurses into that item's
        /// own list. Marking before recursing is what stops cycles. Example: with A -&gt; [B] and B
        /// -&gt; [A], expanding A adds B, finds A already marked and stops, giving A -&gt; [B].
        /// </summary>
        private void GetAllExplodedSubEquipments(List<string> _sourceList, Dictionary<string, List<string>> _dicSource, List<string> _targetList, HashSet<string> _usedEquipments)
        {
            List<string> lstChilds = null;

            //run the source list
            foreach (string item in _sourceList)
            {

                //at first check if the subequipment has been used before or not
                if (!_usedEquipments.Contains(item))
                {
                    //mark it as used
                    _usedEquipments.Add(item);

                    //add it to the result
                    _targetList.Add(item);

                    //and check if this subequipment has also more subequipments
                    if (_dicSource.TryGetValue(item, out lstChilds))
                    {
                        //get all exploded childs
                        if (lstChilds != null && lstChilds.Count > 0)
                        {
                            // Recursion depth follows the nesting depth of the sub-equipments.
                            GetAllExplodedSubEquipments(lstChilds, _dicSource, _targetList, _usedEquipments);
                        }
                    }
                }

                //next subequipment
            }
        }

        /// <summary>
        /// Read equipment channels information from database
        /// </summary>
        /// <param name="_connection"><see cref="OleDbConnection"/> to use</param>
        /// <param name="_typeName">Name of the equipment to find channels</param>
        /// <param name="_typeDescription">Variable to hold equipment description or empty if no description or no equipment found</param>
        /// <param name="_goodsGroup">Variable to hold goods group or empty if no goods group assigned, no equipment, no properties information</param>
        /// <param name="_channelsList">List to hold channel strings</param>
        private void ReadChannelInfo( OleDbConnection _connection, int _moduleId,ref string _typeName, out string _typeDescription, out string _goodsGroup, out string _manufacturer, out string _width, out string _height, out string _depth, List<string> _channelsList)
        {
            // Reads one type's channel data for module _moduleId and appends one text per channel
            // record to _channelsList. The list is not cleared, so repeated calls accumulate. Base
            // values and properties 12000040, 12000050 and 12000055 go to the out parameters. When
            // the type is found, _typeName is replaced by its stored, trimmed name. All outs start
            // as "", so an unknown type, or one without any selected property, leaves them empty.
            _typeDescription = "";
            _goodsGroup = "";
            _manufacturer = "";
            _width = "";
            _height = "";
            _depth = "";

            //record type name in a variable to avoid empty spaces
            string typeName = "";            
            // Only the query copy is character-mapped; _typeName keeps the caller's text unless a
            // row is found.
            typeName = SeeDbQueries.SqlCharactorMapping(_typeName);

            //swlect all properties for this equipment 
            string queryString = string.Format("SELECT Types.Type AS [160040], Types.Description AS [12000005], GoodsGroup.Group AS [12000006], Supplier.Name AS [12000007], TypeProperties.TypePropertyID, TypeProperties.TypeProperty FROM ((Types INNER JOIN TypeProperties ON Types.Counter = TypeProperties.TypeCounter) LEFT JOIN GoodsGroup ON Types.GoodsGroup = GoodsGroup.Counter) LEFT JOIN Supplier ON Types.Supplier = Supplier.Counter WHERE (((Types.Type)='{0}') AND ((([TypeProperties].TypePropertyID)>=12499999 And ([TypeProperties].TypePropertyID)<=12599999) OR ([TypeProperties].TypePropertyID)=12000040 OR ([TypeProperties].TypePropertyID)=12000050 OR ([TypeProperties].TypePropertyID)=12000055)) ORDER BY TypeProperties.TypePropertyID", typeName);

            //perform query
            DataSet ds = GetDataSetByQuery(queryString, _connection);
            // The INNER JOIN on TypeProperties returns rows only when the type has properties in
            // 12499999..12599999 or one of the three listed ids, so a type with none of them
            // leaves every out value empty.
            if (ds != null && ds.Tables.Count > 0)
            {
                Dictionary<string, string> dicDefinitionProperties = new Dictionary<string, string>();

                DataTable dt = ds.Tables[0];
                typeName = "";
                bool bFirstRow = true;
                string currentPropertyId = "";

                //loop all results
                foreach (DataRow dr in dt.Rows)
                {
                    // Base columns repeat on every row, so they are read from the first one; the
                    // aliases make them readable through the SeeTypeIDs ids.
                    if (bFirstRow)
                    {
                        _typeName = dr[SeeTypeIDs.typeId].ToString().Trim();
                        _typeDescription = dr[SeeTypeIDs.descriptionId].ToString();
                        _goodsGroup = dr[SeeTypeIDs.goodsgroupId].ToString();
                        _manufacturer = dr[SeeTypeIDs.supplierId].ToString();

                        bFirstRow = false;
                    }

                    currentPropertyId = dr["TypePropertyID"].ToString();

                    // The three listed ids are taken out into _width, _height and _depth; every
                    // other row feeds the channel definition.
                    if (currentPropertyId == "12000040")
                    {
                        _width = dr["TypeProperty"].ToString();
                    }
                    else if (currentPropertyId == "12000050")
                    {
                        _height = dr["TypeProperty"].ToString();
                    }
                    else if (currentPropertyId == "12000055")
                    {
                        _depth = dr["TypeProperty"].ToString();
                    }
                    //add the typeproperty item to a dictionary for further channel processing
                    else
                    {
                        // The indexer keeps the last value if an id repeats.
                        dicDefinitionProperties[currentPropertyId] = dr["TypeProperty"].ToString();
                    }

                }

                //if there are channel information then read it
                if (dicDefinitionProperties.Count > 0)
                {
                    //create a new seechanneldefinition and import properties to it
                    SeeChannelDefinition scd = new SeeChannelDefinition();
                    SeeChannelModule scm = null;

                    // SeeChannelDefinition.Import receives the collected property texts, and the
                    // module is then looked up by _moduleId as text.
                    scd.Import(dicDefinitionProperties);

                    string channelString = "";

                    //get if this channel module exists in this channel and add all items inside its channel module
                    if (scd.MapOfChannelModules.TryGetValue(_moduleId.ToString(), out scm) && scm != null && scm.ListOfChannelRecords.Count > 0)
                    {
                        foreach (SeeChannelRecord channelItem in scm.ListOfChannelRecords)
                        {
                            // Each record becomes
                            // "ConnectionTexts;ComponentId;Symbol;Width;Height;Depth".
                            channelString = string.Format("{0};{1};{2};{3};{4};{5}", channelItem.ConnectionTexts, channelItem.ComponentId, channelItem.Symbol, channelItem.Width, channelItem.Height, channelItem.Depth);

                            _channelsList.Add(channelString);
                        }
                    }

                    // Both temporary holders are cleared once their records have been copied out.
                    dicDefinitionProperties.Clear();
                    scd.Clear();
                }
            }
        }

        /// <summary>
        /// Read an equipment basic properties using sql query
        /// </summary>
        /// <param name="_connection"><see cref="OleDbConnection"/> to use to query the database</param>
        /// <param name="_typeName">Name of the equipment to read basic information from</param>
        /// <param name="_typeDescription">Variable to hold equipment description</param>
        /// <param name="_goodsGroup">Variable to hold goods group</param>
        private void ReadEquipmentInfo(OleDbConnection _connection, ref string _typeName, out string _typeDescription, out string _goodsGroup)
        {
            // Fills the description and goods group for one type from the first matching Types
            // row; the LEFT JOIN keeps types with no goods group, giving "". _typeName becomes the
            // stored, trimmed name when a row exists and is otherwise left as passed.
            _typeDescription = "";
            _goodsGroup = "";

            //record type name in a variable to avoid empty spaces
            string typeName = "";
            typeName = SeeDbQueries.SqlCharactorMapping(_typeName);

            string queryString = string.Format("SELECT Types.Type AS [160040], Types.Description AS [12000005], GoodsGroup.Group AS [12000006] FROM Types LEFT JOIN GoodsGroup ON Types.GoodsGroup = GoodsGroup.Counter WHERE ((Types.Type)='{0}')", typeName);

            DataSet ds = GetDataSetByQuery(queryString, _connection);
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dt = ds.Tables[0];

                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    _typeName = dr[SeeTypeIDs.typeId].ToString().Trim();
                    _typeDescription = dr[SeeTypeIDs.descriptionId].ToString();
                    _goodsGroup = dr[SeeTypeIDs.goodsgroupId].ToString();
                }
            }
        }

        /// <summary>
        /// Read an equipment basic properties using sql query
        /// </summary>
        /// <param name="_connection"><see cref="OleDbConnection"/> to use to query the database</param>
        /// <param name="_typeName">Name of the equipment to read basic information from</param>
        /// <param name="_typeDescription">Variable to hold equipment description</param>
        /// <param name="_goodsGroup">Variable to hold goods group</param>
        private void ReadEquipmentInfo(OleDbConnection _connection, ref string _typeName, out string _typeDescription, out string _goodsGroup, out string _manufacturer)
        {
            // Same as the three-value overload plus the supplier Name through a second LEFT JOIN,
            // so a missing supplier yields "" rather than dropping the type.
            _typeDescription = "";
            _goodsGroup = "";
            _manufacturer = "";

            //record type name in a variable to avoid empty spaces
            string typeName = "";
            typeName = SeeDbQueries.SqlCharactorMapping(_typeName);

            string queryString = string.Format("SELECT Types.Type AS [160040], Types.Description AS [12000005], GoodsGroup.Group AS [12000006], Supplier.Name AS [12000007] FROM (Types LEFT JOIN GoodsGroup ON Types.GoodsGroup = GoodsGroup.Counter) LEFT JOIN Supplier ON Types.Supplier = Supplier.Counter WHERE ((Types.Type)='{0}')", typeName);

            DataSet ds = GetDataSetByQuery(queryString, _connection);
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dt = ds.Tables[0];

                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    _typeName = dr[SeeTypeIDs.typeId].ToString().Trim();
                    _typeDescription = dr[SeeTypeIDs.descriptionId].ToString();
                    _goodsGroup = dr[SeeTypeIDs.goodsgroupId].ToString();
                    _manufacturer = dr[SeeTypeIDs.supplierId].ToString();
                }
            }
        }

        /// <summary>
        /// Fill all the equipments property descriptions and equipments properties with the equipments in _lstEquipments
        /// </summary>
        /// <param name="_connection"><see cref="OleDbConnection"/> to use</param>
        /// <param name="_lstEquipments">List of string with all equipments to read</param>
        /// <param name="_dicProperties">Dictionary to hold all equipments and properties (this dictionary is the only thing that we bring back from this function, and it will be null if error)</param>
        /// <param name="_dicPropertiesDescription">Dictionary with all properties descriptions</param>
        /// <returns>True if Ok</returns>
        private bool FillEquipmentsProperties( OleDbConnection _connection, List<string> _lstEquipments, 
                                              out Dictionary<string, Dictionary<string, string>> _dicProperties,
                                              out Dictionary<string, string> _dicPropertiesDescription)
        {
            // Builds, for each requested equipment, a map of its non-blank properties outside
            // 12499999..12599999, plus a property id to description map. On an exception it shows
            // the message in a MessageBox and returns false. Because _dicProperties is created
            // before the per-equipment loop, a failure inside that loop returns it partly filled
            // rather than null.
            bool bExit = false;

            OleDbCommand cmd = null;
            OleDbDataReader reader=null;

            _dicProperties = null;
            _dicPropertiesDescription = null;

            try
            {
                //first read the descriptions
                
                string propertyValue = "";
                string propertyId = "";
                string propertyDescription = "";
                Dictionary<string, string> dicCurrentProperties = null;

                // Descriptions come from the translation cache when it has entries, as a copy the
                // caller may change; otherwise they are read directly from the table.
                if (mapOfTranslations.Count > 0)
                {
                    _dicPropertiesDescription = new Dictionary<string, string>(mapOfTranslations);
                }
                else
                {
                    //then read the type descriptions
                    cmd = new OleDbCommand("SELECT [TypePropertyDescription].PropertyCounter, [TypePropertyDescription].Description FROM [TypePropertyDescription] ORDER BY [TypePropertyDescription].PropertyCounter", _connection);
                    using (reader = cmd.ExecuteReader())
                    {
                        if (reader != null)
                        {
                            _dicPropertiesDescription = new Dictionary<string, string>();

                            while (reader.Read())
                            {
                                propertyDescription = reader["Description"].ToString();

                                // Blank descriptions are skipped on this path only; a copied cache
                                // can still hold blank texts that FillTranslationMap loaded.
                                if (!string.IsNullOrWhiteSpace(propertyDescription))
                                {
                                    propertyId = reader["PropertyCounter"].ToString();

                                    _dicPropertiesDescription[propertyId] = propertyDescription;
                                }
                            }

                            reader.Close();
                        }
                    }
                }

                // Equipments without any non-blank property get no entry, so callers cannot expect
                // every requested name as a key.
                _dicProperties = new Dictionary<string, Dictionary<string, string>>();

                //and finally read the type properties
                dicCurrentProperties = null;

                string queryString = "SELECT [TypeProperties].TypePropertyID, [TypeProperties].TypeProperty FROM Types INNER JOIN TypeProperties ON [Types].Counter = [TypeProperties].TypeCounter WHERE ((([Types].Type)=?) AND (([TypeProperties].TypePropertyID)<12499999 OR ([TypeProperties].TypePropertyID)>12599999)) ORDER BY [TypeProperties].TypePropertyID";

                // The command built for the descriptions is reused when it exists; otherwise a new
                // one is created on the same connection.
                if (cmd == null)
                {
                    cmd = new OleDbCommand("", _connection);
                }

                //run al equipments
                foreach (string currentEquipment in _lstEquipments)
                {
                    //run the query to get type properties for this equipment
                    cmd.CommandText = queryString;
                    // Parameters are cleared per equipment because the command is reused. OLE DB
                    // binds '?' placeholders by position, so the name given to AddWithValue plays
                    // no part in matching.
                    cmd.Parameters.Clear();
                    // A null equipment is sent as "" and so matches only a Type of empty text.
                    cmd.Parameters.AddWithValue("@type", currentEquipment ?? "");

                    using (reader = cmd.ExecuteReader())
                    {
                        if (reader != null)
                        {
                            //run all read items
                            while (reader.Read())
                            {
                                propertyValue = reader["TypeProperty"].ToString();
                                if (!string.IsNullOrWhiteSpace(propertyValue))
                                {
                                    propertyId = reader["TypePropertyID"].ToString();

                                    //be carefull!!! we have to add an entry of the first level for this factory if it not exists
                                    if (!_dicProperties.TryGetValue(currentEquipment, out dicCurrentProperties))
                                    {
                                        // The equipment's inner map is created on its first
                                        // non-blank value.
                                        dicCurrentProperties = new Dictionary<string, string>();
                                        _dicProperties[currentEquipment] = dicCurrentProperties;
                                    }

                                    // A repeated property id keeps the last value read.
                                    dicCurrentProperties[propertyId] = propertyValue;
                                }
                            }

                            reader.Close();
                        }
                    }
                }

                //we have finish succesfully the process then return true
                bExit = true;
            }
            catch (Exception ex)
            {
                bExit = false;
                // Any failure, including one raised by a reader, ends here and is shown to the
                // user before false is returned.
                MessageBox.Show(ex.Message);
            }

            return bExit;
        }

        /// <summary>
        /// Inserts a new type from a property map keyed by property id and returns whether the
        /// Types row was inserted. The map is changed in place: both date ids are removed and a
        /// creation date is added. The type, description, supplier and goods group entries are
        /// taken out. Before returning, description, supplier and goods group are put back as the
        /// names given ("" when absent), while the type entry stays removed.
        /// </summary>
        private bool AddType(Dictionary<string, string> mapOfProperties, OleDbConnection connection)
        {
            string supplierId = "";
            string goodsgroupId = "";

            // One timestamp serves the whole call.
            DateTime time = DateTime.Now;
            if (mapOfProperties.ContainsKey(SeeTypeIDs.dateCreatedId))
            {
                mapOfProperties.Remove(SeeTypeIDs.dateCreatedId);
            }
            if (mapOfProperties.ContainsKey(SeeTypeIDs.dateModifiedId))
            {
                mapOfProperties.Remove(SeeTypeIDs.dateModifiedId);
            }
            // Any creation or modification date in the input is discarded and replaced by the
            // current time as formatted by ConvertDateToString.
            mapOfProperties.Add(SeeTypeIDs.dateCreatedId, SeeDbQueries.ConvertDateToString(time));

            string typeId = "";
            if (mapOfProperties.ContainsKey(SeeTypeIDs.typeId))
            {
                typeId = mapOfProperties[SeeTypeIDs.typeId].Trim();
                mapOfProperties.Remove(SeeTypeIDs.typeId);
            }

            // A missing description defaults to "_Undefined"; an empty one stays empty and then
            // blocks the insert.
            string description = "_Undefined";
            if (mapOfProperties.ContainsKey(SeeTypeIDs.descriptionId))
            {
                description = mapOfProperties[SeeTypeIDs.descriptionId].Trim();
                mapOfProperties.Remove(SeeTypeIDs.descriptionId);
            }

            string supplierCounter = "";
            if (mapOfProperties.ContainsKey(SeeTypeIDs.supplierId))
            {
                supplierCounter = mapOfProperties[SeeTypeIDs.supplierId].Trim();
                supplierId = supplierCounter;

                string supplierName = supplierCounter;
                mapOfProperties.Remove(SeeTypeIDs.supplierId);
                // The supplier arrives as a name and is turned into a counter, inserting the name
                // first when it is missing. supplierId keeps the trimmed name for the reinsertion
                // at the end.
                supplierCounter = GetSupplierCounter(supplierCounter, connection);
                if (supplierCounter == "")
                {
                    AddSupplier(supplierName, connection);
                    supplierCounter = GetSupplierCounter(supplierName, connection);
                }
            }
            string goodsgroupCounter = "";
            if (mapOfProperties.ContainsKey(SeeTypeIDs.goodsgroupId))
            {
                goodsgroupCounter = mapOfProperties[SeeTypeIDs.goodsgroupId].Trim();
                goodsgroupId = goodsgroupCounter;

                // Goods group names are resolved the same way, creating the group when needed.
                string goodsgroupName = goodsgroupCounter;
                mapOfProperties.Remove(SeeTypeIDs.goodsgroupId);
                goodsgroupCounter = GetGoodsGroupCounter(goodsgroupCounter, connection);
                if (goodsgroupCounter == "")
                {
                    AddGoodsGroup(goodsgroupName, connection);
                    goodsgroupCounter = GetGoodsGroupCounter(goodsgroupName, connection);
                }
            }

            string typeCounter = GetTypeCounter(typeId, connection);
            // Insertion needs a type that does not exist yet, and non-empty type, description,
            // supplier and goods group. Example: a map without a goods group leaves
            // goodsgroupCounter as "", so nothing is inserted and false is returned. A supplier
            // may already have been created above.
            if (typeCounter == "" && typeId != "" && description != "" && supplierCounter != "" && goodsgroupCounter != "")
            {
                string queryString = String.Format("INSERT INTO Types (Type, Description, Supplier, GoodsGroup) VALUES ('{0}', '{1}', '{2}', '{3}');", SeeDbQueries.SqlCharactorMapping(typeId), SeeDbQueries.SqlCharactorMapping(description), supplierCounter, goodsgroupCounter);
                ExecuteOleDbCommand(queryString, connection);
                // The new Counter is read back by type name because the INSERT does not return it,
                // and the property rows reference it.
                typeCounter = GetTypeCounter(typeId, connection);
                if (typeCounter != "")
                {
                    // Cable core and pin keys are only noted in this loop and handled after it,
                    // one pass each, because their lists go to CableCores and ConnectorPins.
                    bool addCableCoreProperty = false;
                    bool addConnectorPinProperty = false;

                    foreach (KeyValuePair<string, string> pair in mapOfProperties)
                    {
                        string keyId = pair.Key;
                        string valueId = pair.Value.Trim();
                        if (SeeTypeIDs.cableCoresNumberOfId == keyId || SeeTypeIDs.IsCableCore(keyId))
                        {
                            addCableCoreProperty = true;
                        }
                        else if (SeeTypeIDs.pinNumbersNumberOfId == keyId || SeeTypeIDs.IsPinnumber(keyId))
                        {
                            addConnectorPinProperty = true;
                        }
                        else
                        {
                            // The 12499999 text is normalised by ValidateChannelConnectionText
                            // before storage, so repeated names get [n] suffixes.
                            if (keyId == "12499999")
                            {
                                valueId = ValidateChannelConnectionText(valueId);
                            }

                            // Blank values are not stored as property rows.
                            if (valueId != "")
                            {
                                string queryStringProperty = String.Format("INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES ('{0}', '{1}', '{2}');", typeCounter, keyId, SeeDbQueries.SqlCharactorMapping(valueId));
                                ExecuteOleDbCommand(queryStringProperty, connection);
                            }
                        }
                    }
                    // These helpers read the count and list entries from the same map, so they run
                    // once after the loop has seen whether any were present.
                    if (addCableCoreProperty)
                    {
                        AddCableCoreProperties(typeCounter, mapOfProperties, connection);
                    }
                    if (addConnectorPinProperty)
                    {
                        AddPinnumberProperties(typeCounter, mapOfProperties, connection);
                    }
                }

                //Reinsert props for analysing
                mapOfProperties.Add(SeeTypeIDs.descriptionId, description);
                // Names, not counters, are put back, so a report row built from the map shows what
                // the caller supplied.
                mapOfProperties.Add(SeeTypeIDs.supplierId, supplierId);
                mapOfProperties.Add(SeeTypeIDs.goodsgroupId, goodsgroupId);
                return true;
            }

            //Reinsert props for analysing
            mapOfProperties.Add(SeeTypeIDs.descriptionId, description);
            // The same reinsertion runs on the failure path, so the map has the same shape whether
            // or not the insert happened.
            mapOfProperties.Add(SeeTypeIDs.supplierId, supplierId);
            mapOfProperties.Add(SeeTypeIDs.goodsgroupId, goodsgroupId);
            return false;
        }

        /// <summary>
        /// Applies a property map to an existing type; it returns false without writing when the
        /// type name is unknown. Base attributes update Types columns. Other ids are updated,
        /// inserted or deleted in TypeProperties. Cable core or pin changes are rebuilt afterwards
        /// from the map, completed with stored values. The map gains a modification date.
        /// </summary>
        private bool EditType(string typeId, Dictionary<string, string> mapOfProperties, OleDbConnection connection)
        {
            string typeCounter = GetTypeCounter(typeId, connection);
            if (typeCounter != "")
            {
                bool addCableCoreProperty = false;
                bool addConnectorPinProperty = false;
                DateTime time = DateTime.Now;
                // A caller-supplied modification date is replaced by the current time.
                if (mapOfProperties.ContainsKey(SeeTypeIDs.dateModifiedId))
                {
                    mapOfProperties.Remove(SeeTypeIDs.dateModifiedId);
                }
                mapOfProperties.Add(SeeTypeIDs.dateModifiedId, SeeDbQueries.ConvertDateToString(time));

                foreach (KeyValuePair<string, string> pair in mapOfProperties)
                {
                    string keyId = pair.Key;
                    string valueId = pair.Value.Trim();
                    // IsAttribute ids are stored as Types columns rather than TypeProperties rows.
                    if (SeeTypeIDs.IsAttribute(keyId))
                    {
                        // Empty attribute values are ignored, so this path cannot blank a
                        // description, supplier or goods group.
                        if (valueId != "")
                        {
                            // Supplier and goods group arrive as names and are swapped for
                            // counters, creating the row when the name is new; the counter is what
                            // the UPDATE below writes.
                            if (keyId == SeeTypeIDs.supplierId)
                            {
                                string supplierName = valueId;
                                valueId = GetSupplierCounter(valueId, connection);
                                if (valueId == "")
                                {
                                    AddSupplier(supplierName, connection);
                                    valueId = GetSupplierCounter(supplierName, connection);
                                }
                            }
                            if (keyId == SeeTypeIDs.goodsgroupId)
                            {
                                string goodsgroupName = valueId;
                                valueId = GetGoodsGroupCounter(valueId, connection);
                                if (valueId == "")
                                {
                                    AddGoodsGroup(goodsgroupName, connection);
                                    valueId = GetGoodsGroupCounter(goodsgroupName, connection);
                                }
                            }

                            string stringQuery = "";
                            // A changed Type renames the type in place by its counter, so its
                            // property rows stay attached.
                            if (keyId == SeeTypeIDs.typeId)
                            {
                                stringQuery = String.Format("UPDATE Types SET Type='{0}' WHERE ((Counter)={1})", SeeDbQueries.SqlCharactorMapping(valueId), typeCounter);
                            }
                            else if (keyId == SeeTypeIDs.descriptionId)
                            {
                                stringQuery = String.Format("UPDATE Types SET Description='{0}' WHERE ((Counter)={1})", SeeDbQueries.SqlCharactorMapping(valueId), typeCounter);
                            }
                            else if (keyId == SeeTypeIDs.supplierId)
                            {
                                stringQuery = String.Format("UPDATE Types SET Supplier={0} WHERE ((Counter)={1})", valueId, typeCounter);
                            }
                            else if (keyId == SeeTypeIDs.goodsgroupId)
                            {
                                stringQuery = String.Format("UPDATE Types SET GoodsGroup={0} WHERE ((Counter)={1})", valueId, typeCounter);
                            }
                            ExecuteOleDbCommand(stringQuery, connection);
                        }
                    }
                    else
                    {
                        // For non-attribute ids, the 12499999 text is normalised before it is
                        // compared with the stored value, so a value that normalises to the stored
                        // text causes no write.
                        if (keyId == "12499999")
                        {
                            valueId = ValidateChannelConnectionText(valueId);
                        }

                        // null means the type has no row for this id yet, and "" means a row with
                        // empty text.
                        string typeProperty = GetTypeProperty(typeCounter, keyId, connection);
                        if (typeProperty != null)
                        {
                            // Unchanged values are skipped. A changed core or pin key only sets a
                            // flag. Other changed values are updated, or their row is deleted when
                            // the new value is empty.
                            if (typeProperty != valueId)
                            {
                                if (SeeTypeIDs.cableCoresNumberOfId == keyId || SeeTypeIDs.IsCableCore(keyId))
                                {
                                    addCableCoreProperty = true;
                                }
                                else if (SeeTypeIDs.pinNumbersNumberOfId == keyId || SeeTypeIDs.IsPinnumber(keyId))
                                {
                                    addConnectorPinProperty = true;
                                }
                                else if (valueId != "")
                                {
                                    string queryString = String.Format("UPDATE TypeProperties SET TypeProperty='{0}' WHERE (((TypeCounter)={1}) AND ((TypePropertyID)={2}))", SeeDbQueries.SqlCharactorMapping(valueId), typeCounter, keyId);
                                    ExecuteOleDbCommand(queryString, connection);
                                }
                                else
                                {
                                    // DeleteProperty looks the counter up again from typeId.
                                    DeleteProperty(typeId, keyId, connection);
                                }
                            }
                        }
                        else
                        {
                            // A new id with an empty value writes nothing.
                            if (valueId != "")
                            {
                                if (SeeTypeIDs.cableCoresNumberOfId == keyId || SeeTypeIDs.IsCableCore(keyId))
                                {
                                    addCableCoreProperty = true;
                                }
                                else if (SeeTypeIDs.pinNumbersNumberOfId == keyId || SeeTypeIDs.IsPinnumber(keyId))
                                {
                                    addConnectorPinProperty = true;
                                }
                                else
                                {
                                    string queryString = String.Format("INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES ('{0}', '{1}', '{2}');", typeCounter, keyId, SeeDbQueries.SqlCharactorMapping(valueId));
                                    ExecuteOleDbCommand(queryString, connection);
                                }
                            }
                        }
                    }
                }
                // Before the cores are rebuilt, missing count, index, colour and cross-section
                // entries are filled from the database, so AddCableCoreProperties receives
                // complete lists. Example: if only the colours change, the count comes from
                // TypeProperties and the indexes and cross sections come from CableCores.
                if (addCableCoreProperty)
                {
                    Dictionary<string, string> childMapOfProperties = GetMapOfCableCoresProperties(typeCounter, connection);
                    if (!mapOfProperties.ContainsKey(SeeTypeIDs.cableCoresNumberOfId))
                    {
                        string value = GetTypeProperty(typeCounter, SeeTypeIDs.cableCoresNumberOfId, connection);
                        if (value != null)
                        {
                            mapOfProperties.Add(SeeTypeIDs.cableCoresNumberOfId, value);
                        }
                    }
                    if (!mapOfProperties.ContainsKey(SeeTypeIDs.cableCoresIndexesId) && childMapOfProperties.ContainsKey(SeeTypeIDs.cableCoresIndexesId))
                    {
                        mapOfProperties.Add(SeeTypeIDs.cableCoresIndexesId, childMapOfProperties[SeeTypeIDs.cableCoresIndexesId]);
                    }
                    if (!mapOfProperties.ContainsKey(SeeTypeIDs.cableCoresColorsId) && childMapOfProperties.ContainsKey(SeeTypeIDs.cableCoresColorsId))
                    {
                        mapOfProperties.Add(SeeTypeIDs.cableCoresColorsId, childMapOfProperties[SeeTypeIDs.cableCoresColorsId]);
                    }
                    if (!mapOfProperties.ContainsKey(SeeTypeIDs.cableCoresCrossSectionsId) && childMapOfProperties.ContainsKey(SeeTypeIDs.cableCoresCrossSectionsId))
                    {
                        mapOfProperties.Add(SeeTypeIDs.cableCoresCrossSectionsId, childMapOfProperties[SeeTypeIDs.cableCoresCrossSectionsId]);
                    }
                    AddCableCoreProperties(typeCounter, mapOfProperties, connection);
                }
                // The pin rebuild completes the count, ids and names from the database in the same
                // way before calling AddPinnumberProperties.
                if (addConnectorPinProperty)
                {
                    Dictionary<string, string> childMapOfProperties = GetMapOfConnectorPinsProperties(typeCounter, connection);
                    if (!mapOfProperties.ContainsKey(SeeTypeIDs.pinNumbersNumberOfId))
                    {
                        string value = GetTypeProperty(typeCounter, SeeTypeIDs.pinNumbersNumberOfId, connection);
                        if (value != null)
                        {
                            mapOfProperties.Add(SeeTypeIDs.pinNumbersNumberOfId, value);
                        }
                    }
                    if (!mapOfProperties.ContainsKey(SeeTypeIDs.pinNumbersIndexesId) && childMapOfProperties.ContainsKey(SeeTypeIDs.pinNumbersIndexesId))
                    {
                        mapOfProperties.Add(SeeTypeIDs.pinNumbersIndexesId, childMapOfProperties[SeeTypeIDs.pinNumbersIndexesId]);
                    }
                    if (!mapOfProperties.ContainsKey(SeeTypeIDs.pinNumbersNamesId) && childMapOfProperties.ContainsKey(SeeTypeIDs.pinNumbersNamesId))
                    {
                        mapOfProperties.Add(SeeTypeIDs.pinNumbersNamesId, childMapOfProperties[SeeTypeIDs.pinNumbersNamesId]);
                    }
                    AddPinnumberProperties(typeCounter, mapOfProperties, connection);
                }
                // true once the type was found, whatever the individual statements reported.
                return true;
            }
            return false;
        }
        /// <summary>
        /// Deletes the Types row for this name, then its CableCores and ConnectorPins rows, all by
        /// the counter read first; an unknown name changes nothing.
        /// </summary>
        private void DeleteType(string typeId, OleDbConnection connection)
        {
            string typeCounter = GetTypeCounter(typeId, connection);
            if (typeCounter != "")
            {
                string queryString = String.Format("DELETE FROM Types WHERE ((Counter)={0})", typeCounter);
                ExecuteOleDbCommand(queryString, connection);

                queryString = String.Format("DELETE FROM CableCores WHERE ((TypeCounter)={0})", typeCounter);
                ExecuteOleDbCommand(queryString, connection);
                queryString = String.Format("DELETE FROM ConnectorPins WHERE ((TypeCounter)={0})", typeCounter);
                ExecuteOleDbCommand(queryString, connection);
            }
        }
        /// <summary>
        /// Removes one property row of one type, finding the type by name.
        /// </summary>
        private void DeleteProperty(string typeId, string propertyId, OleDbConnection connection)
        {
            string typeCounter = GetTypeCounter(typeId, connection);
            if (typeCounter != "")
            {
                string queryString = String.Format("DELETE FROM TypeProperties WHERE (((TypeCounter)={0}) AND ((TypePropertyID)={1}));", typeCounter, propertyId);
                ExecuteOleDbCommand(queryString, connection);
            }
        }
        /// <summary>
        /// Removes the given property id from every type.
        /// </summary>
        private void DeleteAllTypeProperties(string propertyId, OleDbConnection connection)
        {
            string queryString = String.Format("DELETE FROM TypeProperties WHERE (((TypePropertyID)={0}));", propertyId);
            ExecuteOleDbCommand(queryString, connection);
        }
        /// <summary>
        /// Removes a property's description row and its cached translation, so GetTranslation
        /// afterwards falls back to the id itself or the channel text.
        /// </summary>
        private void DeletePropertyDescription(string propertyId, OleDbConnection connection)
        {
            string queryString = String.Format("DELETE FROM TypePropertyDescription WHERE (((PropertyCounter)={0}));", propertyId);
            ExecuteOleDbCommand(queryString, connection);
            if (mapOfTranslations.ContainsKey(propertyId))
            {
                mapOfTranslations.Remove(propertyId);
            }
        }

        /// <summary>
        /// Rewrites a type's CableCores rows and core count property from the map's count, index,
        /// colour and cross-section entries. A count entry that is present but empty deletes all
        /// cores and the count property. A digits-only count is applied only when all three ';'
        /// lists have exactly that many entries; otherwise nothing changes.
        /// </summary>
        private void AddCableCoreProperties(string counterId, Dictionary<string, string> mapOfProperties, OleDbConnection connection)
        {
            string cableCoreValue = "";
            string coreValue = "";
            string colorValue = "";
            string crossSectionValue = "";
            bool addProperty = false;

            foreach (KeyValuePair<string, string> pair in mapOfProperties)
            {
                string keyId = pair.Key;
                string valueId = pair.Value.Trim();

                if (SeeTypeIDs.cableCoresNumberOfId == keyId || SeeTypeIDs.IsCableCore(keyId))
                {
                    if (keyId == SeeTypeIDs.cableCoresNumberOfId)
                    {
                        cableCoreValue = valueId;
                        addProperty = true;
                    }
                    else if (keyId == SeeTypeIDs.cableCoresIndexesId)
                    {
                        coreValue = valueId;
                    }
                    else if (keyId == SeeTypeIDs.cableCoresColorsId)
                    {
                        colorValue = valueId;
                    }
                    else if (keyId == SeeTypeIDs.cableCoresCrossSectionsId)
                    {
                        crossSectionValue = valueId;
                    }
                }
            }
            // addProperty separates a count key present with an empty value (delete everything)
            // from no count key at all (do nothing).
            if (addProperty && cableCoreValue == "")
            {
                string queryDeleteStringCableCore = String.Format("DELETE FROM CableCores WHERE ((TypeCounter)={0})", counterId);
                ExecuteOleDbCommand(queryDeleteStringCableCore, connection);

                string queryDeleteString = String.Format("DELETE FROM TypeProperties WHERE (((TypeCounter)={0}) AND ((TypePropertyID)={1}));", counterId, SeeTypeIDs.cableCoresNumberOfId);
                ExecuteOleDbCommand(queryDeleteString, connection);
            }
            else if (cableCoreValue != "" && IsIntegerDigitsOnly(cableCoreValue))
            {
                // int.Parse can still throw OverflowException for digit strings too large for an
                // int.
                int coreCounter = int.Parse(cableCoreValue);
                List<string> coreIdList = coreValue.Split(';').ToList<string>();
                List<string> colorIdList = colorValue.Split(';').ToList<string>();
                List<string> crossSectionIdList = crossSectionValue.Split(';').ToList<string>();
                // Example: count "3" with indexes "1;2;3", colours "rd;gn;bl" and cross sections
                // "0.5;0.5;0.5" passes. A count of "0" never matches, because splitting "" yields
                // one empty element.
                if (coreIdList.Count == coreCounter && colorIdList.Count == coreCounter && crossSectionIdList.Count == coreCounter)
                {
                    // Existing cores are deleted before the rows are inserted again, so the table
                    // holds exactly the new list.
                    string queryDeleteStringCableCore = String.Format("DELETE FROM CableCores WHERE ((TypeCounter)={0})", counterId);
                    ExecuteOleDbCommand(queryDeleteStringCableCore, connection);

                    int cableCoreValueCounter = 0;
                    for (int counter = 0; counter < coreCounter; ++counter)
                    {
                        // Cores with any empty part are skipped, and only statements that
                        // ExecuteOleDbCommand reports as successful are counted.
                        if (coreIdList[counter] != "" && colorIdList[counter] != "" && crossSectionIdList[counter] != "")
                        {
                            string queryInsertString = String.Format("INSERT INTO CableCores (TypeCounter, CoreCounter, Color, CrossSection) VALUES ('{0}', '{1}', '{2}', '{3}');", counterId, coreIdList[counter], colorIdList[counter], crossSectionIdList[counter]);
                            if (ExecuteOleDbCommand(queryInsertString, connection))
                            {
                                cableCoreValueCounter++;
                            }
                        }
                    }
                    // The stored count is replaced by the number of cores actually inserted.
                    // Example: count 3 with an empty colour for the second core stores 2. If none
                    // were inserted, the count property stays deleted.
                    string queryDeleteString = String.Format("DELETE FROM TypeProperties WHERE (((TypeCounter)={0}) AND ((TypePropertyID)={1}));", counterId, SeeTypeIDs.cableCoresNumberOfId);
                    ExecuteOleDbCommand(queryDeleteString, connection);
                    if (cableCoreValueCounter > 0)
                    {
                        string queryInsertPropertyString = String.Format("INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES ('{0}', '{1}', '{2:d}');", counterId, SeeTypeIDs.cableCoresNumberOfId, cableCoreValueCounter);
                        ExecuteOleDbCommand(queryInsertPropertyString, connection);
                    }
                }
            }
        }

        /// <summary>
        /// Pin counterpart of AddCableCoreProperties, with ids and names. Unlike cores, every pin
        /// is inserted even when its parts are empty. The stored count is the requested count
        /// rather than the number of successful inserts.
        /// </summary>
        private void AddPinnumberProperties(string counterId, Dictionary<string, string> mapOfProperties, OleDbConnection connection)
        {
            string pinCounterValue = "";
            string pinValue = "";
            string pinNameValue = "";
            bool addProperty = false;

            foreach (KeyValuePair<string, string> pair in mapOfProperties)
            {
                string keyId = pair.Key;
                string valueId = pair.Value.Trim();

                if (SeeTypeIDs.pinNumbersNumberOfId == keyId || SeeTypeIDs.IsPinnumber(keyId))
                {
                    if (keyId == SeeTypeIDs.pinNumbersNumberOfId)
                    {
                        pinCounterValue = valueId;
                        addProperty = true;
                    }
                    else if (keyId == SeeTypeIDs.pinNumbersIndexesId)
                    {
                        pinValue = valueId;
                    }
                    else if (keyId == SeeTypeIDs.pinNumbersNamesId)
                    {
                        pinNameValue = valueId;
                    }
                }
            }

            // A count entry that is present but empty removes all pins and the count property.
            if (addProperty && pinCounterValue == "")
            {
                string queryDeleteStringPin = String.Format("DELETE FROM ConnectorPins WHERE ((TypeCounter)={0})", counterId);
                ExecuteOleDbCommand(queryDeleteStringPin, connection);

                string queryDeleteString = String.Format("DELETE FROM TypeProperties WHERE (((TypeCounter)={0}) AND ((TypePropertyID)={1}));", counterId, SeeTypeIDs.pinNumbersNumberOfId);
                ExecuteOleDbCommand(queryDeleteString, connection);
            }
            else if (pinCounterValue != "" && IsIntegerDigitsOnly(pinCounterValue))
            {
                int pinCounter = int.Parse(pinCounterValue);
                List<string> pinIdList = pinValue.Split(';').ToList<string>();
                List<string> pinNameIdList = pinNameValue.Split(';').ToList<string>();
                // Both lists must have exactly the requested length, otherwise the stored pins are
                // left untouched. Example: count "2" with ids "1;2" and names "A" is rejected.
                if (pinIdList.Count == pinCounter && pinNameIdList.Count == pinCounter)
                {
                    string queryDeleteStringPin = String.Format("DELETE FROM ConnectorPins WHERE ((TypeCounter)={0})", counterId);
                    ExecuteOleDbCommand(queryDeleteStringPin, connection);

                    // Pins are inserted as given, in list order, after the old rows have been
                    // deleted.
                    for (int counter = 0; counter < pinCounter; ++counter)
                    {
                        string queryInsertString = String.Format("INSERT INTO ConnectorPins (TypeCounter, PinId, PinName) VALUES ('{0}', '{1}', '{2}');", counterId, pinIdList[counter], pinNameIdList[counter]);
                        ExecuteOleDbCommand(queryInsertString, connection);
                    }
                    string queryDeleteString = String.Format("DELETE FROM TypeProperties WHERE (((TypeCounter)={0}) AND ((TypePropertyID)={1}));", counterId, SeeTypeIDs.pinNumbersNumberOfId);
                    ExecuteOleDbCommand(queryDeleteString, connection);
                    if (pinCounter > 0)
                    {
                        string queryInsertPropertyString = String.Format("INSERT INTO TypeProperties (TypeCounter, TypePropertyID, TypeProperty) VALUES ('{0}', '{1}', '{2}');", counterId, SeeTypeIDs.pinNumbersNumberOfId, pinCounter.ToString());
                        ExecuteOleDbCommand(queryInsertPropertyString, connection);
                    }
                }
            }
        }

        /// <summary>
        /// Normalises a channel connection list. It drops one trailing comma and names empty
        /// entries "(Empty)". Names that occur more than once, ignoring case, get [1], [2] and so
        /// on in order of appearance, and the result always ends with a comma. Example: "A,B,a,"
        /// becomes "A[1],B,a[2],", and "X,," becomes "X,(Empty),". null or "" is returned
        /// unchanged.
        /// </summary>
        private string ValidateChannelConnectionText(string _text)
        {
            if (string.IsNullOrEmpty(_text))
            {
                return _text;
            }

            //first remove last character (redundant comma)
            string originalText = _text;
            // Removing the trailing comma first keeps it from producing an empty last entry; a
            // comma is added back after every entry at the end.
            if (originalText.EndsWith(",")) { originalText = originalText.Substring(0, originalText.Length - 1); }
            //create an array of strings with each splitted word
            string[] channelConnectionArray = originalText.Split(new char[]{','});

            //channel connection array dont exists or is empty !!?? return
            if (channelConnectionArray == null || channelConnectionArray.Length == 0)
            {
                return _text;
            }

            string currentString = "";

            // First pass: counts each entry case-insensitively after empty entries have been
            // renamed, so two empty entries count as two "(Empty)".
            int counter = 0;
            //loop the array counting all items
            Dictionary<string, int> dicCounter = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            //first loop to fill the dictionary with all channel connection texts
            for (int i = 0; i < channelConnectionArray.Length; ++i)
            {
                currentString = channelConnectionArray[i];

                //if is empty then fill with one
                if (string.IsNullOrEmpty(currentString))
                {
                    currentString = "(Empty)";
                    channelConnectionArray[i] = currentString;
                }

                if (!dicCounter.TryGetValue(currentString, out counter))
                {
                    counter = 0;
                }

                counter++;

                //update the new value
                dicCounter[currentString] = counter;
            }

            //second loop to create the new correct channel connection text
            Dictionary<string, int> dicExistingCounters = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            originalText = "";
            int counterExisting = 0;

            for (int i = 0; i < channelConnectionArray.Length; ++i)
            {
                currentString = channelConnectionArray[i];

                // Second pass: entries that occur once are kept as they are.
                dicCounter.TryGetValue(currentString, out counter);
                
                //has more than one item?
                if (counter > 1)
                {
                    // The per-name counter starts at 1, is stored one higher and used one lower,
                    // so successive duplicates get [1], [2], [3].
                    if (!dicExistingCounters.TryGetValue(currentString, out counterExisting))
                    {
                        counterExisting = 1;
                    }

                    counterExisting++;

                    dicExistingCounters[currentString] = counterExisting;

                    counterExisting--;

                    currentString = currentString + "[" + counterExisting.ToString() + "]";
                }

                // Every entry, including the last, is followed by a comma.
                originalText += currentString + ",";
            }

            return originalText;
        }

        /// <summary>
        /// True when a Types row with exactly this name exists.
        /// </summary>
        public bool GetDbTypeAdded(string typeId)
        {
            bool added = false;
            OleDbConnection connection = this.OpenConnection(true);
            string typeCounter = GetTypeCounter(typeId, connection);
            if (typeCounter != "")
            {
                added = true;
            }
            CloseConnection(connection);

            return added;
        }

        /// <summary>
        /// Supplier counter to name for suppliers with Unload 0, ordered by name.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfSuppliers()
        {
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT Counter, Name FROM Supplier WHERE (((Unload)=0)) ORDER BY Name";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, string> mapOfSuppliers = new Dictionary<string, string>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    mapOfSuppliers.Add(row["Counter"].ToString(), row["Name"].ToString());
                }
            }
            CloseConnection(connection);

            return mapOfSuppliers;
        }
        /// <summary>
        /// Goods group counter to Group text for groups with Unload 0.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfGoodsGroups()
        {
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT Counter, Group FROM GoodsGroup WHERE (((Unload)=0)) ORDER BY Group";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, string> mapOfGoodsgroups = new Dictionary<string, string>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    mapOfGoodsgroups.Add(row["Counter"].ToString(), row["Group"].ToString());
                }
            }
            CloseConnection(connection);

            return mapOfGoodsgroups;
        }
        /// <summary>
        /// Goods group counter to Description for groups with Unload 0, in Group order.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfGoodsGroupsDescriptions()
        {
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT Counter, Description FROM GoodsGroup WHERE (((Unload)=0)) ORDER BY Group";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, string> mapOfGoodsgroups = new Dictionary<string, string>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    mapOfGoodsgroups.Add(row["Counter"].ToString(), row["Description"].ToString());
                }
            }
            CloseConnection(connection);

            return mapOfGoodsgroups;
        }

        /// <summary>
        /// Suppliers (counter to name) that have at least one type in the named goods group,
        /// limited to suppliers with Unload 0. The group name is compared exactly, so DISTINCT over
        /// counter, name and group yields one row per supplier.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfGoodsGroupSuppliers(string goodsGroup)
        {
            goodsGroup = SeeDbQueries.SqlCharactorMapping(goodsGroup);
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT DISTINCT Supplier.Counter, Supplier.Name, GoodsGroup.Group";
            queryString += " FROM GoodsGroup INNER JOIN (Supplier INNER JOIN Types ON Supplier.Counter = Types.Supplier) ON GoodsGroup.Counter = Types.GoodsGroup";
            queryString += " WHERE (((GoodsGroup.Group)='" + goodsGroup + "')) AND (((Supplier.Unload)=0)) ORDER BY Supplier.Name";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, string> mapOfSuppliers = new Dictionary<string, string>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    mapOfSuppliers.Add(row["Counter"].ToString(), row["Name"].ToString());
                }
            }
            CloseConnection(connection);

            return mapOfSuppliers;
        }
        /// <summary>
        /// Goods groups (counter to Group) used by at least one type of the named supplier, limited
        /// to groups with Unload 0; the Description column is selected but not placed in the
        /// result.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfSupplierGoodsGroups(string supplier)
        {
            supplier = SeeDbQueries.SqlCharactorMapping(supplier);
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT DISTINCT Supplier.Name, GoodsGroup.Counter, GoodsGroup.Group, GoodsGroup.Description";
            queryString += " FROM GoodsGroup INNER JOIN (Supplier INNER JOIN Types ON Supplier.Counter = Types.Supplier) ON GoodsGroup.Counter = Types.GoodsGroup";
            queryString += " WHERE (((Supplier.Name)='" + supplier + "')) AND (((GoodsGroup.Unload)=0)) ORDER BY GoodsGroup.Group";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, string> mapOfGoodsGroups = new Dictionary<string, string>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    mapOfGoodsGroups.Add(row["Counter"].ToString(), row["Group"].ToString());
                }
            }
            CloseConnection(connection);

            return mapOfGoodsGroups;
        }

        /// <summary>
        /// True when every character is a digit or '.', so "" and "1.2.3" both pass while signs and
        /// exponents fail.
        /// </summary>
        private bool IsFloatDigitsOnly(string str)
        {
            foreach (char c in str)
            {
                if (c != '.' && (c < '0' || c > '9'))
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// True when every character is an ASCII digit; "" passes and "-1" fails, which is why the
        /// count handlers also test for "".
        /// </summary>
        private bool IsIntegerDigitsOnly(string str)
        {
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Opens its own connection for GetMapOfTypePropertiesDescriptions; unlike GetTranslation
        /// it reads the table, not the cache.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfTypePropertiesDescriptions()
        {
            OleDbConnection connection = this.OpenConnection(true);
            Dictionary<string, string> mapOfDescriptions = GetMapOfTypePropertiesDescriptions(connection);
            CloseConnection(connection);

            return mapOfDescriptions;
        }

        /// <summary>
        /// Opens its own connection for GetMapOfShowInGridTypeProperties.
        /// </summary>
        public Dictionary<string, bool> GetDbMapOfShowInGridTypeProperties()
        {
            OleDbConnection connection = this.OpenConnection(true);
            Dictionary<string, bool> mapOfShow = GetMapOfShowInGridTypeProperties(connection);
            CloseConnection(connection);

            return mapOfShow;
        }

        /// <summary>
        /// Property id to InitField flag, leaving out ids that SeeTypeIDs.IsHidden accepts.
        /// </summary>
        public Dictionary<string, bool> GetDbMapOfInitTypeProperties()
        {
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT PropertyCounter, InitField FROM TypePropertyDescription ORDER BY PropertyCounter";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, bool> mapOfInit = new Dictionary<string, bool>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    if (!SeeTypeIDs.IsHidden(row["PropertyCounter"].ToString()))
                    {
                        if (row["InitField"].ToString() == Boolean.TrueString)
                        {
                            mapOfInit.Add(row["PropertyCounter"].ToString(), true);
                        }
                        else
                        {
                            mapOfInit.Add(row["PropertyCounter"].ToString(), false);
                        }
                    }
                }
            }
            CloseConnection(connection);

            return mapOfInit;
        }

        /// <summary>
        /// Supplier name to Unload flag for all suppliers; a name occurring twice would make Add
        /// throw.
        /// </summary>
        private Dictionary<string, bool> GetDbMapOfUnloadSuppliers()
        {
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT Name, Unload FROM Supplier ORDER BY Name";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, bool> mapOfUnload = new Dictionary<string, bool>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    string key = row["Name"].ToString();
                    if (row["Unload"].ToString() == Boolean.TrueString)
                    {
                        mapOfUnload.Add(key, true);
                    }
                    else
                    {
                        mapOfUnload.Add(key, false);
                    }
                }
            }
            CloseConnection(connection);

            return mapOfUnload;
        }
        /// <summary>
        /// Goods group text to Unload flag for all goods groups.
        /// </summary>
        private Dictionary<string, bool> GetDbMapOfUnloadGoodsGroup()
        {
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT Group, Unload FROM GoodsGroup ORDER BY Group";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, bool> mapOfUnload = new Dictionary<string, bool>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    string key = row["Group"].ToString();
                    if (row["Unload"].ToString() == Boolean.TrueString)
                    {
                        mapOfUnload.Add(key, true);
                    }
                    else
                    {
                        mapOfUnload.Add(key, false);
                    }
                }
            }
            CloseConnection(connection);

            return mapOfUnload;
        }

        /// <summary>
        /// Every non-empty type name as a key with an empty value.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfAllTypes()
        {
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT Type FROM Types";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, string> mapOfTypes = new Dictionary<string, string>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    string typeString = row["Type"].ToString();
                    if (typeString != "")
                    {
                        mapOfTypes.Add(typeString, "");
                    }
                }
            }
            CloseConnection(connection);

            return mapOfTypes;
        }

        /// <summary>
        /// Returns the names of types whose Supplier counter, as text, is in _suppliersList, so the
        /// set must hold counters rather than names. null or an empty set returns null rather than
        /// an empty list.
        /// </summary>
        public List<string> GetDbTypesForSuppliers(HashSet<string> _suppliersList)
        {
            if (_suppliersList == null || _suppliersList.Count == 0)
            {
                return null;
            }

            OleDbConnection connection = this.OpenConnection(true);
            // Rows are ordered by supplier, so the result groups the types by supplier counter.
            string queryString = "SELECT Type, Supplier FROM Types ORDER BY Supplier";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            List<string> mapOfTypes = new List<string>();
            string typeString = "";
            string supplierString = "";
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];

                    supplierString = row["Supplier"].ToString();
                    if (_suppliersList.Contains(supplierString))
                    {
                        typeString = row["Type"].ToString();
                        if (typeString != "")
                        {
                            mapOfTypes.Add(typeString);
                        }
                    }
                }
            }
            CloseConnection(connection);

            return mapOfTypes;
        }
        /// <summary>
        /// Property id to Show flag, leaving out hidden ids.
        /// </summary>
        public Dictionary<string, bool> GetDbMapOfShowTypeProperties()
        {
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT PropertyCounter, Show FROM TypePropertyDescription ORDER BY PropertyCounter";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, bool> mapOfShow = new Dictionary<string, bool>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    if (!SeeTypeIDs.IsHidden(row["PropertyCounter"].ToString()))
                    {
                        if (row["Show"].ToString() == Boolean.TrueString)
                        {
                            mapOfShow.Add(row["PropertyCounter"].ToString(), true);
                        }
                        else
                        {
                            mapOfShow.Add(row["PropertyCounter"].ToString(), false);
                        }
                    }
                }
            }
            CloseConnection(connection);

            return mapOfShow;
        }

        /// <summary>
        /// Every property id used in TypeProperties as a key, plus the four base attribute ids,
        /// each added only when the table does not already supply it.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfDistinctTypeProperties()
        {
            OleDbConnection connection = this.OpenConnection(true);
            string queryString = "SELECT DISTINCT TypePropertyID FROM TypeProperties";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();
            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow row = datatable.Rows[rowCounter];
                    mapOfProperties.Add(row["TypePropertyID"].ToString(), "");
                }
            }
            if (!mapOfProperties.ContainsKey(SeeTypeIDs.typeId))
            {
                mapOfProperties.Add(SeeTypeIDs.typeId, "");
            }
            if (!mapOfProperties.ContainsKey(SeeTypeIDs.descriptionId))
            {
                mapOfProperties.Add(SeeTypeIDs.descriptionId, "");
            }
            if (!mapOfProperties.ContainsKey(SeeTypeIDs.supplierId))
            {
                mapOfProperties.Add(SeeTypeIDs.supplierId, "");
            }
            if (!mapOfProperties.ContainsKey(SeeTypeIDs.goodsgroupId))
            {
                mapOfProperties.Add(SeeTypeIDs.goodsgroupId, "");
            }
            CloseConnection(connection);

            return mapOfProperties;
        }
        /// <summary>
        /// Property map of one type on its own connection; creation and modification dates are
        /// removed unless dates is true.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfTypeProperties(string typeId, bool dates = false)
        {
            OleDbConnection connection = this.OpenConnection(true);
            Dictionary<string, string> mapOfProperties = GetMapOfTypeProperties(typeId, connection);
            CloseConnection(connection);

            if (dates == false)
            {
                if (mapOfProperties.ContainsKey(SeeTypeIDs.dateCreatedId))
                {
                    mapOfProperties.Remove(SeeTypeIDs.dateCreatedId);
                }
                if (mapOfProperties.ContainsKey(SeeTypeIDs.dateModifiedId))
                {
                    mapOfProperties.Remove(SeeTypeIDs.dateModifiedId);
                }
            }

            return mapOfProperties;
        }

        /// <summary>
        /// Same as the other overload on a caller's open connection, which this method leaves open.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfTypeProperties(string typeId, OleDbConnection connection, bool dates = false)
        {
            Dictionary<string, string> mapOfProperties = GetMapOfTypeProperties(typeId, connection);

            if (dates == false)
            {
                if (mapOfProperties.ContainsKey(SeeTypeIDs.dateCreatedId))
                {
                    mapOfProperties.Remove(SeeTypeIDs.dateCreatedId);
                }
                if (mapOfProperties.ContainsKey(SeeTypeIDs.dateModifiedId))
                {
                    mapOfProperties.Remove(SeeTypeIDs.dateModifiedId);
                }
            }

            return mapOfProperties;
        }

        /// <summary>
        /// Builds the DataSet shown in the type grid, with one column per ShowInGrid property. Rows
        /// are restricted by dbTypes, or else by manufacturer, goods group, description and a
        /// free-text filter. When ContactFilter is set, they are reduced to types that pass
        /// GetMapOfContactFilteredTypes. With no filter at all and ContactFilter off, it returns
        /// only the empty columns without reading types.
        /// </summary>
        public DataSet GetDbDataSetOfTypesByShowInGrid(string dbFilter, string dbTypes, string dbDescription, string dbManufacturer, string dbGoodsgroup)
        {
            dbManufacturer = SeeDbQueries.SqlCharactorMapping(dbManufacturer);
            dbGoodsgroup = SeeDbQueries.SqlCharactorMapping(dbGoodsgroup);
            if (dbDescription != null)
            {
                dbDescription = SeeDbQueries.SqlCharactorMapping(dbDescription);
            }
            OleDbConnection connection = this.OpenConnection(true);
            List<string> typePropertyList = new List<string>();
            // A property is selected for the grid when ShowInGrid is set and it is a base
            // attribute or used by some type. The flag of an unused id is switched off in the
            // database through a separate connection.
            foreach (KeyValuePair<string, bool> itemShow in GetMapOfShowInGridTypeProperties(connection))
            {
                if (itemShow.Value)
                {
                    if (SeeTypeIDs.IsAttribute(itemShow.Key))
                    {
                        typePropertyList.Add(itemShow.Key);
                    }
                    else if (IsTypePropertyUsed(itemShow.Key, connection))
                    {
                        typePropertyList.Add(itemShow.Key);
                    }
                    else
                    {
                        this.SetDbShowInGridProperty(itemShow.Key, false);
                    }
                }
            }

            // Columns are aliased to their property ids so the grid can address them by id. Type
            // is always the first column, which the contact filter pass reads by index.
            string queryString = "SELECT Types.Type AS " + SeeTypeIDs.typeId;
            if (typePropertyList.Contains(SeeTypeIDs.descriptionId))
            {
                queryString += ", Types.Description AS " + SeeTypeIDs.descriptionId;
            }
            if (typePropertyList.Contains(SeeTypeIDs.supplierId))
            {
                queryString += ", Supplier.Name AS " + SeeTypeIDs.supplierId;
            }
            if (typePropertyList.Contains(SeeTypeIDs.goodsgroupId))
            {
                queryString += ", GoodsGroup.Group AS " + SeeTypeIDs.goodsgroupId;
            }

            bool containTypePropertys = false;
            foreach (string item in typePropertyList)
            {
                if (!SeeTypeIDs.IsAttribute(item))
                {
                    // Non-attribute properties come from Q0, one column per property id.
                    queryString += ", Q0.[" + item + "]";
                    containTypePropertys = true;
                }
            }

            // Q0 is joined only when a property column was selected; the RIGHT JOINs keep Types as
            // the driving table.
            if (!containTypePropertys)
            {
                queryString += " FROM GoodsGroup RIGHT JOIN (Supplier RIGHT JOIN Types ON Supplier.Counter = Types.Supplier) ON GoodsGroup.Counter = Types.GoodsGroup";
            }
            else
            {
                queryString += " FROM GoodsGroup RIGHT JOIN (Supplier RIGHT JOIN (Types LEFT JOIN Q0 ON Types.Counter = Q0.TypeCounter) ON Supplier.Counter = Types.Supplier) ON GoodsGroup.Counter = Types.GoodsGroup";
            }
            // Rows without a supplier or goods group carry null Unload values and fail these
            // comparisons, so such types never reach the grid.
            queryString += " WHERE (((Supplier.Unload)=0)) AND (((GoodsGroup.Unload)=0))";

            // dbDescription is not part of this test, so a description alone, with every other
            // filter empty, still returns the empty table.
            if (dbFilter == "" && dbTypes == "" && dbManufacturer == "" && dbGoodsgroup == "")
            {
                // The empty table has the same columns the query would have produced, so a grid
                // can be laid out without running it.
                if (contactFilter == false)    //optimize double query for reader
                {
                    DataSet temp = new DataSet();
                    DataTable tempTable = new DataTable();
                    tempTable.Columns.Add(SeeTypeIDs.typeId);
                    if (typePropertyList.Contains(SeeTypeIDs.descriptionId))
                    {
                        tempTable.Columns.Add(SeeTypeIDs.descriptionId);
                    }
                    if (typePropertyList.Contains(SeeTypeIDs.supplierId))
                    {
                        tempTable.Columns.Add(SeeTypeIDs.supplierId);
                    }
                    if (typePropertyList.Contains(SeeTypeIDs.goodsgroupId))
                    {
                        tempTable.Columns.Add(SeeTypeIDs.goodsgroupId);
                    }
                    foreach (string item in typePropertyList)
                    {
                        if (!SeeTypeIDs.IsAttribute(item))
                        {
                            tempTable.Columns.Add(item);
                        }
                    }
                    temp.Tables.Add(tempTable);
                    return temp;
                }
            }
            else if (dbTypes != "")
            {
                // dbTypes is a ';'-separated list of exact names OR-ed together; when it is set,
                // manufacturer, goods group, description and dbFilter are ignored. Example: "A;B"
                // adds AND ( Type='A' OR Type='B' ).
                List<string> filterlist = dbTypes.Split(';').ToList<string>();
                queryString += " AND (";
                int counter = 0;

                foreach (string idItem in filterlist)
                {
                    if (counter == 0)
                    {
                        queryString += " (((Types.Type)='" + SeeDbQueries.SqlCharactorMapping(idItem) + "'))";
                    }
                    else
                    {
                        queryString += " OR (((Types.Type)='" + SeeDbQueries.SqlCharactorMapping(idItem) + "'))";
                    }

                    counter++;
                }
                queryString += " )";
            }
            else
            {
                // Otherwise the explicit filters are AND-ed, each compared exactly except the
                // description, which uses LIKE as given without added wildcards.
                if (dbManufacturer != "")
                {
                    queryString += " AND (((Supplier.Name)='" + dbManufacturer + "'))";
                }
                if (dbGoodsgroup != "")
                {
                    queryString += " AND (((GoodsGroup.Group)='" + dbGoodsgroup + "'))";
                }
                if (dbDescription != "")
                {
                    queryString += " AND (((Types.Description) LIKE '" + dbDescription + "'))";
                }
                // The free-text filter is ignored while the contact filter is active.
                if (dbFilter != "" && contactFilter == false)
                {
                    // Each ';' token adds its own AND group, so every token must match some
                    // column. A token containing % uses LIKE across type, description, supplier,
                    // goods group and property columns; one without it uses = and skips the
                    // property columns. Supplier and goods group are left out when the explicit
                    // filters already fix them. Example: "ab%;X" requires some column LIKE 'ab%'
                    // and some column equal to 'X'.
                    List<string> searchStringList = dbFilter.Split(';').Select(s => SeeDbQueries.SqlCharactorMapping(s)).ToList<string>();
                    foreach (string item in searchStringList)
                    {
                        queryString += " AND (";
                        if (item.Contains('%'))
                        {
                            queryString += " (((Types.Type) LIKE '" + item + "'))";
                            if (typePropertyList.Contains(SeeTypeIDs.descriptionId))
                            {
                                queryString += " OR (((Types.Description) LIKE '" + item + "'))";
                            }
                            if (dbManufacturer == "" && typePropertyList.Contains(SeeTypeIDs.supplierId))
                            {
                                queryString += " OR (((Supplier.Name) LIKE '" + item + "'))";
                            }
                            if (dbGoodsgroup == "" && typePropertyList.Contains(SeeTypeIDs.goodsgroupId))
                            {
                                queryString += " OR (((GoodsGroup.Group) LIKE '" + item + "'))";
                            }

                            if (containTypePropertys)
                            {
                                foreach (string item2 in typePropertyList)
                                {
                                    if (!SeeTypeIDs.IsAttribute(item2))
                                    {
                                        queryString += " OR (((Q0.[" + item2 + "]) LIKE '" + item + "'))";
                                    }
                                }
                            }
                        }
                        else
                        {
                            queryString += " (((Types.Type)='" + item + "'))";
                            if (typePropertyList.Contains(SeeTypeIDs.descriptionId))
                            {
                                queryString += " OR (((Types.Description)='" + item + "'))";
                            }
                            if (dbManufacturer == "" && typePropertyList.Contains(SeeTypeIDs.supplierId))
                            {
                                queryString += " OR (((Supplier.Name)='" + item + "'))";
                            }
                            if (dbGoodsgroup == "" && typePropertyList.Contains(SeeTypeIDs.goodsgroupId))
                            {
                                queryString += " OR (((GoodsGroup.Group)='" + item + "'))";
                            }
                        }
                        queryString += " )";
                    }
                }
            }

            // Runs the assembled query on the read connection.
            DataSet result = GetDataSetByQuery(queryString, connection);

            if (contactFilter == true)
            {
                // The contact filter receives the already mapped manufacturer and goods group.
                // Rows whose first column is not an accepted type name are passed to
                // DataRow.Delete, and no AcceptChanges follows in this method.
                Dictionary<string, string> contactFilterMap = GetMapOfContactFilteredTypes(dbManufacturer, dbGoodsgroup, connection);
                foreach (DataRow typeRow in result.Tables[0].Rows)
                {
                    if (!contactFilterMap.ContainsKey(typeRow[0].ToString()))
                    {
                        typeRow.Delete();
                    }
                }
            }

            CloseConnection(connection);

            return result;
        }

        /// <summary>
        /// Fill a dataset with basic info for equipments using limited info about channel 
        /// </summary>
        /// <param name="listOfEquipments">List of equipments given with original typename</param>
        /// <returns>Returns a <see cref="DataSet"/> with all information collected</returns>
        public DataSet GetDbDataSetOfTypesByListOfEquipments(List<string> listOfEquipments, bool dateRange = false, DateTime fromDate = new DateTime(), DateTime toDate = new DateTime(), string dateId = "12001026")
        {
            // Builds a table whose first row holds translated column headings and whose following
            // rows hold one equipment each, then drops every column that no equipment filled. With
            // dateRange set, equipments whose dateId property is missing or outside
            // fromDate..toDate are skipped.
            OleDbConnection connection = this.OpenConnection(true);
            List<string> idList = new List<string>();

            idList.Add(SeeTypeIDs.typeId);
            idList.Add(SeeTypeIDs.descriptionId);
            idList.Add(SeeTypeIDs.goodsgroupId);
            idList.Add(SeeTypeIDs.supplierId);

            // The column candidates are the four base ids followed by every property id used
            // anywhere except 12100000.
            string queryString = "SELECT DISTINCT TypePropertyID FROM TypeProperties WHERE ((TypeProperties.TypePropertyID)<>12100000)";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);

            foreach (DataTable datatable in dataSet.Tables)
            {
                for (int rowCounter = 0; rowCounter < datatable.Rows.Count; ++rowCounter)
                {
                    DataRow idRow = datatable.Rows[rowCounter];
                    idList.Add(idRow["TypePropertyID"].ToString());
                }
            }

            DataSet ds = new DataSet();

            DataTable dataTable = new DataTable("DataTable");
            ds.Tables.Add(dataTable);

            foreach (string id in idList)
            {
                // Contains stops a repeated id from adding a second column.
                if (!dataTable.Columns.Contains(id))
                {
                    dataTable.Columns.Add(id);
                    // Core and pin detail columns land right after their count column, because
                    // Columns.Add and AddRange append in call order.
                    if (id == SeeTypeIDs.cableCoresNumberOfId)
                    {
                        //add the three core columns after the cable core column
                        DataColumn[] lstCores = new DataColumn[3];
                        lstCores[0] = new DataColumn(SeeTypeIDs.cableCoresIndexesId, typeof(string));
                        lstCores[1] = new DataColumn(SeeTypeIDs.cableCoresColorsId, typeof(string));
                        lstCores[2] = new DataColumn(SeeTypeIDs.cableCoresCrossSectionsId, typeof(string));

                        dataTable.Columns.AddRange(lstCores);
                    }
                    if (id == SeeTypeIDs.pinNumbersNumberOfId)
                    {
                        //add the two pin columns after the pin number column
                        DataColumn[] lstCores = new DataColumn[2];
                        lstCores[0] = new DataColumn(SeeTypeIDs.pinNumbersIndexesId, typeof(string));
                        lstCores[1] = new DataColumn(SeeTypeIDs.pinNumbersNamesId, typeof(string));

                        dataTable.Columns.AddRange(lstCores);
                    }
                }
            }

            //Add a new row with the column descriptions to the DataTable
            DataRow row = dataTable.NewRow();
            // Headings come from GetTranslation, so columns without a description show their id or
            // channel text.
            foreach (DataColumn cell in dataTable.Columns)
            {
                string propId = cell.Caption.ToString();

                propId = GetTranslation(propId);

                row[cell] = propId;
            }

            dataTable.Rows.Add(row);

            // dic records which columns received at least one non-blank value from some equipment;
            // the heading row does not count.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (string id in listOfEquipments)
            {
                Dictionary<string, string> mapOfProps = GetMapOfTypeProperties(id, connection);

                // Types unknown to the database yield an empty property map and still produce an
                // empty row, unless dateRange skips them.
                if (dateRange == true && (!mapOfProps.ContainsKey(dateId) || SeeTypeIDs.ValidateDateInsideRange(mapOfProps[dateId], fromDate, toDate) == false))
                {
                    continue;
                }

                row = dataTable.NewRow();
                foreach (DataColumn cell in dataTable.Columns)
                {
                    if (mapOfProps.ContainsKey(cell.Caption.ToString()))
                    {
                        string value = mapOfProps[cell.Caption.ToString()].Trim();
                        if (value != "")
                        {
                            if (!dic.ContainsKey(cell.Caption.ToString()))
                            {
                                dic.Add(cell.Caption.ToString(), "");
                            }
                            row[cell] = value;
                        }
                    }
                }
                dataTable.Rows.Add(row);
            }

            // Columns never filled are removed, heading included; a base column such as the
            // supplier also disappears when every equipment lacks it.
            List<string> delColumns = new List<string>();
            foreach (DataColumn cell in dataTable.Columns)
            {
                string caption = cell.Caption.ToString();
                if (!dic.ContainsKey(caption))
                {
                    delColumns.Add(caption);
                }
            }
            foreach (string caption in delColumns)
            {
                dataTable.Columns.Remove(caption);
            }

            // AcceptChanges marks all rows as unchanged before the set is returned.
            dataTable.AcceptChanges();

            CloseConnection(connection);

            return ds;
        }

        /// <summary>
        /// Search a set of equipments in dictionary, returning a map of basic properties for each equipment
        /// </summary>
        /// <param name="_listOfEquipments">List of string to collect information from (information collected will override list strings by New Part numbers if they have been modified in database)</param>
        /// <param name="_moduleId">Channel Module Id to collect only information from this module in channel string</param>
        /// <param name="_onlyIfChannelExist">Only add basic properties if there are channel information included for current  module</param>
        /// <returns>Returns a dictionary with basic properties for searched types (the key will have the new equipment id or the same id if no changed)</returns>
        public Dictionary<string, Dictionary<string, string>> GetDbMapOfBasicPropertiesAndChannels(List<string> _listOfEquipments, int _moduleId, bool _onlyIfChannelExist)
        {
            // Returns, per equipment name, description, goods group, supplier, width, height and
            // depth. It adds channel texts for _moduleId under keys from 12500000 upward,
            // including the channels of all nested sub-equipments. Entries of _listOfEquipments
            // are replaced by the stored spelling of each name. A null or empty list returns null.
            if (_listOfEquipments == null || _listOfEquipments.Count == 0)
            {
                return null;
            }

            //declare the result dictionary
            Dictionary<string, Dictionary<string, string>> dicResult = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

            //declare the current properties dictionary
            Dictionary<string, string> dicCurrentProperties = null;

            //declare variables that hold name and family
            string typeName = "";
            string typeDescription = "";
            string goodsGroup = "";
            string manufacturer = "";

            string originalTypeDescription = "";
            string originalGoodsGroup = "";
            string originalManufacturer = "";

            string channelWidth = "";
            string channelHeight = "";
            string channelDepth = "";

            string childValue = "";

            OleDbConnection connection=OpenConnection(true);

            // The exploded sub-equipment lists are read once for all equipments; the result is
            // null when no type has sub-equipments.
            Dictionary<string, List<string>> dicEquipmentDefinitions = GetAllSubEquipments(connection);
            List<string> lstChannels = new List<string>();
            List<string> lstChildChannels = null;
            bool bAssignWidthHeightDepthFromEquipment = false;

            //run all equipments
            for (int i = 0; i < _listOfEquipments.Count; ++i)
            {
                // Blank entries are skipped and left unchanged in the list.
                typeName = _listOfEquipments[i].Trim();

                if (string.IsNullOrEmpty(typeName))
                    continue;

                //if the equipment name already added then update index information
                if (dicResult.ContainsKey(typeName))
                {
                    // A name already in the result, compared case-insensitively, is not read
                    // again; its list entry is set to the stored spelling used as the key.
                    typeName = dicResult.Keys.Where(e => e.Equals(typeName, StringComparison.OrdinalIgnoreCase)).First();
                    _listOfEquipments[i] = typeName;
                    continue;
                }

                // Reset per equipment, because the decision depends on this equipment's own
                // channel read.
                bAssignWidthHeightDepthFromEquipment = false;

                //read channel information first only if we are importing channel information, we need to record the final equipment id, and record all subequipments to join all of their channels
                ReadChannelInfo(connection, _moduleId, ref typeName, out originalTypeDescription, out originalGoodsGroup, out originalManufacturer, out channelWidth, out channelHeight, out channelDepth, lstChannels);

                //no goods group found with the channel information, read the basic information from the equipment
                if (string.IsNullOrEmpty(originalGoodsGroup))
                {
                    // An empty goods group from ReadChannelInfo means no channel rows came back or
                    // none was assigned, so the base values are read with ReadEquipmentInfo
                    // instead.
                    bAssignWidthHeightDepthFromEquipment = true;
                }

                //add channels of child equipments but paying attention to only add channel if the current equipment has defined channels
                if (dicEquipmentDefinitions != null && dicEquipmentDefinitions.Count > 0 && dicEquipmentDefinitions.TryGetValue(typeName, out lstChildChannels) && lstChildChannels != null && lstChildChannels.Count > 0)
                {
                    // Child channels are appended after the equipment's own whenever typeName, now
                    // the stored spelling, has an entry in the exploded map. Their base values and
                    // sizes are discarded into childValue, so sizes always come from the equipment
                    // itself.
                    string strChild = "";

                    foreach (string childEquipment in lstChildChannels)
                    {
                        strChild = childEquipment;

                        ReadChannelInfo(connection, _moduleId, ref strChild, out childValue, out childValue, out childValue, out childValue, out childValue, out childValue, lstChannels);
                    }
                }

                //skip this channel if required and no items included in this equipment
                if (!_onlyIfChannelExist || (_onlyIfChannelExist && lstChannels.Count>0))
                {
                    // With _onlyIfChannelExist, an equipment without any own or child channel is
                    // left out of the result, but its list entry is still updated.
                    if (bAssignWidthHeightDepthFromEquipment)
                    {
                        ReadEquipmentInfo(connection, ref typeName, out typeDescription, out goodsGroup, out manufacturer);
                    }
                    else
                    {
                        // The values from the channel read are reused when it found a goods group,
                        // saving a second query.
                        typeDescription = originalTypeDescription;
                        goodsGroup = originalGoodsGroup;
                        manufacturer = originalManufacturer;
                    }

                    //create an entry for this equipment filling with basic information
                    dicCurrentProperties = new Dictionary<string, string>();
                    // The result key is the stored spelling returned by the reads, which can
                    // differ from the caller's text.
                    dicResult[typeName] = dicCurrentProperties;

                    dicCurrentProperties[SeeTypeIDs.descriptionId] = typeDescription;
                    dicCurrentProperties[SeeTypeIDs.goodsgroupId] = goodsGroup;
                    dicCurrentProperties[SeeTypeIDs.supplierId] = manufacturer;

                    // Sizes are the equipment's own 12000040, 12000050 and 12000055 values, or ""
                    // when the channel read found none.
                    dicCurrentProperties[SeeTypeIDs.width] = channelWidth;
                    dicCurrentProperties[SeeTypeIDs.height] = channelHeight;
                    dicCurrentProperties[SeeTypeIDs.depth] = channelDepth;

                    if (lstChannels.Count > 0)
                    {
                        // Channels get consecutive keys in gathered order. Example: two own
                        // channels and one child channel are stored under 12500000, 12500001 and
                        // 12500002.
                        int startId = 12500000;
                        for (int indexChannel = 0; indexChannel < lstChannels.Count; ++indexChannel)
                        {
                            dicCurrentProperties[startId.ToString()] = lstChannels[indexChannel];
                            startId++;
                        }
                        // Clearing here keeps lstChannels empty at the start of every iteration,
                        // since nothing was added when this block is skipped.
                        lstChannels.Clear();
                    }
                }

                //update the equipment name on the source list
                _listOfEquipments[i] = typeName;
            }

            CloseConnection(connection);

            return dicResult;
        }
        
        /// <summary>
        /// Reads basic information about an equipment
        /// </summary>
        /// <param name="_typeName">Name of the equipment to find</param>
        /// <param name="_typeDescription">Variable to hold equipment description or empty if no description or no equipment found</param>
        /// <param name="_goodsGroup">Variable to hold goods group or empty if no goods group assigned, no equipment, no properties information</param>
        public void ReadEquipmentInfo(string _typeName, out string _typeDescription, out string _goodsGroup)
        {
            // Opens its own connection. _typeName is passed on by reference but is a local copy
            // here, so the stored spelling does not reach the caller.
            OleDbConnection connection = this.OpenConnection(true);
            
            ReadEquipmentInfo(connection, ref _typeName, out _typeDescription, out _goodsGroup);
            
            CloseConnection(connection);
        }

        /// <summary>
        /// Reads basic information about an equipment
        /// </summary>
        /// <param name="_typeName">Name of the equipment to find</param>
        /// <param name="_typeDescription">Variable to hold equipment description or empty if no description or no equipment found</param>
        /// <param name="_goodsGroup">Variable to hold goods group or empty if no goods group assigned, no equipment, no properties information</param>
        /// <param name="_manufacturer">Variable to hold manufacturer or empty if no manufacturer assigned, no equipment, no properties information</param>
        public void ReadEquipmentInfo(string _typeName, out string _typeDescription, out string _goodsGroup, out string _manufacturer)
        {
            // Same wrapper for the overload that also returns the manufacturer.
            OleDbConnection connection = this.OpenConnection(true);
            
            ReadEquipmentInfo(connection, ref _typeName, out _typeDescription, out _goodsGroup, out _manufacturer);
            
            CloseConnection(connection);
        }

        public bool GetEquipmentsProperties(List<string> _lstEquipments, 
                                            out Dictionary<string, Dictionary<string, string>> _dicProperties,
                                            out Dictionary<string, string> _dicPropertiesDescription)
        {
            // Both outs start null, so a false return for a null or empty list leaves them null.
            _dicProperties = null;
            _dicPropertiesDescription = null;

            if (_lstEquipments == null || _lstEquipments.Count == 0)
            {
                return false;
            }

            OleDbConnection connection = this.OpenConnection(true);

            bool bResult = FillEquipmentsProperties(connection, _lstEquipments, out _dicProperties, out _dicPropertiesDescription);

            CloseConnection(connection);

            return bResult;
        }

        public void SetDbShowProperty(Dictionary<string, bool> mapOfProperties)
        {
            // Writes each Show flag, with the bool formatted as True or False directly into the
            // statement.
            OleDbConnection connection = this.OpenConnection(false);
            foreach (KeyValuePair<string, bool> pair in mapOfProperties)
            {
                string propertyId = pair.Key;
                bool propertyValue = pair.Value;
                string queryString = String.Format("UPDATE [TypePropertyDescription] SET [TypePropertyDescription].[Show] = {0} WHERE [TypePropertyDescription].[PropertyCounter] = {1}", propertyValue, propertyId.ToString());
                ExecuteOleDbCommand(queryString, connection);
            }
            CloseConnection(connection);
        }
        /// <summary>
        /// Same as SetDbShowProperty for the InitField column.
        /// </summary>
        public void SetDbInitFieldProperty(Dictionary<string, bool> mapOfProperties)
        {
            OleDbConnection connection = this.OpenConnection(false);
            foreach (KeyValuePair<string, bool> pair in mapOfProperties)
            {
                string propertyId = pair.Key;
                bool propertyValue = pair.Value;
                string queryString = String.Format("UPDATE [TypePropertyDescription] SET [TypePropertyDescription].[InitField] = {0} WHERE [TypePropertyDescription].[PropertyCounter] = {1}", propertyValue, propertyId.ToString());
                ExecuteOleDbCommand(queryString, connection);
            }
            CloseConnection(connection);
        }

        /// <summary>
        /// Writes one ShowInGrid flag on its own write connection; GetDbDataSetOfTypesByShowInGrid
        /// calls it while its read connection is still open.
        /// </summary>
        public void SetDbShowInGridProperty(string propertyId, bool propertyValue)
        {
            OleDbConnection connection = this.OpenConnection(false);
            string queryString = String.Format("UPDATE [TypePropertyDescription] SET [TypePropertyDescription].[ShowInGrid] = {0} WHERE [TypePropertyDescription].[PropertyCounter] = {1}", propertyValue, propertyId.ToString());
            ExecuteOleDbCommand(queryString, connection);
            CloseConnection(connection);
        }

        /// <summary>
        /// Updates the description row when one exists. Otherwise it inserts the row with Show -1,
        /// InitField 0 and ShowInGrid 0. It then updates the cache. The cache gets propertyValue as
        /// passed, while the database receives the mapped text.
        /// </summary>
        public void SetDbDescriptionProperty(string propertyId, string propertyValue)
        {
            OleDbConnection connection = this.OpenConnection(false);

            if (IsDescriptionPropertyAdded(propertyId, connection))
            {
                string queryString = String.Format("UPDATE [TypePropertyDescription] SET [TypePropertyDescription].[Description] = '{0}' WHERE [TypePropertyDescription].[PropertyCounter] = {1}", SeeDbQueries.SqlCharactorMapping(propertyValue), propertyId.ToString());
                ExecuteOleDbCommand(queryString, connection);
            }
            else
            {
                string queryString = String.Format("INSERT INTO TypePropertyDescription (PropertyCounter, Description, Show, InitField, ShowInGrid) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}');", propertyId, SeeDbQueries.SqlCharactorMapping(propertyValue), "-1", "0", "0");
                ExecuteOleDbCommand(queryString, connection);
            }

            SetTranslation(propertyId, propertyValue);
            CloseConnection(connection);
        }

        /// <summary>
        /// True when a description row exists for this id; Tables[0] is read without checking that
        /// a table came back.
        /// </summary>
        private bool IsDescriptionPropertyAdded(string id, OleDbConnection connection)
        {
            string queryString = "SELECT TOP 1 Description FROM TypePropertyDescription WHERE (((PropertyCounter)=" + id + "))";
            DataSet dataSet = GetDataSetByQuery(queryString, connection);
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets Unload for the supplier with exactly this name.
        /// </summary>
        private void SetDbUnloadSuppliers(string supplier, bool propertyValue)
        {
            supplier = SeeDbQueries.SqlCharactorMapping(supplier);
            OleDbConnection connection = this.OpenConnection(false);
            string queryString = String.Format("UPDATE [Supplier] SET [Supplier].[Unload] = {0} WHERE [Supplier].[Name] = '{1}'", propertyValue, supplier);
            ExecuteOleDbCommand(queryString, connection);
            CloseConnection(connection);
        }
        /// <summary>
        /// Sets Unload for the goods group with exactly this name.
        /// </summary>
        private void SetDbUnloadGoodsGroup(string goodsgroup, bool propertyValue)
        {
            goodsgroup = SeeDbQueries.SqlCharactorMapping(goodsgroup);
            OleDbConnection connection = this.OpenConnection(false);
            string queryString = String.Format("UPDATE [GoodsGroup] SET [GoodsGroup].[Unload] = {0} WHERE [GoodsGroup].[Group] = '{1}'", propertyValue, goodsgroup);
            ExecuteOleDbCommand(queryString, connection);
            CloseConnection(connection);
        }

        /// <summary>
        /// Resets both added flags, so afterwards they report whether this call created a supplier
        /// or goods group. AddType changes mapOfProperties in place.
        /// </summary>
        public void AddDbType(Dictionary<string, string> mapOfProperties)
        {
            OleDbConnection connection = this.OpenConnection(false);

            supplierAdded = false;
            goodsGroupAdded = false;

            AddType(mapOfProperties, connection);
            CloseConnection(connection);
        }
        /// <summary>
        /// Same flag reset for an edit; the map gains a modification date and may gain stored core
        /// and pin entries.
        /// </summary>
        public void EditDbType(string typeId, Dictionary<string, string> mapOfProperties)
        {
            OleDbConnection connection = this.OpenConnection(false);

            supplierAdded = false;
            goodsGroupAdded = false;

            EditType(typeId, mapOfProperties, connection);
            CloseConnection(connection);
        }
        /// <summary>
        /// Deletes the named type with its cores and pins on a write connection.
        /// </summary>
        public void DeleteDbType(string typeId)
        {
            OleDbConnection connection = this.OpenConnection(false);
            DeleteType(typeId, connection);
            CloseConnection(connection);
        }

        /// <summary>
        /// supplierId is the supplier's name.
        /// </summary>
        public void DeleteDbSupplier(string supplierId)
        {
            OleDbConnection connection = this.OpenConnection(false);
            DeleteSupplier(supplierId, connection);
            CloseConnection(connection);
        }
        public void DeleteDbGoodsGroup(string goodsgroupId)
        {
            OleDbConnection connection = this.OpenConnection(false);
            DeleteGoodsGroup(goodsgroupId, connection);
            CloseConnection(connection);
        }

        public void RenameDbSupplier(string supplierId, string newName)
        {
            OleDbConnection connection = this.OpenConnection(false);
            RenameSupplier(supplierId, newName, connection);
            CloseConnection(connection);
        }
        public void RenameDbGoodsGroup(string goodsgroupId, string newName)
        {
            OleDbConnection connection = this.OpenConnection(false);
            RenameGoodsGroup(goodsgroupId, newName, connection);
            CloseConnection(connection);
        }
        /// <summary>
        /// newName is stored as the goods group's Description.
        /// </summary>
        public void RenameDbGoodsGroupDescription(string goodsgroupId, string newName)
        {
            OleDbConnection connection = this.OpenConnection(false);
            RenameGoodsGroupDescription(goodsgroupId, newName, connection);
            CloseConnection(connection);
        }

        /// <summary>
        /// Removes one property id from every type.
        /// </summary>
        public void DeleteDbAllTypeProperties(string typePropertyId)
        {
            OleDbConnection connection = this.OpenConnection(false);
            DeleteAllTypeProperties(typePropertyId, connection);
            CloseConnection(connection);
        }

        /// <summary>
        /// Removes a property description and its cached translation.
        /// </summary>
        public void DeleteDbPropertyDescription(string typePropertyId)
        {
            OleDbConnection connection = this.OpenConnection(false);
            DeletePropertyDescription(typePropertyId, connection);
            CloseConnection(connection);
        }

        /// <summary>
        /// Creates a TypePropertyDescription row with Show -1, InitField 0 and ShowInGrid 0 for a
        /// column heading met during import, and caches it. Nothing happens for an empty name, an
        /// id already cached, or an id in the attribute, core, pin, sub-type, channel or
        /// alternative-channel families.
        /// </summary>
        private void CreateTypePropertyDescription(string id, string name, OleDbConnection connection)
        {
            if (name != ""
                && mapOfTranslations.ContainsKey(id) == false
                && SeeTypeIDs.IsAttribute(id) == false
                && SeeTypeIDs.IsCableCore(id) == false
                && SeeTypeIDs.IsPinnumber(id) == false
                && SeeTypeIDs.IsSubType(id) == false
                && SeeTypeIDs.IsChannel(id) == false
                && SeeTypeIDs.IsAlternativeChannel(id) == false)
        
            {
                // Unlike SetDbDescriptionProperty, the cache receives the mapped text here.
                name = SeeDbQueries.SqlCharactorMapping(name);
                string queryString = String.Format("INSERT INTO TypePropertyDescription (PropertyCounter, Description, Show, InitField, ShowInGrid) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}');", id, name, "-1", "0", "0");
                ExecuteOleDbCommand(queryString, connection);
                if (mapOfTranslations.ContainsKey(id) == false)
                {
                    mapOfTranslations.Add(id, name);
                }
            }
        }

        /// <summary>
        /// Formats one channel item as "$" followed by nine ';'-separated fields. Example: ("1000",
        /// "0,1", "K1", "S" and five "") gives "$1000;0,1;K1;S;;;;;".
        /// </summary>
        public string CreateChannelString(string _module, string _connections, string _id, string _symbol, string _reference, string _width, string _height, string _depth, string _information)
        {
            return String.Format("${0};{1};{2};{3};{4};{5};{6};{7};{8}", _module, _connections, _id, _symbol, _reference, _width, _height, _depth, _information);
        }

        /// <summary>
        /// Rebuilds an imported row's channel properties from alternative channel ids and removes
        /// those ids from the map. Conversion happens only when an alternative id is present and
        /// 12600000 exists. The 12600000 text, with groups separated by ';' and names by ',',
        /// becomes the 12499999 connection list. Each index becomes a property from 12500000 upward
        /// holding a "1000" item, plus a "1100" item when the second lists have an entry there.
        /// </summary>
        private void ConvertAlternativeChannelIds(Dictionary<string, string> mapOfProperties)
        {
            // Alternative entries are collected first and removed at the end, since the conversion
            // reads them from mapOfProperties while it runs.
            Dictionary<string, string> mapOfChannels = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> pair in mapOfProperties)
            {
                if (SeeTypeIDs.IsAlternativeChannel(pair.Key))
                {
                    mapOfChannels.Add(pair.Key, pair.Value.Trim());
                }
            }

            if (mapOfChannels.Count > 0 && mapOfProperties.ContainsKey("12600000"))
            {
                bool remove = false;
                string viewValue = mapOfProperties["12600000"].Trim();
                // An empty 12600000 cancels the conversion unless 12600007 has a value, in which
                // case a single placeholder group "[0]" stands in.
                if (viewValue == "")
                {
                    if (!mapOfProperties.ContainsKey("12600007") || mapOfProperties["12600007"].Trim() == "")
                    {
                        remove = true;
                    }
                    else
                    {
                        viewValue = "[0]";
                    }
                }
                if (!remove)
                {
                    // The converted list replaces any 12499999 value the row carried.
                    if (mapOfProperties.ContainsKey("12499999"))
                    {
                        mapOfProperties.Remove("12499999");
                    }
                    // Empty groups become [0], [1] and so on in order. Example: "A;;B" gives the
                    // groups "A", "[0]" and "B".
                    int emptyCounter = 0;
                    List<string> viewValueList = viewValue.Split(';').ToList<string>();
                    for (int counter = 0; counter < viewValueList.Count; ++counter)
                    {
                        if (viewValueList[counter] == "")
                        {
                            viewValueList[counter] = "[" + emptyCounter.ToString() + "]";
                            emptyCounter++;
                        }
                    }
                    // The flat name list splits on both separators and names empty entries the
                    // same way. Example: for "A;;B" it is "A", "[0]", "B", and 12499999 becomes
                    // "A,[0],B,".
                    List<string> viewConnList = (viewValue.Replace(';', ',')).Split(',').ToList<string>();
                    emptyCounter = 0;
                    for (int counter = 0; counter < viewConnList.Count; ++counter)
                    {
                        if (viewConnList[counter] == "")
                        {
                            viewConnList[counter] = "[" + emptyCounter.ToString() + "]";
                            emptyCounter++;
                        }
                    }
                    mapOfProperties.Add("12499999", String.Join(",", viewConnList) + ",");

                    List<string> idList = new List<string>();
                    List<string> symbolList = new List<string>();
                    List<string> referenceList = new List<string>();
                    List<string> secondIdList = new List<string>();
                    List<string> secondSymbolList = new List<string>();
                    List<string> widthList = new List<string>();
                    List<string> heightList = new List<string>();
                    List<string> depthList = new List<string>();
                    // counterValue is the longest of the 12600001..12600003 lists and
                    // counterValue2 the longest of the others; the larger sets the number of
                    // channels, and shorter lists contribute "" past their end.
                    int counterValue = 0;

                    if (mapOfProperties.ContainsKey("12600001"))
                    {
                        idList = mapOfProperties["12600001"].Split(';').ToList<string>();
                        if (idList.Count > counterValue)
                        {
                            counterValue = idList.Count;
                        }
                    }
                    if (mapOfProperties.ContainsKey("12600002"))
                    {
                        symbolList = mapOfProperties["12600002"].Split(';').ToList<string>();
                        if (symbolList.Count > counterValue)
                        {
                            counterValue = symbolList.Count;
                        }
                    }
                    if (mapOfProperties.ContainsKey("12600003"))
                    {
                        referenceList = mapOfProperties["12600003"].Split(';').ToList<string>();
                        if (referenceList.Count > counterValue)
                        {
                            counterValue = referenceList.Count;
                        }
                    }
                    int counterValue2 = 0;
                    if (mapOfProperties.ContainsKey("12600006"))
                    {
                        secondIdList = mapOfProperties["12600006"].Split(';').ToList<string>();
                        if (secondIdList.Count > counterValue2)
                        {
                            counterValue2 = secondIdList.Count;
                        }
                    }
                    if (mapOfProperties.ContainsKey("12600007"))
                    {
                        secondSymbolList = mapOfProperties["12600007"].Split(';').ToList<string>();
                        if (secondSymbolList.Count > counterValue2)
                        {
                            counterValue2 = secondSymbolList.Count;
                        }
                    }
                    if (mapOfProperties.ContainsKey("12600011"))
                    {
                        widthList = mapOfProperties["12600011"].Split(';').ToList<string>();
                        if (widthList.Count > counterValue2)
                        {
                            counterValue2 = widthList.Count;
                        }
                    }
                    if (mapOfProperties.ContainsKey("12600012"))
                    {
                        heightList = mapOfProperties["12600012"].Split(';').ToList<string>();
                        if (heightList.Count > counterValue2)
                        {
                            counterValue2 = heightList.Count;
                        }
                    }
                    if (mapOfProperties.ContainsKey("12600013"))
                    {
                        depthList = mapOfProperties["12600013"].Split(';').ToList<string>();
                        if (depthList.Count > counterValue2)
                        {
                            counterValue2 = depthList.Count;
                        }
                    }
                    int counterValue3 = counterValue;
                    if (counterValue2 > counterValue3)
                    {
                        counterValue3 = counterValue2;
                    }
                    if (counterValue3 > 0)
                    {
                        // New keys start at 12499999 + 1 = 12500000 and replace any existing
                        // values at those keys.
                        int addId = int.Parse("12499999") + 1;
                        for (int counter = 0; counter < counterValue3; ++counter)
                        {
                            string channelValue = "";
                            string channelValue2 = "";
                            string channelConnection = "";
                            string idValue = "";
                            string symbolValue = "";
                            string referenceValue = "";
                            // For channel n, each name in group n is replaced by the index of its
                            // first unused match in the flat list. That match is then marked used
                            // with "-1", so a repeated name maps to its next occurrence. Example:
                            // groups "A,B" and "C" over "A", "B", "C" give connections "0,1" and
                            // "2".
                            if (viewValueList.Count > counter)
                            {
                                List<string> channelSubList = new List<string>();
                                List<string> wordsFirst = viewValueList[counter].Split(',').ToList<string>();
                                for (int indexFirst = 0; indexFirst < wordsFirst.Count; ++indexFirst)
                                {
                                    for (int indexSecond = 0; indexSecond < viewConnList.Count; ++indexSecond)
                                    {
                                        if (viewConnList[indexSecond] == wordsFirst[indexFirst])
                                        {
                                            channelSubList.Add(indexSecond.ToString());
                                            viewConnList[indexSecond] = "-1";
                                            break;
                                        }
                                    }
                                }
                                channelConnection = string.Join(",", channelSubList);
                            }
                            if (idList.Count > counter)
                            {
                                idValue = idList[counter];
                            }
                            if (symbolList.Count > counter)
                            {
                                symbolValue = symbolList[counter];
                            }
                            if (referenceList.Count > counter)
                            {
                                referenceValue = referenceList[counter];
                            }
                            channelValue = CreateChannelString("1000", channelConnection, idValue, symbolValue, referenceValue, "", "", "", "");
                            // The "1100" item is built only when 12600006 or 12600007 has an entry
                            // at this index; its connection field is "0" for the first channel and
                            // empty after that.
                            if (secondIdList.Count > counter || secondSymbolList.Count > counter)
                            {
                                string connectionValue = "";
                                string secondIdValue = "";
                                string secondSymbolValue = "";
                                string widthValue = "";
                                string heightValue = "";
                                string depthValue = "";
                                if (secondIdList.Count > counter)
                                {
                                    secondIdValue = secondIdList[counter];
                                }
                                if (secondSymbolList.Count > counter)
                                {
                                    secondSymbolValue = secondSymbolList[counter];
                                }
                                if (widthList.Count > counter)
                                {
                                    widthValue = widthList[counter];
                                }
                                if (heightList.Count > counter)
                                {
                                    heightValue = heightList[counter];
                                }
                                if (depthList.Count > counter)
                                {
                                    depthValue = depthList[counter];
                                }
                                if (viewValueList.Count > 0 && counter == 0)
                                {
                                    connectionValue = "0";
                                }
                                channelValue2 = CreateChannelString("1100", connectionValue, secondIdValue, secondSymbolValue, "", widthValue, heightValue, depthValue, "");
                            }
                            if (mapOfProperties.ContainsKey(addId.ToString()))
                            {
                                mapOfProperties.Remove(addId.ToString());
                            }
                            // Stored as the two items joined by ';'; without a second item the
                            // text ends in a lone ';'.
                            mapOfProperties.Add(addId.ToString(), channelValue + ";" + channelValue2);
                            addId++;
                        }
                    }
                }
            }
            // Alternative ids are removed even when the conversion was cancelled.
            foreach (KeyValuePair<string, string> pair in mapOfChannels)
            {
                if (mapOfProperties.ContainsKey(pair.Key))
                {
                    mapOfProperties.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// Imports each table of dataSet as types. Columns are mapped to property ids and each row
        /// becomes a property map. New types go through AddType, and existing ones through EditType
        /// after the OnEditTypeDialog check. An optional row range, a date range and a default
        /// supplier and goods group restrict or override the rows. With AnalyseChanges on, a report
        /// is written at the end.
        /// </summary>
        public void ImportTypesByDataSet(DataSet dataSet, bool dateRange = false, DateTime fromDate = new DateTime(), DateTime toDate = new DateTime(), string dateId = "12001026", bool lineRange = false, int startId = -1, int endId = -1, string defaultSupplier = "", string defaultGoodsgroup = "", Dictionary<string, string> mapOfColumnMappings = null)
        {
            // Holds the last OnEditTypeDialog answer across all tables of this call; once it is 2
            // or -2 no further questions are asked.
            int result = 0;

            // The row range applies only when lineRange is true and both bounds are non-negative;
            // otherwise both become -1 and every row is considered.
            if (lineRange == false || startId < 0 || endId < 0)
            {
                startId = -1;
                endId = -1;
            }

            OleDbConnection connection = this.OpenConnection(false);

            DataSet dSet = new DataSet();
            foreach (DataTable datatable in dataSet.Tables)
            {
                // Tables without columns are skipped.
                if (datatable.Columns.Count == 0)
                {
                    continue;
                }

                Dictionary<string, string> analyseProperties = new Dictionary<string, string>();
                DataTable analyseTable = new DataTable();
                // The report table's columns mirror the source columns under their mapped ids,
                // plus supplier and goods group columns when defaults will fill them. Its first
                // row holds translated headings for numeric ids.
                if (analyseChanges)
                {
                    foreach (DataColumn sourceColumn in datatable.Columns)
                    {
                        string key = sourceColumn.Caption;
                        if (mapOfColumnMappings != null && mapOfColumnMappings.Count > 0 && mapOfColumnMappings.ContainsKey(key))
                        {
                            key = mapOfColumnMappings[key];
                        }
                        analyseTable.Columns.Add(key);
                    }
                    if (defaultSupplier != "" && analyseTable.Columns.Contains(SeeTypeIDs.supplierId) == false)
                    {
                        analyseTable.Columns.Add(SeeTypeIDs.supplierId);
                    }
                    if (defaultGoodsgroup != "" && analyseTable.Columns.Contains(SeeTypeIDs.goodsgroupId) == false)
                    {
                        analyseTable.Columns.Add(SeeTypeIDs.goodsgroupId);
                    }
                    dSet.Tables.Add(analyseTable);

                    DataRow columnRow = analyseTable.NewRow();
                    foreach (DataColumn column in analyseTable.Columns)
                    {
                        string key = column.Caption.ToString();
                        if (IsIntegerDigitsOnly(key))
                        {
                            key = GetTranslation(key);
                        }
                        columnRow[column] = key;
                    }
                    analyseTable.Rows.Add(columnRow);
                }

                // dicMapping maps a column position to a property id. With a non-empty mapping
                // only mapped columns are imported; with a null or empty one every column is
                // imported under its caption.
                Dictionary<string, string> dicMapping = new Dictionary<string, string>();

                int counter = 0;
                foreach (DataColumn column in datatable.Columns)
                {
                    if (mapOfColumnMappings != null && mapOfColumnMappings.Count > 0)
                    {
                        if (mapOfColumnMappings.ContainsKey(column.Caption))
                        {
                            string key = mapOfColumnMappings[column.Caption];
                            dicMapping.Add(counter.ToString(), key);
                        }
                    }
                    else
                    {
                        dicMapping.Add(counter.ToString(), column.Caption);
                    }
                    counter++;
                }


                // Only when mapOfColumnMappings is null is the first row treated as descriptions;
                // with an empty dictionary it is imported as data. A table with columns but no
                // rows makes Rows[0] throw.
                if (mapOfColumnMappings == null)
                {
                    DataRow descriptionRow = datatable.Rows[0];

                    foreach (DataColumn column in datatable.Columns)
                    {
                        string key = column.Caption;
                        string value = descriptionRow[key].ToString();

                        // Each heading text may create a new property description through
                        // CreateTypePropertyDescription.
                        CreateTypePropertyDescription(key, value, connection);
                    }
                    // The description row is passed to DataRow.Delete after its texts have been
                    // read.
                    descriptionRow.Delete();
                }

                //IMPORT
                int counterValue = 0;
                // counterValue counts every enumerated row, including skipped ones, and both
                // bounds are inclusive. Example: startId 2 and endId 4 import the rows at
                // positions 2, 3 and 4.
                foreach (DataRow importRow in datatable.Rows)
                {
                    if (startId != -1 && startId > counterValue)
                    {
                        counterValue++;
                        continue;
                    }
                    if (endId != -1 && endId < counterValue)
                    {
                        counterValue++;
                        continue;
                    }
                    Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();
                    int intCounter = 0;

                    // Values are taken by position so they line up with the dicMapping keys;
                    // unmapped positions are skipped.
                    foreach (object item in importRow.ItemArray)
                    {
                        if (dicMapping.ContainsKey(intCounter.ToString()))
                        {
                            string key = dicMapping[intCounter.ToString()];
                            mapOfProperties.Add(key, item.ToString());
                        }

                        intCounter++;
                    }

                    // Only maps that contain the type id key are imported, which depends on the
                    // column mapping rather than on the row's values.
                    if (mapOfProperties.ContainsKey(SeeTypeIDs.typeId))
                    {
                        // Property 12001026 is reformatted by ConvertDateToString whenever it
                        // parses as a date, independent of dateRange.
                        if (mapOfProperties.ContainsKey("12001026"))
                        {
                            string dateValue = mapOfProperties["12001026"];
                            System.DateTime parsedDate;
                            if (dateValue != "" && System.DateTime.TryParse(dateValue, out parsedDate))
                            {
                                mapOfProperties["12001026"] = SeeDbQueries.ConvertDateToString(parsedDate);
                            }
                        }

                        bool skipRow = false;
                        // With dateRange, a row lacking dateId or with a value outside
                        // fromDate..toDate is skipped, and accepted values are reformatted the
                        // same way.
                        if (dateRange == true)
                        {
                            if (mapOfProperties.ContainsKey(dateId))
                            {
                                string value = mapOfProperties[dateId];
                                if (SeeTypeIDs.ValidateDateInsideRange(value, fromDate, toDate) == false)
                                {
                                    skipRow = true;
                                }
                                else
                                {
                                    System.DateTime dateTime = new System.DateTime();
                                    if (System.DateTime.TryParse(value, out dateTime))
                                    {
                                        mapOfProperties[dateId] = SeeDbQueries.ConvertDateToString(dateTime);
                                    }
                                }
                            }
                            else
                            {
                                skipRow = true;
                            }
                        }

                        if (!skipRow)
                        {
                            // The defaults override every row's own supplier and goods group, not
                            // only missing ones.
                            if (defaultGoodsgroup != "")
                            {
                                if (mapOfProperties.ContainsKey(SeeTypeIDs.goodsgroupId))
                                {
                                    mapOfProperties[SeeTypeIDs.goodsgroupId] = defaultGoodsgroup;
                                }
                                else
                                {
                                    mapOfProperties.Add(SeeTypeIDs.goodsgroupId, defaultGoodsgroup);
                                }
                            }
                            if (defaultSupplier != "")
                            {
                                if (mapOfProperties.ContainsKey(SeeTypeIDs.supplierId))
                                {
                                    mapOfProperties[SeeTypeIDs.supplierId] = defaultSupplier;
                                }
                                else
                                {
                                    mapOfProperties.Add(SeeTypeIDs.supplierId, defaultSupplier);
                                }
                            }

                            // Incoming creation and modification dates are dropped; AddType and
                            // EditType set their own.
                            if (mapOfProperties.ContainsKey(SeeTypeIDs.dateCreatedId))
                            {
                                mapOfProperties.Remove(SeeTypeIDs.dateCreatedId);
                            }
                            if (mapOfProperties.ContainsKey(SeeTypeIDs.dateModifiedId))
                            {
                                mapOfProperties.Remove(SeeTypeIDs.dateModifiedId);
                            }

                            // Alternative channel ids are converted before the map is compared or
                            // written.
                            ConvertAlternativeChannelIds(mapOfProperties);

                            string typeId = mapOfProperties[SeeTypeIDs.typeId];

                            // GetTypeCounter decides between insert and edit for this exact name.
                            if (GetTypeCounter(typeId, connection) == "")
                            {
                                // For new types, blank values are dropped before AddType.
                                List<string> deletableKeys = new List<string>();
                                foreach (KeyValuePair<string, string> pair in mapOfProperties)
                                {
                                    if (pair.Value.Trim() == "")
                                    {
                                        deletableKeys.Add(pair.Key);
                                    }
                                }
                                foreach (string key in deletableKeys)
                                {
                                    mapOfProperties.Remove(key);
                                }

                                if (mapOfProperties.Count > 0)
                                {
                                    // AddType changes the map: the type key is removed, a creation
                                    // date is added and the names are put back. The report row
                                    // therefore shows the map in that state, with the type set
                                    // separately.
                                    if (AddType(mapOfProperties, connection))
                                    {
                                        if (analyseChanges)
                                        {
                                            DataRow dataRow = analyseTable.NewRow();
                                            dataRow[SeeTypeIDs.typeId] = typeId;

                                            if (!analyseProperties.ContainsKey(SeeTypeIDs.typeId))
                                            {
                                                analyseProperties.Add(SeeTypeIDs.typeId, "");
                                            }

                                            foreach (KeyValuePair<string, string> pair in mapOfProperties)
                                            {
                                                if (!analyseTable.Columns.Contains(pair.Key))
                                                {
                                                    analyseTable.Columns.Add(pair.Key);
                                                }
                                                dataRow[pair.Key] = pair.Value;
                                                if (!analyseProperties.ContainsKey(pair.Key))
                                                {
                                                    analyseProperties.Add(pair.Key, "");
                                                }
                                            }
                                            analyseTable.Rows.Add(dataRow);
                                        }
                                    }
                                    else if (analyseChanges)
                                    {
                                        DataRow dataRow = analyseTable.NewRow();
                                        // A failed insert is still reported, with
                                        // markRowAsFailedId appended to the type name.
                                        dataRow[SeeTypeIDs.typeId] = typeId + markRowAsFailedId;
                                        if (!analyseProperties.ContainsKey(SeeTypeIDs.typeId))
                                        {
                                            analyseProperties.Add(SeeTypeIDs.typeId, "");
                                        }
                                        foreach (KeyValuePair<string, string> pair in mapOfProperties)
                                        {
                                            if (!analyseTable.Columns.Contains(pair.Key))
                                            {
                                                analyseTable.Columns.Add(pair.Key);
                                            }
                                            dataRow[pair.Key] = pair.Value;
                                            if (!analyseProperties.ContainsKey(pair.Key))
                                            {
                                                analyseProperties.Add(pair.Key, "");
                                            }
                                        }
                                        analyseTable.Rows.Add(dataRow);
                                    }
                                }
                            }
                            else
                            {
                                // For existing types, values equal to the stored ones are removed
                                // first and blank ones next. An import therefore cannot clear a
                                // stored property, and only real differences remain.
                                Dictionary<string, string> mapOfDbProperties = GetMapOfTypeProperties(typeId, connection);
                                foreach (KeyValuePair<string, string> pair in mapOfDbProperties)
                                {
                                    if (mapOfProperties.ContainsKey(pair.Key) && mapOfProperties[pair.Key] == pair.Value)
                                    {
                                        mapOfProperties.Remove(pair.Key);
                                    }
                                }

                                List<string> deletableKeys = new List<string>();
                                foreach (KeyValuePair<string, string> pair in mapOfProperties)
                                {
                                    if (pair.Value.Trim() == "")
                                    {
                                        deletableKeys.Add(pair.Key);
                                    }
                                }
                                foreach (string key in deletableKeys)
                                {
                                    mapOfProperties.Remove(key);
                                }

                                if (mapOfProperties.Count > 0)
                                {
                                    // The event is raised only while the previous answer is
                                    // neither 2 nor -2.
                                    if (result != -2 && result != 2 && OnEditTypeDialog != null)
                                    {
                                        result = OnEditTypeDialog(typeId, mapOfDbProperties, mapOfProperties);
                                    }
                                    // Any answer of 0 or more, including the default 0 when no
                                    // handler is attached, applies the edit.
                                    if (result >= 0)
                                    {
                                        if (EditType(typeId, mapOfProperties, connection))
                                        {
                                            if (analyseChanges)
                                            {
                                                DataRow dataRow = analyseTable.NewRow();
                                                dataRow[SeeTypeIDs.typeId] = typeId;
                                                if (!analyseProperties.ContainsKey(SeeTypeIDs.typeId))
                                                {
                                                    analyseProperties.Add(SeeTypeIDs.typeId, "");
                                                }
                                                foreach (KeyValuePair<string, string> pair in mapOfProperties)
                                                {
                                                    if (!analyseTable.Columns.Contains(pair.Key))
                                                    {
                                                        analyseTable.Columns.Add(pair.Key);
                                                    }
                                                    dataRow[pair.Key] = pair.Value;
                                                    if (!analyseProperties.ContainsKey(pair.Key))
                                                    {
                                                        analyseProperties.Add(pair.Key, "");
                                                    }
                                                }
                                                analyseTable.Rows.Add(dataRow);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    counterValue++;
                }
                //IMPORT

                //Generate analyse
                if (analyseChanges)
                {
                    // Report columns that no reported row filled are removed.
                    List<string> deleteColumns = new List<string>();
                    foreach (DataColumn column in analyseTable.Columns)
                    {
                        string caption = column.Caption.ToString();
                        if (!analyseProperties.ContainsKey(caption))
                        {
                            deleteColumns.Add(caption);
                        }
                    }
                    foreach (string caption in deleteColumns)
                    {
                        analyseTable.Columns.Remove(caption);
                    }

                    analyseTable.AcceptChanges();
                }
                //Generate analyse
            }

            if (analyseChanges)
            {
                // All report tables of this call are exported together to AnalyseChanges.xml in
                // the temp folder before the connection is closed.
                string pathDoc = System.IO.Path.GetTempPath() + "AnalyseChanges.xml";
                if (pathDoc != "")
                {
                    this.ExportXmlSpreadsheetFile(pathDoc, dSet, true);
                }
            }

            CloseConnection(connection);
        }

        /// <summary>
        /// Import an eclass xml file
        /// </summary>
        /// <param name="fileName">Filename of xml with equipment information to import</param>
        /// <param name="mappingFile">Filename of mapping file to use for mapping</param>
        /// <param name="outputPath">Output path to export right xml files</param>
        /// <returns>Return a dataset with all equipments properties</returns>
        public DataSet ImportEclassXmlFile(string fileName, string mappingFile, string outputPath)
        {
            // Reads an XML file through SeeEclassXmlInterface using a mapping file. It returns a
            // one-table DataSet of its equipments with a translated heading row first. It also
            // writes one XML file per equipment that has a type id into outputPath.
            DataSet dataSet = new DataSet();

            //Eclass import
            SeeEclassXmlInterface interfaceEclass = new SeeEclassXmlInterface
            {
                PartnumberId = SeeTypeIDs.typeId.ToString(),
                DescriptionId = SeeTypeIDs.descriptionId.ToString(),
                GoodsGroupId = SeeTypeIDs.goodsgroupId.ToString(),
            };
            // Mappings are loaded before the data file is read.
            interfaceEclass.ImportMappings(mappingFile);
            interfaceEclass.ImportXmlFile(fileName);

            Dictionary<string, string> mapOfPropertyMappings = interfaceEclass.MapOfPropertyMappings;
            Dictionary<string, Dictionary<string, string>> mapOfEquipments = interfaceEclass.MapOfEquipments;

            DataTable datatableEquipments = new DataTable(@"Equipments");
            datatableEquipments.Columns.Add(SeeTypeIDs.typeId.ToString());
            datatableEquipments.Columns.Add(SeeTypeIDs.descriptionId.ToString());
            datatableEquipments.Columns.Add(SeeTypeIDs.supplierId.ToString());
            datatableEquipments.Columns.Add(SeeTypeIDs.goodsgroupId.ToString());
            // Mapped property ids become extra columns, once each, followed by a Stepfile column.
            foreach (KeyValuePair<string, string> pair in mapOfPropertyMappings)
            {
                if (!datatableEquipments.Columns.Contains(pair.Value))
                {
                    datatableEquipments.Columns.Add(pair.Value);
                }
            }
            datatableEquipments.Columns.Add(@"Stepfile");

            DataRow rowPropertyDescriptions = datatableEquipments.NewRow();
            foreach (DataColumn cell in datatableEquipments.Columns)
            {
                string propId = cell.ColumnName.ToString();

                // Only numeric column names are translated for the heading row, so Stepfile keeps
                // its name.
                if (IsIntegerDigitsOnly(propId))
                {
                    propId = GetTranslation(propId);
                }
                rowPropertyDescriptions[cell] = propId;
            }
            datatableEquipments.Rows.Add(rowPropertyDescriptions);

            foreach (KeyValuePair<string, Dictionary<string, string>> pair in mapOfEquipments)
            {
                Dictionary<string, string> mapOfProps = pair.Value;
                DataRow row = datatableEquipments.NewRow();

                foreach (KeyValuePair<string, string> pair2 in mapOfProps)
                {
                    // Each equipment value goes to the column named by its key, so every key must
                    // be one of the columns built above or the assignment throws.
                    row[pair2.Key] = pair2.Value;
                }
                datatableEquipments.Rows.Add(row);

                if (mapOfProps.ContainsKey(SeeTypeIDs.typeId.ToString()))
                {
                    string type = mapOfProps[SeeTypeIDs.typeId.ToString()];

                    // The file path is outputPath and the type name concatenated directly, so
                    // outputPath must end with a directory separator.
                    using (XmlWriter writer = XmlWriter.Create(outputPath + type + ".xml"))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("Equipment");
                        writer.WriteStartElement("Properties");

                        // Each property is written as a Property element with name and value
                        // attributes; numeric names also get a description attribute holding the
                        // translated text.
                        foreach (KeyValuePair<string, string> pair2 in mapOfProps)
                        {
                            writer.WriteStartElement("Property");
                            writer.WriteAttributeString("name", pair2.Key.ToString());
                            writer.WriteAttributeString("value", pair2.Value.ToString());

                            string key = pair2.Key.ToString();
                            if (IsIntegerDigitsOnly(key))
                            {
                                key = GetTranslation(key);
                                writer.WriteAttributeString("description", key);
                            }
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                }
            }
            dataSet.Tables.Add(datatableEquipments);

            return dataSet;
        }

        /// <summary>
        /// Import a seeweb xml symbol
        /// </summary>
        /// <param name="symbolPath">Path of the symbols</param>
        /// <param name="fileName">Full path and filename to import</param>
        public void ImportSeeWebXmlSymbols(string symbolPath, string fileName)
        {
            // Passes the symbol path and file name to SeeWebXmlSymbolsInterface.Import, which does
            // the whole import.
            SeeWebXmlSymbolsInterface interfaceSeeWeb = new SeeWebXmlSymbolsInterface();
            interfaceSeeWeb.Import(symbolPath, fileName);
        }
    }
}
