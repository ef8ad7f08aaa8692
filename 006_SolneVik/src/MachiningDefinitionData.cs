using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using SolneVik;
using PelvaVel;

namespace SolneVik {
/// <summary>
/// See data from a CustomData representing a machining definition
/// </summary>
[Serializable]
public class MachiningDefinitionData : CustomData {


    #region  Fields

    /// <summary>
    /// Never reassigned; Planes hands out this same list.
    /// </summary>
    private PlaneDataList planes = new PlaneDataList();
    #endregion


    #region  Properties
    /// <summary>
    /// The name of the machining definition
    /// </summary>
    public string Name { get; set; } = "";

    /// <summary>
    /// The description of the machining definition
    /// </summary>
    public string Description { get; set; } = "";

    /// <summary>
    /// Get a value indicating if this machining definition has at least one machined plane
    /// </summary>
    public bool HasPlanes
    {
        get
        {
            if (planes.Count>0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The X size defined in this machining definition
    /// </summary>
    public double SizeX { get; set; }

    /// <summary>
    /// The Y size defined in this machining definition
    /// </summary>
    public double SizeY { get; set; }

    /// <summary>
    /// The list of machining planes associated with this machining definition
    /// </summary>
    public PlaneDataList Planes {
        get {
            return planes;
        }
    }
       
    #endregion


    #region  Methods
    /// <summary>
    /// Calculate the size X
    /// </summary>
    /// <returns>The size X</returns>
    public double CalculateSizeX()
    {
      // A SizeX within 1e-6 of zero counts as unset and falls back to the active plane's
      // GridMax.X. Example: SizeX 0, GridMax (120,80) → 120. With no active plane the stored value
      // is returned.
      if ( SeeCoreMathUtility.EqualsRound(this.SizeX, 0, 1e-06) )
      {
        PlaneData planeData = this.planes.GetActivePlaneData();
        if (planeData != null)
          return planeData.SeePlane.GridMax.X;

      }
      return this.SizeX;
    }

    /// <summary>
    /// Calculate the size Y
    /// </summary>
    /// <returns>The size Y</returns>
    public double CalculateSizeY()
    {
      // Same fallback as CalculateSizeX, using GridMax.Y.
      if (SeeCoreMathUtility.EqualsRound(this.SizeY, 0, 1e-06))
      {
        PlaneData planeData = this.planes.GetActivePlaneData();
        if (planeData != null)
          return planeData.SeePlane.GridMax.Y;

      }
      return this.SizeY;
    }

    /// <summary>
    /// Calculate the bounding box of the machining definition
    /// </summary>
    /// <returns>The bounding box corners, or null if the machining definition has no machined plane</returns>
    public List<Point3D> CalculateBoundingBox(BlockReference _blockReference, BlockKeyedCollection _blocks)
	{
		// Stays null when there are no planes, no active plane, or no corners.
		List<Point3D> result = null;
		
		// get the mounted face machining plane
		if (this.HasPlanes)
		{
			PlaneData mountedFacePlaneData = this.planes.GetActivePlaneData();
			// find out how much it is being translated on Z within the mounting face plane coordinate system
			if (mountedFacePlaneData != null)
			{
				double positiveZ = 0.0;
				double negativeZ = 0.0;
				double recentZ = 0.0;
				SeePlane minZPlane = null;
				SeePlane maxZPlane = null;
				// Keeps the other planes farthest below and farthest above the mounted plane, by
				// the signed distance of their origins. Planes within 1e-6 count as coplanar and
				// are ignored. Example: distances -5, 3, 10 → min plane at -5, max plane at 10.
				// Because the comparisons are strict, the first plane found wins a tie.
				foreach (PlaneData data in this.planes)
				{
					// we skip the mounted machining plan, as we want to compare the other machining plans to this one
					if (mountedFacePlaneData != data)
					{
						recentZ = data.SeePlane.Origin.DistanceTo(mountedFacePlaneData.SeePlane as Plane);
						// rounding issue when these machining planes were defined in the machining definition
						if (!SeeCoreMathUtility.EqualsRound(recentZ, 0.0, 1e-06))
						{
							if (recentZ < 0)
							{
								if (recentZ < negativeZ)
								{
									negativeZ = recentZ;
									minZPlane = data.SeePlane;
								}
							}
							else if (recentZ > positiveZ)
							{
								positiveZ = recentZ;
								maxZPlane = data.SeePlane;
							}
						}
					}
				}
				
				// calculate the actual bounding box of the whole machining definition
				Point2D ptMin = new Point2D(0, 0);
				// The definition's rectangle runs from (0,0) to (SizeX, SizeY) in the mounted
				// plane's own coordinates.
				Point2D ptMax = new Point2D(this.CalculateSizeX(), this.CalculateSizeY());
				Point3D gridMin = null;
				Point3D gridMax = null;
				// starting regularly
				gridMin = mountedFacePlaneData.SeePlane.PointAt(ptMin);
				gridMax = mountedFacePlaneData.SeePlane.PointAt(ptMax);
				// compromising if the machining definition is asymmetrical in reference to the mounted face plane
				if (minZPlane != null)
				{
					// Moves the corner onto the extreme plane so the box spans the full depth on
					// each side.
					ptMin = minZPlane.Project(gridMin);
					gridMin = minZPlane.PointAt(ptMin);
				}
				if (maxZPlane != null)
				{
					ptMax = maxZPlane.Project(gridMax);
					gridMax = maxZPlane.PointAt(ptMax);
				}
				
				// we calculate the outbounding box
				SeeBaseMathUtility.NormalizePoint(gridMin);
				SeeBaseMathUtility.NormalizePoint(gridMax);
				Point3D[] bbox = devDept.Geometry.Utility.GetBoundingBoxCorners(gridMin, gridMax);
				if (bbox != null && bbox.Length > 0)
				{
					result = new List<Point3D>();
					Transformation transf = null;
					if (_blockReference != null && _blocks != null)
					{
						Block block = _blocks[_blockReference.BlockName];
						if (block != null)
						{
							// Moves the block base point to the origin, then applies the reference
							// placement. An identity result is dropped to skip the transform for
							// each point.
							transf = _blockReference.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
							if (transf.IsIdentity())
								transf = null;
						}
					}
					for (int i = 0; i < bbox.Length; i++)
					{
						if (transf != null)
							bbox[i].TransformBy(transf);
						// Normalized after the transform as well, so the returned corners are all
						// treated the same way.
						SeeBaseMathUtility.NormalizePoint(bbox[i]);
						result.Add(bbox[i]);
					}
				}
			}
		}

		return result;
    }

    /// <summary>
    /// Apply the block reference on the points coordinates associated to the machining definition
    /// These points are saved only in the reference coordinate system
    /// </summary>
    /// <param name="_blockReference">The block reference</param>
    public void TransformPlanes(BlockReference _blockReference, BlockKeyedCollection _blocks)
    {
        // Planes are stored only in reference coordinates, so each one is repositioned for this
        // block reference.
        for (int i = 0; i < planes.Count; i++)
        {
            planes[i].RecalculatePlaneDataPosition(_blockReference, _blocks);
        }
    }

    /// <summary>
    /// Calculate all the planes that are mounted by the machining definition, based on the mounted plane face
    /// </summary>
    /// <param name="_blockReference">The block reference, at which the machining definition is inserted in a sheet</param>
    /// <param name="_blocks">The block collection in which the machining definition can be found</param>
    /// <returns>The list of mounted plane data, in coordinates relative to the block reference</returns>
    public List<PlaneData> GetMountedPlanes(BlockReference _blockReference, BlockKeyedCollection _blocks)
    {
		// Returns null when there are no planes or no active plane. It returns an empty list when
		// no plane overlaps.
		if (!HasPlanes)
			return null;
		
		PlaneData activePlaneData = planes.GetActivePlaneData();
		if (activePlaneData == null)
          return null;

		Transformation transf = null;
		if (_blockReference != null && _blocks != null)
		{
			Block block = _blocks[_blockReference.BlockName];
			if (block != null)
			{
				transf = _blockReference.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
				if (transf.IsIdentity())
					transf = null;
			}
		}

		List<PlaneData> resultingPlanes = new List<PlaneData>();
		Point2D ptMin = new Point2D(0, 0);
		Point2D ptMax = new Point2D(CalculateSizeX(), CalculateSizeY());
		
		// defines a general projection plane. It is the mounted face plane, used to project all other planes back to it along the faces normal
		// the goal is to avoid complex situations where the other planes intersect on Z, the vector along which we can project them back to the mounted face
		// we cannot just compare points between them to know if they intersect because its Z coordinate is an effect of the other X and Y
		Point2D tempMinProjection = null;
		Point2D tempMaxProjection = null;
		// we will need the bounding boxes and projected points of each plane
		Point2D planeMin = null;
		Point2D planeMax = null;
		// variable in which the result of the custom data resize is stored
        PlaneData result = null;
        // for all the planes in the list
        foreach (PlaneData pd in planes)
        {
          // we have already treated the machining definition's mounted face
          // we reuse all that we have calculated before
          if (pd == activePlaneData)
          {
              // The mounted face keeps the full definition rectangle.
              result = pd.ResizePlane(activePlaneData.SeePlane.PointAt(ptMin), activePlaneData.SeePlane.PointAt(ptMax), transf);
              if (result != null)
              {
                  resultingPlanes.Add(result);
              }
          }
          else
          {
			// Another plane's grid is projected onto the mounted plane. It is kept only if the
			// overlap has area, and it is resized to that overlap.
			CalculatePlaneBoundRectangle( pd.SeePlane, activePlaneData.SeePlane, out planeMin, out planeMax);
			// then we check if the bounding box intersects with the machining definition's mounted face
			if (FindRectanglesIntersectingPoints(planeMin, planeMax, ptMin, ptMax, out tempMinProjection, out tempMaxProjection))
			{
				// we resize the bounding boxes of each plane
				result = pd.ResizePlane(activePlaneData.SeePlane.PointAt(tempMinProjection), activePlaneData.SeePlane.PointAt(tempMaxProjection), transf);
				// Planes that ResizePlane returns null for are dropped.
				if (result != null)
				{
					resultingPlanes.Add(result);
				}
			}
          }
          }
        
        return resultingPlanes;
    }

    #region Read-Write
    /// <summary>
    /// Deep copy by serialization round trip; planes are copied only through what planes.Write
    /// stores.
    /// </summary>
    public override object Clone()
    {
        MachiningDefinitionData result = null;

        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                this.Write(writer);
                writer.Flush();
                stream.Seek(0, SeekOrigin.Begin);
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    result = CustomData.Read(reader, 51) as MachiningDefinitionData;
                    reader.Close();
                }

                writer.Close();
            }

            stream.Close();
        }

        return result;
    }
    /// <summary>
    /// The order is base, name, description, sizes, then planes, and ReadCustom must follow it.
    /// Name and Description must not be null.
    /// </summary>
    public override void Write(BinaryWriter writer)
		{
        if (writer == null) return;

        base.Write(writer);
        
        writer.Write(this.Name);
        
			writer.Write(this.Description);
			
			writer.Write(this.SizeX);
			
			writer.Write(this.SizeY);

        this.planes.Write(writer);
		}

