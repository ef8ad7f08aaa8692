/*
 * Describes how drill holes are laid out in a copper busbar connection area, and keeps a catalogue
 * of such layouts. Each arrangement holds the area size, a grid of rows and columns with their
 * spacings, an interlacing flag and a hole diameter, and can write itself to and read itself from
 * a binary stream. The list class owns a collection of arrangements. It can fill the collection
 * with a built-in set, look up an arrangement by area size and deep-copy itself. It stores the
 * collection either as XML through XmlSerializer or in binary after the SeeCustomProperty base
 * data, with a count before the entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using PelvaVel;
using SolneVik;

namespace SolneVik
{
    /// <summary>
    /// XmlSerializer handles this type as a list element through its public settable properties and
    /// implicit parameterless constructor.
    /// </summary>
    [Serializable()]
    public class SeeCopperBusbarDrillHoleArrangement
    {
        public double ConnectionAreaWidth { get; set; }
        public double ConnectionAreaHeight { get; set; }
        public double ShapeRowSpacing { get; set; }
        public double ShapeColumnSpacing { get; set; }
        /// <summary>
        /// The row and column counts are 16-bit unsigned values, so each takes two bytes in the
        /// stream, while the doubles take eight.
        /// </summary>
        public ushort ShapeRowCount { get; set; }
        public ushort ShapeColumnCount { get; set; }
        public bool ShapeInterlacing { get; set; }
        public double HoleDiameter { get; set; }

        /// <summary>
        /// Field order here differs from property declaration order: the two counts come straight
        /// after the area size, before the spacings. Read relies on this exact order, so a new
        /// field must be added at the same position in both methods.
        /// </summary>
        public void Write(BinaryWriter _writer)
        {
            if (_writer == null)
            {
                return;
            }

            _writer.Write(ConnectionAreaWidth);
            _writer.Write(ConnectionAreaHeight);
            _writer.Write(ShapeRowCount);
            _writer.Write(ShapeColumnCount);
            _writer.Write(ShapeRowSpacing);
            _writer.Write(ShapeColumnSpacing);
            _writer.Write(ShapeInterlacing);
            _writer.Write(HoleDiameter);
        }

        /// <summary>
        /// Returns null only for a null reader. Otherwise it always builds an arrangement from the
        /// next 45 bytes: five doubles, two ushorts and one bool.
        /// </summary>
        public static SeeCopperBusbarDrillHoleArrangement Read(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
            {
                return null;
            }

            // Object initializer assignments run top to bottom, so the reads consume the stream in
            // the listed order, which matches Write.
            return new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = _reader.ReadDouble(),
                ConnectionAreaHeight = _reader.ReadDouble(),
                ShapeRowCount = _reader.ReadUInt16(),
                ShapeColumnCount = _reader.ReadUInt16(),
                ShapeRowSpacing = _reader.ReadDouble(),
                ShapeColumnSpacing = _reader.ReadDouble(),
                ShapeInterlacing = _reader.ReadBoolean(),
                HoleDiameter = _reader.ReadDouble()
            };
        }

        /// <summary>
        /// Every property is a value type, so the copy shares nothing with the source and can be
        /// edited independently.
        /// </summary>
        public SeeCopperBusbarDrillHoleArrangement Clone()
        {
            return new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = ConnectionAreaWidth,
                ConnectionAreaHeight = ConnectionAreaHeight,
                ShapeRowCount = ShapeRowCount,
                ShapeColumnCount = ShapeColumnCount,
                ShapeRowSpacing = ShapeRowSpacing,
                ShapeColumnSpacing = ShapeColumnSpacing,
                ShapeInterlacing = ShapeInterlacing,
                HoleDiameter = HoleDiameter
            };
        }

        /// <summary>
        /// Replaces the first run of digits, dots and commas in a string with that number formatted
        /// to two decimals, keeping the text around it. The input comes back unchanged when it is
        /// null, empty or whitespace, when it has no such run, or when
        /// SeeStringUtility.StringToDouble rejects the run.
        /// </summary>
        private static string FormatDoubleString(string _doubleString)
        {
            string result = _doubleString;
            if (!string.IsNullOrWhiteSpace(_doubleString))
            {
                StringBuilder doubleStringBuilder = new StringBuilder();
                int firstDoubleCharPosition = -1;
                int lastDoubleCharPosition = -1;
                int i = 0;
                // Characters before the run are skipped. The first non-matching character after
                // the run starts stops the loop, so any later number in the string is ignored.
                foreach (char character in result)
                {
                    if (char.IsDigit(character) || character == '.' || character == ',')
                    {
                        if (firstDoubleCharPosition == -1)
                        {
                            firstDoubleCharPosition = i;
                        }
                        lastDoubleCharPosition = i;
                        doubleStringBuilder.Append(character);
                    }
                    else if (firstDoubleCharPosition != -1)
                    {
                        break;
                    }
                    ++i;
                }

                // Example: for "M6x12" the run is "6" at index 1, so the prefix is "M" and the
                // suffix is "x12". If parsing succeeds, the result is "M6.00x12" under a culture
                // that uses a dot as decimal separator.
                if (firstDoubleCharPosition != -1)
                {
                    double doubleResult = 0.0;
                    if (SeeStringUtility.StringToDouble(doubleStringBuilder.ToString(), out doubleResult))
                    {
                        string prefix = "";
                        string suffix = "";
                        if (firstDoubleCharPosition > 0)
                        {
                            prefix = result.Substring(0, firstDoubleCharPosition);
                        }
                        // The suffix starts right after the last run character. When the run
                        // reaches the end of the string, the suffix stays empty.
                        if (lastDoubleCharPosition + 1 < result.Length)
                        {
                            suffix = result.Substring(lastDoubleCharPosition + 1, result.Length - lastDoubleCharPosition - 1);
                        }
                        // The format gives exactly two decimals in the current culture, so 5.5
                        // becomes "5.50" and 9 becomes "9.00".
                        result = prefix + String.Format("{0:0.00}", doubleResult) + suffix;
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// The XmlRoot and XmlElement names set the XML shape: a DrillHoleArrangements root with one
    /// DrillHoleArrangement element per entry.
    /// </summary>
    [Serializable()]
    [XmlRoot("DrillHoleArrangements")]
    public class SeeCopperBusbarDrillHoleArrangementList : SeeCustomProperty
    {
        /// <summary>
        /// Initialized inline, so a new instance starts with an empty, non-null list.
        /// </summary>
        [XmlElement("DrillHoleArrangement")]
        public List<SeeCopperBusbarDrillHoleArrangement> List { get; set; } = new List<SeeCopperBusbarDrillHoleArrangement>();

        /// <summary>
        /// Clears the list first, which discards any arrangements already present, then adds
        /// sixteen fixed layouts. No two defaults share the same width and height, so a size lookup
        /// matches at most one of them.
        /// </summary>
        public void InitializeWithDefaultArrangements()
        {
            List.Clear();
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 12,
                ConnectionAreaHeight = 12,
                ShapeRowCount = 1,
                ShapeColumnCount = 1,
                ShapeRowSpacing = 10,
                ShapeColumnSpacing = 10,
                ShapeInterlacing = false,
                HoleDiameter = 5.5
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 15,
                ConnectionAreaHeight = 15,
                ShapeRowCount = 1,
                ShapeColumnCount = 1,
                ShapeRowSpacing = 10,
                ShapeColumnSpacing = 10,
                ShapeInterlacing = false,
                HoleDiameter = 6.6
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 20,
                ConnectionAreaHeight = 20,
                ShapeRowCount = 1,
                ShapeColumnCount = 1,
                ShapeRowSpacing = 10,
                ShapeColumnSpacing = 10,
                ShapeInterlacing = false,
                HoleDiameter = 9
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 25,
                ConnectionAreaHeight = 25,
                ShapeRowCount = 1,
                ShapeColumnCount = 1,
                ShapeRowSpacing = 20,
                ShapeColumnSpacing = 20,
                ShapeInterlacing = false,
                HoleDiameter = 11
            });
            // This is the first two-column default: a 55 by 25 area with one row of two holes
            // whose column spacing is 30.
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 55,
                ConnectionAreaHeight = 25,
                ShapeRowCount = 1,
                ShapeColumnCount = 2,
                ShapeRowSpacing = 20,
                ShapeColumnSpacing = 30,
                ShapeInterlacing = false,
                HoleDiameter = 11
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 30,
                ConnectionAreaHeight = 30,
                ShapeRowCount = 1,
                ShapeColumnCount = 1,
                ShapeRowSpacing = 20,
                ShapeColumnSpacing = 20,
                ShapeInterlacing = false,
                HoleDiameter = 11
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 60,
                ConnectionAreaHeight = 30,
                ShapeRowCount = 1,
                ShapeColumnCount = 2,
                ShapeRowSpacing = 20,
                ShapeColumnSpacing = 30,
                ShapeInterlacing = false,
                HoleDiameter = 11
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 40,
                ConnectionAreaHeight = 40,
                ShapeRowCount = 1,
                ShapeColumnCount = 1,
                ShapeRowSpacing = 20,
                ShapeColumnSpacing = 20,
                ShapeInterlacing = false,
                HoleDiameter = 13.5
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 80,
                ConnectionAreaHeight = 40,
                ShapeRowCount = 1,
                ShapeColumnCount = 2,
                ShapeRowSpacing = 20,
                ShapeColumnSpacing = 40,
                ShapeInterlacing = false,
                HoleDiameter = 13.5
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 50,
                ConnectionAreaHeight = 50,
                ShapeRowCount = 1,
                ShapeColumnCount = 1,
                ShapeRowSpacing = 20,
                ShapeColumnSpacing = 20,
                ShapeInterlacing = false,
                HoleDiameter = 13.5
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 80,
                ConnectionAreaHeight = 50,
                ShapeRowCount = 1,
                ShapeColumnCount = 2,
                ShapeRowSpacing = 20,
                ShapeColumnSpacing = 40,
                ShapeInterlacing = false,
                HoleDiameter = 13.5
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 80,
                ConnectionAreaHeight = 60,
                ShapeRowCount = 1,
                ShapeColumnCount = 2,
                ShapeRowSpacing = 20,
                ShapeColumnSpacing = 40,
                ShapeInterlacing = false,
                HoleDiameter = 13.5
            });
            // This is the only default with interlacing turned on: a 2 by 2 grid with spacing 26
            // in both directions in a 60 by 60 area.
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 60,
                ConnectionAreaHeight = 60,
                ShapeRowCount = 2,
                ShapeColumnCount = 2,
                ShapeRowSpacing = 26,
                ShapeColumnSpacing = 26,
                ShapeInterlacing = true,
                HoleDiameter = 13.5
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 80,
                ConnectionAreaHeight = 80,
                ShapeRowCount = 2,
                ShapeColumnCount = 2,
                ShapeRowSpacing = 40,
                ShapeColumnSpacing = 40,
                ShapeInterlacing = false,
                HoleDiameter = 13.5
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 100,
                ConnectionAreaHeight = 80,
                ShapeRowCount = 2,
                ShapeColumnCount = 2,
                ShapeRowSpacing = 40,
                ShapeColumnSpacing = 50,
                ShapeInterlacing = false,
                HoleDiameter = 13.5
            });
            List.Add(new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 120,
                ConnectionAreaHeight = 80,
                ShapeRowCount = 2,
                ShapeColumnCount = 2,
                ShapeRowSpacing = 40,
                ShapeColumnSpacing = 60,
                ShapeInterlacing = false,
                HoleDiameter = 13.5
            });
        }

        /// <summary>
        /// Returns a new arrangement with small starting values but does not add it to List. The
        /// caller must add it to keep it.
        /// </summary>
        public SeeCopperBusbarDrillHoleArrangement CreateNewArrangement()
        {
            SeeCopperBusbarDrillHoleArrangement drillHoleArrangement = new SeeCopperBusbarDrillHoleArrangement
            {
                ConnectionAreaWidth = 5,
                ConnectionAreaHeight = 5,
                ShapeRowCount = 1,
                ShapeColumnCount = 1,
                ShapeRowSpacing = 2,
                ShapeColumnSpacing = 2,
                ShapeInterlacing = false,
                HoleDiameter = 2
            };
            return drillHoleArrangement;
        }

        /// <summary>
        /// Both width and height must match through SeeCoreMathUtility.EqualsRound with 1e-06.
        /// List.Find returns the first match in list order, or null when none matches, so callers
        /// must handle null.
        /// </summary>
        public SeeCopperBusbarDrillHoleArrangement FindArrangementFromConnectionAreaDimensions(double _width, double _height)
        {
            return List.Find(arr => SeeCoreMathUtility.EqualsRound(arr.ConnectionAreaWidth, _width, 1e-06) && SeeCoreMathUtility.EqualsRound(arr.ConnectionAreaHeight, _height, 1e-06));
        }

        /// <summary>
        /// Serializes the whole object, root element included, with a new XmlSerializer for this
        /// type. Only public read/write members, such as List, end up in the XML.
        /// </summary>
        public void WriteAsXML(XmlWriter _writer)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SeeCopperBusbarDrillHoleArrangementList));
            serializer.Serialize(_writer, this);
        }

        /// <summary>
        /// Each arrangement is cloned, so editing the copy's entries leaves this list's entries
        /// unchanged.
        /// </summary>
        public SeeCopperBusbarDrillHoleArrangementList Clone()
        {
            SeeCopperBusbarDrillHoleArrangementList list = new SeeCopperBusbarDrillHoleArrangementList();
            List.ForEach(drillHoleArrangement => list.List.Add(drillHoleArrangement.Clone()));
            return list;
        }

        /// <summary>
        /// The reader must be positioned on the DrillHoleArrangements element. ReadSubtree limits
        /// the deserializer to that element and its content.
        /// </summary>
        public static SeeCopperBusbarDrillHoleArrangementList ReadFromXML(XmlTextReader _reader)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(SeeCopperBusbarDrillHoleArrangementList));
            return (SeeCopperBusbarDrillHoleArrangementList)deserializer.Deserialize(_reader.ReadSubtree());
        }

        /// <summary>
        /// Base data comes first, then an Int32 count, then each arrangement in list order.
        /// ReadCustom expects exactly this layout.
        /// </summary>
        protected override void WriteCustom(BinaryWriter _writer)
        {
            if (_writer == null)
            {
                return;
            }

            base.WriteCustom(_writer);

            _writer.Write(List.Count);
            List.ForEach(drillHoleArrangement => drillHoleArrangement.Write(_writer));
        }

        protected override void ReadCustom(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
            {
                return;
            }

            base.ReadCustom(_reader, _dataVersion);
            // Clearing first makes the stored entries replace, rather than extend, whatever the
            // list held, such as the defaults.
            List.Clear();
            // Example: a stored count of 0 leaves the list empty, and a count of 3 reads three
            // arrangements of 45 bytes each.
            int arrangementCount = _reader.ReadInt32();
            for (int i = 0; i < arrangementCount; ++i)
            {
                SeeCopperBusbarDrillHoleArrangement drillHoleArrangement = SeeCopperBusbarDrillHoleArrangement.Read(_reader, _dataVersion);
                List.Add(drillHoleArrangement);
            }
        }
    }
}
