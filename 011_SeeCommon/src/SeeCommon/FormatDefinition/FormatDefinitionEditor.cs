using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// The host's way into the format definition editor: the block definitions (the palette) and a
    /// format are read from their XML, and the format is given back as XML; only a confirmed editor
    /// changes it.
    /// </summary>
    public class FormatDefinitionEditor
    {
        private readonly List<BaseBlock> _BlockDefinitions;
        private List<BaseBlock> _Format;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xmlBlockDefinitions">XML of the blocks a format may use</param>
        /// <param name="xmlFormat">XML of the format to edit; empty for a new format</param>
        public FormatDefinitionEditor(string xmlBlockDefinitions, string xmlFormat)
        {
            _BlockDefinitions = TXMLBlockReader.ReadBlocksFromFile(xmlBlockDefinitions, true);
            _Format = TXMLBlockReader.ReadBlocksFromFile(xmlFormat, false);
        }

        /// <summary>
        /// Number of block definitions read; 0 when the definitions were refused.
        /// </summary>
        public int BlockCount
        {
            get { return _BlockDefinitions.Count; }
        }

        /// <summary>
        /// The format as XML; null when it holds no block.
        /// </summary>
        public string Format
        {
            get
            {
                XmlDocument xmlFormat = TXMLBlockWriter.WriteFileFromBlocks(_Format);
                return xmlFormat == null ? null : xmlFormat.OuterXml;
            }
        }

        /// <summary>
        /// Opens the editor on copies of the format's blocks. True when the user confirms; Format
        /// then gives the edited format.
        /// </summary>
        public bool ShowDialog(FormatWindowSetting setting)
        {
            FormatDefinitionWindow window = new FormatDefinitionWindow(_BlockDefinitions, _Format.ConvertAll(block => block.Clone()), setting);
            if (window.ShowDialog() != true)
                return false;
            _Format = window.FormatBlocks.ToList();
            return true;
        }
    }
}
