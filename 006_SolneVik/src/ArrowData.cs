/*
 * Stores an arrow's kind, 2D position and inward direction as custom data and writes them to a
 * binary stream. Clone copies the object by writing it to memory and reading it back, so a field
 * left out of Write or ReadCustom is lost in the copy.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using devDept.Geometry;
using SolneVik;

namespace SolneVik {
/// <summary>
/// See data from a CustomData representing an arrow in a design sheet
/// </summary>
public class ArrowData : CustomData {

    #region  Properties

    public SeeDimensionArrowsType Type { get; set; }

    public devDept.Geometry.Point2D Position2D { get; set; }

    /// <summary>
    /// Direction from the arrow toward the inside of the dimension; it is stored and restored as
    /// given, and this class never normalizes it.
    /// </summary>
    public devDept.Geometry.Vector2D DirectionInside2D
    { get; set; }
    #endregion


    #region  Methods

    public override object Clone()
    {
        ArrowData result = null;

        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                this.Write(writer);
                writer.Flush();
                stream.Seek(0, SeekOrigin.Begin);
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // CustomData.Read rebuilds an object from the bytes with a fixed data version;
                    // the as cast yields null if the bytes produce another type.
                    result = CustomData.Read(reader, 51) as ArrowData;
                    reader.Close();
                }

                writer.Close();
            }

            stream.Close();
        }

        return result;
    }

    # region Read-Write
    public override void Write(BinaryWriter _writer)
		{
			if (_writer == null)
				return;
			
			base.Write(_writer);
            // Type, position and direction must be written in the same order that ReadCustom reads
            // them; Type is narrowed to a single byte here.
            _writer.Write((byte)Type);
        SeeEntityWriter.WritePoint2D(_writer, this.Position2D);
        SeeEntityWriter.WriteVector2D(_writer, this.DirectionInside2D);
    }

    protected override void ReadCustom(BinaryReader _reader, int _dataVersion)
		{
			if (_reader == null)
				return;
			
			base.ReadCustom(_reader, _dataVersion);
            Type = (SeeDimensionArrowsType)SeeEntityWriter.ReadEnumValue(_reader, _dataVersion, true);
        this.Position2D = SeeEntityWriter.ReadPoint2D(_reader, _dataVersion);
        this.DirectionInside2D = SeeEntityWriter.ReadVector2D(_reader, _dataVersion);
    }
    #endregion
    #endregion
}
}
