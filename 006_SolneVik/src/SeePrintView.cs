/*
 * Describes a saved print or export view (a name, an optional camera, a display style, four corner
 * points, a list of component ids and a settings object) and streams it to and from a binary
 * format. SeePrintView.Write and the static Read must visit fields in the same order. Read takes a
 * data version and skips the fields that older streams lack, so those fields keep their defaults.
 * SeePrintViewSettings follows the same pattern and is written inside each view, while
 * SeePrintViewList writes a count and then the views one after another. Both Clone methods copy by
 * writing to a memory stream and reading it back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot;
using devDept.Geometry;
using devDept.Graphics;
using static devDept.Eyeshot.Entities.Text;

namespace SolneVik
{
    /// <summary>
    /// Print View is used when export images or PDF files.
    /// </summary>
    [Serializable]
    public class SeePrintView
    {
        #region "fields"
        /// <summary>
        /// Null means no camera; Write then stores only a false flag, and Read leaves this null.
        /// </summary>
        private Camera printCamera = null;
        private SeeDisplayType printDisplayStyle = SeeDisplayType.Rendered;
        /// <summary>
        /// The corners are serialized in the order bottom-left, bottom-right, top-left, top-right,
        /// and Read assigns them back in that order, so swapping a pair in only one method silently
        /// swaps corners on load.
        /// </summary>
        private Point3D bottomLeftCorner = new Point3D(0.0, 0.0, 0.0);
        private Point3D bottomRightCorner = new Point3D(0.0, 0.0, 0.0);
        private Point3D topLeftCorner = new Point3D(0.0, 0.0, 0.0);
        private Point3D topRightCorner = new Point3D(0.0, 0.0, 0.0);
        private string name = "";
        /// <summary>
        /// Ids are written as a 32-bit count followed by one 64-bit value each; there is no setter,
        /// so callers change this list in place.
        /// </summary>
        private List<long> filterComponents = new List<long>();
        private SeePrintViewSettings settings = new SeePrintViewSettings();
        /// <summary>
        /// Written last by Write; Read only reads it when the data version is above 50, otherwise
        /// it stays empty.
        /// </summary>
        public string DrillPlateName { get; set; } = "";
        #endregion

        #region "constructor"
        public SeePrintView()
        {

        }

        /// <summary>
        /// Stores the given references as they are; the settings object and the component list keep
        /// their fresh defaults.
        /// </summary>
        public SeePrintView(string _name, Camera _camera, SeeDisplayType _printDisplayStyle,Point3D _bottomLeftCorner,
            Point3D _bottomRightCorner, Point3D _topLeftCorner, Point3D _topRightCorner)
        {
            name = _name;
            printCamera = _camera;
            printDisplayStyle = _printDisplayStyle;
            bottomLeftCorner = _bottomLeftCorner;
            bottomRightCorner = _bottomRightCorner;
            topLeftCorner = _topLeftCorner;
            topRightCorner = _topRightCorner;
        }
        #endregion

        #region "Properties"
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Camera PrintCamera
        {
            get { return printCamera; }
            set { printCamera = value; }
        }

        public SeeDisplayType PrintDisplayStyle
        {
            get { return printDisplayStyle; }
            set { printDisplayStyle = value; }
        }

        public Point3D BottomLeftCorner
        {
            get { return bottomLeftCorner; }
            set { bottomLeftCorner = value; }
        }

        public Point3D BottomRightCorner
        {
            get { return bottomRightCorner; }
            set { bottomRightCorner = value; }
        }

        public Point3D TopLeftCorner
        {
            get { return topLeftCorner; }
            set { topLeftCorner = value; }
        }

        public Point3D TopRightCorner
        {
            get { return topRightCorner; }
            set { topRightCorner = value; }
        }

        public List<long> FilterComponents
        {
            get { return filterComponents; }
        }

        public SeePrintViewSettings Settings
        {
            get { return settings; }
        }
        #endregion

        #region "methods"
        /// <summary>
        /// Layout: name, camera flag, camera fields when the flag is true, display style as one
        /// byte, four corners, component count and ids, settings, drill plate name. Returns without
        /// writing anything when writer is null.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            if (writer == null) return;

            writer.Write(name);

            // The flag tells Read whether camera fields follow; without it Read could not tell a
            // missing camera from the next field.
            bool turnOnCamera = false;
            if(printCamera != null)
            {
                turnOnCamera = true;
            }

            writer.Write(turnOnCamera);

            if (turnOnCamera == true)
            {
                WriteCamera(writer, printCamera);
            }

            // Written as a single byte, so only enum values from 0 to 255 fit.
            writer.Write((Byte)printDisplayStyle);
            SeeEntityWriter.WritePoint3D(writer, bottomLeftCorner);
            SeeEntityWriter.WritePoint3D(writer, bottomRightCorner);
            SeeEntityWriter.WritePoint3D(writer, topLeftCorner);
            SeeEntityWriter.WritePoint3D(writer, topRightCorner);
            // A null list is written as count 0, which Read turns into an empty list.
            int filterComponentCount = 0;
            if (filterComponents != null)
            {
                filterComponentCount = filterComponents.Count;
            }
            writer.Write(filterComponentCount);
            if(filterComponentCount > 0)
            {
                for(int i=0;i<filterComponentCount;i++)
                {
                    writer.Write(filterComponents[i]);
                }
            }
            // Settings are always written, but Read consumes them only for data versions above 2.
            settings.Write(writer);
            writer.Write(DrillPlateName);
        }

        /// <summary>
        /// Rebuilds a view in the field order Write uses and returns null only when reader is null.
        /// At version 2 or below the settings block is not read and the defaults remain; at 50 or
        /// below DrillPlateName stays empty.
        /// </summary>
        public static SeePrintView Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null) return null;

            SeePrintView printView = new SeePrintView();
            printView.Name = reader.ReadString();
            // Camera fields are present only when the stored flag is true.
            if(reader.ReadBoolean() == true)
            {
                printView.PrintCamera = ReadCamera(reader, dataVersion);
            }

            printView.PrintDisplayStyle = (SeeDisplayType)SeeEntityWriter.ReadEnumValue(reader, dataVersion, true);
            printView.BottomLeftCorner = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            printView.BottomRightCorner = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            printView.TopLeftCorner = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            printView.TopRightCorner = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            // A zero or negative count adds no ids.
            int filterComponentCount = reader.ReadInt32();
            if(filterComponentCount > 0)
            {
                for(int i=0;i<filterComponentCount;i++)
                {
                    printView.FilterComponents.Add(reader.ReadInt64());
                }
            }

            // For older versions the view keeps the settings object made by the field initializer,
            // whose excluded-type set is empty.
            if(dataVersion > 2)
            {
                printView.settings = SeePrintViewSettings.Read(reader, dataVersion);
            }

            if(dataVersion > 50)
            {
                printView.DrillPlateName = reader.ReadString();
            }

            return printView;
        }

        /// <summary>
        /// Copies by serializing to memory and reading back, so the copy gets its own component
        /// list, settings object and camera. Reading with version 51 passes every version check in
        /// Read (above 2 and above 50) and in SeePrintViewSettings.Read (above 23 and above 41), so
        /// every field Write emits is consumed.
        /// </summary>
        public object Clone()
        {
            SeePrintView printView = null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    Write(writer);
                    writer.Flush();
                    // Rewinds the stream so the reader starts at the first byte written.
                    ms.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        printView = Read(reader, 51);
                        reader.Close();
                    }
                    writer.Close();
                }
                ms.Close();
            }

            return printView;
        }

        /// <summary>
        /// Stores the target, the distance, the rotation, the projection mode as one byte, the
        /// focal length, the zoom factor and the anaglyph flag; ReadCamera must read them in this
        /// exact order. A null camera writes nothing, so callers must guard it with a flag as Write
        /// does.
        /// </summary>
        private void WriteCamera(BinaryWriter writer, Camera camera)
        {
            if (camera == null) return;

            SeeEntityWriter.WritePoint3D(writer, camera.Target);
            writer.Write(camera.Distance);
            SeeEntityWriter.WriteQuaternion(writer, camera.Rotation);
            writer.Write((Byte)camera.ProjectionMode);
            writer.Write(camera.FocalLength);
            writer.Write(camera.ZoomFactor);
            writer.Write(camera.Anaglyph3D);
        }

        /// <summary>
        /// Reads the values WriteCamera stored, in the same order, and builds a new camera from
        /// them through the constructor.
        /// </summary>
        static private Camera ReadCamera(BinaryReader reader, int dataVersion)
        {
            if (reader == null) return null;

            Point3D target = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            double distance = reader.ReadDouble();
            Quaternion rotation = SeeEntityWriter.ReadQuaternion(reader, dataVersion);
            projectionType projectionType = (projectionType)SeeEntityWriter.ReadEnumValue(reader, dataVersion, true);
            double focalLength = reader.ReadDouble();
            double zoomfactor = reader.ReadDouble();
            bool anaglyph3D = reader.ReadBoolean();
            return new devDept.Eyeshot.Camera(target, distance, rotation, projectionType, focalLength, zoomfactor, anaglyph3D);
        }
        #endregion
    }

    /// <summary>
    /// A class which contains list of Print Views.
    /// </summary>
    public class SeePrintViewList : List<SeePrintView>
    {
        public SeePrintViewList()
        {

        }

        #region "methods"
        /// <summary>
        /// Writes the view count as a 32-bit integer, then each view in list order.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            if (writer == null) return;

            writer.Write(Count);
            for (int i = 0; i < Count; i++)
            {
                this[i].Write(writer);
            }
        }

        /// <summary>
        /// Replaces the current contents: clears the list, reads the count, then reads that many
        /// views with the same data version. A null reader leaves the list untouched.
        /// </summary>
        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null) return;

            // Clearing first means a reload never appends to views already in the list.
            this.Clear();
            int printViewCount = reader.ReadInt32();
            for (int i = 0; i < printViewCount; i++)
            {
                // Views are parsed back to back, so a view that consumes too few or too many bytes
                // misaligns every later view.
                this.Add(SeePrintView.Read(reader, dataVersion));
            }
        }
        #endregion
    }

    /// <summary>
    /// Used when exporting Print View images or PDF files.
    /// </summary>
    [Serializable]
    public class SeePrintViewSettings
    {
        bool showComponentAttributes = true;
        bool showWires = true;
        bool generateLabels = false;
        string labelFontName = "Arial";
        /// <summary>
        /// No initializer, so it starts as the enum's zero value.
        /// </summary>
        FontStyle labelFontStyle;
        alignmentType labelJustification = alignmentType.MiddleLeft;
        double labelHeight = 2.0;
        double labelAngle = 0.0;
        bool useBackgroundFilling = false;
        Color backgroundColor = Color.White;
        Color labelColor = Color.Black;
        bool oneLineTextLabel = false;
        string labelFormat = "";
        bool mergeBackground = false;
        bool useColorForAll = false;
        double labelLineSpaceDistance = 2.4;
        Color colorForAll = Color.Black;
        /// <summary>
        /// Width and height are read back only for data versions above 23; older data keeps this
        /// 1920 by 1080 default.
        /// </summary>
        Size imageResolution = new Size(1920, 1080);
        HashSet<string> excludeComponentTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);//특정 타입의 컴포넌트를 Export 대상에서 제외하기 위함

        public SeePrintViewSettings()
        { }

        #region "Properties"

        public bool ShowComponentAttributes
        {
            get { return showComponentAttributes; }
            set { showComponentAttributes = value; }
        }

        public bool ShowWires
        {
            get { return showWires; }
            set { showWires = value; }
        }

        public bool GenerateLabels
        {
            get { return generateLabels; }
            set { generateLabels = value; }
        }

        public string LabelFontName
        {
            get { return labelFontName; }
            set { labelFontName = value; }
        }

        public FontStyle LabelFontStyle
        {
            get { return labelFontStyle; }
            set { labelFontStyle = value; }
        }

        public alignmentType LabelJustification
        {
            get { return labelJustification; }
            set { labelJustification = value; }
        }

        public double LabelHeight
        {
            get { return labelHeight; }
            set { labelHeight = value; }
        }

        public double LabelAngle
        {
            get { return labelAngle; }
            set { labelAngle = value; }
        }

        public bool UseBackgroundFilling
        {
            get { return useBackgroundFilling; }
            set { useBackgroundFilling = value; }
        }

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public Color LabelColor
        {
            get { return labelColor; }
            set { labelColor = value; }
        }

        public bool OneLineTextLabel
        {
            get { return oneLineTextLabel; }
            set { oneLineTextLabel = value; }
        }

        public string LabelFormat
        {
            get { return labelFormat; }
            set { labelFormat = value; }
        }

        public double LabelLineSpaceDistance
        {
            get { return labelLineSpaceDistance; }
            set { labelLineSpaceDistance = value; }
        }

        public bool MergeBackground
        {
            get
            {
                return mergeBackground;
            }

            set
            {
                mergeBackground = value;
            }
        }

        public Boolean UseColorForAll { get => useColorForAll; set => useColorForAll = value; }

        public Color ColorForAll
        {
            get
            {
                return colorForAll;
            }

            set
            {
                colorForAll = value;
            }
        }

        public Size ImageResolution
        {
            get
            {
                return imageResolution;
            }

            set
            {
                imageResolution = value;
            }
        }

        /// <summary>
        /// Read-only reference; callers add or remove type names on the set itself, and matching
        /// ignores case through the ordinal comparer.
        /// </summary>
        public HashSet<string> ExcludeComponentTypes
        {
            get { return excludeComponentTypes; }
        }
        #endregion

        #region "methods"
        /// <summary>
        /// Field order here must match Read exactly, including the Byte casts for font style and
        /// justification and the ARGB integers for colors. The excluded-type set is written last,
        /// as a count and then one string per entry.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            if (writer == null) return;
            writer.Write(showComponentAttributes);
            writer.Write(showWires);
            writer.Write(generateLabels);
            writer.Write(labelFontName);
            writer.Write((Byte)labelFontStyle);
            writer.Write((Byte)labelJustification);
            writer.Write(labelHeight);
            writer.Write(labelAngle);
            writer.Write(labelLineSpaceDistance);
            writer.Write(useBackgroundFilling);
            // Colors are stored as 32-bit ARGB values, which Read turns back into colors with
            // Color.FromArgb; the channels survive but a known color name does not.
            writer.Write(backgroundColor.ToArgb());
            writer.Write(labelColor.ToArgb());
            writer.Write(oneLineTextLabel);
            writer.Write(labelFormat);
            writer.Write(mergeBackground);
            writer.Write(useColorForAll);
            writer.Write(colorForAll.ToArgb());
            writer.Write(imageResolution.Width);
            writer.Write(imageResolution.Height);
            writer.Write(excludeComponentTypes.Count);
            foreach(string itemString in excludeComponentTypes)
            {writer.Write(itemString);}
        }

        /// <summary>
        /// Reads the fields in Write's order and returns a new settings object, or null when reader
        /// is null. Resolution is read only above version 23 and the excluded-type set only above
        /// 41.
        /// </summary>
        static public SeePrintViewSettings Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null) return null;

            SeePrintViewSettings settings = new SeePrintViewSettings();
            settings.ShowComponentAttributes = reader.ReadBoolean();
            settings.ShowWires = reader.ReadBoolean();
            settings.GenerateLabels = reader.ReadBoolean();
            settings.LabelFontName = reader.ReadString();
            settings.LabelFontStyle = (FontStyle)SeeEntityWriter.ReadEnumValue(reader, dataVersion,false);
            settings.LabelJustification = (alignmentType)SeeEntityWriter.ReadEnumValue(reader, dataVersion,false);
            settings.LabelHeight = reader.ReadDouble();
            settings.LabelAngle = reader.ReadDouble();
            settings.LabelLineSpaceDistance = reader.ReadDouble();
            settings.UseBackgroundFilling = reader.ReadBoolean();
            settings.BackgroundColor = Color.FromArgb(reader.ReadInt32());
            settings.LabelColor = Color.FromArgb(reader.ReadInt32());
            settings.OneLineTextLabel = reader.ReadBoolean();
            settings.LabelFormat = reader.ReadString();
            settings.MergeBackground = reader.ReadBoolean();
            settings.UseColorForAll = reader.ReadBoolean();
            settings.ColorForAll = Color.FromArgb(reader.ReadInt32());

            if (dataVersion > 23)
            {
                int width = reader.ReadInt32();
                int height = reader.ReadInt32();
                settings.ImageResolution = new Size(width, height);
            }

            if(dataVersion > 41)
            {
                int count = reader.ReadInt32();
                string typeString = "";
                for(int i=0;i<count;i++)
                {
                    typeString = reader.ReadString();
                    // Names that differ only in case collapse into one entry because of the set's
                    // case-insensitive comparer.
                    settings.ExcludeComponentTypes.Add(typeString);
                }
            }
            else
            {
                // Streams at version 41 or below store no set, so these two type names are
                // excluded by default instead.
                settings.ExcludeComponentTypes.Add("$Mounting Plate");
                settings.ExcludeComponentTypes.Add("$Cabinet");
            }

            return settings;
        }

        /// <summary>
        /// Copies through a memory stream like SeePrintView.Clone; version 51 passes both version
        /// checks in Read, so resolution and excluded types are carried over.
        /// </summary>
        public object Clone()
        {
            SeePrintViewSettings settings = null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    Write(writer);
                    writer.Flush();
                    ms.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        settings = Read(reader, 51);
                        reader.Close();
                    }
                    writer.Close();
                }
                ms.Close();
            }

            return settings;
        }
        #endregion
    }
}
