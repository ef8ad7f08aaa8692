/*
 * Turns downloaded catalog rows (WebEquipment) into multi-channel symbol entries. GetMaxChannels
 * finds the largest channel count among the rows. GetValues builds one semicolon-delimited entry
 * per channel, GetDefinitions returns the flattened pin list, and Add3DView merges a 3D view
 * record into the first entry. Channels come from two sources: the concatenated
 * SEE_EL_SYMBOL/SEE_EL_PIN_LIST/SEE_EL_ID fields, and the numbered C{n}TYPE/C{n}BORNE contact
 * pairs, where power contacts are grouped two, three or four per channel. The SEE_EL_PROCESS
 * field, read by DisabledFlag, decides which sources each row uses, and GetValues stamps every
 * entry with XmlConfig.Norm as set by XmlConfig.ReadContacts.
 */
using System;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SeeWebCatalogCalviRa
{
    /// <summary>
    /// Holds no state of its own; every method works only on its arguments, plus XmlConfig.Norm
    /// when entries are written.
    /// </summary>
    static class Channel
    {
        /// <summary>
        /// Separates channels inside SEE_EL_SYMBOL, SEE_EL_PIN_LIST and SEE_EL_ID, in the C-type
        /// accumulators and in the output entries, while commas separate the pins of one channel,
        /// so "1,2;3" is two channels with two pins and one pin.
        /// </summary>
        const char SEPARATOR = ';';
        #region Specific fields processing
        /// <summary>
        /// Returns the largest channel count over all rows, or 0 when no map element has a Channel
        /// child. A row's count is its other recognised contacts plus its SEE_EL_SYMBOL channels
        /// plus POW2/RUPT2 contacts divided by 2, POW3/RUPT3 by 3 and POW4/RUPT4 by 4, using
        /// integer division so leftover contacts are dropped. A non-empty 3D view raises a row to
        /// at least 1.
        /// </summary>
        public static int GetMaxChannels(List<XElement> map, List<WebEquipment> downloadedEqps)
        {
            int channelCount = 0;
            string equipmentType, plcIo;
            int addition;
            int pow2Count, pow3Count, pow4Count;
            bool discreteValueCorrected;
            ProceedFlag pflag;

            // Determine whether a map is supported for the symbol with multiple channels and if it is, find a way for determination
            bool useSpecificFieldsProcessing = false;
            // Only the presence of a Channel child matters here; its content is not read.
            foreach (XElement xElement in map)
            {
                //Looking for a tag <Channel></Channel> in Xml - configuration
                if (xElement.Element("Channel") != null)
                {
                    useSpecificFieldsProcessing = true;
                    break;
                }
            }
            //The symbol supports a way specific fields determined by additional configuration, otherwise it is a symbol with a single channel.
            if (useSpecificFieldsProcessing)
            {
                //Among the downloaded equipments find an equipment with the maximum number of contacts
                foreach (WebEquipment e in downloadedEqps)
                {
                    // Per-row accumulators are reset so one row's contacts never add to the next
                    // row's count.
                    discreteValueCorrected = false;
                    addition = 0;
                    pow2Count = pow3Count = pow4Count = 0;
                    #region Determining how to handle discrete equipment fields
                    pflag = DisabledFlag(e);
                    if (pflag != ProceedFlag.DoNotProceed) // 1 - Do not process discrete values.
                    {
                        // Loop through the discrete equipment fields values including all ignored fields
                        foreach (KeyValuePair<string, object> keyValue in e.EquipmentFields)
                        {
                            //looking for a discrete field with non-empty value in the normal mode.
                            if (keyValue.Value != null && keyValue.Value.ToString().Length > 0 && Regex.IsMatch(keyValue.Key, @"C[1-9]\d*TYPE") && pflag == ProceedFlag.Default)
                            {
                                // Reached only in Default mode with a non-empty C{n}TYPE value; a
                                // type TranslateName does not know gives an empty string and that
                                // contact is skipped.
                                equipmentType = Contact.TranslateName(keyValue.Value.ToString());   //Check the contact type for compliance with the allowed names and translate it to the standard name.    
                                if (equipmentType.Length > 0)
                                {
                                    // C3TYPE pairs with C3BORNE; a contact whose pin field is
                                    // missing or empty is not counted.
                                    plcIo = keyValue.Key.Replace("TYPE", "BORNE");   //The Contact Type field must be accompanied by the Contact Pin field.		
                                    if (e.EquipmentFields.ContainsKey(plcIo) && !string.IsNullOrEmpty(e.EquipmentFields[plcIo].ToString()))
                                    {
                                        // Set as soon as one valid contact is seen, even a lone
                                        // POW2 that later rounds down to zero channels.
                                        discreteValueCorrected = true;
                                        switch (equipmentType)
                                        {
                                            // Contacts of one power or break channel are spread
                                            // over several C{n} fields, so for example three POW3
                                            // contacts form one channel.
                                            case "POW2":
                                            case "RUPT2":
                                                pow2Count += 1;
                                                break;
                                            case "POW3":
                                            case "RUPT3":
                                                pow3Count += 1;
                                                break;
                                            case "POW4":
                                            case "RUPT4":
                                                pow4Count += 1;
                                                break;
                                            default: //normal discrete contact
                                                addition += 1;
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        //Contact numbers from specific fileds add up with discrete contacts
                        addition += ConcatenateChannelsInSpecificFields(e.EquipmentFields);

                        // Lets a row with SEE_EL_SYMBOL channels but no C-type contacts still
                        // compete for the maximum.
                        if (addition > 0)
                            discreteValueCorrected = true;

                        //Calculates number of channels for this equipment
                        if (discreteValueCorrected)
                        {
                            // Example: five POW2, three POW3 and two NO contacts plus
                            // SEE_EL_SYMBOL "A;B" give 5/2 + 3/3 + (2 + 2) = 2 + 1 + 4 = 7
                            // channels.
                            int total = 0;
                            if (pow2Count > 0)
                                total += pow2Count / 2;

                            if (pow3Count > 0)
                                total += pow3Count / 3;

                            if (pow4Count > 0)
                                total += pow4Count / 4;

                            total += addition;

                            if (total > channelCount)
                                channelCount = total;
                        }
                    }
                    #endregion Determining how to handle discrete equipment fields

                    #region Determining 3DView
                    // Applied to every row, including DoNotProceed rows, so a 3D view alone yields
                    // one channel.
                    int view = Check3DView(e.EquipmentFields);
                    if (view > channelCount) channelCount = view;
                    #endregion Determining 3DView
                }
            }
            // Stays 0 when the map has no Channel element or no row yields a channel.
            return channelCount;
        }

        /// <summary>
        /// Builds symbolsList with one entry per channel: the SEE_EL_SYMBOL channels first, then
        /// the grouped C-type channels, numbered with one continuous pin counter. symbolsList stays
        /// null when the row is DoNotProceed or when neither source passes its consistency check.
        /// </summary>
        public static void GetValues(WebEquipment downloadedRowFields, Dictionary<string, Contact> contacts, out string[] symbolsList)
        {
            string symbols = string.Empty;
            string pins = string.Empty;
            string ids = string.Empty;
            string plcio = string.Empty;

            var symbolsCType = new StringBuilder(255);
            var pinsCType = new StringBuilder(255);
            var idsCType = new StringBuilder(255);
            var mirrors = new StringBuilder(255);

            #region Determining how to handle discrete equipment fields
            ProceedFlag eqpFlag = DisabledFlag(downloadedRowFields);
            symbolsList = null;

            if (eqpFlag != ProceedFlag.DoNotProceed) // 1 - Do not process discrete values.
            {
                #region Check the specific fields processing
                // Joins SEE_EL_SYMBOL, SEE_EL_SYMBOL2 and so on into one ';'-separated string; in
                // SpecificOnly and ChannelPLC mode this is the only channel source.
                ConcatenateChannelsInSpecificFields(downloadedRowFields.EquipmentFields, out symbols);
                if (downloadedRowFields.EquipmentFields.ContainsKey("SEE_EL_PIN_LIST"))
                    pins = downloadedRowFields.EquipmentFields["SEE_EL_PIN_LIST"].ToString();

                if (downloadedRowFields.EquipmentFields.ContainsKey("SEE_EL_ID"))
                    ids = downloadedRowFields.EquipmentFields["SEE_EL_ID"].ToString();
                
                // The PLC I/O list is read only in ChannelPLC mode; in any other mode plcio stays
                // empty and no pin types are written.
                if (eqpFlag == ProceedFlag.ChannelPLC && downloadedRowFields.EquipmentFields.ContainsKey("SEE_EL_INFO_IO"))
                    plcio = downloadedRowFields.EquipmentFields["SEE_EL_INFO_IO"].ToString();
                #endregion
                #region Check the normal mode
                if (eqpFlag == ProceedFlag.Default) // Process all existing fields
                {
                    //Contact names and codes
                    //Loop through the equipment contacts downloaded to find all of them. Do not break the loop with a single miss.
                    GetValuesCType(downloadedRowFields, contacts, symbolsCType, pinsCType, idsCType, mirrors);
                }
                #endregion
            }
            #endregion

            int totalNumberOfChannels = 0;

            // Must run before the C-type check, because it assigns totalNumberOfChannels through
            // out and so resets it, while the C-type check adds to it by ref. A source that fails
            // its check contributes no channels and is not written.
            bool isConsistentOfSpecifics = ValidationOfConsistencySpecificProcess(symbols, pins, ids, out totalNumberOfChannels);

            string valuePinsCType, valueSymbolsCType, valueMirrors, valueIDs;
            bool isConsistentOfContacts = ValidationOfConsistencyCType(symbolsCType, pinsCType, idsCType, mirrors, ref totalNumberOfChannels, out valuePinsCType, out valueSymbolsCType, out valueMirrors, out valueIDs);

            if (totalNumberOfChannels > 0)
            {
                symbolsList = new string[totalNumberOfChannels];
                int totalIndex = 0; // счётчик добавленных в символы контактов

                #region Confirmation of specific fields
                // Shared by both fills so pin numbers keep counting: if the specific channels use
                // numbers 0 to 3, the first C-type channel starts at 4.
                int channelIndex = 0;

                // totalIndex is passed by ref so the C-type entries are written right after the
                // specific ones.
                if (isConsistentOfSpecifics)
                    FillSymbolsListSpecificProcess(symbolsList, symbols, pins, ids, plcio, ref totalIndex, ref channelIndex);
                #endregion
                #region Discrete superposition
                if (isConsistentOfContacts)
                    FillSymbolsListCType(symbolsList, valuePinsCType, valueSymbolsCType, valueMirrors, valueIDs, totalIndex, channelIndex);
                #endregion
            }
        }
        /// <summary>
        /// Returns every pin of the row as one comma list with a trailing comma: the
        /// SEE_EL_PIN_LIST pins with ';' turned into ',', then, in Default mode, the C{n}BORNE pins
        /// in order as reshaped by GetValuePins. Example: SEE_EL_PIN_LIST "1,2;3" and C1TYPE INV
        /// with C1BORNE "11-12-14" give "1,2,3,11,14,12,". A DoNotProceed row gives an empty
        /// string.
        /// </summary>
        public static string GetDefinitions(WebEquipment downloadedRowFields)
        {
            string resultPins = string.Empty;
            string pins = string.Empty;

            ProceedFlag eqpFlag = DisabledFlag(downloadedRowFields);

            #region Determining how to handle discrete equipment fields
            if (eqpFlag != ProceedFlag.DoNotProceed) // 1 - Do not process discrete values.
            {
                #region Check the specific fields processing
                if (downloadedRowFields.EquipmentFields.ContainsKey("SEE_EL_PIN_LIST"))
                {
                    pins = downloadedRowFields.EquipmentFields["SEE_EL_PIN_LIST"].ToString();
                    
                    if (!string.IsNullOrEmpty(pins))
                    {
                        pins = pins.Replace(SEPARATOR, ',');
                        resultPins = pins + ",";
                    }
                }
                #endregion

                #region Check the normal mode
                if (eqpFlag == ProceedFlag.Default) // process all existing fields
                {
                    //Contact names and codes
                    int cindex = 1;
                    // Walks C1, C2 and so on, stopping at the first index that lacks either field
                    // or has an empty pin value, so contacts after such a gap are not returned.
                    string strCType = string.Format("C{0}TYPE", cindex);
                    string strCPin = string.Format("C{0}BORNE", cindex);
                    //Loop through the equipment contacts downloaded to find all of them.
                    while (downloadedRowFields.EquipmentFields.ContainsKey(strCType) && downloadedRowFields.EquipmentFields.ContainsKey(strCPin))
                    {
                        pins = downloadedRowFields.EquipmentFields[strCPin].ToString();
                        if (string.IsNullOrEmpty(pins)) { break; }
                        string strCValue = Contact.TranslateName(downloadedRowFields.EquipmentFields[strCType].ToString());   //Check the contact type for compliance with the allowed names and translate it to the standard name.
                        // A type TranslateName does not know becomes an empty string and falls to
                        // GetValuePins' default branch, which only turns '-' into ','.
                        pins = GetValuePins(pins, strCValue);
                        resultPins = resultPins + pins + ",";
                        cindex++;
                        strCType = string.Format("C{0}TYPE", cindex);
                        strCPin = string.Format("C{0}BORNE", cindex);
                    }
                }
                #endregion
            }
            #endregion

            return resultPins;
        }

        /// <summary>
        /// Merges the row's 3D view (VIEW_3D or 3D_VIEW) into symbolsList[0]. When the list is null
        /// or empty it creates a one-element array, and the ref lets the caller receive that new
        /// array. Nothing changes when the row has no non-empty string view.
        /// </summary>
        public static void Add3DView(WebEquipment downloadedRowFields, ref string[] symbolsList)
        {
            // Check only 3DView processing
            string view = Get3DViewValue(downloadedRowFields.EquipmentFields);
            if (!string.IsNullOrEmpty(view))
            {
                // The view value is placed after the third separator of this record.
                string str3Dview = string.Format("$5011;;;{0};;;;;", view);

                if (symbolsList == null || (symbolsList != null && symbolsList.Length < 1))
                    symbolsList = new string[1];

                string prefix = null;
                if (!string.IsNullOrEmpty(symbolsList[0]))
                {
                    #region Extract 15 semicolumns from symbol list
                    int pos = -1;
                    // Looks for the index of the fifteenth ';' in the existing first entry; if
                    // there are fewer, pos ends at -1 and the default prefix is used.
                    for (int index = 0; index < 0x0f; index++)
                    {
                        // the IndexOf(char, Int32) method is used to return a parameter. Index of a character in a string starting
                        // from the specified position. The search for the desired character starts from the character in the position of the second parameter.
                        pos = symbolsList[0].IndexOf(SEPARATOR, pos + 1);
                        if (pos == -1) { break; }
                    }

                    if (pos > -1)
                        prefix = symbolsList[0].Substring(0, pos-1);
                    #endregion
                }
                // Also covers a newly created or empty first entry.
                if (prefix is null)
                    prefix = ";;;;;;;;;;;;;";
                // Only the first entry is rewritten; entries after index 0 stay as they were.
                symbolsList[0] = string.Format("{0}{1}", prefix, str3Dview);
            }
        }
        #endregion

        #region Private methods
        #region FillSymbolsList
        /// <summary>
        /// Writes one entry per SEE_EL_SYMBOL channel starting at totalIndex, and advances both
        /// totalIndex and the shared pin counter by ref. The SEE_EL_PIN_LIST labels themselves are
        /// not copied; only their count per channel is used to number the pins in sequence.
        /// </summary>
        private static void FillSymbolsListSpecificProcess(string[] symbolsList, string symbols, string pins, string ids, string plcio, ref int totalIndex, ref int startNNextNumber)
        {
            string[] arSymbol = symbols.Split(SEPARATOR);
            string[] arPins = pins.Split(SEPARATOR);
            string[] arIds = ids.Split(SEPARATOR);

            Queue<string> queueCI = GetPLCChannelsIO(plcio);

            // Equal whenever ValidationOfConsistencySpecificProcess passed, since both depend on
            // the same ';' count.
            if (arSymbol.Length == arPins.Length && arSymbol.Length == arIds.Length)
            {
                string pintype;
                for (int i = 0; i < arSymbol.Length; i++)
                {
                    // Example: arPins[i] "5,6,7" with startNNextNumber 2 gives "2,3,4" and leaves
                    // the counter at 5.
                    var newValue = CPNumbers(arPins[i], ref startNNextNumber);

                    // Channels with ID 12000 take the next PLC I/O type from the queue in order;
                    // once the queue is empty, later channels get no pin type.
                    if (queueCI is null || queueCI.Count == 0)
                        pintype = string.Empty;
                    else
                        pintype = arIds[i] == "12000" ? $"[#175101]={queueCI.Dequeue()}": string.Empty;
                    
                    // Entry layout: norm, renumbered pins, symbol ID, symbol name, an empty mirror
                    // field, three zeros, then the optional pin type followed by empty fields.
                    symbolsList[totalIndex] = string.Format("{0};{1};{2};{3};;0;0;0;{4};;;;;;;;;;;;;", XmlConfig.Norm, newValue, arIds[i], arSymbol[i], pintype);
                    totalIndex++;
                }
            }
        }

        /// <summary>
        /// Works like the specific fill but for the grouped C-type channels, and writes each
        /// group's mirror in the fifth field. totalIndex and the pin counter are taken by value
        /// because nothing is written after these entries.
        /// </summary>
        private static void FillSymbolsListCType(string[] symbolsList, string valuePinsCType, string valueSymbolsCType, string valueMirrors, string valueIDs, int totalIndex, int startNNextNumber)
        {
            string[] arSymbol = valueSymbolsCType.Split(SEPARATOR);
            string[] arPins = valuePinsCType.Split(SEPARATOR);
            string[] arIds = valueIDs.Split(SEPARATOR);
            string[] arMirror = valueMirrors.Split(SEPARATOR);

            if (arSymbol.Length == arPins.Length && arSymbol.Length == arIds.Length && arSymbol.Length == arMirror.Length)
            {
                for (int i = 0; i < arSymbol.Length; i++)
                {
                    var newValue = CPNumbers(arPins[i], ref startNNextNumber);
                    symbolsList[totalIndex] = string.Format("{0};{1};{2};{3};{4};0;0;0;;;;;;;;;;;;;;", XmlConfig.Norm, newValue, arIds[i], arSymbol[i], arMirror[i]);
                    totalIndex++;
                }
            }
        }
        #endregion

        #region GetDefinitions, GetValues
        /// <summary>
        /// Extension of the GetMaxChannels() Method. Static overloaded method ConcatenateChannelsInSpecificFields.
        /// This is a special implementation without output parameters.
        /// </summary>
        /// <param name="equipmentFields"></param>
        /// <returns></returns>
        private static int ConcatenateChannelsInSpecificFields(Dictionary<string, object> equipmentFields)
        {
            // The joined symbol string is discarded, since GetMaxChannels needs only the channel
            // count.
            string symbolsList;
            return ConcatenateChannelsInSpecificFields(equipmentFields, out symbolsList);
        }

        /// <summary>
        /// Get value for specific value of 3DView field
        /// </summary>
        /// <param name="equipmentFields"></param>
        /// <returns></returns>
        private static string Get3DViewValue(Dictionary<string, object> equipmentFields)
        {
            string value = null;

            // VIEW_3D takes precedence; 3D_VIEW is tried only when VIEW_3D is absent, so a
            // non-string VIEW_3D yields null even if 3D_VIEW holds a string.
            string[] nameValues = new string[] { "VIEW_3D", "3D_VIEW" };
            object obj;
            if (equipmentFields.TryGetValue(nameValues[0], out obj) || equipmentFields.TryGetValue(nameValues[1], out obj))
            {
                // Values that are not strings, such as numbers, are ignored and the method returns
                // null.
                if (obj != null && obj.GetType() == typeof(string))
                    value = obj.ToString();
            }

            return value;
        }

        /// <summary>
        /// Extension of the GetValues() method. Static method to check the number of contacts in the concatenated specific fields (CheckOneParameter)
        /// </summary>
        /// <param name="equipmentFields"></param>        
        /// <param name="symbolsList"></param>
        /// <returns></returns>
        private static int ConcatenateChannelsInSpecificFields(Dictionary<string, object> equipmentFields, out string symbolsList)
        {
            int numberOfChannels = 0;
            string name = "SEE_EL_SYMBOL";
            // The first name checked is SEE_EL_SYMBOL itself, followed by SEE_EL_SYMBOL2,
            // SEE_EL_SYMBOL3 and so on.
            int k = 2;

            /* Check the presence of the SEE_EL_SYMBOLn field. n&gt; 2. 
			The first field SEE_EL_SYMBOL still also processed together with other fields: 
			1) as a field with specific processing while accumulating the SEE_EL_SYMBOL field; 
			2) as a field with normal in accordance with the Type / Contact; 
			3) as a field with processing 3DView.*/
            StringBuilder symbolList = new StringBuilder(255);
            symbolsList = string.Empty;

            // The loop ends at the first missing name, so if SEE_EL_SYMBOL2 is absent then
            // SEE_EL_SYMBOL3 is never read; fields that are present but null or empty are skipped
            // without ending it.
            while (equipmentFields.ContainsKey(name))
            {
                if (equipmentFields[name] != null && equipmentFields[name].ToString().Length > 0)
                {
                    // Trailing ';' is trimmed before joining, so "A;B;" and "C" become "A;B;C"
                    // rather than leaving an empty channel between them.
                    if (symbolList.Length > 0)
                        symbolList.AppendFormat("{0}{1}", SEPARATOR, equipmentFields[name].ToString().TrimEnd(SEPARATOR));
                    else
                        symbolList.Append(equipmentFields[name].ToString().TrimEnd(SEPARATOR));
                }

                name = string.Format("{0}{1}", "SEE_EL_SYMBOL", k);
                k++;
            }

            string concatenatedSymbols = symbolList.ToString();
            if (!string.IsNullOrEmpty(concatenatedSymbols))
            {
                // Channels equal separators plus one, so "A;B;C" counts 3; an empty result leaves
                // the count at 0 and symbolsList empty.
                int countSemicolons = concatenatedSymbols.Count(x => x == SEPARATOR);
                numberOfChannels += countSemicolons + 1;
                symbolsList = concatenatedSymbols;
            }

            return numberOfChannels;
        }

        /// <summary>
        /// Getting values of contact type in specific symbol
        /// </summary>
        /// <param name="downloadedRowFields"></param>
        /// <param name="contacts"></param>
        /// <param name="symbolsCType"></param>
        /// <param name="pinsCType"></param>
        /// <param name="idsCType"></param>
        /// <param name="mirrors"></param>
        private static void GetValuesCType(WebEquipment downloadedRowFields, Dictionary<string, Contact> contacts, StringBuilder symbolsCType, StringBuilder pinsCType, StringBuilder idsCType, StringBuilder mirrors)
        {
            // One counter per group kind: one single contact, two POW2/RUPT2, three POW3/RUPT3 or
            // four POW4/RUPT4 contacts make one channel. Each contact's pins are appended followed
            // by ',' until a group completes; then the closing contact's pins end with ';', and
            // its ID, symbol name and mirror are appended once.
            int cindex = 1;
            int yesno_counter = 0;
            int n_counter = 0;
            int pow3_counter = 0;
            int pow4_counter = 0;
            string value = null;
            do
            {
                // The do-while continues only while this value is non-empty after translation, so
                // it stops at the first missing field pair, empty type or unknown type; a pair
                // with an empty pin is skipped but does not stop it.
                value = null;
                string strCType = string.Format("{0}{1}{2}", "C", cindex, "TYPE");        //Параметр PLCn
                string strCPin = string.Format("{0}{1}{2}", "C", cindex, "BORNE");    //Параметр CPn

                if (downloadedRowFields.EquipmentFields.ContainsKey(strCType) && downloadedRowFields.EquipmentFields.ContainsKey(strCPin))
                {
                    value = downloadedRowFields.EquipmentFields[strCType].ToString();
                    string pinNumber = downloadedRowFields.EquipmentFields[strCPin].ToString();

                    if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(pinNumber))
                    {
                        value = Contact.TranslateName(value);
                        if (value.Length > 0)
                        {
                            switch (value)
                            {
                                case "POW2":
                                case "RUPT2":
                                    n_counter++;
                                    break;
                                case "POW3":
                                case "RUPT3":
                                    pow3_counter++;
                                    break;
                                case "POW4":
                                case "RUPT4":
                                    pow4_counter++;
                                    break;
                                default: //normal discrete contact
                                    yesno_counter++;
                                    break;
                            }

                            // The counters advance before this lookup, so a type that translates
                            // but is missing from the contact map still counts toward its group
                            // yet adds no pins or ID.
                            if (contacts.ContainsKey(value))
                            {
                                bool isIdReadyToWrite = false;
                                if (yesno_counter == 1)
                                {
                                    yesno_counter = 0;
                                    isIdReadyToWrite = true;
                                }
                                if (n_counter == 2)
                                {
                                    n_counter = 0;
                                    isIdReadyToWrite = true;
                                }
                                if (pow3_counter == 3)
                                {
                                    pow3_counter = 0;
                                    isIdReadyToWrite = true;
                                }
                                if (pow4_counter == 4)
                                {
                                    pow4_counter = 0;
                                    isIdReadyToWrite = true;
                                }

                                // Pins are reshaped before the group decision so that both
                                // branches append the same converted text.
                                var newValue = GetValuePins(pinNumber, value);

                                // Example: three POW3 contacts with pins "1-2", "3-4" and "5-6"
                                // append "1,2," and "3,4," and then "5,6;", giving one channel
                                // with a single ID.
                                if (isIdReadyToWrite)
                                {
                                    Contact contact = contacts[value];
                                    string id = contact.ID.ToString();
                                    string symbol_name = contact.SymbolName;
                                    string mirror = contact.Mirror;
                                    if (idsCType.Length > 0)
                                        idsCType.AppendFormat("{0}{1}", SEPARATOR, id);
                                    else
                                        idsCType.Append(id);

                                    if (symbolsCType.Length > 0)
                                        symbolsCType.AppendFormat("{0}{1}", SEPARATOR, symbol_name);
                                    else
                                        symbolsCType.Append(symbol_name);

                                    if (mirrors.Length > 0)
                                        mirrors.AppendFormat("{0}{1}", SEPARATOR, mirror);
                                    else
                                        mirrors.Append(mirror);

                                    if (pinsCType.Length > 0)
                                        pinsCType.AppendFormat("{0};", newValue);
                                    else
                                        pinsCType.AppendFormat("{0};", newValue);
                                }
                                else
                                {
                                    if (pinsCType.Length > 0)
                                        pinsCType.AppendFormat("{0},", newValue);
                                    else
                                        pinsCType.AppendFormat("{0},", newValue);
                                }
                            }
                        }
                    }
                }
                // Moves to the next C{n} pair; the while condition then tests the value just
                // processed.
                cindex += 1;
            }
            while (!string.IsNullOrEmpty(value));
        }
        #endregion GetDefinitions, GetValues

        #region GetMaxChannels
        /// <summary>
        /// Returns the processing mode of the symbol taken from the integer field SEE_EL_PROCESS:
        /// 0 - process all fields;
        /// 1 - do not process discrete values;
        /// 2 - process only the specific fields (SEE_EL_SYMBOL, SEE_EL_PIN_LIST, SEE_EL_ID);
        /// with a non-empty SEE_EL_INFO_IO field mode 2 becomes the PLC channel mode.
        /// </summary>
        /// <param name="downloadedRowFields"></param>
        private static ProceedFlag DisabledFlag(WebEquipment downloadedRowFields)
        {
            // Rows without SEE_EL_PROCESS, with a non-int value such as the string "1", or with an
            // int outside 0 to 2 are processed in Default mode.
            ProceedFlag flag = ProceedFlag.Default;
            if (downloadedRowFields.EquipmentFields.ContainsKey("SEE_EL_PROCESS"))
            {
                int intFalgSubset = -1;
                if (downloadedRowFields.EquipmentFields["SEE_EL_PROCESS"].GetType() == typeof(int))
                {
                    intFalgSubset = Convert.ToInt32(downloadedRowFields.EquipmentFields["SEE_EL_PROCESS"]);
                    switch (intFalgSubset)
                    {
                        case (int)ProceedFlag.Default:
                        case (int)ProceedFlag.DoNotProceed:
                            flag = (ProceedFlag)intFalgSubset;
                            break;
                        case (int)ProceedFlag.SpecificOnly:
                            flag = ProceedFlag.SpecificOnly;
                            // SpecificOnly becomes ChannelPLC only when SEE_EL_INFO_IO is present
                            // and non-empty, and only in that mode does GetValues read the PLC I/O
                            // list.
                            if (downloadedRowFields.EquipmentFields.ContainsKey("SEE_EL_INFO_IO") && !string.IsNullOrEmpty(downloadedRowFields.EquipmentFields["SEE_EL_INFO_IO"].ToString()))
                                flag = ProceedFlag.ChannelPLC;
                            break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Replaces a channel's pin labels with consecutive numbers starting at startNNext, one per
        /// comma-separated label, and moves startNNext past them. An empty label list still splits
        /// into one element and takes one number.
        /// </summary>
        private static string CPNumbers(string CPValueList, ref int startNNext)
        {
            string resultString = string.Empty;

            int length = CPValueList.Split(',').Length;
            int[] range = Enumerable.Range(startNNext, length).ToArray();

            resultString = string.Join<int>(",", range);
            startNNext += length;

            return resultString;
        }

        /// <summary>
        /// Returns 1 for a row with a non-empty string 3D view and 0 otherwise, so such a row
        /// counts as at least one channel.
        /// </summary>
        private static int Check3DView(Dictionary<string, object> equipmentFields)
        {
            int channelCount = 0;
            string view = Get3DViewValue(equipmentFields);
            if (!string.IsNullOrEmpty(view))
                channelCount = 1;

            return channelCount;
        }


        /// <summary>
        /// Requires the joined symbols, the pin list and the ID list all to be non-empty and to
        /// hold the same number of ';'; on success totalCounter becomes separators plus one.
        /// Example: "A;B", "1,2;3" and "7;8" give 2 channels, while "A;B" with IDs "7" fails and
        /// totalCounter stays 0.
        /// </summary>
        private static bool ValidationOfConsistencySpecificProcess(string symbols, string pins, string ids, out int totalCounter)
        {
            var numberOfChannelsInFields = 0;
            totalCounter = 0;
            var isConsistent = false;

            if (!string.IsNullOrEmpty(symbols) && !string.IsNullOrEmpty(pins) && !string.IsNullOrEmpty(ids))
            {
                numberOfChannelsInFields = symbols.Count(x => x == ';');
                if (numberOfChannelsInFields == pins.Count(x => x == ';'))
                    if (numberOfChannelsInFields == ids.Count(x => x == ';'))
                    {
                        totalCounter += (numberOfChannelsInFields + 1);
                        isConsistent = true;
                    }
            }
            return isConsistent;
        }

        /// <summary>
        /// Validates the C-type accumulators and, on success, adds their channel count to
        /// totalCounter. Example: pins "1,2;3,4,5,6;7," are cut to "1,2;3,4,5,6", which together
        /// with two symbols, mirrors and IDs adds 2 channels.
        /// </summary>
        private static bool ValidationOfConsistencyCType(StringBuilder symbolsCType, StringBuilder pinsCType, StringBuilder idsCType, StringBuilder mirrors, ref int totalCounter, out string valuePinsCType, out string valueSymbolsCType, out string valueMirrors, out string valueIDs)
        {
            var isConsistentCType = false;
            valuePinsCType = valueSymbolsCType = valueMirrors = valueIDs = string.Empty;

            // Pins of an incomplete last group follow the last ';' and are dropped.
            if (pinsCType.Length > 0 && pinsCType[pinsCType.Length - 1] == ',')
                pinsCType.Length = pinsCType.ToString().LastIndexOf(';') + 1;

            // If the builder held only an open group it had no ';', so LastIndexOf returned -1,
            // the length is now 0 and the method returns false.
            if (pinsCType.Length > 0)
            {
                //delete last ';'
                if (pinsCType[pinsCType.Length - 1] == ';') pinsCType.Remove(pinsCType.Length - 1, 1);
                valuePinsCType = pinsCType.ToString();
                valueSymbolsCType = symbolsCType.ToString();
                valueMirrors = mirrors.ToString();
                valueIDs = idsCType.ToString();
                #region Consistency check
                // Symbols, mirrors and IDs get one entry per completed group, so each must have
                // the same separator count as the pins.
                var plusCounter = valuePinsCType.Count(x => x == ';');
                if (plusCounter == valueSymbolsCType.Count(x => x == ';'))
                    if (plusCounter == valueMirrors.Count(x => x == ';'))
                        if (plusCounter == valueIDs.Count(x => x == ';'))
                        {
                            totalCounter += (plusCounter + 1);
                            isConsistentCType = true;
                        }
                #endregion
            }
            return isConsistentCType;
        }
        #endregion GetMaxChannels

        #region Helper methods
        /// <summary>
        /// Turns a C{n}BORNE value like "1-2" into "1,2". For the inversion types a three-pin value
        /// has its last two pins swapped, so "11-12-14" becomes "11,14,12"; other pin counts are
        /// only re-joined with commas.
        /// </summary>
        private static string GetValuePins(string valCNumber, string valCType)
        {
            switch (valCType)
            {
                case "INV":
                case "TTINV":
                case "TRINV":
                case "INV_CH":
                    string[] inv_pin = valCNumber.Split('-');
                    if (inv_pin.Length == 3)
                        Array.Reverse(inv_pin, 1, 2);
                    return string.Join(",", inv_pin);
                default:
                    return valCNumber.Replace('-', ',');
            }
        }

        /// <summary>
        /// Expands a PLC I/O list such as "3X;2Y" into the queue X, X, X, Y, Y, which
        /// FillSymbolsListSpecificProcess uses up one item per ID-12000 channel. Segments that do
        /// not start with digits followed by uppercase letters are skipped, and null is returned
        /// for empty input or when nothing was queued.
        /// </summary>
        private static Queue<string> GetPLCChannelsIO(string plcio)
        {
            Queue<string> queueIO = null;

            if (!string.IsNullOrEmpty(plcio))
            {
                queueIO = new Queue<string>();
                string[] arrIO = plcio.Split(SEPARATOR);

                foreach (var io in arrIO)
                {
                    // Only the leading digits and the uppercase letters right after them are used;
                    // anything after those letters is ignored, and lowercase types do not match.
                    Match m = Regex.Match(io, @"(?<digits>^\d+)(?<type>[A-Z]+)");
                    if (m.Success)
                    {
                        int count = int.Parse(m.Groups["digits"].Value);
                        string type = m.Groups["type"].Value;

                        for (int j = 0; j < count; j++)
                            queueIO.Enqueue(type);
                    }
                }
                if (queueIO.Count == 0)
                    queueIO = null;
            }
            return queueIO;
        }
        #endregion
        #endregion Private methods
        #region Enums
        /// <summary>
        /// Processing modes of the symbol service fields.
        /// </summary>
        enum ProceedFlag
        {
            Default = 0, // process all fields
            DoNotProceed = 1, // do not process discrete values
            SpecificOnly = 2, // process only SEE_EL_SYMBOL, SEE_EL_PIN_LIST, SEE_EL_ID
            /// <summary>
            /// Never read from SEE_EL_PROCESS as 3: DisabledFlag derives it from SpecificOnly, and
            /// an int 3 in that field falls back to Default.
            /// </summary>
            ChannelPLC = 3 // SEE_EL_INFO_IO - plc counters
        }
        #endregion
    }
}
