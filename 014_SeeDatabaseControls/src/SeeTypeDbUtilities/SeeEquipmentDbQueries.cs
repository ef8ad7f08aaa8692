/*
 * Writes imported equipment property maps into the Equipments table of an OLE DB database. The
 * constructor reads the table's column names once. AddDbEquipment then finds or inserts the row
 * for a part number and updates only those properties whose key is one of these columns and whose
 * value differs from what is stored. Apart from the constructor, callers pass an open connection
 * to each call.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace SeeTypeDbUtilities {
    class SeeEquipmentDbQueries : SeeDbQueries {
        /// <summary>
        /// Column names of Equipments except ID; the values are unused. Only keys found here are
        /// written by AddDbEquipment, and the key goes into the UPDATE text as a column name.
        /// </summary>
        private Dictionary<string, string> mapOfDbFields = new Dictionary<string,string>();

        public SeeEquipmentDbQueries(string _dbPath) : base(_dbPath) {
            FillMapOfDbFields();
        }

        /// <summary>
        /// Runs a query for ID 0 only to get the columns of the result; its rows are not read. Uses
        /// its own connection, opened and closed here.
        /// </summary>
        private void FillMapOfDbFields() {
            mapOfDbFields.Clear();
            OleDbConnection connection = OpenConnection(true);
            string sql = string.Format("SELECT * FROM Equipments WHERE ((ID)={0});", 0);
            DataSet rs = GetDataSetByQuery(sql, connection);
            foreach (DataTable table in rs.Tables) {
                foreach (DataColumn column in table.Columns) {
                    if (column.ColumnName.ToString() != "ID") {
                        string columnName = column.ColumnName.ToString();
                        mapOfDbFields.Add(columnName, "");
                    }
                }
            }
            CloseConnection(connection);
        }

        /// <summary>
        /// Returns the ID of the first row with this part number as text, or "" when none exists; a
        /// null part number is searched as an empty string.
        /// </summary>
        public string GetEquipmentDbCounterId(string partnumber, OleDbConnection connection) {
            string sql = "SELECT ID FROM Equipments WHERE (((Partnumber)=?));";
            DataSet rs = new DataSet();
            using (OleDbCommand command = new OleDbCommand(sql, connection)) {
                command.Parameters.AddWithValue("@partnumber", partnumber ?? "");
                using (OleDbDataAdapter adapter = new OleDbDataAdapter(command)) {
                    adapter.Fill(rs);
                }
            }
            if (rs.Tables.Count > 0 && rs.Tables[0].Rows.Count > 0) {
                return rs.Tables[0].Rows[0]["ID"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Does nothing unless the map holds a non-empty value under the key named by
        /// SeeDbEquipment.DevicePropertyIds.Partnumber. A new row is inserted with only the part
        /// number, and its ID is read back by a second lookup. Each changed column is then updated
        /// in its own statement.
        /// </summary>
        public void AddDbEquipment(Dictionary<string, string> mapOfProperties, OleDbConnection connection) {
            if(mapOfProperties.ContainsKey(SeeDbEquipment.DevicePropertyIds.Partnumber.ToString())) {
                string value = mapOfProperties[SeeDbEquipment.DevicePropertyIds.Partnumber.ToString()];
                if(value != "") {
                    string counterid = GetEquipmentDbCounterId(value, connection);
                    if (counterid == "") {
                        string sql = "INSERT INTO Equipments (Partnumber) VALUES (?);";
                        using (OleDbCommand command = new OleDbCommand(sql, connection)) {
                            command.Parameters.AddWithValue("@partnumber", value ?? "");
                            command.ExecuteNonQuery();
                        }
                        counterid = GetEquipmentDbCounterId(value, connection);
                    }
                    Dictionary<string, string> mapOfEquipmentProperties = GetMapOfEquipmentProperties(counterid, connection);
                    foreach (var property in mapOfProperties) {
                        string propertyToUpdate = property.Key;
                        string valueToUpdate = property.Value;
                        if (mapOfDbFields.ContainsKey(propertyToUpdate)) {
                            // Columns whose stored value is empty have no key in the map, so they
                            // are always written. Stored values go through SqlCharactorMapping
                            // before the comparison.
                            if (!mapOfEquipmentProperties.ContainsKey(propertyToUpdate) || SqlCharactorMapping(mapOfEquipmentProperties[propertyToUpdate]) != valueToUpdate) {
                                // The column name comes from mapOfDbFields and the ID from the
                                // database, while the value is bound as a parameter.
                                string sql = string.Format("UPDATE Equipments SET {0}=? WHERE ((ID)={1})", propertyToUpdate, counterid);
                                using (OleDbCommand command = new OleDbCommand(sql, connection)) {
                                    command.Parameters.AddWithValue("@value", valueToUpdate ?? "");
                                    command.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the row with this ID into a map from column name to text, skipping ID and empty
        /// values, so a NULL or empty column has no key.
        /// </summary>
        private Dictionary<string, string> GetMapOfEquipmentProperties(string counterId, OleDbConnection connection) {
            Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();
            counterId = SqlCharactorMapping(counterId);
            string sql = string.Format("SELECT * FROM Equipments WHERE ((ID)={0});", counterId);
            DataSet rs = GetDataSetByQuery(sql, connection);
            foreach(DataTable table in rs.Tables) {
                for(int i = 0; i < table.Rows.Count; i++) {
                    DataRow row = table.Rows[i];
                    foreach(DataColumn column in table.Columns) {
                        if(column.ColumnName.ToString() != "ID") {
                            string property = column.ColumnName.ToString();
                            string value = row[column.ColumnName].ToString();
                            if(value != "") {
                                mapOfProperties.Add(property, value);
                            }
                        }
                    }
                }
            }
            return mapOfProperties;
        }
    }
}
