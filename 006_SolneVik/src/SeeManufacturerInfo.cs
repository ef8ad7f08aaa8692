using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace SolneVik
{
	using PelvaVel;

	/// <summary>
	/// Symbol library for each manufacturer. Each manufacturer has its own library to be mapped.
	/// </summary>
	[Serializable()]
	[XmlType(TypeName = "ManufacturerInfo")]
	public class SeeManufacturerInfo : ISeeKeyData<string>
	{
		/// <summary>
		/// manufacturer name
		/// </summary>
		private string manufacturer = "";

		/// <summary>
		/// symbol library name
		/// </summary>
		private string symbolLibrary = "";

		/// <summary>
		/// Set to true only by the Manufacturer and SymbolLibrary setters when the value actually
		/// changes. Only ResetModifiedFlag clears it.
		/// </summary>
		private bool modified = false;

		/// <summary>
		/// Constructor for default info
		/// </summary>
		public SeeManufacturerInfo()
		{			
		}
		/// <summary>
		/// Assigns the fields directly rather than through the setters, so a new instance starts
		/// unmodified.
		/// </summary>
		public SeeManufacturerInfo(string _manufacturer, string _symbolLibrary)
		{
			this.manufacturer = _manufacturer;
			this.symbolLibrary = _symbolLibrary;
		}

		/// <summary>
		/// This is a key for see dictionary
		/// </summary>
		[XmlAttribute()]
		public string Manufacturer
		{
			get { return manufacturer; }

			set
			{
				// The comparison is ordinal and case-sensitive. Changing "Abc" to "abc" marks the
				// entry modified, even though the list looks keys up without regard to case.
				if (manufacturer != value)
					this.modified = true;
				this.manufacturer = value;
			}
		}
		
		/// <summary>
		/// to be mapped
		/// </summary>
		[XmlAttribute()]
		public string SymbolLibrary
		{
			get { return symbolLibrary; }

			set
			{
				if (symbolLibrary != value)
					this.modified = true;
				this.symbolLibrary = value;
			}
		}		

        /// <summary>
        /// Implement ISeeKeyData interface
        /// </summary>
        [XmlIgnore()]
        public string Id
        {
            // Id is the dictionary key, so setting it renames the manufacturer and also raises the
            // modified flag. It is ignored in XML because Manufacturer already carries the same
            // value.
            get { return this.Manufacturer; }
            set { this.Manufacturer = value; }			
		}

        public bool IsModified()
        {
            return this.modified;
        }
        public void ResetModifiedFlag()
        {
            this.modified = false;
        }
    }  //end of SeeManufacturerInfo class

    /// <summary>
    /// The wire coloring is determined by a wire color
    /// </summary>
    [Serializable()]
    public class SeeWireColor : IEquatable<SeeWireColor>
    {
        /// <summary>
        /// The default code is black
        /// </summary>
        string wireColor = "BK";

        /// <summary>
        /// The color displayed on screen
        /// </summary>
        Color color = Color.Black;

        /// <summary>
        /// Empty constructor for serialization
        /// </summary>
        public SeeWireColor()
        {
        }

        /// <summary>
        /// Only the code is set here; Color stays at its default of black. Read relies on this and
        /// assigns the color afterwards.
        /// </summary>
        public SeeWireColor(string code)
        {
            wireColor = code;
        }

        /// <summary>
        /// Constructor for creating an instance for a specified code and value.
        /// For example, an ethernet cable equipment code is 'GN-WH-BL'(GreenWhiteBlue)
        /// or Duplex Multi . 3 pair balanced twisted pair plus drain wire connection for RS422. color val 'RD'
        /// </summary>
        /// <param name="code"></param>
        /// <param name="color"></param>
        public SeeWireColor(string code, Color color)
        {
            this.wireColor = code;
            this.Color = color;
        }

        /// <summary>
        /// wire color code. ex. GN-WH-BL for RJ45 ethernet
        /// </summary>
        public string WireColor
        {
            get{ return wireColor;}
            set{ wireColor = value;}
        }

        /// <summary>
        /// The color on See team display
        /// </summary>
        [XmlIgnore()]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// This is the XML form of the color, because Color itself is ignored by the serializer.
        /// ColorTranslator writes a known name for named colors and "#RRGGBB" otherwise, so the
        /// alpha channel is not kept.
        /// </summary>
        public string HtmlColor
        {
            get
            {
                return ColorTranslator.ToHtml(color);
            }
            set
            {
                color = ColorTranslator.FromHtml(value);
            }
        }

        /// <summary>
		/// Writes data to the given stream
		/// </summary>
        public void Write(BinaryWriter writer)
        {
            // A null writer writes nothing, so no record for this color reaches the stream.
            if (writer == null)
                return;

            // Write code, RChar
            if(WireColor == null)
            {
                // A null code is stored as the literal text "Undefined" so that Read, which always
                // reads a string first, stays in step. Reading it back gives "Undefined", not
                // null.
                writer.Write("Undefined");
            }
            else
            {
                writer.Write(WireColor);
            }

            // Write color, or GDI+ int value.
            writer.Write(Color.ToArgb());
        }

        /// <summary>
        /// Read from the stream
        /// </summary>
        public static SeeWireColor Read(BinaryReader reader, int dataVersion)
        {
            // Expects the layout Write produces: a length-prefixed code, then a 32-bit ARGB value.
            // dataVersion does not change that layout.
            if (reader == null)
                return null;

            // Read code.
            string code = reader.ReadString();

            // Read ARGB value.
            int argb = reader.ReadInt32();

            // Build SeeWireColor
            SeeWireColor newColor = new SeeWireColor(code);
            // FromArgb gives an unnamed Color. Lookups compare by ToArgb, so it still matches a
            // named color with the same value, such as Color.Black.
            newColor.Color = Color.FromArgb(argb);

            return newColor;

        } // end of Read method

        /// <summary>
        /// Creates a copy of this wire color
        /// </summary>
        /// <returns></returns>
        public SeeWireColor Clone()
        {
            return new SeeWireColor(this.wireColor, this.color);
        }

        /// <summary>
        /// Two wire colors are equal when both the code and the ARGB value match.
        /// </summary>
        /// 
        /// <param name="other"></param>
        /// <returns></returns>
        public virtual bool Equals(SeeWireColor other)
        {
            // Codes are compared ordinally and case-sensitively. Colors are compared by ARGB
            // value, so a named color equals an unnamed color with the same value.
            if (other.WireColor == this.WireColor)
            {
                if (other.Color.ToArgb() == this.Color.ToArgb())
                    return true;
            }
            return false;
        }

    }  //end of SeeWireColor class

    /// <summary>
    /// This is a main data object holds manufacturer and symbol library mapping information
    /// </summary>
    [Serializable()]
	[XmlRoot("ManufacturerInfoList", IsNullable = false)]
	public class SeeManufacturerInfoList : SeeDictionaryList<string, SeeManufacturerInfo>
    {
		/// <summary>
		/// To be compared to the file data version
		/// </summary> 
		const int CurrentVersion = 1;

        /// <summary>
        /// Constructor with case-insensitive skey
        /// </summary>
		public SeeManufacturerInfoList() : base(StringComparer.OrdinalIgnoreCase)
		{			
		}

		/// <summary>
		/// Read data from the xml file.
		/// This reads only Manufacturer list.
		/// </summary>
		/// <param name="_filePath"></param>
		/// <returns></returns>
		public bool ReadFromXML(string _filePath)
		{
			// A missing file returns false and leaves the current entries untouched.
			if (!File.Exists(_filePath))
				return false;

			try
			{
				bool succeed = true;
				using (XmlTextReader reader = new XmlTextReader(_filePath))
				{
					// With no resolver, no external DTDs or entities are fetched while reading.
					reader.XmlResolver = null;

					// Skips forward to the root element written by WriteToXML. If the document
					// ends first, the method returns false and the list is unchanged.
					while (reader.Name != "ManufacturerMappingSettings")
					{
						if (!reader.Read())
							return false;
					}

					// data version
					int dataVersion = 0;
					// A root element with no attributes counts as version 0. A DataVersion that is
					// absent or not a number makes Parse throw, which ends up as false.
					if (reader.HasAttributes)
						dataVersion = Int32.Parse(reader.GetAttribute("DataVersion"));

					// Files newer than CurrentVersion are refused: the method returns false and
					// the list is left as it was.
					if (dataVersion <= CurrentVersion)
					{
						// Read Manufacturer list part
						reader.ReadToFollowing("ManufacturerInfoList");
						// Only the ManufacturerInfoList subtree is deserialized, because
						// WriteToXML nests the list inside the settings root.
						XmlSerializer serializer = new XmlSerializer(typeof(SeeManufacturerInfoList));
						SeeManufacturerInfoList manufacturerListData = (SeeManufacturerInfoList)serializer.Deserialize(reader.ReadSubtree());

						// Clearing happens only after deserialization has succeeded, so a
						// malformed list leaves the previous entries in place.
						this.Clear();
						// Entries whose Manufacturer or SymbolLibrary is empty or whitespace are
						// dropped rather than loaded.
						if (manufacturerListData != null)
						{
							// disable signaling to reduce computing time
							this.AddRange(manufacturerListData.Where(item => !string.IsNullOrWhiteSpace(item.Manufacturer) && !string.IsNullOrWhiteSpace(item.SymbolLibrary)), false);
						}

                        // Data just loaded from the file counts as unmodified.
                        this.ResetModifiedFlag();
					}
					else
					{
						succeed = false;
					}
					reader.Close();
				}
				return succeed;
			}
			catch (Exception)
			{
				// Any exception during reading, including a bad DataVersion, is reported as false.
				return false;
			}
		}  //end of ReadFromXML
		
		
		/// <summary>
		/// Saves manufacturer data to XML file
		/// </summary>
		/// <param name="_filePath"></param>
		/// <returns></returns>
		public bool WriteToXML(string _filePath)
		{			
			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;

				// The empty prefix and namespace stop the serializer from adding the default xsi
				// and xsd declarations to the list element.
				XmlSerializerNamespaces temp = new XmlSerializerNamespaces();
				temp.Add("", "");

				using (XmlWriter writer = XmlWriter.Create(_filePath, settings))
				{
					// The root name and the DataVersion attribute must match what ReadFromXML
					// looks for, or the file cannot be read back.
					writer.WriteStartElement("ManufacturerMappingSettings");
					writer.WriteAttributeString("DataVersion", CurrentVersion.ToString());
					
					XmlSerializer serializer = new XmlSerializer(typeof(SeeManufacturerInfoList));
					serializer.Serialize( writer, this, temp);

					writer.WriteEndElement();
					writer.Close();
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
			
		}  //end of WriteToXML method
        
    }  //end of SeeManufacturerInfoList class

	/// <summary>
	/// The wire color list serializable class
	/// </summary>
	[Serializable()]
	[XmlRoot("Colors")]
	public class SeeWireColorList : SeeCustomProperty
	{
		// The internal list of wire colors
		private List<SeeWireColor> internalList = new List<SeeWireColor>();

		/// <summary>
		/// Empty Constructor for serialization
		/// </summary>
		public SeeWireColorList()
		{
		}

		/// <summary>
		/// Gets the number of wire colors.
		/// </summary>
		public int Count
		{
			get { return internalList.Count; }
		}

		/// <summary>
		/// Gets wire colors.
		/// </summary>
		[XmlElement("Color")]
		public List<SeeWireColor> List
		{
			get { return internalList; }
		}

		/// <summary>
		/// A (re)initializes colors with the default colors.
		/// </summary>
		public void InitializeWithDefaultColors()
		{
			// Replaces any existing entries. All codes and ARGB values here are distinct, which
			// matters because the lookups below use SingleOrDefault and throw when two entries
			// share a code or a color.
			internalList.Clear();

            internalList.Add(new SeeWireColor("BK", Color.Black));
            internalList.Add(new SeeWireColor("BU", Color.Blue));
            internalList.Add(new SeeWireColor("BN", Color.Brown));
            internalList.Add(new SeeWireColor("GN", Color.Green));
            internalList.Add(new SeeWireColor("GY", Color.Gray));
            internalList.Add(new SeeWireColor("OG", Color.Orange));
            internalList.Add(new SeeWireColor("PK", Color.Pink));
            internalList.Add(new SeeWireColor("PL", Color.Purple));
            internalList.Add(new SeeWireColor("RD", Color.Red));
            internalList.Add(new SeeWireColor("YE", Color.Yellow));
            internalList.Add(new SeeWireColor("VT", Color.Violet));
            internalList.Add(new SeeWireColor("WH", Color.White));
        }

        /// <summary>
        /// The indexer for retrieving specific items.
        /// </summary>
        public SeeWireColor this[int index]
        {
            get
            {
                return internalList[index];
            }

            set
            {
                internalList[index] = value;
            }
        }

        /// <summary>
        /// Adds the specificed item to the list.
        /// </summary>
        /// <param name="item">The specific wire color to add.</param>
        public void Add(SeeWireColor item)
        {
            internalList.Add(item);
        }

        /// <summary>
        /// Gets the matching index if found, -1 if not.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(SeeWireColor item)
        {
            return internalList.IndexOf(item);
        }

        /// <summary>
        /// Removes an item at the specified index from the list.
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            internalList.RemoveAt(index);
        }

        /// <summary>
        /// Searches for an element that matches the conditions defined by the predicate 
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        public int FindIndex(Predicate<SeeWireColor> match)
        {
            return internalList.FindIndex(match);
        }

        /// <summary>
        /// Reads to the matching type
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="dataVersion"></param>
        /// <returns></returns>
        public static new SeeCustomProperty Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // Files before version 11 have no SeeCustomProperty header, only a count and the
            // colors. They are read straight into a new list.
            if (dataVersion < 11)
            {
                // old data
                SeeWireColorList wireColors = new SeeWireColorList();
                wireColors.ReadCustom(reader, dataVersion);
                return wireColors;
            }

            // From version 11 on, the base class reads the stream and decides the concrete type.
            return SeeCustomProperty.Read(reader, dataVersion);

        }

        /// <summary>
        /// Returns "BK" when no entry has exactly this ARGB value. Throws if more than one entry
        /// has it.
        /// </summary>
        public string GetWireColorFromColor(System.Drawing.Color color)
        {
            string val = "BK";
            SeeWireColor foundColor = internalList.SingleOrDefault(mapColor => mapColor.Color.ToArgb() == color.ToArgb());
            if (foundColor != null)
                val = foundColor.WireColor;
            return val;
        }

        /// <summary>
        /// The code match is ordinal and case-sensitive. An unknown code gives black.
        /// </summary>
        public System.Drawing.Color GetColorFromWireColor(string wireColor)
        {
            System.Drawing.Color color = System.Drawing.Color.Black;
            SeeWireColor foundColor = internalList.SingleOrDefault(mapColor => mapColor.WireColor == wireColor);
            if (foundColor != null)
                color = foundColor.Color;
            return color;
        }

        /// <summary>
        /// Creates a copy of this wire color list
        /// </summary>
        /// <returns></returns>
        public SeeWireColorList Clone()
        {
            // Each entry is cloned, so editing the copy's colors does not change this list.
            SeeWireColorList newWireColorList = new SeeWireColorList();
            foreach (SeeWireColor wireColor in this.internalList)
                newWireColorList.Add(wireColor.Clone());
            return newWireColorList;
        }

        /// <summary>
        /// Removes all wire colors
        /// </summary>
        public void Clear()
        {
            this.internalList.Clear();
        }

        /// <summary>
        /// Writes data to the given stream
        /// </summary>
        protected override void WriteCustom(BinaryWriter writer)
        {
            if (writer == null)
                return;

            // The base data comes before the count, matching the read order for version 11 and
            // later.
            base.WriteCustom(writer);

            // Write the number of colors
            writer.Write(internalList.Count);

            // Write the colors
            for (int i = 0; i < internalList.Count; i++)
                internalList[i].Write(writer);
        }

        /// <summary>
        /// Read from the stream
        /// </summary>
        protected override void ReadCustom(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            // Reading replaces the existing entries rather than merging into them.
            internalList.Clear();

            int count = 0;

            // Files before version 11 carry no base data, so the count follows immediately.
            if (dataVersion < 11)
            {
                // Read number od wire colors
                count = reader.ReadInt32();

                // Read each SeeColor
                for (int i = 0; i < count; i++)
                {
                    SeeWireColor wireColor = SeeWireColor.Read(reader, dataVersion);
                    // Entries are merged through UpdateWireColorList, so a repeated code or color
                    // in the file replaces an entry instead of adding a duplicate.
                    UpdateWireColorList(wireColor);
                }

                return;
            }

            base.ReadCustom(reader, dataVersion);

            // Read number od wire colors
            count = reader.ReadInt32();

            // Read each SeeColor
            for (int i = 0; i < count; i++ )
            {
                SeeWireColor wireColor = SeeWireColor.Read(reader, dataVersion);
                UpdateWireColorList(wireColor);
            }
        }

        /// <summary>
        /// Check if it's existing
        /// </summary>
        /// <param name="wireColor"></param>
        private void UpdateWireColorList(SeeWireColor wireColor)
        {
            // Matches by ARGB value or by code, and replaces the match at the same index. For
            // example, reading "BK" with a different color replaces index 0 of the default list.
            // Throws if one entry matches by color and another matches by code.
            SeeWireColor currentWireColor = internalList.SingleOrDefault(map => map.Color.ToArgb() == wireColor.Color.ToArgb() ||
                                                                        map.WireColor.Equals(wireColor.WireColor) );
            if (currentWireColor != null)
            {
                int index = internalList.IndexOf(currentWireColor);
                internalList.RemoveAt(index);
                internalList.Insert(index, wireColor);
            }
            else
                internalList.Add(wireColor);
        }

    } //end of SeeWireColorList class
}  //end of namespace