		protected override void ReadCustom(BinaryReader reader, int dataVersion)
		{
        if (reader == null) return;
        
        base.ReadCustom(reader, dataVersion);
        
        this.Name = reader.ReadString() ;
			
			this.Description = reader.ReadString() ;
			
			this.SizeX = reader.ReadDouble() ;
			
			this.SizeY = reader.ReadDouble() ;

        this.planes.Read(reader, dataVersion);
    }
    #endregion
    #region Helpers

    /// <summary>
    /// Calculate the maximum bounding box encompassing all specified planes
    /// </summary>
    /// <param name="_plane">The plane for which we want the bounding box</param>
    /// <param name="_projectionPlane">The projection plane to which we want to calculate the projection of the plane</param>
    /// <param name="_ptMin">The minimal corner of the bounding box</param>
    /// <param name="_ptMax">The maximal corner of the bounding box</param>
    private void CalculatePlaneBoundRectangle(SeePlane _plane, SeePlane _projectionPlane, out Point2D _ptMin, out Point2D _ptMax)
    {
        Point3D gridMin = _plane.PointAt(_plane.GridMin);
        Point3D gridMax = _plane.PointAt(_plane.GridMax);
        Point2D ptMin = _projectionPlane.Project(gridMin);
        Point2D ptMax = _projectionPlane.Project(gridMax);
        // Seeded at the extremes so the two projected corners become a min/max pair even when the
        // plane's axes are reversed in projection.
        _ptMin = new Point2D(double.MaxValue, double.MaxValue);
        _ptMax = new Point2D(double.MinValue, double.MinValue);
        // projected bounding box min point
        SeeBaseMathUtility.GetMinMaxPoint(ptMin, ref _ptMin, ref _ptMax);
        // projected bounding box max point
        SeeBaseMathUtility.GetMinMaxPoint(ptMax, ref _ptMin, ref _ptMax);
        
    }

