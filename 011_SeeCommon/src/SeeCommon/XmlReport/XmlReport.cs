/*
 * Builds an XML report log of typed messages, tables and name/value metadata on a stream through
 * an XmlWriter, and opens existing logs as read-only views. Each message element is left open
 * after it is written, so the next write either closes it (a sibling follows) or, after Indent,
 * nests inside it. Stats counts errors, warnings and informations as messages are written or
 * appended from other schema-validated logs, and these counts feed the summary that Close adds.
 * Closing ends the root element and rewinds the stream, so SaveAsXml, SaveAsString and
 * GetMetadataNames can read the document, optionally with placeholders in texts filled from
 * metadata. Calls are expected in this order: write messages and tables, then Close or Dispose,
 * then save or read.
 */
using SeeCommon.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.XPath;

namespace SeeCommon.XmlReport
{
    /// <summary>
    /// An instance has one of two modes: Write, which owns an XmlWriter on the stream, or Read,
    /// which only keeps the stream. The Validate helpers below throw when a call does not fit the
    /// mode, the table state, or the closed or disposed flags.
    /// </summary>
    public class XmlReport : IDisposable
    {
        /// <summary>
        /// The destination in Write mode and the source in Read mode; InternalClose rewinds it to
        /// position 0 so the saving methods can copy it from the start.
        /// </summary>
        private Stream _stream;
        private XmlWriterSettings _writer_settings;
        /// <summary>
        /// Stays null in Read mode, since the Read branch of the constructor returns before
        /// creating it.
        /// </summary>
        private XmlWriter _writer;
        private XmlReportMode _mode;
        /// <summary>
        /// Stays null for Read-mode views, which makes UpdateStats and InternalWriteSummary do
        /// nothing.
        /// </summary>
        private Stats _stats;
        /// <summary>
        /// Counts Indent calls not yet matched by Unindent; InternalClose requires it to be zero.
        /// </summary>
        private int _indent_level;
        /// <summary>
        /// Set by Indent and cleared by the next write, so two Indent calls in a row with no
        /// message between them throw.
        /// </summary>
        private bool _indent_called;
        private bool _closed;
        /// <summary>
        /// True while the last written message or summary element is still open and must be closed
        /// before the next sibling; Indent clears it so the next message becomes a child.
        /// </summary>
        private bool _write_end_element;
        private bool _table_mode;
        /// <summary>
        /// True from WriteStartTable until a header is written; rows and the table end require it
        /// to be false, and a second header requires it to be true.
        /// </summary>
        private bool _table_can_write_header;
        /// <summary>
        /// When true, Close and Dispose add a summary element in Write mode before closing the
        /// root.
        /// </summary>
        private bool _auto_summary = true;

        /// <summary>
        /// Schema-validating reader settings shared by every append call; the static constructor
        /// builds them once.
        /// </summary>
        private static XmlReaderSettings _reader_settings;

        public bool AutoSummary { get { return _auto_summary; } set { _auto_summary = value; } }
        public Stats Summary { get { return _stats; } }

        public bool TableMode { get { return _table_mode; } }
        public bool CanWriteTableHeader { get { return _table_can_write_header; } }
        public Stream Stream { get { return _stream; } }
        /// <summary>
        /// Returns the file name only for FileStream-backed reports; memory-backed views get null.
        /// </summary>
        public string Path { get { return _stream is FileStream ? (_stream as FileStream).Name : null; } }

        private static bool _enable_indentation;
        /// <summary>
        /// Read only in the constructor, so a change affects reports created afterwards, not those
        /// already open.
        /// </summary>
        public static bool EnableIndentation { get { return _enable_indentation; } set { _enable_indentation = value; } }

        public static class Definition
        {
            public static class Xml
            {
                /// <summary>
                /// Element and attribute names here must match what the appended logs use, because
                /// WriteReport and TransformWithMetadata match nodes by these names.
                /// </summary>
                public static readonly string Element_ReportRoot = "ELVOTOR_REPORT_LOG";
                public static readonly string Element_Message = "Message";

                public static readonly string Attribute_XSDversion = "XSDversion";
                public static readonly string Attribute_Message_Text = "Text";
                public static readonly string Attribute_Message_Type = "Type";
                public static readonly string Attribute_Message_Debug = "Debug";

                /// <summary>
                /// Codes written to the Type attribute; "4" is defined but never produced by
                /// MessageTypeToString.
                /// </summary>
                public static readonly string Value_Attribute_MessageType_EmptyRow = "0";
                public static readonly string Value_Attribute_MessageType_Info = "1";
                public static readonly string Value_Attribute_MessageType_Warning = "2";
                public static readonly string Value_Attribute_MessageType_Error = "3";
                public static readonly string Value_Attribute_MessageType_Summary = "4";

