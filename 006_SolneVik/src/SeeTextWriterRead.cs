using System.IO;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public partial class SeeTextWriter
    {
        /// <summary>
        /// Reads what WriteBasicProperties wrote, in its order: insertion point, text, height,
        /// alignment (one byte from version 41 on), style name, plane.
        /// </summary>
        internal static void ReadBasicProperties(BinaryReader _reader, int _dataVersion, out Plane _plane, out Point3D _insertionPoint, out string _text, out double _height, out Text.alignmentType _alignment, out string _styleName)
        {
            _insertionPoint = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
            _text = _reader.ReadString();
            _height = _reader.ReadDouble();
            _alignment = (Text.alignmentType)SeeEntityWriter.ReadEnumValue(_reader, _dataVersion);
            _styleName = _reader.ReadString();
            _plane = SeeEntityWriter.ReadPlane(_reader, _dataVersion);
        }
    }
}
