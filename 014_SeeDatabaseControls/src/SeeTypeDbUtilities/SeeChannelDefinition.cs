/*
 * Converts channel data between a flat map of numbered string properties and an object model of
 * modules that hold channel records. Import reads a comma-separated pin list from property
 * 12499999. It then walks all properties in numeric key order, splits each channel value into
 * '$'-separated records of ';'-separated fields, and appends each record to the module named by
 * its first field. Export reverses this: it writes the pin list back with a trailing comma and
 * spreads the records over consecutive properties starting at 12500000. The pin list is shared
 * state, because each record's connection texts are looked up from it during Import.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeeTypeDbUtilities
{
    public class SeeChannelDefinition
    {
        /// <summary>
        /// A pin's position in this list is the index that a record's connection ids refer to.
        /// </summary>
        private List<string> listOfPinNumbers = new List<string>();

        public List<string> ListOfPinNumbers
        {
            get { return listOfPinNumbers; }
            set { listOfPinNumbers = value; }
        }

        /// <summary>
        /// Keyed by module name, which is the first ';' field of each channel record.
        /// </summary>
        private Dictionary<string, SeeChannelModule> mapOfChannelModules = new Dictionary<string, SeeChannelModule>();

        public Dictionary<string, SeeChannelModule> MapOfChannelModules
        {
            get { return mapOfChannelModules; }
            set { mapOfChannelModules = value; }
        }

        /// <summary>
        /// Import appends to existing modules without clearing them, so calling this first keeps a
        /// re-import from duplicating records.
        /// </summary>
        public void Clear()
        {
            listOfPinNumbers.Clear();
            mapOfChannelModules.Clear();
        }

        public void Import(Dictionary<string, string> mapOfProperties)
        {
            // add list of pin numbers
            if (mapOfProperties.ContainsKey("12499999"))
            {
                string strPinNumbers = mapOfProperties["12499999"];
                // Drops one trailing comma, so "3,5,7," becomes "3,5,7" and Split does not yield
                // an empty last pin.
                if (strPinNumbers != "" && strPinNumbers[strPinNumbers.Count() - 1] == ',')
                {
                    strPinNumbers = strPinNumbers.Substring(0, strPinNumbers.Count() - 1); // skip last comma
                }

                // An empty value, or one that was only a comma, leaves the current pin list
                // unchanged.
                if (strPinNumbers != "")
                {
                    listOfPinNumbers = strPinNumbers.Split(',').ToList();
                }
            }

            // Every key goes through int.Parse, so a non-numeric key throws a FormatException. The
            // numeric order means properties are processed in ascending order, so records are
            // appended to each module in the same sequence that Export spread them across.
            mapOfProperties = mapOfProperties.OrderBy(key => int.Parse(key.Key)).ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);

            foreach (var pair in mapOfProperties)
            {
                if (SeeTypeIDs.IsChannel(pair.Key))
                {
                    // Exported values start with '$', so the first piece is empty; it has fewer
                    // than three fields and is skipped below.
                    List<string> listOfChannelRecords = pair.Value.Split('$').ToList();
                    if (listOfChannelRecords.Count > 0)
                    {
                        foreach (string channelRecord in listOfChannelRecords)
                        {
                            List<string> fields = channelRecord.Split(';').ToList();
                            if (fields.Count >= 3)
                            {
                                List<string> connectionTexts = new List<string>();
                                // The ids are indices into the pin list. For example, with pins
                                // ["A1","B2"], the ids "0,1,5" give the texts "A1,B2", and index 5
                                // is silently dropped.
                                foreach (string id in fields[1].Split(',').ToList())
                                {
                                    if (id != "")
                                    {
                                        int index = int.Parse(id);
                                        if (index < listOfPinNumbers.Count)
                                        {
                                            connectionTexts.Add(listOfPinNumbers[index]);
                                        }
                                    }
                                }

                                string moduleName = fields[0];
                                // A module is created the first time its name appears, so the
                                // ContainsKey check that follows always succeeds.
                                if (!mapOfChannelModules.ContainsKey(moduleName))
                                {
                                    mapOfChannelModules.Add(moduleName, new SeeChannelModule());
                                }

                                if (mapOfChannelModules.ContainsKey(moduleName))
                                {
                                    SeeChannelModule module = mapOfChannelModules[moduleName];
                                    SeeChannelRecord record = new SeeChannelRecord();
                                    record.ConnectionIds = fields[1];
                                    record.ConnectionTexts = string.Join(",", connectionTexts);
                                    record.ComponentId = fields[2];
                                    if (fields.Count >= 4)
                                    {
                                        record.Symbol = fields[3];
                                    }

                                    if (fields.Count >= 5)
                                    {
                                        record.Reference = fields[4];
                                    }

                                    // The four size and information fields are read only when all
                                    // of them are present; a record with six to eight fields
                                    // leaves them empty.
                                    if (fields.Count >= 9)
                                    {
                                        record.Width = fields[5];
                                        record.Height = fields[6];
                                        record.Depth = fields[7];
                                        record.Information = fields[8];
                                    }
                                    module.ListOfChannelRecords.Add(record);
                                }
                            }
                        }
                    }
                } // end is channel
            }
        }

        /// <summary>
        /// Produces the inverse of Import's input. Keys are the pin property plus one property per
        /// record position, so the longest module decides how many channel properties are written.
        /// </summary>
        public Dictionary<string, string> Export()
        {
            Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();

            // The trailing comma matches what Import strips. An empty pin list exports as ",",
            // which Import then treats as no pins.
            string strPinNumbers = string.Join(",", ListOfPinNumbers) + ",";
            mapOfProperties.Add("12499999", strPinNumbers);
            List<string> listOfChannels = new List<string>();

            foreach(var pair in mapOfChannelModules)
            {
                string moduleName = pair.Key;
                if(pair.Value.ListOfChannelRecords.Count>0)
                {
                    // i is the record's position within its module. Records at the same position
                    // in every module are concatenated into one property. For example, module A
                    // with two records and module B with one give "$A;...$B;..." and then
                    // "$A;...".
                    int i = 0;
                    foreach(var record in pair.Value.ListOfChannelRecords)
                    {
                        if(i >= listOfChannels.Count)
                        {
                            listOfChannels.Add("");
                        }

                        // ConnectionTexts is not written; Import rebuilds it from the pin list and
                        // ConnectionIds. All nine fields are always written, so re-imported
                        // records fill every optional field.
                        string value = string.Format("${0};{1};{2};{3};{4};{5};{6};{7};{8}",
                            moduleName,
                            record.ConnectionIds,
                            record.ComponentId,
                            record.Symbol,
                            record.Reference,
                            record.Width,
                            record.Height,
                            record.Depth,
                            record.Information);
                        listOfChannels[i] += value;
                        i++;
                    }
                }
            }

            // Channel properties start at 12500000 and increase by one per record position.
            int propID = int.Parse("12499999") + 1;
            foreach(var channel in listOfChannels)
            {
                mapOfProperties.Add(propID.ToString(), channel);
                propID++;
            }
            return mapOfProperties;
        }
    }

    /// <summary>
    /// Holds one module's records in the order they were imported or added, which is the order
    /// Export writes them.
    /// </summary>
    public class SeeChannelModule
    {
        private List<SeeChannelRecord> listOfChannelRecords = new List<SeeChannelRecord>();

        public List<SeeChannelRecord> ListOfChannelRecords
        {
            get { return listOfChannelRecords; }
            set { listOfChannelRecords = value; }
        }
    }

    /// <summary>
    /// Every field defaults to an empty string, so a record with only the required three fields
    /// still exports with empty optional segments.
    /// </summary>
    public class SeeChannelRecord
    {
        private string connectionIds = "";
        private string connectionTexts = "";
        private string componentId = "";
        private string symbol = "";
        private string reference = "";
        private string width = "";
        private string height = "";
        private string depth = "";
        private string information = "";

        public string ConnectionIds
        {
            get { return connectionIds; }
            set { connectionIds = value; }
        }

        public string ConnectionTexts
        {
            get { return connectionTexts; }
            set { connectionTexts = value; }
        }

        public string ComponentId
        {
            get { return componentId; }
            set { componentId = value; }
        }

        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        public string Reference
        {
            get { return reference; }
            set { reference = value; }
        }

        public string Width
        {
            get { return width; }
            set { width = value; }
        }

        public string Height
        {
            get { return height; }
            set { height = value; }
        }

        public string Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public string Information
        {
            get { return information; }
            set { information = value; }
        }
    }
}