                public static readonly string Value_Attribute_XSDversion = "1.01";

                public static readonly string Element_Table = "Table";
                public static readonly string Element_TableRow = "Row";
                public static readonly string Element_TableHeader = "Header";
                public static readonly string Element_TableCell = "Cell";

                public static readonly string Element_Summary = "Summary";

                public static readonly string Element_Metadata = "Metadata";
                public static readonly string Element_Item = "Item";
                public static readonly string Attribute_Item_Name = "Name";
                public static readonly string Attribute_Item_Value = "Value";
                public static readonly string Attribute_Item_Type = "Type";

                public static readonly string Attribute_Value_String = "string";
                public static readonly string Attribute_Value_Xml = "xml";
                public static readonly string Attribute_Value_Json = "json";
                public static readonly string Attribute_Value_Jpg = "jpg";
                public static readonly string Attribute_Value_Png = "png";

                /// <summary>
                /// Checks flags in order of severity, so a combined value such as Error|Warning
                /// maps to "3"; a value with none of the three flags, such as None, maps to the
                /// empty-row code "0".
                /// </summary>
                internal static string MessageTypeToString(XmlReportMessageType messageType)
                {
                    if (messageType.HasFlag(XmlReportMessageType.Error))
                        return Value_Attribute_MessageType_Error;

                    if (messageType.HasFlag(XmlReportMessageType.Warning))
                        return Value_Attribute_MessageType_Warning;

                    if (messageType.HasFlag(XmlReportMessageType.Information))
                        return Value_Attribute_MessageType_Info;

                    return Value_Attribute_MessageType_EmptyRow;
                }

                /// <summary>
                /// Only "1", "2" and "3" map back to a counted type; "0", "4", null or any other
                /// text give None, which UpdateStats does not count.
                /// </summary>
                internal static XmlReportMessageType MessageTypeFromString(string messageType)
                {
                    if (messageType == Value_Attribute_MessageType_Info)
                        return XmlReportMessageType.Information;

                    if (messageType == Value_Attribute_MessageType_Error)
                        return XmlReportMessageType.Error;

                    if (messageType == Value_Attribute_MessageType_Warning)
                        return XmlReportMessageType.Warning;

                    return XmlReportMessageType.None;
                }

                /// <summary>
                /// Any type outside the five listed cases gives an empty string in the Type
                /// attribute.
                /// </summary>
                internal static string MetadataItemTypeToString(MetadataItemType metadataItemType)
                {
                    switch (metadataItemType)
                    {
                        case MetadataItemType.String:
                            return Attribute_Value_String;

                        case MetadataItemType.Xml:
                            return Attribute_Value_Xml;

                        case MetadataItemType.Json:
                            return Attribute_Value_Json;

                        case MetadataItemType.Jpg:
                            return Attribute_Value_Jpg;

                        case MetadataItemType.Png:
                            return Attribute_Value_Png;

                        default:
                            return string.Empty;
                    }
                }
            }
        }

        public class Stats
        {
            public int Errors { get; set; }
            public int Warnings { get; set; }
            public int Informations { get; set; }

            /// <summary>
            /// Computed on each read, e.g. 2 errors, 1 warning and 4 informations give 7.
            /// </summary>
            public int Total
            {
                get { return Errors + Warnings + Informations; }
            }

            public Stats() { }
        }

        /// <summary>
        /// Writes to a new temporary file in Write mode, so the root element is already started
        /// when this constructor returns.
        /// </summary>
        public XmlReport() : this(File.Create(System.IO.Path.GetTempFileName()), XmlReportMode.Write)
        {
            _stats = new Stats();
        }

        /// <summary>
        /// In Read mode only the stream and mode are kept; in any other mode a writer with the
        /// current indentation setting is created on the stream.
        /// </summary>
        public XmlReport(Stream stream, XmlReportMode mode)
        {
            if (mode == XmlReportMode.Read)
            {
                _stream = stream;
                _mode = mode;

                return;
            }

            _stats = new Stats();
            _writer_settings = new XmlWriterSettings();
            _writer_settings.Encoding = new UTF8Encoding();
            _writer_settings.Indent = _enable_indentation;
            // With the declaration omitted, the WriteStartDocument call below emits no XML
            // declaration.
            _writer_settings.OmitXmlDeclaration = true;

            _mode = mode;
            _stream = stream;
            _writer = XmlWriter.Create(_stream, _writer_settings);

            // A mode that is neither Read nor Write still gets a writer, but no root element is
            // started.
            if (_mode == XmlReportMode.Write)
            {
                try
                {
                    _writer.WriteStartDocument();
                    _writer.WriteStartElement(Definition.Xml.Element_ReportRoot);
                    _writer.WriteAttributeString(Definition.Xml.Attribute_XSDversion, Definition.Xml.Value_Attribute_XSDversion);

                    // Flushing pushes the root start tag and version attribute into the stream
                    // right away.
                    _writer.Flush();
                }
                catch (XmlException ex)
                {
                    throw new XmlReportException(Resources.XmlReport_InvalidXmlState, ex);
                }
            }
        }