    /// <summary>
    /// Returns the overlap of two axis-aligned rectangles. Touching edges or corners, or any
    /// overlap narrower than 1e-6, gives false with null outputs. Example: (0,0)-(100,50) and
    /// (80,-10)-(150,30) → (80,0)-(100,30).
    /// </summary>
    private bool FindRectanglesIntersectingPoints(Point2D _ptMin1, Point2D _ptMax1, Point2D _ptMin2, Point2D _ptMax2, out Point2D _ptMin, out Point2D _ptMax)
    {
        _ptMin = null;
        _ptMax = null;

        // calculating the smaller rectangle

        // the points of our result rectangle
        double x1 = Math.Max(_ptMin1.X, _ptMin2.X);
        double y1 = Math.Max(_ptMin1.Y, _ptMin2.Y);
        double x2 = Math.Min(_ptMax1.X, _ptMax2.X);
        double y2 = Math.Min(_ptMax1.Y, _ptMax2.Y);

        // no intersection
        if (SeeCoreMathUtility.CompareRound(x1, x2, 1e-06) > 0 || SeeCoreMathUtility.CompareRound(y1, y2, 1e-06) > 0)
        {
            return false;
        }

        // same point intersection, doesnt count as no intersection depending on the context
        // different point intersection, no area, line
        if (SeeCoreMathUtility.EqualsRound(x1, x2, 1e-06))
        {
            return false;
        }
        if (SeeCoreMathUtility.EqualsRound(y1, y2, 1e-06))
        {
            return false;
        }

        _ptMin = new Point2D(x1, y1);
        _ptMax = new Point2D(x2, y2);
        return true;
    }
    #endregion
    #endregion
    #region  Constructors

    public MachiningDefinitionData()
    { }

    public MachiningDefinitionData(string _name)
    {
        this.Name = _name;

    }
    #endregion
}
}
