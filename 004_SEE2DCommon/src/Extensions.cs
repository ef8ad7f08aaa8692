/*
 * Defines the drawing model and the helpers that store it as JSON, zip and XML. Extensions wraps
 * JavaScriptSerializer and XmlSerializer and cleans serialized JSON with regexes. SEE2DData holds
 * the pages, blocks, layers, attributes, components, parts and dimensions of one drawing. Its
 * property setters record a change state in cmd through setUpdateFlag. Save packs each non-empty
 * collection into its own JSON entry of an in-memory zip, and SaveToFile runs ValidateData before
 * writing that archive as a .s2z file. SaveToXMLFile writes the model and its metadata as XML,
 * plus a schema inferred from the XML file just written.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Text;

namespace SEE2DCommon
{
/// <summary>
/// Extension helpers that turn objects into JSON or XML text and back, and strip unwanted values
/// out of serialized JSON with regexes.
/// </summary>
public static class Extensions
        {
            #region Serialize
            /// <summary>
            /// MaxJsonLength is raised to Int32.MaxValue so large drawings are not rejected by the
            /// serializer's default length limit. Any exception during serialization gives null
            /// instead of reaching the caller.
            /// </summary>
            public static string Serialize(this Object obj)
            {
                try
                {
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    js.MaxJsonLength = Int32.MaxValue;
                    return js.Serialize(obj);
                }
                catch
                {
                    return null;
                }
            }
        #endregion Serialize

        #region Remove nulls
        public class UtilityRegExp
        {
            /// <summary>
            /// Matches a quoted property name of letters, digits or underscores, then :null,
            /// trailing spaces and an optional comma; for example {"a":1,"b":null,"c":2} becomes
            /// {"a":1,"c":2}.
            /// </summary>
            public static string JsonNullRegEx = "[\"][a-zA-Z0-9_]*[\"]:null[ ]*[,]?";
            /// <summary>
            /// Matches properties whose value is exactly -99999999 and drops them with one adjacent
            /// comma, the following one when present, otherwise the preceding one.
            /// </summary>
            public static string JsonDefaultDoubleRegEx = "[\"][a-zA-Z0-9_]*[\"]:-99999999[ ]*[,]|[,]?[\"][a-zA-Z0-9_]*[\"]:-99999999[ ]*";
            /// <summary>
            /// Matches an array that holds nothing but nulls, such as [null, null] or [ ], so the
            /// whole array can be replaced by an empty one.
            /// </summary>
            public static string JsonNullArrayRegEx = @"\[( *null *,? *)*]";
            /// <summary>
            /// Anchored at both ends. A local part must start and end with a letter or digit, then
            /// comes one or more dot-terminated domain labels and a final label of 2 to 9 letters.
            /// </summary>
            public static string ValidEmailRegEx = "^([0-9a-zA-Z]([-.\\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\\w]*[0-9a-zA-Z]\\.)+[a-zA-Z]{2,9})$";

        }

        /// <summary>
        /// Runs two passes in order: null-valued properties are removed first, then arrays that
        /// hold only nulls collapse to []. Null or empty input returns null, not an empty string.
        /// </summary>
        public static string RemoveJsonNulls(this string str)
        {
            if (!String.IsNullOrEmpty(str))
            {
                Regex nullRegex = new Regex(UtilityRegExp.JsonNullRegEx);
                string s2 = nullRegex.Replace(str, String.Empty);

                Regex arrRegex = new Regex(UtilityRegExp.JsonNullArrayRegEx);
                return arrRegex.Replace(s2, "[]");
            }
            return null;
        }
        #endregion       
        
        #region remove default 'doubles'
        /// <summary>
        /// One pass of JsonDefaultDoubleRegEx. For example, {"x":1,"y":-99999999} matches the
        /// second alternative on ,"y":-99999999 and becomes {"x":1}. Save applies this only to
        /// Pages.json and Blocks.json. Null or empty input returns null.
        /// </summary>
        public static string RemoveJsonDefaultDoubles(this string str)
        {
            if (!String.IsNullOrEmpty(str))
            {
                Regex undefRegex = new Regex(UtilityRegExp.JsonDefaultDoubleRegEx);
                return undefRegex.Replace(str, String.Empty);
            }
            return null;
        }
        #endregion

        #region Deserialize
        /// <summary>
        /// There is no try/catch here, so malformed JSON throws to the caller. MaxJsonLength stays
        /// at the serializer's default.
        /// </summary>
        public static T Deserialize<T>(this string obj)
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            return js.Deserialize<T>(obj);
        }
        #endregion Deserialize

        #region Save As XML
        /// <summary>
        /// The serializer is built for the runtime type of obj, so a derived type is written with
        /// its own members. The XML declaration is omitted. SaveToXMLFile writes the result
        /// straight to a .xml file.
        /// </summary>
        public static string SaveAsXml(this object obj)
        {
            var objSerializer = new XmlSerializer(obj.GetType());
            StringWriter textWriter = new StringWriter();
            XmlWriterSettings writerSetting = new XmlWriterSettings();
            writerSetting.OmitXmlDeclaration = true;
            using (var writer = XmlWriter.Create(textWriter, writerSetting))
            {
                objSerializer.Serialize(writer, obj);
                return textWriter.ToString(); ;
            }
        }

        /// <summary>
        /// The string receiver is a file path or URI handed to XmlReader.Create, not XML text. Only
        /// a SEE2DData result is adjusted after deserialization; any other T is returned as read.
        /// </summary>
        public static T LoadFromXml<T>(this string filePath)
        {
            var objSerializer = new XmlSerializer(typeof(T));
            using (var xmlReader = XmlReader.Create(filePath))
            {
                T obj = (T)objSerializer.Deserialize(xmlReader);
                // SEE2DData's constructor adds the "Default" layer and the serializer appends the
                // stored layers after it, so that extra first layer is dropped here.
                (obj as SEE2DData)?.layers.RemoveAt(0);
                return obj;
            }
        }

        /// <summary>
        /// Not an extension method: obj is the path of an existing XML file, and a schema set is
        /// inferred from that document's content. Only the text of the first schema in the set is
        /// returned, and an empty string comes back if inference produced none.
        /// </summary>
        public static string SaveAsXsd(string obj)
        {
            // Create the reader.
            XmlReader reader = XmlReader.Create(obj);

            // Create the schema set.
            XmlSchemaSet schemaSet = new XmlSchemaSet();

            // Create the XmlSchemaInference object.
            XmlSchemaInference schema = new XmlSchemaInference();
            using (reader)
                schemaSet = schema.InferSchema(reader);

            // Process each schema in turn
            foreach (XmlSchema s in schemaSet.Schemas())
            {
                using (StringWriter textWriter = new StringWriter())
                {
                    using (XmlWriter writer = XmlWriter.Create(textWriter))
                    {
                        s.Write(writer);
                    }
                    return textWriter.ToString();
                }
            }
            return "";
        }
        #endregion Save As XML

        #region GetDisplayName Function

        /// <summary>
        /// Throws ArgumentException in three cases: a non-enum type, a value with no matching
        /// member, or a member without DisplayAttribute. A combined flags value whose ToString is
        /// "A, B" matches no member, so it fails at the second check. Otherwise the attribute's
        /// GetName result is returned.
        /// </summary>
        public static string GetDisplayName(this Enum value)
        {
            // Get the Type of the enum
            Type type = value.GetType();
            if (!type.IsEnum) throw new ArgumentException(String.Format("Type '{0}' is not Enum", type));

            // Get the MemberInfo object of the enum field.
            MemberInfo[] memInfo = type.GetMember(value.ToString());
            if (memInfo.Length == 0) throw new ArgumentException(String.Format("Member '{0}' not found in type '{1}'", value, type.Name));

            // Get the DisplayAttribute of the enum field
            object[] attributes = memInfo[0].GetCustomAttributes(typeof(DisplayAttribute), false);
            if (attributes.Length == 0) throw new ArgumentException(String.Format("'{0}.{1}' doesn't have DisplayAttribute", type.Name, value));

            // return display name
            return ((DisplayAttribute)attributes[0]).GetName();
        }
        
        #endregion GetDisplayName Function
    }

    /// <summary>
    /// Mutable static fields shared by the whole process, so assigning one changes what every later
    /// reader sees. Layer 0 matches the index of the "Default" layer that the SEE2DData constructor
    /// adds first.
    /// </summary>
    public static class Defaults
    {
        public static int Layer = 0;
        public static int Group = -1;

        public static double penWidth = 0.35;
        public static Color penColor = Color.Black;
        public static PenStyle penStyle = PenStyle.Solid;
        public static Color brushColor = Color.LightBlue;
        public static BrushStyle brushStyle = BrushStyle.None;
        public static TextFont textFont = TextFont.Arial;
        public static Color textColor = Color.Black;
        public static TextAlign textAlignment = TextAlign.LeftBottom;
        public static bool textItalic = false;
        public static bool textBold = false;
        public static bool FillBackground = false;
        public static double CommentHeight = 3.5;
    }

    /// <summary>
    /// The in-memory drawing. Assigning a whole collection or flag through a property marks the
    /// object as changed. The Add*, Set* methods instead modify the backing lists directly and
    /// leave cmd untouched.
    /// </summary>
    [XmlRoot("Drawing")]
    public class SEE2DData
    {
        #region Init

        /// <summary>
        /// cmd is set to None before the default layer is added. Setlayer works on _layers rather
        /// than the layers setter, so a new drawing still reports None. XmlSerializer also runs
        /// this constructor, which is why LoadFromXml drops the first layer afterwards.
        /// </summary>
        public SEE2DData()
        {
            cmd = Command.None;

            // default layer
            Setlayer("Default", true, false, true, 0.35, Color.Black, PenStyle.Solid);
        }
        #endregion Init

        #region Serialize
        /// <summary>
        /// Builds a zip archive in memory where each entry is a JSON object wrapping one
        /// collection. Entries for empty collections are skipped, Metadata.json appears only when
        /// metadata is given, and Settings.json is always written. Parts are stored inside
        /// Components.json, so they are saved only when there is at least one component.
        /// </summary>
        public MemoryStream Save(string Name, SEE2DMetaData metadata = null)
        {
            MemoryStream memoryStream = new MemoryStream();
            // The archive writes its central directory when it is disposed at the end of this
            // block, so the bytes are complete only after that. leaveOpen is false, so the
            // MemoryStream is closed too. SaveToFile reads it with ToArray, which a closed
            // MemoryStream still supports.
            using (ZipArchive zipArchive = new ZipArchive(memoryStream, ZipArchiveMode.Create, false))
            {
                if (metadata != null)
                {
                    ZipArchiveEntry zipArchiveEntry = zipArchive.CreateEntry("Metadata.json");
                    using (Stream stream = zipArchiveEntry.Open())
                        new MemoryStream(Encoding.UTF8.GetBytes(new { attributes = metadata.attributes }.Serialize())).CopyTo(stream);
                }
                if (attributes.Count > 0)
                {
                    ZipArchiveEntry zipArchiveEntry = zipArchive.CreateEntry("Drawing.json");
                    using (Stream stream = zipArchiveEntry.Open())
                        new MemoryStream(Encoding.UTF8.GetBytes(new { attributes = attributes }.Serialize())).CopyTo(stream);
                }
                if (pages.Count > 0)
                {
                    ZipArchiveEntry zipArchiveEntry = zipArchive.CreateEntry("Pages.json");
                    using (Stream stream = zipArchiveEntry.Open())
                        new MemoryStream(Encoding.UTF8.GetBytes(new { pages = pages }.Serialize().RemoveJsonDefaultDoubles())).CopyTo(stream);
                }
                if (blocks.Count > 0)
                {
                    ZipArchiveEntry zipArchiveEntry = zipArchive.CreateEntry("Blocks.json");
                    using (Stream stream = zipArchiveEntry.Open())
                        new MemoryStream(Encoding.UTF8.GetBytes(new { blocks = blocks }.Serialize().RemoveJsonDefaultDoubles())).CopyTo(stream);
                }
                if (components.Count > 0)
                {
                    ZipArchiveEntry zipArchiveEntry = zipArchive.CreateEntry("Components.json");
                    using (Stream stream = zipArchiveEntry.Open())
                        new MemoryStream(Encoding.UTF8.GetBytes(new { components = components, parts = parts }.Serialize())).CopyTo(stream);
                }
                if (layers.Count > 0)
                {
                    ZipArchiveEntry zipArchiveEntry = zipArchive.CreateEntry("Layers.json");
                    using (Stream stream = zipArchiveEntry.Open())
                        new MemoryStream(Encoding.UTF8.GetBytes(new { layers = layers }.Serialize())).CopyTo(stream);
                }

                {
                    // Written even for an empty drawing. The stored name comes from the Name
                    // argument, not from any field, alongside the view flags, format, version and
                    // both dimension lists.
                    ZipArchiveEntry zipArchiveEntry = zipArchive.CreateEntry("Settings.json");
                    using (Stream stream = zipArchiveEntry.Open())
                        new MemoryStream(Encoding.UTF8.GetBytes(new { settings = new { name = Name, format = this.format, version = this.version, showComponentBox = showComponentBox, showPropertyGrid = showPropertyGrid, showBounds = showBounds, showGrid = showGrid, showRuler = showRuler, gridDimensions = gridDimensions, boundDimensions = boundDimensions } }.Serialize())).CopyTo(stream);
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Validation only fills Result. The archive is built and returned whether or not problems
        /// were found.
        /// </summary>
        public MemoryStream Save(string Name, out string Result, SEE2DMetaData metadata = null)
        {
            ValidateData(out Result);
            return Save(Name, metadata);
        }

        /// <summary>
        /// Writes name + ".s2z". It returns "SUCCESS" when validation found nothing, the validation
        /// messages when it found problems (the file is still written), or the exception message if
        /// anything throws. Callers tell these apart by comparing with "SUCCESS".
        /// </summary>
        public string SaveToFile(string name, SEE2DMetaData metadata = null)
        {
            try
            {
                string ret = string.Empty;
                MemoryStream memStream = Save(name, out ret, metadata);
                if (ret == string.Empty)
                    ret = "SUCCESS";
                System.IO.File.WriteAllBytes(name + ".s2z", memStream.ToArray());
                return ret;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        #endregion Serialize

        #region Validating

        /// <summary>
        /// Checks entities on pages, entities inside blocks, and component part numbers against the
        /// lists captured here. Each problem is appended as one message line. The boolean is true
        /// only when no message was produced; Save ignores it and uses only Result.
        /// </summary>
        private bool ValidateData(out string Result)
        {
            StringBuilder messages = new StringBuilder();
            var numberOfLayers = layers.Count;
            var blockList = blocks.Select(x => x.name).ToArray();  // all block names
            var componentList = components.Select(x => x.name).ToArray();  // all valid components
            var partList = parts.Select(x => x.name).ToArray();  // all valid parts

            // check for invalid layers
            foreach (JsonPage p in pages)
                foreach (JsonEntity e in p.entities)
                {
                    // An entity's layer is an index into layers. With only the "Default" layer
                    // present, numberOfLayers is 1, so any layer of 1 or more is reported.
                    if (e.layer >= numberOfLayers)
                        messages.Append(" Invalid layer in Entity with Id: " + e.id + "\n");
                    if (e.type == EntityType.BlockReference)
                    {
                        var b = (JsonBlockReference)e;
                        if (!blockList.Contains(b.blockname))
                            messages.Append(" Invalid block in Block Reference with Id: " + e.id + "\n");
                        // An empty cmpname means no component is linked, so only non-empty names
                        // are looked up in the component list.
                        if (b.cmpname != string.Empty)
                            if (!componentList.Contains(b.cmpname))
                                messages.Append(" Invalid component in Block Reference with Id: " + e.id + "\n");
                    }
                    if (e.type == EntityType.Symbol)
                    {
                        var b = (JsonSymbol)e;
                        if (b.cmpname != string.Empty)
                            if (!componentList.Contains(b.cmpname))
                                messages.Append(" Invalid component in Symbol with Id: " + e.id + "\n");
                    }
                }
            // check for invalid layers in Blocks
            foreach (JsonBlock p in blocks)
                foreach (JsonEntity e in p.entities)
                {
                    // The same checks as for pages, but the messages name the enclosing block
                    // instead of the entity id.
                    if (e.layer >= numberOfLayers)
                        messages.Append(" Invalid layer in " + e.type.ToString() + " within Block: " + p.name + "\n");
                    if (e.type == EntityType.BlockReference)
                    {
                        var b = (JsonBlockReference)e;
                        if (!blockList.Contains(b.blockname))
                            messages.Append(" Invalid block in Block Reference within Block: " + p.name + "\n");
                        if (b.cmpname != string.Empty)
                            if (!componentList.Contains(b.cmpname))
                                messages.Append(" Invalid component in Block Reference within Block: " + p.name + "\n");
                    }
                    if (e.type == EntityType.Symbol)
                    {
                        var b = (JsonSymbol)e;
                        if (b.cmpname != string.Empty)
                            if (!componentList.Contains(b.cmpname))
                                messages.Append(" Invalid component in Symbol within Block: " + p.name + "\n");
                    }
                }
            // check for invalid parts
            string compList = string.Join(",", components.Where(x => (x.partnumber != string.Empty && !partList.Contains(x.partnumber))).Select(x => x.name));
            // compList holds the names of components whose non-empty part number is missing from
            // parts. For example, components A with "P1" and B with "" and no parts gives "A".
            // This message has no trailing newline.
            if (compList != string.Empty)
                messages.Append(" Invalid part number in Component(s) with name(s): " + compList);
                        
            Result = messages.ToString();
            return Result == string.Empty;            
        }


        #endregion Validating

        #region SaveDataToXMLFile

        /// <summary>
        /// Writes three files: name.xml, name.xsd, and name - Metadata.xml. A null metadata is
        /// replaced by an empty one, so the metadata file is always produced. No validation runs
        /// here. The result is "SUCCESS" or the message of the first exception.
        /// </summary>
        public string SaveToXMLFile(string name, SEE2DMetaData metadata = null)
        {
            try
            {
                // MetaData Document
                if (metadata == null)
                    metadata = new SEE2DMetaData();
                string xmlstr = this.SaveAsXml();
                System.IO.File.WriteAllText(name + ".xml", xmlstr);

                // SaveAsXsd reads name.xml back from disk, so it must run after that file is
                // written. The schema is saved as UTF-16, matching the encoding a StringWriter
                // reports in its declaration.
                xmlstr = Extensions.SaveAsXsd(name + ".xml");
                System.IO.File.WriteAllText(name + ".xsd", xmlstr, Encoding.Unicode);

                xmlstr = metadata.SaveAsXml();
                System.IO.File.WriteAllText(name + " - Metadata" + ".xml", xmlstr);
                return "SUCCESS";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        #endregion SaveDataToXMLFile

        #region Commands
        public static int counter;
        /// <summary>
        /// Public wrapper over cmd. It is ignored by the property grid, the JSON serializer and
        /// XmlSerializer, so the change state is never stored in any saved file.
        /// </summary>
        [Browsable(false)]
        [ScriptIgnore]
        [XmlIgnore]
        public Command command { set => cmd = value; get => cmd; }

        /// <summary>
        /// Holds the change state: None after construction, then Update after any property
        /// assignment unless it is already Add.
        /// </summary>
        protected Command cmd { get; set; }
        #endregion Commands

        #region Attributes
        //Properties are reflected in property grid
        [DisplayName("Show grid"), Description("Display Grid flag")]
        [XmlAttribute("ShowGrid"), DefaultValue(true)]
        public bool showGrid { set { _showGrid = value; setUpdateFlag(); } get => _showGrid; }
        /// <summary>
        /// The initial true matches DefaultValue(true). XmlSerializer writes the ShowGrid attribute
        /// only when the value differs from that default, and an absent attribute leaves this
        /// initializer's value in place on load.
        /// </summary>
        protected bool _showGrid = true;

        [DisplayName("Show ruler"), Description("Display ruler")]
        [XmlAttribute("ShowRuler"), DefaultValue(true)]
        public bool showRuler { set { _showRuler = value; setUpdateFlag(); } get => _showRuler; }
        protected bool _showRuler = true;

        [DisplayName("Show bounds"), Description("Display bounds")]
        [XmlAttribute("ShowBounds"), DefaultValue(true)]
        public bool showBounds { set { _showBounds = value; setUpdateFlag(); } get => _showBounds; }
        protected bool _showBounds = true;

        /// <summary>
        /// Starts false to agree with DefaultValue(false), so ShowComponentBox appears in XML only
        /// when it is true.
        /// </summary>
        protected bool _showComponentBox = false;
        [DisplayName("Show Component Box"), Description("Display Component Box")]
        [XmlAttribute("ShowComponentBox"), DefaultValue(false)]
        public bool showComponentBox { set { _showComponentBox = value; setUpdateFlag(); } get => _showComponentBox; }

        protected bool _showPropertyGrid = false;
        [DisplayName("Show Property Grid"), Description("Display Property Grid")]
        [XmlAttribute("ShowPropertyGrid"), DefaultValue(false)]
        public bool showPropertyGrid { set { _showPropertyGrid = value; setUpdateFlag(); } get => _showPropertyGrid; }
        #endregion Attributes

        #region Data Entities
        /// <summary>
        /// Assigning a new list flags an update. Adding to the existing list, as AddPage does, does
        /// not.
        /// </summary>
        [DisplayName("Pages"), Browsable(false)]
        [XmlArray("Pages"), XmlArrayItem("Page", typeof(JsonPage))]
        public List<JsonPage> pages { set { _pages = value; setUpdateFlag(); } get => _pages; }
        private List<JsonPage> _pages = new List<JsonPage>();

        [DisplayName("Blocks"), Browsable(false)]
        [XmlArray("Blocks"), XmlArrayItem("Block", typeof(JsonBlock))]
        public List<JsonBlock> blocks { set { _blocks = value; setUpdateFlag(); } get => _blocks; }
        private List<JsonBlock> _blocks = new List<JsonBlock>();
        #endregion Data Entities

        #region Global
        /// <summary>
        /// Entity layer values are indexes into this list. ValidateData checks them against its
        /// count, and GetlayerIndex searches it by name.
        /// </summary>
        [DisplayName("Layers"), Browsable(false)]
        [XmlArray("Layers"), XmlArrayItem("Layer", typeof(JsonLayer))]
        public List<JsonLayer> layers { set { _layers = value; setUpdateFlag(); } get => _layers; }
        private List<JsonLayer> _layers = new List<JsonLayer>();

        [DisplayName("Attributes"), Browsable(false)]
        [XmlArray("Attributes"), XmlArrayItem("Attribute", typeof(JsonAttribute))]
        public List<JsonAttribute> attributes { set { _attributes = value; setUpdateFlag(); } get => _attributes; }
        protected List<JsonAttribute> _attributes = new List<JsonAttribute>();

        [DisplayName("Components"), Browsable(false)]
        [XmlArray("Components"), XmlArrayItem("Component", typeof(JsonComponent))]
        public List<JsonComponent> components { get { return _components; } set { _components = value; setUpdateFlag(); } }
        [Browsable(false)]
        protected List<JsonComponent> _components = new List<JsonComponent>();

        [DisplayName("Parts"), Browsable(false)]
        [XmlArray("Parts"), XmlArrayItem("Part", typeof(JsonPart))]
        public List<JsonPart> parts { set { _parts = value; setUpdateFlag(); } get => _parts; }
        protected List<JsonPart> _parts = new List<JsonPart>();

        [DisplayName("Bound Dimensions"), Browsable(false)]
        [XmlArray("Bound Dimensions"), XmlArrayItem("Dimension", typeof(Dimension))]
        public List<Dimension> boundDimensions { set { _boundDimensions = value; setUpdateFlag(); } get => _boundDimensions; }
        protected List<Dimension> _boundDimensions = new List<Dimension>();

        [DisplayName("Grid Dimensions"), Browsable(false)]
        [XmlArray("Grid Dimensions"), XmlArrayItem("Dimension", typeof(Dimension))]
        public List<Dimension> gridDimensions { set { _gridDimensions = value; setUpdateFlag(); } get => _gridDimensions; }
        protected List<Dimension> _gridDimensions = new List<Dimension>();
        #endregion Global

        #region Private

        /// <summary>
        /// Add is kept so a newly added object is not downgraded to Update. Every other state,
        /// including None, becomes Update.
        /// </summary>
        protected void setUpdateFlag()
        {
            if (cmd != Command.Add)
                cmd = Command.Update;
        }

        #endregion Private

        #region Methods

        /// <summary>
        /// Public fields rather than properties. Both are written as XML attributes and copied into
        /// Settings.json by Save.
        /// </summary>
        [Browsable(false)]
        [XmlAttribute("Format")]
        public string format = "ZENSADEX+ELRABEX SEE2DData";

        [Browsable(false)]
        [XmlAttribute("Version")]
        public double version = 1.64;

        /// <summary>
        /// Page names are unique. A duplicate name returns null and leaves the list unchanged,
        /// otherwise the new page is appended and returned.
        /// </summary>
        public JsonPage AddPage(string name, double boundX = 420, double boundY = 297, double gridX = 5, double gridY = 5)
        {
            JsonPage newpage = _pages.FirstOrDefault(a => a.name == name);
            if (newpage != null)
                return null;
            newpage = new JsonPage(name, boundX, boundY, gridX, gridY);
            _pages.Add(newpage);
            return newpage;
        }

        /// <summary>
        /// A linear search that returns the first match. An unknown name returns 0, the first
        /// layer, instead of failing. For example, with layers [Default, Walls], "Walls" gives 1
        /// and "Doors" gives 0.
        /// </summary>
        public int GetlayerIndex(string name)
        {
            for (int i = 0; i < _layers.Count; i++)
                if (_layers[i].name == name)
                    return i;
            return 0;
        }

        /// <summary>
        /// Updates the layer with this name in place if it exists, converting the colour with
        /// ColorTranslator.ToHtml. Otherwise it appends a new layer, so existing layer indexes
        /// never shift.
        /// </summary>
        public void Setlayer(string name, bool show, bool freeze, bool print, double penwidth, Color pencolor, PenStyle penstyle)
        {
            JsonLayer newlayer = _layers.FirstOrDefault(a => a.name == name);
            if (newlayer != null)
            {
                newlayer.show = show;
                newlayer.freeze = freeze;
                newlayer.print = print;
                newlayer.penWidth = penwidth;
                newlayer.penColor = System.Drawing.ColorTranslator.ToHtml(pencolor);
                newlayer.penStyle = penstyle;
                return;
            }
            _layers.Add(new JsonLayer(name, show, freeze, print, penwidth, pencolor, penstyle));
        }

        /// <summary>
        /// Updates the value of an existing attribute with this name in place, keeping its
        /// position, and otherwise appends a new one.
        /// </summary>
        public void SetAttribute(string name, string value)
        {
            JsonAttribute attr = _attributes.FirstOrDefault(a => a.name == name);
            if (attr != null)
            {
                attr.value = value;
                return;
            }
            _attributes.Add(new JsonAttribute(name, value));
        }

        /// <summary>
        /// Returns null on a duplicate name. The default empty part number means no part, which
        /// ValidateData does not check against parts.
        /// </summary>
        public JsonComponent AddComponent(string name, string partnumber = "", ComponentType Type = ComponentType.Device)
        {
            JsonComponent newcomp = _components.FirstOrDefault(a => a.name == name);
            if (newcomp != null)
                return null;
            newcomp = new JsonComponent(name, partnumber, Type);
            _components.Add(newcomp);
            return newcomp;
        }

        /// <summary>
        /// Part names are unique. A duplicate returns null without touching the list.
        /// </summary>
        public JsonPart AddPart(string name)
        {
            JsonPart newpart = _parts.FirstOrDefault(a => a.name == name);
            if (newpart != null)
                return null;
            newpart = new JsonPart(name);
            _parts.Add(newpart);
            return newpart;
        }

        /// <summary>
        /// Block names are unique. Block references are later validated against these names.
        /// </summary>
        public JsonBlock AddBlock(string name)
        {
            JsonBlock newblock = _blocks.FirstOrDefault(a => a.name == name);
            if (newblock != null)
                return null;
            newblock = new JsonBlock(name);
            _blocks.Add(newblock);
            return newblock;
        }

        /// <summary>
        /// Unlike the Add* methods above, this does no duplicate check, so the same name can be
        /// added more than once.
        /// </summary>
        public void AddBoundDimension(string Name, double X, double Y)
        {
            this._boundDimensions.Add(new Dimension(Name, X, Y));
        }

        public void AddGridDimension(string Name, double X, double Y)
        {
            this._gridDimensions.Add(new Dimension(Name, X, Y));
        }
        #endregion Methods
        static SEE2DData()
        {
        }
    }

    /// <summary>
    /// A separate attribute list with the same change tracking as SEE2DData. Save puts its
    /// attributes into Metadata.json, and SaveToXMLFile writes it to its own XML file. XmlElement
    /// on the list writes each item as a repeated Attributes element with no wrapper.
    /// </summary>
    [XmlRoot("MetaData")]
    public class SEE2DMetaData
    {
        [Browsable(false)]
        [ScriptIgnore]
        [XmlIgnore]
        public Command command { set => cmd = value; get => cmd; }

        protected Command cmd { get; set; }

        [DisplayName("Attributes"), Browsable(false)]
        [XmlElement("Attributes")]
        public List<JsonAttribute> attributes { set { _attributes = value; setUpdateFlag(); } get => _attributes; }
        protected List<JsonAttribute> _attributes = new List<JsonAttribute>();

        protected void setUpdateFlag()
        {
            if (cmd != Command.Add)
                cmd = Command.Update;
        }

        public void SetAttribute(string name, string value)
        {
            JsonAttribute attr = _attributes.FirstOrDefault(a => a.name == name);
            if (attr != null)
            {
                attr.value = value;
                return;
            }
            _attributes.Add(new JsonAttribute(name, value));
        }
    }
}