        /// <summary>
        /// The bytes are UTF-8 encoded, and the view reads them from position 0 of a new memory
        /// stream.
        /// </summary>
        public static XmlReport CreateViewFromString(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            return new XmlReport(new MemoryStream(bytes, 0, bytes.Length), XmlReportMode.Read);
        }

        public static XmlReport CreateViewFromFile(string path)
        {
            return new XmlReport(File.OpenRead(path), XmlReportMode.Read);
        }

        public static XmlReport CreateViewFromStream(Stream stream)
        {
            return new XmlReport(stream, XmlReportMode.Read);
        }

        /// <summary>
        /// Save leaves the stream at its end, so it is rewound before the view reads it.
        /// </summary>
        public static XmlReport CreateViewFromXmlDocument(XmlDocument document)
        {
            var stream = new System.IO.MemoryStream();
            document.Save(stream);
            stream.Position = 0;
            return new XmlReport(stream, XmlReportMode.Read);
        }

        public static XmlReport CreateViewFromXDocument(XDocument document)
        {
            var stream = new System.IO.MemoryStream();
            document.Save(stream);
            stream.Position = 0;
            return new XmlReport(stream, XmlReportMode.Read);
        }

        /// <summary>
        /// In this overload debug comes before message; in the metadata overload below it comes
        /// last, so the two are easy to swap by mistake.
        /// </summary>
        public void WriteMessage(XmlReportMessageType messageType, string debug, string message)
        {
            InternalWriteMessage(messageType, debug, message);
        }

        public void WriteMessage(XmlReportMessageType messageType, string message)
        {
            InternalWriteMessage(messageType, string.Empty, message);
        }

        public void WriteMessage(XmlReportMessageType messageType, string message, IList<IMetadataItem> metadata, string debug)
        {
            InternalWriteMessage(messageType, debug, message, metadata);
        }

        public void WriteInformation(string message)
        {
            InternalWriteMessage(XmlReportMessageType.Information, string.Empty, message);
        }

        public void WriteWarning(string message)
        {
            InternalWriteMessage(XmlReportMessageType.Warning, string.Empty, message);
        }

        public void WriteError(string message)
        {
            InternalWriteMessage(XmlReportMessageType.Error, string.Empty, message);
        }

        public void WriteInformation(string message, string debug)
        {
            InternalWriteMessage(XmlReportMessageType.Information, debug, message);
        }

        public void WriteInformation(string message, IList<IMetadataItem> metadata, string debug)
        {
            InternalWriteMessage(XmlReportMessageType.Information, debug, message, metadata);
        }

        public void WriteWarning(string message, string debug)
        {
            InternalWriteMessage(XmlReportMessageType.Warning, debug, message);
        }

        public void WriteWarning(string message, IList<IMetadataItem> metadata, string debug)
        {
            InternalWriteMessage(XmlReportMessageType.Warning, debug, message, metadata);
        }

        public void WriteError(string message, string debug)
        {
            InternalWriteMessage(XmlReportMessageType.Error, debug, message);
        }

        public void WriteError(string message, IList<IMetadataItem> metadata, string debug)
        {
            InternalWriteMessage(XmlReportMessageType.Error, debug, message, metadata);
        }

        /// <summary>
        /// Type None becomes code "0" and is not counted in Stats; the text is empty.
        /// </summary>
        public void WriteSpacer()
        {
            InternalWriteMessage(XmlReportMessageType.None, string.Empty, string.Empty);
        }

