/*
 * Keeps a string-keyed set of assembly label records with a dirty flag, and reads and writes them
 * in a binary layout. The dictionary subclass sets its own flag on each add, replace, successful
 * remove or clearing of a non-empty set, and IsModified also asks every record for its flag. Write
 * emits a count of non-null records followed by key and record pairs. Read clears the set,
 * rebuilds it from that layout and then drops the flag, since its own Adds would otherwise mark a
 * freshly loaded set as changed. Each record carries an id that defaults to a GUID string, label
 * texts and a print option, and its setters flag a change only when the value differs and tracking
 * is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace PelvaVel
{
    public class SeeDbAssemblies : Dictionary<String, SeeDbAssembly>
    {
        private bool modified = false;
        public SeeDbAssemblies()
            : base()
        {
        }
        public SeeDbAssemblies(IEqualityComparer<String> comparer)
            : base(comparer)
        {
        }
        /// <summary>
        /// These members hide the Dictionary ones with new rather than override them, so calls made
        /// through a Dictionary&lt;String, SeeDbAssembly&gt; or interface reference reach the base
        /// versions and leave the flag untouched.
        /// </summary>
        public new SeeDbAssembly this[String key]
        {
            get
            {
                return base[key];
            }
            set
            {
                base[key] = value;
                modified = true;
            }
        }
        public new void Add(String key, SeeDbAssembly value)
        {
            base.Add(key, value);
            modified = true;
        }
        /// <summary>
        /// Clearing an already empty set leaves the flag as it was, because the count before and
        /// after are both zero.
        /// </summary>
        public new void Clear()
        {
            int count = Count;
            base.Clear();
            if (Count != count)
            {
                modified = true;
            }
        }
        public new bool Remove(String key)
        {
            bool success = base.Remove(key);
            if (success)
            {
                modified = true;
            }
            return success;
        }
        /// <summary>
        /// Returns true as soon as either the set itself or any one record reports a change.
        /// </summary>
        public bool IsModified()
        {
            if (modified)
            {
                return true;
            }
            foreach(SeeDbAssembly o in this.Values)
            {
                if(o.IsModified)
                {
                    return true;
                }
            }
            return false;
        }
        public void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            // Null values are skipped both in this count and in the loop below, so the count
            // written always equals the number of key and record pairs that follow, which Read
            // relies on.
            int count = 0;
            foreach (SeeDbAssembly item in this.Values)
            {
                if (item != null)
                {
                    count++;
                }
            }
            writer.Write(count);
            foreach (String key in this.Keys)
            {
                SeeDbAssembly value = this[key];
                if (value != null)
                {
                    writer.Write(key);
                    value.Write(writer);
                }
            }
        }
        /// <summary>
        /// Expects the layout Write produces; dataVersion is passed on to each record so that older
        /// streams without the description field still load.
        /// </summary>
        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            this.Clear();
            int count = reader.ReadInt32();
            String key = "";
            for (int i = 0; i < count; i++)
            {
                key = reader.ReadString();
                SeeDbAssembly item = SeeDbAssembly.Read(reader, dataVersion);
                // Dictionary.Add throws ArgumentException for a key already present, so a stream
                // holding the same key twice stops the load partway.
                this.Add(key, item);
            }

            // The Clear and Add calls above set the flag, so it is reset here to make a
            // just-loaded set count as unchanged.
            modified = false;
        }
    }
    /// <summary>
    /// A single assembly record: an id, four label texts and whether labels are used on print;
    /// constructors assign fields directly, so a new record starts unmodified.
    /// </summary>
    public class SeeDbAssembly : SeeDbData
    {
        private bool modified = false;
        private String id = "";
        private String functionLabelText = "";
        private String locationLabelText = "";
        private String productLabelText = "";
        private String descriptionLabelText = "";
        
        private bool useLabelOnPrint = true;
        /// <summary>
        /// While false, setters store values without marking a change; ReadData turns it off during
        /// loading and restores the earlier value afterwards.
        /// </summary>
        private bool useModifyFlag = true;

        public SeeDbAssembly()
        {
            id = System.Guid.NewGuid().ToString();
        }
        public SeeDbAssembly(String _functionLabelText, String _locationLabelText, String _productLabelText)
        {
            id = System.Guid.NewGuid().ToString();
            functionLabelText = _functionLabelText;
            locationLabelText = _locationLabelText;
            productLabelText = _productLabelText;
        }
        /// <summary>
        /// The chained constructor first assigns a new GUID, which is then replaced by the given
        /// id.
        /// </summary>
        public SeeDbAssembly(String _id, String _functionLabelText, String _locationLabelText, String _productLabelText)
            : this(_functionLabelText, _locationLabelText, _productLabelText)
        {
            id = _id;
        }

        public String Id
        {
            get { return id; }
            set
            {
                if (useModifyFlag)
                {
                    if (id != value) modified = true;
                }
                id = value;
            }
        }
        public String FunctionLabelText
        {
            get { return functionLabelText; }
            set
            {
                if (useModifyFlag)
                {
                    if (functionLabelText != value) modified = true;
                }
                functionLabelText = value;
            }
        }
        public String LocationLabelText
        {
            get { return locationLabelText; }
            set
            {
                if (useModifyFlag)
                {
                    if (locationLabelText != value) modified = true;
                }
                locationLabelText = value;
            }
        }
        public String ProductLabelText
        {
            get { return productLabelText; }
            set
            {
                if (useModifyFlag)
                {
                    if (productLabelText != value) modified = true;
                }
                productLabelText = value;
            }
        }
        public String DescriptionLabelText
        {
            get { return descriptionLabelText; }
            set
            {
                if (useModifyFlag)
                {
                    if (descriptionLabelText != value) modified = true;
                }
                descriptionLabelText = value;
            }
        }
        public bool UseLabelOnPrint
        {
            get { return useLabelOnPrint; }
            set
            {
                if (useModifyFlag)
                {
                    if (useLabelOnPrint != value) modified = true;
                }
                useLabelOnPrint = value;
            }
        }
        public bool IsModified
        {
            get { return modified; }
        }
        /// <summary>
        /// Tells ids in GUID form apart from other strings assigned to Id; a null or empty id gives
        /// false without parsing.
        /// </summary>
        public bool IsIdGuid()
        {
            if(String.IsNullOrEmpty(id)) return false;
            Guid guid;
            return Guid.TryParse(this.id, out guid);
        }
        /// <summary>
        /// Field order must match ReadData: the description comes last, after the boolean, because
        /// it is only present from data version 30.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            writer.Write(id);
            writer.Write(functionLabelText);
            writer.Write(locationLabelText);
            writer.Write(productLabelText);
            writer.Write(useLabelOnPrint);
            writer.Write(descriptionLabelText);
        }
        public static SeeDbAssembly Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            // The fresh GUID from this constructor is overwritten by the id read from the stream.
            SeeDbAssembly item = new SeeDbAssembly();
            item.ReadData(reader, dataVersion);
            return item;
        }
        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }
            bool oldModifyFlag = useModifyFlag;
            useModifyFlag = false;

            this.Id = reader.ReadString();
            this.FunctionLabelText = reader.ReadString();
            this.LocationLabelText = reader.ReadString();
            this.ProductLabelText = reader.ReadString();
            this.UseLabelOnPrint = reader.ReadBoolean();
            // Older streams end the record after the boolean, so the description keeps its empty
            // default.
            if (dataVersion > 29) // DataVersion 30 and above
            {
                this.DescriptionLabelText = reader.ReadString();
            }

            useModifyFlag = oldModifyFlag;  
        }
        protected override SeeDbData CreateDbData()
        {
            return new SeeDbAssembly();
        }
    }
}
