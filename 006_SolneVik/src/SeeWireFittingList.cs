using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using devDept.Serialization;
using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot;
namespace SolneVik
{
	/// <summary>
	/// One end-fitting setting. Write and Read must keep the same field order, or every later field
	/// in the file shifts.
	/// </summary>
	[Serializable()]
	public class SeeWireEndFitting
	{
		private SeeConnectorType connectorType = SeeConnectorType.None;
		private string wireSize = "0";
		private string colorCode = "";
		private string endFitting = "";
		private double strippingLength;
		private double pullOffLength;
		private string description = "";
		private short wireCondition;
		private string equipment = "";
		private string equipmentClass = "";
		private bool twisted;
		/// <summary>
		/// Constructor
		/// </summary>
		public SeeWireEndFitting()
		{

		}

		/// <summary>
		/// Generate lookup key for a Wire End-fitting from its values
		/// </summary>
		/// <param name="_connectorType">Wire Connector Type</param>
		/// <param name="_wireSize">Wire Size</param>
		/// <param name="_color">Wire Color</param>
		/// <param name="_wireCondition">Wire Condition</param>
		static public string GenerateKey(SeeConnectorType _connectorType, string _wireSize, string _color, int _wireCondition)
		{
			// format double wire size to 2 decimals
			if (!string.IsNullOrWhiteSpace(_wireSize))
			{
				// Only the first run of digits, '.' and ',' is parsed. Text before and after it is
				// kept, so "AWG 18 x2" becomes "AWG 18.00 x2".
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				int startIndex = -1;
				int endIndex = -1;
				int charIndex = 0;
				foreach (char ch in _wireSize)
				{
					if (char.IsDigit(ch) || ch == '.' || ch == ',')
					{
						if (startIndex == -1)
						{
							startIndex = charIndex;
						}
						endIndex = charIndex;
						sb.Append(ch);
					}
					else if (startIndex != -1)
					{
						break;
					}
					charIndex++;
				}
				// If the size has no digits, or the run does not parse (for example "1.2.3"), the
				// size goes into the key unchanged.
				if (startIndex != -1)
				{
					double doubleValue = 0;
					if (PelvaVel.SeeStringUtility.StringToDouble(sb.ToString(), out doubleValue))
					{
						string string1 = "";
						string string2 = "";
						if (startIndex > 0)
						{
							string1 = _wireSize.Substring(0, startIndex);
						}
						if ((endIndex + 1) < _wireSize.Length)
						{
							string2 = _wireSize.Substring(endIndex + 1, _wireSize.Length - endIndex - 1);
						}
						// Formats to two decimals so that equal sizes written differently give one
						// key: "2.5mm" and "2.50mm" both give "2.50mm". string.Format uses the
						// current culture, so the decimal separator follows it.
						_wireSize = string1 + string.Format("{0:0.00}", doubleValue) + string2;
					}
				}
			}
			// Example: None, "2.5mm", "Red", 0 gives "None_#&#_2.50mm_#&#_Red_#&#_0". A value that
			// contains "_#&#_" makes the key ambiguous. A null size or colour gives an empty part.
			return string.Format("{0}_#&#_{1}_#&#_{2}_#&#_{3}", _connectorType, _wireSize, _color, _wireCondition);
		}

		/// <summary>
		/// Connector Type
		/// </summary>
		public SeeConnectorType ConnectorType
		{
			get
			{
				return connectorType;
			}
			set
			{
				connectorType = value;
			}
		}

		/// <summary>
		/// Wire Size
		/// </summary>
		public string WireSize
		{
			get
			{
				return wireSize;
			}
			set
			{
				wireSize = value;
			}
		}

		/// <summary>
		/// Wire Color
		/// </summary>
		public string Color
		{
			get
			{
				return colorCode;
			}
			set
			{
				colorCode = value;
			}
		}

		/// <summary>
		/// End-Fitting Code
		/// </summary>
		public string EndFitting
		{
			get
			{
				return endFitting;
			}
			set
			{
				endFitting = value;
			}
		}

		/// <summary>
		/// Stripping Length
		/// </summary>
		public double StrippingLength
		{
			get
			{
				return strippingLength;
			}
			set
			{
				strippingLength = value;
			}
		}

		/// <summary>
		/// Pull-Off Length
		/// </summary>
		public double PullOffLength
		{
			get
			{
				return pullOffLength;
			}
			set
			{
				pullOffLength = value;
			}
		}