        /// <summary>
        /// Opens a Message element holding a Table element; the message text and type are not
        /// checked against metadata here.
        /// </summary>
        public void WriteStartTable(XmlReportMessageType messageType, string message)
        {
            ValidateTableMode(false);
            ValidateDisposed();
            ValidateClosed();

            _indent_called = false;
            _table_mode = true;
            _table_can_write_header = true;

            // The table's message counts in Stats like any other message of the same type.
            UpdateStats(messageType);
            InternalWriteIndent();

            try
            {
                _writer.WriteStartElement(Definition.Xml.Element_Message);
                _writer.WriteAttributeString(Definition.Xml.Attribute_Message_Text, message);
                _writer.WriteAttributeString(Definition.Xml.Attribute_Message_Type, Definition.Xml.MessageTypeToString(messageType));

                // Both the message and the table stay open; WriteEndTable closes the table and the
                // next message or close step closes the message.
                _writer.WriteStartElement(Definition.Xml.Element_Table);
                _writer.Flush();
            }
            catch (Exception ex)
            {
                throw new XmlReportException(Resources.XmlReport_InvalidXmlState, ex);
            }
        }

        /// <summary>
        /// Allowed once per table and required before any row; cells are written as plain text with
        /// no metadata check.
        /// </summary>
        public void WriteTableHeader(List<string> cells)
        {
            ValidateTableMode(true);
            ValidateWrittenTableHeader(false);
            ValidateDisposed();
            ValidateClosed();

            // No flush here or in WriteTableRow; buffered output reaches the stream at the next
            // message or at close.
            _writer.WriteStartElement(Definition.Xml.Element_TableHeader);

            foreach (var cell in cells)
                _writer.WriteElementString(Definition.Xml.Element_TableCell, cell);

            _writer.WriteEndElement();

            _table_can_write_header = false;
        }

        public void WriteTableHeader(params string[] cells)
        {
            WriteTableHeader(cells.ToList());
        }

        /// <summary>
        /// Each cell's placeholders are checked against that cell's own metadata before it is
        /// written; row-level metadata follows the cells inside the Row element.
        /// </summary>
        public void WriteTableRow(List<TableCell> cells, IList<IMetadataItem> metadata)
        {
            ValidateTableMode(true);
            // Throws an InvalidOperationException with no message until WriteTableHeader has been
            // called.
            ValidateWrittenTableHeader(true);
            ValidateDisposed();
            ValidateClosed();

            _writer.WriteStartElement(Definition.Xml.Element_TableRow);

            foreach (var cell in cells)
            {
                ValidateMessage(cell.Value, cell.Metadata);

                _writer.WriteStartElement(Definition.Xml.Element_TableCell);
                _writer.WriteValue(cell.Value);
                WriteMetadata(cell.Metadata);
                _writer.WriteEndElement();
            }

            WriteMetadata(metadata);
            _writer.WriteEndElement();
        }

        /// <summary>
        /// The converted cells carry no metadata, so ValidateMessage returns at once for each of
        /// them.
        /// </summary>
        public void WriteTableRow(List<string> cells, IList<IMetadataItem> metadata)
        {
            var converted = cells.Select(cell => new TableCell { Value = cell }).ToList();
            WriteTableRow(converted, metadata);
        }

        public void WriteTableRow(List<string> cells)
        {
            WriteTableRow(cells, null);
        }

        public void WriteTableRow(params string[] cells)
        {
            WriteTableRow(cells.ToList());
        }

        public void WriteEndTable()
        {
            WriteEndTable(null);
        }

        /// <summary>
        /// Needs a written header; optional metadata is written as the last child of the Table
        /// element.
        /// </summary>
        public void WriteEndTable(IList<IMetadataItem> metadata)
        {
            ValidateTableMode(true);
            ValidateWrittenTableHeader(true);
            ValidateDisposed();
            ValidateClosed();

            WriteMetadata(metadata);

            // Closes only the Table element; its enclosing Message element stays open until
            // InternalWriteIndent closes it.
            _writer.WriteEndElement();
            _table_mode = false;
        }

        /// <summary>
        /// Example: WriteInformation("A"), Indent, WriteInformation("B"), WriteInformation("C"),
        /// Unindent, WriteInformation("D") yields A containing B and C, then D as a sibling of A,
        /// because Indent stops InternalWriteIndent from closing A before B.
        /// </summary>
        public void Indent()
        {
            ValidateDisposed();
            ValidateClosed();
            ValidateTableMode(false);

            if (_indent_called)
                throw new InvalidOperationException(SeeCommon.Properties.Resources.XmlReport_Error_InvalidIndentState);

            _indent_called = true;
            _write_end_element = false;

            _indent_level += 1;
        }

