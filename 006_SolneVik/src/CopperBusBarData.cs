/*
 * Describes a bent copper bus bar as a start point, direction, normal and length followed by a
 * chain of folds, each turning the bar flatwise or edgewise by an angle before a further straight
 * run. The two static methods walk that chain, turning a running direction and normal fold by fold
 * to locate segment origins or all segment end points. Write and ReadCustom store every field in
 * one fixed order, and Clone copies through that round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using SolneVik;

namespace SolneVik {
/// <summary>
/// See data from a CustomData representing an busbar in an double-side cooper junction box
/// </summary>
public class CopperBusBarData : ComponentData {

  #region Constructors

  public CopperBusBarData()
  {
  }
  #endregion


  #region  Properties

  /// <summary>
  /// Ordered chain of folds after the start segment; it is get-only, so reading clears and refills
  /// this same list.
  /// </summary>
  public List<CopperBusBarData.Fold> Folds { get; } = new List<Fold>();

  public double Width { get; set; }

  public double Thickness { get; set; }

  public double FlatwiseMinBendRadius { get; set; }

  public double EdgewiseMinBendRadius { get; set; }

  public Point3D StartPoint { get; set; }

  public Vector3D StartDirection { get; set; }

  public Vector3D StartNormal { get; set; }

  public double StartLength { get; set; }

  public LinearPath Contour { get; set; }
  #endregion


  #region  Methods

  public override object Clone()
  {
    CopperBusBarData result = null;

    using (MemoryStream stream = new MemoryStream())
    {
      using (BinaryWriter writer = new BinaryWriter(stream))
      {
        this.Write(writer);
        writer.Flush();
        stream.Seek(0, SeekOrigin.Begin);
        using (BinaryReader reader = new BinaryReader(stream))
        {
          result = CustomData.Read(reader, 51) as CopperBusBarData;
          reader.Close();
        }

        writer.Close();
      }

      stream.Close();
    }

    return result;
  }

  // calculate segment origin
  public static bool ComputeSegmentOrigin(CopperBusBarData _data, int _segmentIndex, out Point3D _origin)
  {
    // Valid indices run from -1 (the start segment) to Folds.Count - 1; any other index gives
    // false and a null origin.
    if (_segmentIndex < -1 || _segmentIndex >= _data.Folds.Count)
    {
      _origin = null;
      return false;
    }
    if (_segmentIndex == -1)
    {
      _origin = (Point3D) _data.StartPoint.Clone();
      return true;
    }

    // Index 0 and above start from the end of the start segment, StartPoint + StartDirection *
    // StartLength.
    _origin = _data.StartPoint + _data.StartDirection * _data.StartLength;
    Vector3D tempDirection = (Vector3D)_data.StartDirection.Clone();
    Vector3D tempNormal = (Vector3D)_data.StartNormal.Clone();
    Plane tempPlane = new Plane(_data.StartPoint.Clone() as Point3D, Vector3D.Cross(_data.StartDirection, tempNormal));

    // Applies only the folds before the requested index, so segment k's origin equals entry k + 1
    // of ComputeAllSegmentExtremities.
    for (int i = 0; i < _segmentIndex; i++)
    {
      if (_data.Folds[i].BendingType == CopperBusBarData.BendingType.Flatwise)
      {
        // Flatwise folds rotate about Cross(direction, normal) and turn the normal along with the
        // direction.
        tempPlane = new Plane(_origin.Clone() as Point3D, Vector3D.Cross(tempDirection, tempNormal));
        tempDirection.TransformBy(new Rotation(-_data.Folds[i].AngleInRadians, tempPlane.AxisZ));
        tempDirection.Normalize();
        tempNormal.TransformBy(new Rotation(-_data.Folds[i].AngleInRadians, tempPlane.AxisZ));
        tempNormal.Normalize();
      }
      else if (_data.Folds[i].BendingType == CopperBusBarData.BendingType.Edgewise)
      {
        // Edgewise folds rotate about the current normal and leave the normal unchanged. Example:
        // start (0,0,0), direction X, normal Z, length 10, fold 0 edgewise with angle pi/2 and
        // length 5; the rotation by -pi/2 about Z turns X into -Y, so index 1 gives (10,0,0) +
        // (0,-5,0) = (10,-5,0).
        tempPlane = new Plane(_origin.Clone() as Point3D, tempNormal);
        tempDirection.TransformBy(new Rotation(-_data.Folds[i].AngleInRadians, tempPlane.AxisZ));
        tempDirection.Normalize();
      }
      _origin = _origin + tempDirection * _data.Folds[i].Length;
    }
    return true;
  }

  // calculate all segment extremities
  public static List<Point3D> ComputeAllSegmentExtremities(CopperBusBarData _data)
  {
    // StartPoint, StartDirection and StartNormal must be set, since they are cloned or used
    // without null checks.
    List<Point3D> result = new List<Point3D>();
    // first extremity
    result.Add((Point3D) _data.StartPoint.Clone());
    //all other extremities
    Point3D recentPoint = _data.StartPoint + _data.StartDirection * _data.StartLength;
    Vector3D tempDirection = (Vector3D) _data.StartDirection.Clone();
    Vector3D tempNormal = (Vector3D) _data.StartNormal.Clone();
    Plane tempPlane = new Plane(_data.StartPoint.Clone() as Point3D, Vector3D.Cross(_data.StartDirection, tempNormal));
    // The list ends with Folds.Count + 2 points: the start point, the end of the start segment,
    // then one point per fold; with no folds it holds two.
    result.Add(recentPoint);
    for(int i = 0; i< _data.Folds.Count; i++)
    {
      if (_data.Folds[i].BendingType == CopperBusBarData.BendingType.Flatwise)
      {
        // Same flatwise and edgewise turning rules as ComputeSegmentOrigin, applied to every fold.
        tempPlane = new Plane(recentPoint.Clone() as Point3D, Vector3D.Cross(tempDirection, tempNormal));
        tempDirection.TransformBy(new Rotation(-_data.Folds[i].AngleInRadians, tempPlane.AxisZ));
        tempDirection.Normalize();
        tempNormal.TransformBy(new Rotation(-_data.Folds[i].AngleInRadians, tempPlane.AxisZ));
        tempNormal.Normalize();
      }
      else if (_data.Folds[i].BendingType == CopperBusBarData.BendingType.Edgewise)
      {
        tempPlane = new Plane(recentPoint.Clone() as Point3D, tempNormal);
        tempDirection.TransformBy(new Rotation(-_data.Folds[i].AngleInRadians, tempPlane.AxisZ));
        tempDirection.Normalize();
      }
      recentPoint += tempDirection * _data.Folds[i].Length;
      result.Add(recentPoint);
    }

    return result;
  }

  # region Read-Write
  public override void Write(BinaryWriter _writer)
		{
			if (_writer == null)
				return;
			
			base.Write(_writer);
			
			_writer.Write(Width);
			_writer.Write(Thickness);
			_writer.Write(FlatwiseMinBendRadius);
			_writer.Write(EdgewiseMinBendRadius);
			SeeEntityWriter.WritePoint3D(_writer, StartPoint);
			SeeEntityWriter.WriteVector3D(_writer, StartDirection);
			SeeEntityWriter.WriteVector3D(_writer, StartNormal);
			_writer.Write(StartLength);
			// The fold count is written as a 16-bit integer and read back with ReadInt16, so it
			// must fit that range.
			_writer.Write((Int16)Folds.Count);
            Folds.ForEach(fold =>
            {
                // Each fold is written as bending type byte, angle, then length, the order
                // ReadCustom expects.
                _writer.Write((byte)fold.BendingType);
                _writer.Write(fold.AngleInRadians);
                _writer.Write(fold.Length);
            });
            SeeEntityWriter.WriteLinearPath(_writer, Contour);
        }
		
		protected override void ReadCustom(BinaryReader _reader, int _dataVersion)
		{
			if (_reader == null)
				return;
			
			base.ReadCustom(_reader, _dataVersion);
			Width = _reader.ReadDouble ();
			Thickness = _reader.ReadDouble ();
			FlatwiseMinBendRadius = _reader.ReadDouble ();
			EdgewiseMinBendRadius = _reader.ReadDouble ();
			StartPoint = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
			StartDirection = SeeEntityWriter.ReadVector3D(_reader, _dataVersion);
			StartNormal = SeeEntityWriter.ReadVector3D(_reader, _dataVersion);
			StartLength = _reader.ReadDouble ();
			// Clearing first keeps folds from an earlier read out of the list.
			Folds.Clear ();
			int foldsCount = _reader.ReadInt16 ();
			for (int i = 0; i < foldsCount; i++)
			{
				Fold readFold = new Fold()
				{
					BendingType = (BendingType) SeeEntityWriter.ReadEnumValue(_reader, _dataVersion, true),
					AngleInRadians = _reader.ReadDouble (),
							Length = _reader.ReadDouble ()
						};
				Folds.Add (readFold);
			}
			Contour = SeeEntityWriter.ReadLinearPath(_reader, _dataVersion);
		}
		#endregion
        #endregion
        #region Nested Types
        /// <summary>
        /// One bend of the bar: how it turns, by how much in radians, and the length of the
        /// straight run after it.
        /// </summary>
        public class Fold
        {
            #region Properties

            public BendingType BendingType { get; set; }

            public double AngleInRadians { get; set; }

            public double Length { get; set; }
            #endregion
        }

        /// <summary>
        /// Written as a byte by value, so reordering these members changes the meaning of stored
        /// data.
        /// </summary>
        public enum BendingType
        {
            Flatwise, // plat
			Edgewise // chant
        }
        #endregion
    }
}