		/// <summary>
		/// Description of wire end-fitting
		/// </summary>
		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		/// <summary>
		/// Wire Condition
		/// </summary>
		public short WireCondition
		{
			get
			{
				return wireCondition;
			}
			set
			{
				wireCondition = value;
			}
		}

		/// <summary>
		/// Wire Equipment attached to wire end-fitting
		/// </summary>
		public string Equipment
		{
			get
			{
				return equipment;
			}
			set
			{
				equipment = value;
			}
		}

		/// <summary>
		/// Equipment Class
		/// </summary>
		public string EquipmentClass
		{
			get
			{
				return equipmentClass;
			}
			set
			{
				equipmentClass = value;
			}
		}

		/// <summary>
		/// Twisted wire end-fitting
		/// </summary>
		public bool Twisted
		{
			get
			{
				return twisted;
			}
			set
			{
				twisted = value;
			}
		}

		/// <summary>
		/// Write Wire End-Fitting to end of file
		/// </summary>
		/// <param name="_writer">BinaryWriter object</param>
		public void Write(BinaryWriter _writer)
		{
			if (_writer == null)
			{
				return;
			}
			// The field order must match Read. The connector type is stored as one byte. String
			// fields must not be null, because BinaryWriter.Write(string) throws on null.
			_writer.Write((byte)connectorType);
			_writer.Write(wireSize);
			_writer.Write(colorCode);
			_writer.Write(endFitting);
			_writer.Write(strippingLength);
			_writer.Write(pullOffLength);
			_writer.Write(description);
			_writer.Write(wireCondition);
			_writer.Write(equipment);
			_writer.Write(equipmentClass);
			_writer.Write(twisted);
		}

		/// <summary>
		/// Reads a Wire End-Fitting from current stream position
		/// </summary>
		/// <param name="_reader">BinaryReader object</param>
		/// <param name="_dataVersion">Version number of the data file</param>
		/// <returns>SeeWireEndFitting object create from file.</returns>
		static public SeeWireEndFitting Read(BinaryReader _reader, int _dataVersion)
		{
			if (_reader == null)
			{
				return null;
			}
			SeeWireEndFitting wireEndFitting = new SeeWireEndFitting();
			// Reads the value that Write stores as a single byte.
			wireEndFitting.ConnectorType = (SeeConnectorType)SeeEntityWriter.ReadEnumValue(_reader, _dataVersion, true);
			// Files before version 31 stored the wire size as a double. It is turned into text
			// with the current culture.
			wireEndFitting.WireSize = _dataVersion < 31 ? _reader.ReadDouble().ToString() : _reader.ReadString();
			wireEndFitting.Color = _reader.ReadString();
			wireEndFitting.EndFitting = _reader.ReadString();
			wireEndFitting.StrippingLength = _reader.ReadDouble();
			wireEndFitting.PullOffLength = _reader.ReadDouble();
			wireEndFitting.Description = _reader.ReadString();
			wireEndFitting.WireCondition = _reader.ReadInt16();
			// Equipment, class and twisted exist only from version 50. Older files keep the
			// defaults: empty strings and false.
			if (_dataVersion >= 50)
			{
				wireEndFitting.Equipment = _reader.ReadString();
				wireEndFitting.EquipmentClass = _reader.ReadString();
				wireEndFitting.Twisted = _reader.ReadBoolean();
			}
			return wireEndFitting;
		}

		/// <summary>
		/// Clone Wire End-Fitting
		/// </summary>
		public SeeWireEndFitting Clone()
		{
			// Every field is a string or a value type, so the copy shares no changeable state with
			// this object.
			SeeWireEndFitting t = new SeeWireEndFitting();
			t.ConnectorType = this.connectorType;
			t.WireSize = this.wireSize;
			t.Color = this.colorCode;
			t.EndFitting = this.endFitting;
			t.StrippingLength = this.strippingLength;
			t.PullOffLength = this.pullOffLength;
			t.Description = this.description;
			t.WireCondition = this.wireCondition;
			t.Equipment = this.equipment;
			t.EquipmentClass = this.equipmentClass;
			t.Twisted = this.twisted;
			return t;
		}
	}