        /// <summary>
        /// Closes the last child message and leaves the parent open, flagged so the next write
        /// closes it.
        /// </summary>
        public void Unindent()
        {
            ValidateDisposed();
            ValidateClosed();
            ValidateTableMode(false);

            // The level is lowered before the check, so an Unindent with no matching Indent throws
            // an XmlReportException.
            _indent_level -= 1;
            ValidateIndentation(_indent_level < 0);

            _write_end_element = true;
            _writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the other report's stream from position 0, so that report should be closed first,
        /// which gives its stream a complete document; appending a report to itself throws.
        /// </summary>
        public XmlReport AppendReport(XmlReport report)
        {
            if (report == this)
                throw new ArgumentOutOfRangeException("report");

            return AppendReportStream(report._stream);
        }

        /// <summary>
        /// The source stream is rewound before reading, so callers may pass a stream positioned
        /// anywhere.
        /// </summary>
        public XmlReport AppendReportStream(Stream report)
        {
            ValidateDisposed();
            ValidateClosed();

            report.Position = 0;
            WriteReport(XmlReader.Create(report, _reader_settings));

            return this;
        }

        public XmlReport AppendReportFile(string reportPath)
        {
            ValidateDisposed();
            ValidateClosed();

            using (var file = File.OpenRead(reportPath))
            using (var reader = XmlReader.Create(file, _reader_settings))
                WriteReport(reader);

            return this;
        }

        /// <summary>
        /// No rewind is needed after Save, because AppendReportStream sets the position to 0.
        /// </summary>
        public XmlReport AppendReportDocument(XmlDocument document)
        {
            ValidateDisposed();
            ValidateClosed();

            var stream = new System.IO.MemoryStream();
            document.Save(stream);

            return AppendReportStream(stream);
        }

        public XmlReport AppendReportDocument(XDocument document)
        {
            ValidateDisposed();
            ValidateClosed();

            var stream = new System.IO.MemoryStream();
            document.Save(stream);

            return AppendReportStream(stream);
        }

        public XmlReport AppendReportFromReader(TextReader reader)
        {
            ValidateDisposed();
            ValidateClosed();

            WriteReport(XmlReader.Create(reader, _reader_settings));

            return this;
        }

        /// <summary>
        /// The given reader is wrapped in a schema-validating reader, so an input that breaks the
        /// schema throws while it is copied.
        /// </summary>
        public XmlReport AppendReportFromReader(XmlReader reader)
        {
            ValidateDisposed();
            ValidateClosed();

            WriteReport(XmlReader.Create(reader, _reader_settings));

            return this;
        }

        public XmlReport AppendReportString(string report)
        {
            return AppendReportFromReader(new StringReader(report));
        }

        /// <summary>
        /// Copies Message, Summary and Table elements at the writer's current position, which is
        /// inside the last message still open in this report; Metadata elements of copied messages
        /// are not written.
        /// </summary>
        private void WriteReport(XmlReader reader)
        {
            ValidateTableMode(false);
            ValidateDisposed();
            ValidateClosed();
            ValidateReportWritable(true);

            // Stops on the root: the loop's first Read steps onto its first child (ReadStartElement would
            // already stand there, and that first message would be skipped while its end tag is copied).
            reader.MoveToContent();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == Definition.Xml.Element_Message)
                    {
                        var messageType = reader.GetAttribute(Definition.Xml.Attribute_Message_Type);
                        var messageText = reader.GetAttribute(Definition.Xml.Attribute_Message_Text);
                        var debug = reader.GetAttribute(Definition.Xml.Attribute_Message_Debug);

                        // Appended messages count in this report's Stats, so a later summary
                        // includes them.
                        UpdateStats(messageType);

                        _writer.WriteStartElement(reader.Name);

                        _writer.WriteAttributeString(Definition.Xml.Attribute_Message_Type, messageType);
                        _writer.WriteAttributeString(Definition.Xml.Attribute_Message_Text, messageText);

                        if (!string.IsNullOrEmpty(debug))
                            _writer.WriteAttributeString(Definition.Xml.Attribute_Message_Debug, debug);

                        // An empty element is closed at once; a non-empty message stays open until
                        // the EndElement branch below closes it, so nested messages are copied as
                        // children.
                        if (reader.IsEmptyElement)
                            _writer.WriteEndElement();
                    }
                    else if (reader.Name == Definition.Xml.Element_Summary)
                    {
                        var summaryText = reader.GetAttribute(Definition.Xml.Attribute_Message_Text);

                        _writer.WriteStartElement(reader.Name);

                        if (!string.IsNullOrEmpty(summaryText))
                            _writer.WriteAttributeString(Definition.Xml.Attribute_Message_Text, summaryText);

                        // Only empty Summary elements are closed here; the EndElement branch
                        // matches Message end tags only.
                        if (reader.IsEmptyElement)
                            _writer.WriteEndElement();
                    }
                    else if (reader.Name == Definition.Xml.Element_Table)
                    {
                        // Copies the whole table subtree, header, rows and metadata included. Through a
                        // subtree reader the loop's next Read starts after the table's end tag (WriteNode on
                        // the reader itself would leave it on the following node, which that Read skips).
                        _writer.WriteNode(reader.ReadSubtree(), true);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Definition.Xml.Element_Message)
                {
                    // Each Message end tag read closes the matching element opened above.
                    _writer.WriteEndElement();
                }
            }

