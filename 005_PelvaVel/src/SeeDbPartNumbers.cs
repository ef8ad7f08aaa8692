/*
 * Keyed list of SeeDbPartNumber records plus a shared list of property definitions that describe
 * the property ids used by the part numbers. It saves the part numbers and then the definitions to
 * binary and reads them in the same order. FillPartNumbers builds a new list for a set of
 * equipments, reusing existing part numbers or creating empty ones, UpdateProperties merges
 * another list in, and the remaining methods look up part numbers, their properties or a property
 * description.
 */
using System.Collections.Generic;
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    /// <summary>
    /// Part number list where :<br />
    /// - key is SeeDbPartNumber.Id
    /// </summary>
    public class SeeDbPartNumbers : SeeDictionaryList<string, SeeDbPartNumber>
    {
        /// <summary>
        /// Definitions shared by all part numbers in the list; saved after the part numbers in the
        /// same stream.
        /// </summary>
        private SeeDbPropertyDefinitions propertyList = new SeeDbPropertyDefinitions();

        // -----------------------------------------------------------
        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbPartNumbers()
        {
        }

        #endregion

        #region Properties

        // -----------------------------------------------------------
        public SeeDbPropertyDefinitions PropertyList
        {
            get
            {
                return propertyList;
            }
        }

        #endregion

        #region Methods

        // -----------------------------------------------------------
        public void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            // write the number of elements
            writer.Write(Count);

            // write each element
            for (int i = 0; i < Count; i++)
            {
                this[i].Write(writer);
            }

            // Written after the elements, so Read must load the definitions only after every part
            // number.
            propertyList.Write(writer);
        }

        // -----------------------------------------------------------
        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            this.Clear();

            // read the number of elements
            int nbElements = reader.ReadInt32();

            for (int i = 0; i < nbElements; i++)
            {
                SeeDbPartNumber newPartNumber = SeeDbPartNumber.Read(reader, dataVersion);
                if (newPartNumber != null)
                {
                    Add(newPartNumber);
                }
            }

            // Definitions are read last, matching Write, and replace the previous definitions.
            this.propertyList.Read(reader, dataVersion);

            modified = false;
        }

        // -----------------------------------------------------------
        public SeeDbPartNumber FindPartNumber(string _className, string _partNumber)
        {
            // The key is built the same way as SeeDbPartNumber.Id, so the search ignores the case
            // of both names.
            return Find(SeeDbPartNumber.GenerateId(_className, _partNumber));
        }

        /// <summary>
        /// Fill the part numbers list from the elements
        /// </summary>
        public SeeDbPartNumbers FillPartNumbers(SeeDbEquipments _equipmentsList, bool _onlyNewOne = true, SeeDbPartNumbers _additionalPartNumbers = null)
        {
            SeeDbPartNumbers newPartNumbers = new SeeDbPartNumbers();
            SeeDbPartNumber find = null;
            foreach (SeeDbEquipment equip in _equipmentsList)
            {
                // Equipments without a name are skipped, and so is any class and name already in
                // the result, so each pair appears once; e.g. with _onlyNewOne true, a known K1
                // and an unknown K2 of one class give a result holding only K2.
                if (string.IsNullOrEmpty(equip.Name)
                    || newPartNumbers.FindPartNumber(equip.GroupName, equip.Name) != null)
                {
                    continue;
                }
                // A part number already in this list is added only when _onlyNewOne is false, and
                // then the same object is added, not a copy; otherwise it is left out.
                find = this.FindPartNumber(equip.GroupName, equip.Name);
                if (find != null)
                {
                    if (!_onlyNewOne)
                    {
                        newPartNumbers.Add(find);
                    }
                    continue;
                }
                // Unknown combinations get a new part number with an empty property list; the
                // equipment's GroupName becomes its class name.
                newPartNumbers.Add(new SeeDbPartNumber(equip.Name, equip.GroupName));
            }

            // start from the additional part numbers list
            if (_additionalPartNumbers != null && _additionalPartNumbers.Count > 0)
            {
                // Additional part numbers go through the same checks against the result and this
                // list, so ones already added from the equipments are skipped.
                foreach (SeeDbPartNumber pn in _additionalPartNumbers)
                {
                    if (string.IsNullOrEmpty(pn.Name)
                        || newPartNumbers.FindPartNumber(pn.ClassName, pn.Name) != null)
                    {
                        continue;
                    }
                    find = FindPartNumber(pn.ClassName, pn.Name);
                    if (find != null)
                    {
                        if (!_onlyNewOne)
                        {
                            newPartNumbers.Add(find);
                        }
                        continue;
                    }
                    newPartNumbers.Add(new SeeDbPartNumber(pn.Name, pn.ClassName));
                }
            }

            // update properties if necessary
            if (newPartNumbers.Count > 0)
            {
                // Add global properties
                newPartNumbers.PropertyList.AddRange(this.propertyList);
            }

            // Flags of the result list and its definitions are cleared, so the new list starts
            // unmodified.
            newPartNumbers.ResetModifiedFlag();
            newPartNumbers.PropertyList.ResetModifiedFlag();

            return newPartNumbers;
        }

        // -----------------------------------------------------------
        public void UpdateProperties(SeeDbPartNumbers _partNumbers)
        {
            // Adds the given list's part numbers that are not yet here, as the same objects; part
            // numbers already present keep their current properties.
            foreach (SeeDbPartNumber pn in _partNumbers)
            {
                if (FindPartNumber(pn.ClassName, pn.Name) == null)
                {
                    Add(pn);
                }
            }

            // Then adds definitions whose Id is not yet known; definitions already present keep
            // their description.
            foreach (SeeDbPropertyDefinition prop in _partNumbers.PropertyList)
            {
                SeeDbPropertyDefinition dbProp = propertyList.FindProperty(prop.Id);
                if (dbProp == null)
                {
                    propertyList.Add(prop);
                }
            }
        }

        // -----------------------------------------------------------
        public SeeDbProperties GetProperties(SeeDbEquipment _equipment)
        {
            return GetProperties(_equipment.GroupName, _equipment.Name);
        }

        // -----------------------------------------------------------
        public SeeDbProperties GetProperties(string _className, string _equipmentName)
        {
            SeeDbPartNumber partNumber = FindPartNumber(_className, _equipmentName);
            if (partNumber != null)
            {
                return partNumber.PropertyList;
            }
            // Null when no part number matches the class and name.
            return null;
        }

        // -----------------------------------------------------------
        public string GetPropertyDescription(string _propertyId)
        {
            SeeDbPropertyDefinition propertyDef = this.propertyList.FindProperty(_propertyId);
            if (propertyDef != null)
            {
                return propertyDef.Description;
            }
            // An unknown property id gives an empty string rather than null.
            return "";
        }
        #endregion
    }
}