	/// <summary>
	/// XmlSerializer writes the public read/write properties. The root is "End-Fittings" and each
	/// item is an "End-Fitting" element. Count is get-only, so it is not written.
	/// </summary>
	[Serializable]
	[XmlRoot("End-Fittings")]
	public class SeeWireEndFittingList : SeeCustomProperty
	{
		/// <summary>
		/// Wire End-Fitting List
		/// </summary>
		[XmlElement("End-Fitting")]
		public List<SeeWireEndFitting> List
		{
			get
			{
				return internalList;
			}
			set
			{
				internalList = value;
			}
		}

		/// <summary>
		/// Number of Wire End-Fittings Added to List
		/// </summary>
		public int Count
		{
			get
			{
				return internalList.Count;
			}
		}

		/// <summary>
		/// Get/Set Wire End-Fitting at Index
		/// </summary>
		public SeeWireEndFitting this[int index]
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
		/// Add Wire End-Fitting to List
		/// </summary>
		public void Add(SeeWireEndFitting item)
		{
			internalList.Add(item);
		}

		/// <summary>
		/// Add All Wire End-Fittings to List
		/// </summary>
		/// <param name="_listToAdd">List to copy into this list</param>
		public void AddRange(SeeWireEndFittingList _listToAdd)
		{
			// Adds the same item objects, not copies, so a change to an item shows in both lists.
			// A null argument throws.
			this.internalList.AddRange(_listToAdd.internalList);
		}

		/// <summary>
		/// Clone Wire End-Fitting List
		/// </summary>
		public SeeWireEndFittingList Clone()
		{
			// Deep copy: each item is cloned.
			SeeWireEndFittingList t = new SeeWireEndFittingList();
			this.internalList.ForEach(delegate (SeeWireEndFitting wireEndFitting)
			{
				t.Add(wireEndFitting.Clone());
			});
			return t;
		}

		/// <summary>
		/// Clear List of Wire End-Fittings
		/// </summary>
		public void Clear()
		{
			internalList.Clear();
		}

		/// <summary>
		/// Writes the Wire End-Fitting List as an Xml
		/// </summary>
		/// <param name="_writer"> XmlWriter</param>
		public void WriteAsXML(XmlWriter _writer)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(SeeWireEndFittingList));
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			// An empty prefix and namespace stop the serializer from adding the xsi/xsd namespace
			// declarations to the root.
			ns.Add("", "");
			xmlSerializer.Serialize(_writer, this, ns);
		}

		/// <summary>
		/// Read a Wire End-Fitting List from Xml
		/// </summary>
		/// <param name="_reader">XmlReader</param>
		/// <returns></returns>
		public static SeeWireEndFittingList ReadFromXML(XmlTextReader _reader)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(SeeWireEndFittingList));
			// ReadSubtree limits deserialization to the current element and its children. The
			// reader must be on the "End-Fittings" element, or ReadSubtree throws.
			return (SeeWireEndFittingList)xmlSerializer.Deserialize(_reader.ReadSubtree());
		}

		#region Private Fields
		private List<SeeWireEndFitting> internalList = new List<SeeWireEndFitting>();
		#endregion

		#region SeeCustomProperty (private, protected overrides, public)
		/// <summary>
		/// Writes the custom property to the end of the file
		/// </summary>
		/// <param name="_writer">BinaryWriter object</param>
		protected override void WriteCustom(BinaryWriter _writer)
		{
			if (_writer == null)
			{
				return;
			}
			// Order: base data, then the item count, then the items. ReadCustom must read them in
			// this same order.
			base.WriteCustom(_writer);
			_writer.Write(internalList.Count);
			this.internalList.ForEach(delegate (SeeWireEndFitting wireEndFitting)
			{
				wireEndFitting.Write(_writer);
			});
		}

		/// <summary>
		/// Reads the custom property from file
		/// </summary>
		/// <param name="_reader">BinaryReader object</param>
		/// <param name="_dataVersion">Version number of the data file</param>
		protected override void ReadCustom(BinaryReader _reader, int _dataVersion)
		{
			if (_reader == null)
			{
				return;
			}
			base.ReadCustom(_reader, _dataVersion);
			// Clears first so that reading into an object that is already in use replaces its
			// items instead of adding to them.
			this.internalList.Clear();
			int count = _reader.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				// Never null here, because the reader was checked above.
				SeeWireEndFitting t = SeeWireEndFitting.Read(_reader, _dataVersion);
				this.internalList.Add(t);
			}
		}
		#endregion
	}
}