            // Flushes once after the whole source has been copied.
            _writer.Flush();
        }

        /// <summary>
        /// Does nothing for a report already closed or in Read mode; in Read mode _closed is never
        /// set, so this check repeats on every save.
        /// </summary>
        internal void InternalClose()
        {
            ValidateDisposed();

            if (_closed || _mode == XmlReportMode.Read)
                return;

            // Every Indent must be matched by an Unindent before closing, otherwise an
            // XmlReportException is thrown.
            ValidateIndentation(_indent_level != 0);

            try
            {
                //Make sure root element is closed properly
                InternalWriteIndent();

                // Ends the root with a full end tag, even when the report holds no messages.
                _writer.WriteFullEndElement();
                _writer.Flush();
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(Resources.XmlReport_Error_InvalidReportState, ex);
            }
            finally
            {
                _closed = true;
                // Runs even when closing fails, so the report counts as closed and the stream is
                // rewound for reading.
                _stream.Seek(0, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file at the path.
        /// </summary>
        public void SaveAsXml(string path, bool transformWithMetadata)
        {
            ValidateDisposed();

            using (var file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                SaveAsXml(file, transformWithMetadata);
        }

        public void SaveAsXml(string path)
        {
            SaveAsXml(path, false);
        }

        /// <summary>
        /// Closes through InternalClose, which writes no summary; call Close first to get one in
        /// the saved output.
        /// </summary>
        public void SaveAsXml(Stream stream, bool transformWithMetadata)
        {
            ValidateDisposed();

            if (!_closed)
                InternalClose();

            // A Write-mode report on a write-only stream cannot be copied out, so this throws.
            if (!_stream.CanRead)
                throw new InvalidOperationException(Resources.XmlReport_Error_InvalidReportState);

            if (!stream.CanWrite)
                throw new ArgumentException();

            // Copies from the start of the report and rewinds again afterwards, so the report can
            // be saved more than once.
            _stream.Position = 0;

            if (transformWithMetadata)
            {
                TransformWithMetadata(_stream, stream);
            }
            else
            {
                _stream.CopyTo(stream);
            }

            _stream.Position = 0;
        }

        public void SaveAsXml(Stream stream)
        {
            SaveAsXml(stream, false);
        }

        /// <summary>
        /// The memory stream is rewound before reading, since SaveAsXml leaves it at its end.
        /// </summary>
        public string SaveAsString(bool transformWithMetadata)
        {
            using (var ms = new MemoryStream())
            {
                SaveAsXml(ms, transformWithMetadata);

                ms.Position = 0;

                using (var reader = new StreamReader(ms))
                    return reader.ReadToEnd();
            }
        }

        public string SaveAsString()
        {
            return SaveAsString(false);
        }

        /// <summary>
        /// A second call does nothing, because InternalClose sets _closed; in Write mode the
        /// summary is written only once, before the root closes.
        /// </summary>
        public void Close()
        {
            if (!_closed)
            {
                if (_auto_summary && _mode == XmlReportMode.Write)
                    InternalWriteSummary();

                InternalClose();
            }
        }

        /// <summary>
        /// Collects names from every Item element, table and row metadata included, with duplicates
        /// removed. The stream is rewound before loading, so the names can be read again.
        /// </summary>
        public IList<string> GetMetadataNames()
        {
            // Closing first gives a complete document to load; like SaveAsXml, this path writes no
            // summary.
            if (!_closed)
                InternalClose();

            _stream.Position = 0;
            var document = XDocument.Load(_stream);
            return document.Root.Descendants("Item").Select(i => i.Attribute("Name").Value).Distinct().ToList();
        }

        /// <summary>
        /// Checks placeholders before any output or counting, so a rejected message leaves the
        /// report and Stats unchanged.
        /// </summary>
        private void InternalWriteMessage(XmlReportMessageType messageType, string debug, string message, IList<IMetadataItem> metadata = null)
        {
            ValidateMessage(message, metadata);
            ValidateTableMode(false);
            ValidateDisposed();
            ValidateClosed();
            ValidateReportWritable(true);

            UpdateStats(messageType);
            InternalWriteIndent();

            try
            {
                _writer.WriteStartElement(Definition.Xml.Element_Message);
                _writer.WriteAttributeString(Definition.Xml.Attribute_Message_Text, message);
                _writer.WriteAttributeString(Definition.Xml.Attribute_Message_Type, Definition.Xml.MessageTypeToString(messageType));

                // A debug text that is empty or only white space is left out.
                if (!String.IsNullOrEmpty(debug) && !String.IsNullOrWhiteSpace(debug))
                    _writer.WriteAttributeString(Definition.Xml.Attribute_Message_Debug, debug);

                // Metadata becomes a child of the message, which stays open for a sibling or a
                // nested child.
                WriteMetadata(metadata);
                _writer.Flush();
            }
            catch (Exception ex)
            {
                throw new XmlReportException(Resources.XmlReport_InvalidXmlState, ex);
            }
        }

        /// <summary>
        /// Skips a Read-mode view, whose Stats is null; the summary element itself is not counted.
        /// </summary>
        private void InternalWriteSummary()
        {
            ValidateTableMode(false);
            ValidateDisposed();
            ValidateClosed();
            ValidateReportWritable(true);

            if (_stats == null)
                return;

            InternalWriteIndent();

            try
            {
                // Passes the information, warning and error counts, in the order the text names them.
                var message = String.Format(Resources.XmlReport_SummaryMessage, _stats.Informations, _stats.Warnings, _stats.Errors);

                // Left open like a message; InternalClose's call to InternalWriteIndent closes it
                // before the root end tag.
                _writer.WriteStartElement(Definition.Xml.Element_Summary);
                _writer.WriteAttributeString(Definition.Xml.Attribute_Message_Text, message);
                _writer.Flush();
            }
            catch (Exception ex)
            {
                throw new XmlReportException(Resources.XmlReport_InvalidXmlState, ex);
            }
        }

        /// <summary>
        /// Closes the previous open message or summary unless Indent cleared the flag, then marks
        /// the element about to be written as open.
        /// </summary>
        private void InternalWriteIndent()
        {
            if (_write_end_element)
            {
                _writer.WriteEndElement();
                _writer.Flush();
            }

            _write_end_element = true;
            _indent_called = false;
        }

        /// <summary>
        /// Counts each message once, under its most severe flag; a type with none of the three
        /// flags changes nothing.
        /// </summary>
        private void UpdateStats(XmlReportMessageType messageType)
        {
            if (_stats != null)
            {
                if (messageType.HasFlag(XmlReportMessageType.Error))
                {
                    ++_stats.Errors;
                    return;
                }

                if (messageType.HasFlag(XmlReportMessageType.Warning))
                {
                    ++_stats.Warnings;
                    return;
                }

                if (messageType.HasFlag(XmlReportMessageType.Information))
                {
                    ++_stats.Informations;
                    return;
                }
            }
        }

        /// <summary>
        /// Codes outside "1" to "3" map to None and are not counted.
        /// </summary>
        private void UpdateStats(string messageType)
        {
            UpdateStats(Definition.Xml.MessageTypeFromString(messageType));
        }

        /// <summary>
        /// Null or empty metadata writes nothing; otherwise a Metadata element holds one Item per
        /// entry in list order.
        /// </summary>
        private void WriteMetadata(IList<IMetadataItem> metadata)
        {
            if (metadata != null && metadata.Count > 0)
            {
                _writer.WriteStartElement(Definition.Xml.Element_Metadata);

                foreach (var item in metadata)
                {
                    _writer.WriteStartElement(Definition.Xml.Element_Item);

                    _writer.WriteAttributeString(Definition.Xml.Attribute_Item_Name, item.Name);
                    _writer.WriteAttributeString(Definition.Xml.Attribute_Item_Value, item.Value);
                    _writer.WriteAttributeString(Definition.Xml.Attribute_Item_Type, Definition.Xml.MetadataItemTypeToString(item.Type));

                    _writer.WriteEndElement();
                }

                _writer.WriteEndElement();
            }
        }

        private void ValidateTableMode(bool enabled)
        {
            if (_table_mode != enabled)
                throw new InvalidOperationException(Resources.XmlReport_Error_InvalidTableMode);
        }

        /// <summary>
        /// With isWritten true it throws while the header is still pending; with false it throws
        /// once the header exists.
        /// </summary>
        private void ValidateWrittenTableHeader(bool isWritten)
        {
            if (_table_can_write_header == isWritten)
                throw new InvalidOperationException();
        }

        private void ValidateDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException("XmlReport");
        }

        private void ValidateClosed()
        {
            if (_closed)
                throw new XmlReportException(Resources.XmlReport_Error_InvalidReportState);
        }

        /// <summary>
        /// Messages and summaries need Write mode; a Read-mode view throws here.
        /// </summary>
        private void ValidateReportWritable(bool writeEnabled)
        {
            if ((_mode == XmlReportMode.Write) != writeEnabled)
                throw new InvalidOperationException(Resources.XmlReport_Error_InvalidReportMode);
        }

        private void ValidateIndentation(bool indentExpression)
        {
            if (indentExpression)
                throw new XmlReportException(Resources.XmlReport_Error_InvalidIndentState);
        }

        /// <summary>
        /// Example: message "Lost {Count} rows" passes only if metadata holds a String item named
        /// Count; with null metadata nothing is checked, but an empty list rejects any placeholder.
        /// </summary>
        private void ValidateMessage(string message, IList<IMetadataItem> metadata)
        {
            if (metadata == null)
                return;

            // The pattern needs at least two characters between the braces, so "{x}" is not
            // treated as a placeholder while "{id}" is.
            foreach (Match match in Regex.Matches(message, "{.[^{}]+}"))
            {
                if (!metadata.Select(m => m).Where(m => m.Type == MetadataItemType.String).Where(m => "{" + m.Name + "}" == match.ToString()).Any())
                    throw new ArgumentException(string.Format(Resources.XmlReport_MissingMetadataValue, match.ToString(), message)); // the text names the placeholder and the message
            }
        }

        /// <summary>
        /// Replaces placeholders in Message, Cell and top-level Summary texts with the Value of the
        /// Item whose Name matches; a placeholder with no matching item is kept as is.
        /// </summary>
        private void TransformWithMetadata(Stream inputReport, Stream transformedReport)
        {
            XElement document = XElement.Load(inputReport);
            // Metadata under Row or Table elements is not selected, so it fills no placeholder.
            var nodes = document.XPathSelectElements("//Message/Metadata | //Cell/Metadata | Summary/Metadata");

            foreach (var node in nodes)
            {
                // Keys include the braces so they compare directly with regex matches; two items
                // with the same Name under one Metadata throw an ArgumentException.
                var items = node.Elements().ToDictionary(e => "{" + e.Attribute("Name").Value + "}", e => e.Attribute("Value").Value);
                string text = string.Empty;

                if (node.Parent.Name == "Cell")
                {
                    // Items carry only attributes, so the cell's Value is its text alone.
                    text = node.Parent.Value;
                }
                else
                {
                    text = node.Parent.Attribute("Text").Value;
                }

                // Example: Text "Lost {Count} rows" with item Count=5 becomes "Lost 5 rows"; items
                // of any type are used here, not only String items.
                text = Regex.Replace(text, "{.[^{}]+}", me =>
                {
                    string c;
                    if (!items.TryGetValue(me.Value, out c))
                        return me.Value;

                    return c;
                });

                if (node.Parent.Name == "Cell")
                {
                    // Setting cell.Value removes all child nodes, so the metadata is copied first
                    // and added back after the new text.
                    var metadataNode = new XElement(node);

                    var cell = node.Parent;
                    cell.Value = text;
                    cell.Add(metadataNode);
                }
                else
                {
                    node.Parent.Attribute("Text").Value = text;
                }
            }

            document.Save(transformedReport);
        }

        #region IDisposable Support

        private bool _disposed = false; // To detect redundant calls

        /// <summary>
        /// With disposing true, a report still open gets its summary (in Write mode when
        /// AutoSummary is on) and is closed before its stream is disposed; with disposing false
        /// nothing is done.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_stream != null && !_closed)
                    {
                        if (_auto_summary && _mode == XmlReportMode.Write)
                            InternalWriteSummary();

                        InternalClose();
                        _stream.Dispose();
                    }

                    _stream = null;
                    _disposed = true;
                }
            }
        }

        ~XmlReport()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Builds the schema set from the embedded schema text once, for every append call of every
        /// instance.
        /// </summary>
        static XmlReport()
        {
            var schemaSet = new XmlSchemaSet();
            schemaSet.Add(XmlSchema.Read(new StringReader(Properties.Resources.ELVOTOR_Report_Log_1_03), null));

            _reader_settings = new XmlReaderSettings
            {
                Schemas = schemaSet,
                ValidationType = ValidationType.Schema
            };
        }
    }
}
