/*
 * Builds drawing entities for drill holes (circles, thread arcs, center-line crosses and plate
 * outline lines) from the components placed on a SeeBasePaper. GenerateDrillHoles is the entry
 * point: it clears the shared state and then picks a path. Rails and cable channels get a hole
 * pattern parsed from attribute strings; other components get copies of the curves inside their
 * DrillData blocks; mounting plates collect their children's holes, keep only those lying on the
 * mounted planes and can mirror them onto parallel planes. Every hole group shares one parentId,
 * which is stored in each entity's EntityData and used as the key of the hole info dictionary. A
 * size label for each entity is kept in a separate dictionary.
 */
namespace SolneVik
{
	using System.Collections.Generic;
	using System.Drawing;
	using System;
	using devDept.Eyeshot.Entities;
	using devDept.Geometry;
	using devDept.Eyeshot;
	using PelvaVel;
	using System.Linq;

	/// <summary>
	/// One instance holds per-run state, so a caller should read DrillHolesSize,
	/// DrillHoleInformations and the other collections after a GenerateDrillHoles call and before
	/// the next one, which clears them.
	/// </summary>
	public class DrillHolesManager
	{
		// внутренний класс //////////////////////////////////////////////////////////
		public class DrillHoleInfos
		{
			/// <summary>
			/// The component the hole group was generated for, taken from parentEntity when the
			/// group is finished.
			/// </summary>
			public Entity ParentEntity { get; set; }
			/// <summary>
			/// The DrillData block reference the curves were copied from; left null for holes laid
			/// out from rail attributes.
			/// </summary>
			public BlockReference BlockReference { get; set; }
		}
		/// <summary>
		/// Set by each generating path before holes are built, so that every DrillHoleInfos records
		/// the component it belongs to.
		/// </summary>
		protected Entity parentEntity = null;
		private SeeBasePaper seePaper = null;
		/// <summary>
		/// Id of the hole group being built; it starts at 1 and goes up by one per finished group
		/// or plate outline, so dictionary keys in dicDrillHoleInfos never repeat within one run.
		/// </summary>
		protected int parentId = 1;
		/// <summary>
		/// Separates one hole row from the next in the drill attributes, so "20;5$40;5" holds two
		/// rows.
		/// </summary>
		public const char DrillHolesRowSeparator = '$';
		/// <summary>
		/// Separates the X and Y values inside one row of "$DrillStartPosition", so "20;5" gives X
		/// 20 and Y 5.
		/// </summary>
		public const char DrillHolesValueSeparator = ';';
		/// <summary>
		/// Paper entities whose thread holes were copied onto a plate, with each source entity
		/// added at most once per copy pass.
		/// </summary>
		protected System.Collections.Generic.HashSet<Entity> dicDrillThreadHolesToHide = new System.Collections.Generic.HashSet<Entity>();
		protected bool createCenterLines = true;
		/// <summary>
		/// Label for each generated hole entity, made of the tool type and the diameter, such as
		/// "M6" or "D8.5"; mirrored copies get the label of their source.
		/// </summary>
		private System.Collections.Generic.Dictionary<Entity, string> dicDrillHolesSize = new System.Collections.Generic.Dictionary<Entity, string>();
		/// <summary>
		/// Every line made by DrawDrillCenterLines since the last Reset.
		/// </summary>
		private System.Collections.Generic.HashSet<Entity> dicDrillHolesCenterLines = new System.Collections.Generic.HashSet<Entity>();
		private System.Collections.Generic.Dictionary<int, DrillHolesManager.DrillHoleInfos> dicDrillHoleInfos = new System.Collections.Generic.Dictionary<int, DrillHolesManager.DrillHoleInfos>();
		/// <summary>
		/// Colors only the plain drill circles of rail holes; copied block curves keep their own
		/// color.
		/// </summary>
		private Color drillColor = Color.Red;
		private Color drillThreadColor = Color.Red;
		/// <summary>
		/// When true, a threaded hole is drawn as one full circle at the outer radius; when false,
		/// as a three-quarter arc plus the smaller inner circle.
		/// </summary>
		private bool createFullDrillThread = false;

		public DrillHolesManager(SeeBasePaper _paper)
		{
			this.seePaper = _paper;
		}

		/// <summary>
		/// Returns the live dictionary, so callers see entries added by later calls and lose them
		/// at the next Reset.
		/// </summary>
		public System.Collections.Generic.Dictionary<Entity, string> DrillHolesSize
		{
			get {return this.dicDrillHolesSize;}
		}

		public System.Collections.Generic.HashSet<Entity> DrillHolesCenterLines
		{
			get { return this.dicDrillHolesCenterLines; }
		}

		/// <summary>
		/// Same dictionary as DicDrillHolesInfos.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, DrillHolesManager.DrillHoleInfos> DrillHoleInformations
		{
			get { return this.dicDrillHoleInfos; }
		}

		public Color DrillColor
		{
			get {return this.drillColor;}
			set{ this.drillColor = value;}
		}

		public Color DrillThreadColor
		{
			get { return this.drillThreadColor; }
			set { this.drillThreadColor = value; }
		}

		/// <summary>
		/// Read by every generating path; when false no center lines are drawn or deferred.
		/// </summary>
		public bool CreateCenterLines
		{
			get { return this.createCenterLines; }
			set{ this.createCenterLines = value;}
		}

		public bool CreateFullDrillThread
		{
			get { return this.createFullDrillThread; }
			set { this.createFullDrillThread = value; }
		}

		#region Getter / Setter

		public System.Collections.Generic.Dictionary<int, DrillHolesManager.DrillHoleInfos> DicDrillHolesInfos
		{
			get 
			{
				return this.dicDrillHoleInfos;
			}
		}

		public System.Collections.Generic.HashSet<Entity> DrillThreadHolesToHide
		{
			get { return this.dicDrillThreadHolesToHide; }
		}
		#endregion

		/// <summary>
		/// Reads the five drill attributes of the entity into parallel lists, one entry per '$'
		/// row; a list stays null when its attribute is empty. For positions, X comes from the
		/// first ';' value and Y from the second, so a row without ';' adds to X only and the two
		/// lists can differ in length. Example: "10;5$30" gives X [10, 30] and Y [5]. Values are
		/// converted with StringToDouble; "$DrillSymmetric" is read as a single flag for all rows.
		/// </summary>
		public void GetDrillHolesParameters(Entity _entity, out System.Collections.Generic.List<double> _drillPosX, out System.Collections.Generic.List<double> _drillPosY, out System.Collections.Generic.List<double> _drillDistance, out System.Collections.Generic.List<double> _drillRepeat, out System.Collections.Generic.List<double> _drillDiameter, out System.Collections.Generic.List<string> _drillToolType, out bool _drillSymmetric)
		{
			_drillPosX = null;
			_drillPosY = null;
			_drillDistance = null;
			_drillRepeat = null;
			_drillDiameter = null;
			_drillToolType = null;
			_drillSymmetric = false;

			double numValue = 0;
			string[] tabStr = null;
			string[] tabValue = null;

			#region DrillPos
			// Each row of the start position is split on ';' into an X and an optional Y value.
			string drillPos = SeeBaseUtility.GetAttributeValue(_entity, "$DrillStartPosition");
			if (!string.IsNullOrEmpty(drillPos))
			{
				tabStr = drillPos.Split(DrillHolesRowSeparator);
				if (tabStr != null)
				{
					if (tabStr.Length > 0)
					{
						_drillPosX = new System.Collections.Generic.List<double>();
						_drillPosY = new System.Collections.Generic.List<double>();
						foreach (string str in tabStr)
						{
							tabValue = str.Split(DrillHolesValueSeparator);
							if (tabValue != null)
							{
								if (tabValue.Length > 0)
								{
									numValue = PelvaVel.SeeStringUtility.StringToDouble(tabValue[0]);
									_drillPosX.Add(numValue);
								}
								if (tabValue.Length > 1)
								{
									numValue = PelvaVel.SeeStringUtility.StringToDouble(tabValue[1]);
									_drillPosY.Add(numValue);
								}
							}
						}
					}
				}
			}
			#endregion

			#region DrillPatternDistance
			// One spacing value per row, used by the rail layout as the base step.
			string drillRepeatDistance = SeeBaseUtility.GetAttributeValue(_entity, "$DrillPatternDistance");
			if (!string.IsNullOrEmpty(drillRepeatDistance))
			{
				tabStr = drillRepeatDistance.Split(DrillHolesRowSeparator);
				if (tabStr != null)
				{
					if (tabStr.Length > 0)
					{
						_drillDistance = new System.Collections.Generic.List<double>();
						foreach (string str in tabStr)
						{
							numValue = PelvaVel.SeeStringUtility.StringToDouble(str);
							_drillDistance.Add(numValue);
						}
					}
				}
			}
			#endregion

			#region DrillRepeatTimes
			// One repeat factor per row; the rail layout multiplies it by the spacing to get the
			// step between holes.
			string drillNumRepeat = SeeBaseUtility.GetAttributeValue(_entity, "$DrillRepeatTimes");
			if (!string.IsNullOrEmpty(drillNumRepeat))
			{
				tabStr = drillNumRepeat.Split(DrillHolesRowSeparator);
				if (tabStr != null)
				{
					if (tabStr.Length > 0)
					{
						_drillRepeat = new System.Collections.Generic.List<double>();
						foreach (string str in tabStr)
						{
							numValue = PelvaVel.SeeStringUtility.StringToDouble(str);
							_drillRepeat.Add(numValue);
						}
					}
				}
			}
			#endregion

			#region DrillDiameter
			string drillDiameter = SeeBaseUtility.GetAttributeValue(_entity, "$DrillDiameter");
			if (!string.IsNullOrEmpty(drillDiameter))
			{
				tabStr = drillDiameter.Split(DrillHolesRowSeparator);
				if (tabStr != null)
				{
					if (tabStr.Length > 0)
					{
						_drillDiameter = new System.Collections.Generic.List<double>();
						foreach (string str in tabStr)
						{
							numValue = PelvaVel.SeeStringUtility.StringToDouble(str);
							_drillDiameter.Add(numValue);
						}
					}
				}
			}
			#endregion

			#region ToolType
			// Tool type strings are kept as text; "M" marks a threaded hole in the rail layout.
			string drillToolType = SeeBaseUtility.GetAttributeValue(_entity, "$DrillToolType");
			if (!string.IsNullOrEmpty(drillToolType))
			{
				tabStr = drillToolType.Split(DrillHolesRowSeparator);
				if (tabStr != null)
				{
					if (tabStr.Length > 0)
					{
						_drillToolType = new System.Collections.Generic.List<string>();
						foreach (string str in tabStr)
						{
							_drillToolType.Add(str);
						}
					}
				}
			}
			#endregion

			// num symmetric type
			_drillSymmetric = SeeBaseUtility.GetAttributeValueAsBool(_entity, "$DrillSymmetric");
		}

		/// <summary>
		/// Clears all shared state, then fills a new list for one component. Explicit machining
		/// data wins, then all machinings with planes when requested, then the component type:
		/// mounting plates use the plate path, rails and cable channels get both pattern holes and
		/// block holes, and everything else gets only block holes. Returns an empty list when the
		/// entity has no ComponentData.
		/// </summary>
		public virtual System.Collections.Generic.List<Entity> GenerateDrillHoles(Entity _component, bool _createBothSide = false, bool _copyExisting = false, bool _generatePlateRect = false, MachiningDefinitionData _machiningData = null, bool _generateAllMachining = false)
		{
			// Must run first, because parentId and all result dictionaries are shared with the
			// helper methods.
			this.Reset();

			System.Collections.Generic.List<Entity> resList = new System.Collections.Generic.List<Entity>();
			ComponentData compData = SeeBaseUtility.GetComponentData(_component);
			if (compData == null)
				return resList;

			string compType = SeeBaseUtility.GetAttributeValue(_component, "$ComponentType");

			if (_machiningData != null)
			{
				if (_machiningData.HasPlanes)
					this.GenerateDrillHolesPlate(_component, resList, _createBothSide, _copyExisting, _generatePlateRect, _machiningData);
			}
			else if(_generateAllMachining && compData.MachiningList.HasPlanes)
			{
				foreach (MachiningDefinitionData machi in compData.MachiningList)
				{
					if (machi.HasPlanes)
						this.GenerateDrillHolesPlate(_component, resList, _createBothSide, _copyExisting, _generatePlateRect, machi);
				}
			}
			else if (compType.Equals("$Mounting Plate", StringComparison.OrdinalIgnoreCase))
			{ 
				this.GenerateDrillHolesPlate(_component, resList, _createBothSide, _copyExisting, _generatePlateRect);
			}
			else if (compType.Equals("$Rail", StringComparison.OrdinalIgnoreCase) || compType.Equals("$Cable channel", StringComparison.OrdinalIgnoreCase))
			{
				// Rails get both the attribute pattern and any DrillData blocks they contain.
				this.GenerateDrillHolesRail(_component, resList);
				this.GenerateDrillHolesComponent(_component, resList);
			}
			else
			{
				this.GenerateDrillHolesComponent(_component, resList);
			}

			return resList;
		}

		/// <summary>
		/// Draws six lines around the projected center, all scaled by the diameter: a short cross
		/// from -0.1d to +0.1d on both axes, then four ticks from 0.2d to 0.55d outward. For d = 10
		/// the cross spans ±1 and the ticks run from 2 to 5.5, so they reach 0.5 past the hole
		/// edge. Each line is returned and also added to the center-line set, and carries the
		/// current parentId through DrawLine.
		/// </summary>
		public List<Entity> DrawDrillCenterLines(Point3D _ptCenter, Plane _plane, double _diameter)
		{
			List<Entity> resList = new List<Entity>();

			Point2D ptCenter = _plane.Project(_ptCenter);
			Point2D pt1 = new Point2D(ptCenter.X, ptCenter.Y + (_diameter * 0.1f));
			Point2D pt2 = new Point2D(ptCenter.X, ptCenter.Y - (_diameter * 0.1f));
			Line line = this.DrawLine(_plane.PointAt(pt1), _plane.PointAt(pt2));
			resList.Add(line);
			dicDrillHolesCenterLines.Add(line);

			pt1 = new Point2D(ptCenter.X + (_diameter * 0.1f), ptCenter.Y);
			pt2 = new Point2D(ptCenter.X - (_diameter * 0.1f), ptCenter.Y);
			line = this.DrawLine(_plane.PointAt(pt1), _plane.PointAt(pt2));
			resList.Add(line);
			dicDrillHolesCenterLines.Add(line);

			pt1 = new Point2D(ptCenter.X, ptCenter.Y + (_diameter * 0.2f));
			pt2 = new Point2D(ptCenter.X, ptCenter.Y + (_diameter * 0.55f));
			line = this.DrawLine(_plane.PointAt(pt1), _plane.PointAt(pt2));
			resList.Add(line);
			dicDrillHolesCenterLines.Add(line);

			pt1 = new Point2D(ptCenter.X, ptCenter.Y - (_diameter * 0.2f));
			pt2 = new Point2D(ptCenter.X, ptCenter.Y - (_diameter * 0.55f));
			line = this.DrawLine(_plane.PointAt(pt1), _plane.PointAt(pt2));
			resList.Add(line);
			dicDrillHolesCenterLines.Add(line);

			pt1 = new Point2D(ptCenter.X + (_diameter * 0.2f), ptCenter.Y);
			pt2 = new Point2D(ptCenter.X + (_diameter * 0.55f), ptCenter.Y);
			line = this.DrawLine(_plane.PointAt(pt1), _plane.PointAt(pt2));
			resList.Add(line);
			dicDrillHolesCenterLines.Add(line);

			pt1 = new Point2D(ptCenter.X - (_diameter * 0.2f), ptCenter.Y);
			pt2 = new Point2D(ptCenter.X - (_diameter * 0.55f), ptCenter.Y);
			line = this.DrawLine(_plane.PointAt(pt1), _plane.PointAt(pt2));
			resList.Add(line);
			dicDrillHolesCenterLines.Add(line);

			return resList;
		}

		/// <summary>
		/// Parses the rail attributes, finds the mounting rectangle and lays out one hole row per
		/// parameter row. Both optional sets are passed on to the layout, so callers can defer
		/// center lines or collect thread-hole entities.
		/// </summary>
		public void GenerateDrillHolesRail(Entity _entity, List<Entity> _drillHoleList, System.Collections.Generic.HashSet<Circle> _circleCenterLinesSet = null, System.Collections.Generic.HashSet<Entity> _drillThreadHolesSet = null)
		{
			// get all holes data from entity
			System.Collections.Generic.List<double> dDrillPosX = null, dDrillPosY = null, dDrillDistance = null, dDrillRepeat = null, dDrillDiameter = null;
			System.Collections.Generic.List<string> dDrillToolType = null;
			bool bDrillSymmetric = false;
			this.GetDrillHolesParameters(_entity, out dDrillPosX, out dDrillPosY, out dDrillDistance, out dDrillRepeat, out dDrillDiameter, out dDrillToolType, out bDrillSymmetric);
			// Nothing to draw when no drill attribute is set.
			if (dDrillPosX == null && dDrillPosY == null && dDrillDistance == null && dDrillRepeat == null && dDrillDiameter == null && dDrillToolType == null)
				return;

			ComponentData data = SeeBaseUtility.GetComponentData(_entity);
			if (data == null)
				return;

			this.parentEntity = _entity;

			// get mounted plane
			Point3D pt1 = null, pt2 = null, pt3 = null;
			Plane plane = null;
			// The active plane, moved into the block reference's placement, gives the three corner
			// points of the mounting rectangle.
			if (data.Planes != null && data.Planes.Count > 0)
			{
				PlaneData planeData = data.Planes.GetActivePlaneData();
				if (planeData != null)
				{
					planeData = planeData.TransformPlaneData(_entity as BlockReference, this.seePaper.Blocks);
					pt1 = planeData.P1;
					pt2 = planeData.P2;
					pt3 = planeData.P3;
					plane = planeData.SeePlane;
				}
			}
			// else use bounding box
			if(pt1 == null)
			{
				Point3D ptMin = null, ptMax = null;
				List<Point3D> pointList = new List<Point3D>();
				SeeBaseMathUtility.GetMinMaxGraphicsBox(_entity, this.seePaper.Blocks, false, true, out ptMin, out ptMax, pointList);
				if (pointList.Count < 4)
					return;

				pt1 = pointList[0];
				pt2 = pointList[1];
				pt3 = pointList[2];
				plane = new Plane(pt1.Clone() as Point3D, pt2.Clone() as Point3D, pt3.Clone() as Point3D);
			}

			// create drill holes
			double drillPosX = 0, drillPosY = 0, drillDistance = 0, drillRepeat = 0, drillDiameter = 0;
			string drillToolType = "";
			// The row count is the longest list; shorter lists fill missing rows with 0 or "", and
			// such rows are dropped by the zero checks in the row layout.
			int holesCount = 0;
			if (dDrillPosX != null)
				holesCount = dDrillPosX.Count;
			if (dDrillPosY != null && dDrillPosY.Count > holesCount)
				holesCount = dDrillPosY.Count;
			if (dDrillDistance != null && dDrillDistance.Count > holesCount)
				holesCount = dDrillDistance.Count;
			if (dDrillRepeat != null && dDrillRepeat.Count > holesCount)
				holesCount = dDrillRepeat.Count;
			if (dDrillDiameter != null && dDrillDiameter.Count > holesCount)
				holesCount = dDrillDiameter.Count;
			if (dDrillToolType != null && dDrillToolType.Count > holesCount)
				holesCount = dDrillToolType.Count;

			for (int i = 0; i < holesCount; i++)
			{
				drillPosX = 0;
				drillPosY = 0;
				drillDistance = 0;
				drillRepeat = 0;
				drillDiameter = 0;
				drillToolType = "";
				if (dDrillPosX != null && i < dDrillPosX.Count)
					drillPosX = dDrillPosX[i];
				if (dDrillPosY != null && i < dDrillPosY.Count)
					drillPosY = dDrillPosY[i];
				if (dDrillDistance != null && i < dDrillDistance.Count)
					drillDistance = dDrillDistance[i];
				if (dDrillRepeat != null && i < dDrillRepeat.Count)
					drillRepeat = dDrillRepeat[i];
				if (dDrillDiameter != null && i < dDrillDiameter.Count)
					drillDiameter = dDrillDiameter[i];
				if (dDrillToolType != null && i < dDrillToolType.Count)
					drillToolType = dDrillToolType[i];

				this.GenerateDrillHolesRail(_drillHoleList, plane, pt1, pt2, pt3, drillPosX, drillPosY, drillDistance, drillRepeat, drillDiameter, drillToolType, bDrillSymmetric, _circleCenterLinesSet, _drillThreadHolesSet);
			}
		}

		/// <summary>
		/// Plane test without parallel planes and without a mirrored copy.
		/// </summary>
		public bool CheckIfDrillHoleIsInsidePlane(Entity _entity, System.Collections.Generic.List<PlaneData> _planesList)
		{
			Entity entityDuplicate = null;
			return this.CheckIfDrillHoleIsInsidePlane(_entity, _planesList, null, false, out entityDuplicate);
		}

		/// <summary>
		/// Lays out one row of holes along the rail. Length is pt1 to pt2 and width is pt3's
		/// distance from that segment; the row starts drillPosX along and drillPosY across from pt1
		/// and steps by distance × repeat. Example, not symmetric: length 1000, posX 20, radius 3,
		/// distance 25, repeat 4 gives a step of 100 and 9 repeats, so holes at 20, 120 … 920. A
		/// last hole is then put at 920 + 3 × 25 = 995, the furthest point on the 25 grid that
		/// leaves room for the radius.
		/// </summary>
		private void GenerateDrillHolesRail(List<Entity> _drillHoleList, Plane _plane, Point3D _pt1, Point3D _pt2, Point3D _pt3, double _drillPosX, double _drillPosY, double _drillDistance, double _drillRepeat, double _drillDiameter, string _drillToolType, bool _drillSymmetric, System.Collections.Generic.HashSet<Circle> _circleCenterLinesSet = null, System.Collections.Generic.HashSet<Entity> _drillThreadHolesSet = null)
		{
			// check validity
			if (_drillDistance == 0 || _drillDiameter == 0 || _drillRepeat == 0)
				return;

			double length = _pt1.DistanceTo(_pt2);
			Segment3D middlePiece = new Segment3D(_pt1, _pt2);
			double width = _pt3.DistanceTo(middlePiece);
			// Holes wider than the rail, or whose edge would pass the rail's end or side, are
			// skipped.
			if (_drillDiameter > width || _drillDiameter > length)
				return;

			double radius = _drillDiameter / 2;
			if (_drillPosX + radius > length)
				return;
			if (_drillPosY + radius > width)
				return;

			// calculate data
			string drillSize = _drillToolType.ToUpper() + String.Format("{0:0.##}", _drillDiameter);
			double drillCircleRadius = radius;
			bool drillThread = false;
			// A thread hole draws its inner circle at 0.8 of the nominal radius, such as 2.4 for
			// an M6.
			if (_drillToolType.Equals("M", StringComparison.OrdinalIgnoreCase))
			{
				drillThread = true;
				drillCircleRadius = 0.8 * radius;
			}

			double currentPosX = 0;
			// Span available for repeats after the first hole.
			double dWidth = length - _drillPosX - radius;// distance between the circle center (hole at each end)
			// With symmetric holes each end takes half of what is left after reserving posX +
			// radius at both ends. Example: (1000 - 20 - 3 - 23) / 2 = 477, so 4 repeats with step
			// 100.
			if (_drillSymmetric)
			{
				dWidth -= _drillPosX + radius;
				dWidth /= 2;
			}
			double stepDistance = _drillDistance * _drillRepeat;
			// Truncated, so a partial step adds no hole.
			long numRepetition = (long)(dWidth / stepDistance);
			double backXTmp = 0;
			double valueX = 0;

			// Moves pt1 by drillPosY toward pt3, across the rail, and takes the 2D position of
			// that point on the plane; X offsets are then added along the plane's X axis.
			Point3D ptTmp = _pt3.ProjectTo(middlePiece);
			Vector3D v = new Vector3D(ptTmp, _pt3);
			v.Normalize();
			v.Length = _drillPosY;
			ptTmp = _pt1.Clone() as Point3D;
			ptTmp.TransformBy(new Translation(v));
			Point2D ptOrigin = _plane.Project(ptTmp);

			// Keeps the X of the rail start so positions measured from the far end can be rebuilt.
			backXTmp = ptOrigin.X;
			ptOrigin.X += _drillPosX;
			currentPosX += _drillPosX;
			this.AddRailDrillHole(_drillHoleList, _plane, ptOrigin, radius, drillCircleRadius, drillThread, drillSize, _circleCenterLinesSet, _drillThreadHolesSet);

			// sym
			if (_drillSymmetric)
			{
				// The mirrored first hole sits drillPosX before the far end; if that is not past
				// the first hole, only the first hole is drawn.
				if (length - _drillPosX > currentPosX)
				{
					valueX = ptOrigin.X;
					ptOrigin.X = backXTmp + length - _drillPosX;
					this.AddRailDrillHole(_drillHoleList, _plane, ptOrigin, radius, drillCircleRadius, drillThread, drillSize, _circleCenterLinesSet, _drillThreadHolesSet);
					ptOrigin.X = valueX;
				}
				else
				{
					return;
				}
			}

			// Forward repeats; currentPosX follows the last forward hole so the mirrored pass can
			// stop before reaching it.
			for (int i = 0; i < numRepetition; i++)
			{
				ptOrigin.X += stepDistance;
				currentPosX += stepDistance;

				this.AddRailDrillHole(_drillHoleList, _plane, ptOrigin, radius, drillCircleRadius, drillThread, drillSize, _circleCenterLinesSet, _drillThreadHolesSet);
			}

			// sym
			if (_drillSymmetric)
			{
				// With the 477 example, forward holes sit at 120 to 420 and the mirrored ones at
				// 880 down to 580, both measured from the rail start.
				ptOrigin.X = backXTmp + length - _drillPosX;
				for (int i = 0; i < numRepetition; i++)
				{
					ptOrigin.X -= stepDistance;

					// check if position is not too close to the other holes
					if (ptOrigin.X - backXTmp <= currentPosX)
						return;

					this.AddRailDrillHole(_drillHoleList, _plane, ptOrigin, radius, drillCircleRadius, drillThread, drillSize, _circleCenterLinesSet, _drillThreadHolesSet);
				}
			}
			else
			{
				// Room left after the last repeat, used to place one final hole on the finer
				// spacing grid.
				dWidth = length - currentPosX - radius;
				numRepetition = (long)(dWidth / _drillDistance);
				if (numRepetition > 0)
				{
					ptOrigin.X += numRepetition * _drillDistance;
					this.AddRailDrillHole(_drillHoleList, _plane, ptOrigin, radius, drillCircleRadius, drillThread, drillSize, _circleCenterLinesSet, _drillThreadHolesSet);
				}
			}
		}

		/// <summary>
		/// Adds the entities of one rail hole under the current parentId. A thread hole gets an
		/// outer circle, or a three-quarter arc from π/2 to 2π, at the full radius; the inner drill
		/// circle is then added unless full thread circles are set. Center lines follow the outer
		/// thread shape when there is one, otherwise the drill circle. The group is recorded in
		/// dicDrillHoleInfos and parentId goes up by one at the end.
		/// </summary>
		private void AddRailDrillHole(List<Entity> _drillHoleList, Plane _plane, Point2D _ptOrigin, double _arcRadius, double _circleRadius, bool _drillThread, string _size, System.Collections.Generic.HashSet<Circle> _circleCenterLinesSet = null, System.Collections.Generic.HashSet<Entity> _drillThreadHolesSet = null)
		{
			// arc
			int backId = _drillHoleList.Count;
			// Line weight comes from the machining line-weight setting; an absent or differently
			// typed setting would fail here.
			float drillLineWeight = (float)(this.seePaper.SeeSettings.GetPropertyCustom(SeeSettingsIniEnum.MachiningLineWeightIndex) as SeeLineWeightList).GetActiveLineWeight();
			Circle drillHole = null;
			bool addHoleDrill = true;
			if (_drillThread)
			{
				if (createFullDrillThread)
					drillHole = new Circle(_plane.Clone() as Plane, _ptOrigin.Clone() as Point2D, _arcRadius);
				else
					drillHole = new Arc(_plane.Clone() as Plane, _ptOrigin.Clone() as Point2D, _arcRadius, 1.5707963267948966, 6.283185307179586);
				drillHole.Color = this.drillThreadColor;
				drillHole.ColorMethod = colorMethodType.byEntity;
				drillHole.LineWeightMethod = colorMethodType.byEntity;
				drillHole.LineWeight = drillLineWeight;
				drillHole.EntityData = this.parentId;
				this.seePaper.RegenEntity(drillHole, false);
				_drillHoleList.Add(drillHole);
				this.dicDrillHolesSize[drillHole] = _size;
				// A full thread circle already marks the hole, so no inner circle is drawn.
				if (this.createFullDrillThread)
					addHoleDrill = false;
			}

			// circle
			if (addHoleDrill)
			{
				Circle drillCircle = new Circle(_plane.Clone() as Plane, _ptOrigin.Clone() as Point2D, _circleRadius);
				drillCircle.Color = this.drillColor;
				drillCircle.ColorMethod = colorMethodType.byEntity;
				drillCircle.LineWeightMethod = colorMethodType.byEntity;
				drillCircle.LineWeight = drillLineWeight;
				drillCircle.EntityData = this.parentId;
				this.seePaper.RegenEntity(drillCircle, false);
				_drillHoleList.Add(drillCircle);
				this.dicDrillHolesSize[drillCircle] = _size;

				if (drillHole == null)
					drillHole = drillCircle;
			}

			if (this.createCenterLines)
			{
				// When a set is given, the circle is only recorded and the caller draws the center
				// lines once it knows the hole is kept.
				if (_circleCenterLinesSet != null)
					_circleCenterLinesSet.Add(drillHole);
				else
					_drillHoleList.AddRange(this.DrawDrillCenterLines(drillHole.Center, drillHole.Plane, drillHole.Diameter));
			}

			DrillHolesManager.DrillHoleInfos drillHoleInfo = new DrillHolesManager.DrillHoleInfos()
			{
				BlockReference = null,
				ParentEntity = this.parentEntity,
			};
			// Add throws on an existing key, so the parentId increment after this line is what
			// keeps the keys unique.
			this.dicDrillHoleInfos.Add(this.parentId, drillHoleInfo);

			if (_drillThread && _drillThreadHolesSet != null)
			{
				// Includes any center lines drawn inline above, since they were appended after
				// backId.
				for (int i = backId; i < _drillHoleList.Count; i++)
				{
					_drillThreadHolesSet.Add(_drillHoleList[i]);
				}
			}

			this.parentId++;
		}

		/// <summary>
		/// Restores a fresh run: group ids restart at 1 and all result collections are emptied.
		/// </summary>
		protected void Reset()
		{
			this.parentId = 1;
			this.parentEntity = null;
			this.dicDrillHolesSize.Clear();
			this.dicDrillHolesCenterLines.Clear();
			this.dicDrillThreadHolesToHide.Clear();
			this.dicDrillHoleInfos.Clear();
		}

		/// <summary>
		/// Groups the planes by parallelism; every plane in a group maps to the same shared list,
		/// which includes the plane itself. Example: planes A, B, C with only A parallel to C gives
		/// A → [A, C] and C → [A, C], and B gets no entry. The output is null when there are fewer
		/// than two planes.
		/// </summary>
		private void FillParallelPlanes(System.Collections.Generic.List<PlaneData> _planesList, out System.Collections.Generic.Dictionary<SeePlane, System.Collections.Generic.List<SeePlane>> _dicParallelPlanes)
		{
			_dicParallelPlanes = null;
			if (_planesList == null || _planesList.Count < 2)
				return;
			_dicParallelPlanes = new Dictionary<SeePlane, System.Collections.Generic.List<SeePlane>>();
			System.Collections.Generic.List<SeePlane> _ipaneList = null;
			SeePlane plane1 = null;
			SeePlane plane2 = null;
			for (int i = 0; i < _planesList.Count; i ++)
			{
				plane1 = _planesList[i].SeePlane;
				// A plane already placed in a group is skipped, so each group is built once from
				// its first member.
				if (!_dicParallelPlanes.ContainsKey(plane1))
				{
					for (int j = i + 1; j < _planesList.Count; j ++)
					{
						plane2 = _planesList[j].SeePlane;
						if (!_dicParallelPlanes.ContainsKey(plane2))
						{
							if (SeeBaseMathUtility.PlanesAreParallel(plane1, plane2))
							{
								_ipaneList = null;
								if (!_dicParallelPlanes.TryGetValue(plane1, out _ipaneList))
								{
									_ipaneList = new System.Collections.Generic.List<SeePlane>();
									_dicParallelPlanes[plane1] = _ipaneList;
									_ipaneList.Add(plane1);
								}
								_ipaneList.Add(plane2);
								_dicParallelPlanes[plane2] = _ipaneList;
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Returns the active plane moved into the block reference's placement, followed by every
		/// other plane parallel to it. Those planes are resized to the active plane's grid extent,
		/// with the corners taken before the block transform. Returns null when no plane is active.
		/// </summary>
		public static System.Collections.Generic.List<PlaneData> GetDrillMountedPlanes(PlaneDataList _planesList, BlockReference _blockReference, BlockKeyedCollection _blocks)
		{
			PlaneData selectedPlaneData = _planesList.GetActivePlaneData();
			if (selectedPlaneData == null)
				return null;

			System.Collections.Generic.List<PlaneData> finalList = new System.Collections.Generic.List<PlaneData>();
			Point3D minPt = selectedPlaneData.SeePlane.PointAt(selectedPlaneData.SeePlane.GridMin);
			Point3D maxPt = selectedPlaneData.SeePlane.PointAt(selectedPlaneData.SeePlane.GridMax);
			PlaneData tPlaneData = selectedPlaneData.TransformPlaneData(_blockReference, _blocks);
			if (tPlaneData != null)
				finalList.Add(tPlaneData);
			if (_planesList.Count > 1)
			{
				Transformation finalTrans = null;
				if (_blockReference != null && _blocks != null)
				{
					Block block = _blocks[_blockReference.BlockName];
					if (block != null)
					{
						// Maps block-local coordinates to the drawing by removing the block base
						// point and then applying the reference transform; an identity result is
						// passed on as null.
						finalTrans = _blockReference.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
						if (finalTrans.IsIdentity())
							finalTrans = null;
					}
				}
				for (int i = 0; i < _planesList.Count;i++ )
				{
					tPlaneData = _planesList[i];
					// Compared by reference, so only the active entry itself is skipped.
					if(tPlaneData != selectedPlaneData)
					{
						if(SeeBaseMathUtility.PlanesAreParallel(selectedPlaneData.SeePlane, tPlaneData.SeePlane))
						{
							tPlaneData = tPlaneData.ResizePlane(minPt, maxPt, finalTrans);
							if (tPlaneData != null)
								finalList.Add(tPlaneData);
						}
					}
				}
			}
			return finalList;
		}

		/// <summary>
		/// Builds plate holes in three steps: an optional outline of the plate, the holes of every
		/// child component kept only where they lie on a mounted plane, and holes copied from
		/// existing drill entities on the paper when copying or both-side mode is asked for. In
		/// both-side mode each kept hole may gain a mirrored copy on a parallel plane, with
		/// matching center lines.
		/// </summary>
		private void GenerateDrillHolesPlate(Entity _entity, List<Entity> _drillHoleList, bool _createBothSide, bool _copyExisting, bool _generatePlateRect, MachiningDefinitionData _machiningData = null)
		{
			ComponentData compData = SeeBaseUtility.GetComponentData(_entity);
			if (compData == null)
				return;
			System.Collections.Generic.List<Entity> childrenList = null;
			PlaneDataList baseplanes = null;
			// Explicit machining data brings its own plane list; otherwise the component's planes
			// are used.
			if (_machiningData != null)
				baseplanes = _machiningData.Planes;
			else
				baseplanes = compData.Planes;

			if (baseplanes == null || baseplanes.Count == 0)
				return;

			this.parentEntity = _entity;
			BlockReference baseBlocRef = _entity as BlockReference;
			PlaneData planeData = null;

			// bound rect
			if (_generatePlateRect)
			{
				planeData = baseplanes.GetActivePlaneData();
				if (planeData != null)
				{
					planeData = planeData.TransformPlaneData(baseBlocRef, this.seePaper.Blocks);
					this.GeneratePlateBoundRect(baseBlocRef, planeData.SeePlane, _drillHoleList, _machiningData);
				}
			}
			
			// children
			childrenList = this.seePaper.ComponentManager.GetAllChildren(_entity, true, false);
			// Without children there is nothing to collect, unless the paper's existing drill
			// entities are to be processed.
			if (!_createBothSide && !_copyExisting)
			{
				if (childrenList == null || childrenList.Count == 0)
					return;
			}

			// get plates mounted on the plane
			System.Collections.Generic.List<PlaneData> mountedPlanes = null;
			if (_machiningData != null)
				mountedPlanes = _machiningData.GetMountedPlanes(baseBlocRef, this.seePaper.Blocks);
			else
				mountedPlanes = GetDrillMountedPlanes(baseplanes, baseBlocRef, this.seePaper.Blocks);
			if (mountedPlanes == null || mountedPlanes.Count == 0)
				return;

			// get plane parallele
			System.Collections.Generic.Dictionary<SeePlane, System.Collections.Generic.List<SeePlane>> dicParallelePlanes = null;
			// Parallel groups are only needed for mirroring, so they stay null otherwise.
			if (_createBothSide)
				this.FillParallelPlanes(mountedPlanes, out dicParallelePlanes);

			Entity oriEntity = null;
			Entity duplicateEntity = null;
			string compType = "";
			int backId = 0;
			Circle circleCenterLines = null, circleCenterLinesOtherSide = null;
			if (childrenList != null && childrenList.Count > 0)
			{
				// Collects circles whose center lines are held back until the plane test has kept
				// them.
				System.Collections.Generic.HashSet<Circle> circleHoleSet = new System.Collections.Generic.HashSet<Circle>();
				for (int i = 0; i < childrenList.Count; i++)
				{
					oriEntity = childrenList[i];
					if (SeeBaseUtility.IsEntityComponent(oriEntity))
					{
						backId = _drillHoleList.Count;
						compType = SeeBaseUtility.GetAttributeValue(oriEntity, "$ComponentType");
						// Child mounting plates add no holes; rails get both the pattern and their
						// block holes.
						if (compType.Equals("$Rail", StringComparison.OrdinalIgnoreCase) || compType.Equals("$Cable channel", StringComparison.OrdinalIgnoreCase))
						{
							this.GenerateDrillHolesRail(oriEntity, _drillHoleList, circleHoleSet);
							this.GenerateDrillHolesComponent(oriEntity, _drillHoleList, circleHoleSet);
						}
						else if (!compType.Equals("$Mounting Plate", StringComparison.OrdinalIgnoreCase))
						{
							this.GenerateDrillHolesComponent(oriEntity, _drillHoleList, circleHoleSet);
						}
						
						if (_drillHoleList.Count > backId)
						{
							// Walks only the entities this child just added, from the end, so
							// RemoveAt does not shift entries still to be visited; duplicates
							// appended during the walk lie past the starting index and are not
							// visited.
							for (int j = _drillHoleList.Count - 1; j >= backId; j--)
							{
								oriEntity = _drillHoleList[j];

								if (this.CheckIfDrillHoleIsInsidePlane(oriEntity, mountedPlanes, dicParallelePlanes, _createBothSide, out duplicateEntity))
								{
									if (duplicateEntity != null)
										_drillHoleList.Add(duplicateEntity);

									if (this.createCenterLines && circleHoleSet.Contains(oriEntity))
									{
										circleCenterLines = oriEntity as Circle;
										// Center lines take the hole's own group id so they belong
										// to its DrillHoleInfos; the running id is restored
										// afterwards.
										int backIdTmp = this.parentId;
										this.parentId = (int)circleCenterLines.EntityData;
										_drillHoleList.AddRange(this.DrawDrillCenterLines(circleCenterLines.Center, circleCenterLines.Plane, circleCenterLines.Diameter));

										if (duplicateEntity != null)
										{
											circleCenterLinesOtherSide = duplicateEntity as Circle;
											_drillHoleList.AddRange(this.DrawDrillCenterLines(circleCenterLinesOtherSide.Center, circleCenterLinesOtherSide.Plane, circleCenterLinesOtherSide.Diameter));
										}
										this.parentId = backIdTmp;
									}
								}
								else
								{
									// Entities off every mounted plane are disposed and removed,
									// which leaves their dicDrillHoleInfos and size entries in
									// place.
									oriEntity.Dispose();
									_drillHoleList.RemoveAt(j);
								}
							}
						}
					}
				}
			}

			if (_copyExisting | _createBothSide)
			{
				System.Collections.Generic.List<Entity> drillHoleEntityListTmp = new System.Collections.Generic.List<Entity>();
				Entity drillHoleEntity = null;
				bool hideOriginDrillThread = false;
				bool copyEntitiesInside = false;
				bool hasHideThreadHole = false;
				// Reads drill entities placed directly on the paper, without a parent transform
				// and without center lines, into a temporary list that is cleared after each
				// entity.
				foreach (Entity entity in this.seePaper.Entities)
				{
					if (SeeBaseUtility.EntityHasCustomData(entity, typeof(DrillData)))
					{
						hasHideThreadHole = false;
						copyEntitiesInside = _copyExisting;
						this.parentEntity = _entity;
						this.GetDrillHolesContour(entity, null, drillHoleEntityListTmp, false, out circleCenterLines, out hideOriginDrillThread);
						// A thread hole made from such an entity is always copied, and the source
						// entity is recorded as a thread hole to hide.
						if (hideOriginDrillThread)
							copyEntitiesInside = true;

						for (int j = 0; j < drillHoleEntityListTmp.Count; j ++)
						{
							drillHoleEntity = drillHoleEntityListTmp[j];
							if (this.CheckIfDrillHoleIsInsidePlane(drillHoleEntity, mountedPlanes, dicParallelePlanes, _createBothSide, out duplicateEntity))
							{
								if (hideOriginDrillThread && !hasHideThreadHole)
								{
									this.dicDrillThreadHolesToHide.Add(entity);
									hasHideThreadHole = true;
								}
								if (copyEntitiesInside)
									_drillHoleList.Add(drillHoleEntity);
								// Only the circle chosen for center lines gets them, under its own
								// group id.
								if (circleCenterLines != null && drillHoleEntity == circleCenterLines)
								{
									backId = this.parentId;
									this.parentId = (int)circleCenterLines.EntityData;
									if (this.createCenterLines)
										_drillHoleList.AddRange(this.DrawDrillCenterLines(circleCenterLines.Center, circleCenterLines.Plane, circleCenterLines.Diameter));

									if (duplicateEntity != null)
									{
										_drillHoleList.Add(duplicateEntity);
										circleCenterLinesOtherSide = duplicateEntity as Circle;
										if (this.createCenterLines)
											_drillHoleList.AddRange(this.DrawDrillCenterLines(circleCenterLinesOtherSide.Center, circleCenterLinesOtherSide.Plane, circleCenterLinesOtherSide.Diameter));
										// Cleared so the check below does not add the same
										// mirrored copy twice.
										duplicateEntity = null;
									}

									this.parentId = backId;
								}

								// Copies that are not kept are disposed right away.
								if (!copyEntitiesInside)
									drillHoleEntity.Dispose();

								if (duplicateEntity != null)
									_drillHoleList.Add(duplicateEntity);
							}
							else
							{
								drillHoleEntity.Dispose();
							}
						}
						drillHoleEntityListTmp.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Draws a closed outline on the plate plane, using the machining bounding box (eight
		/// corners projected onto the plane) when machining data is given, or else the plane's own
		/// bounding rectangle. The first point is appended again to close the loop; for example,
		/// four corners give four lines. Every line takes the block reference's color and one
		/// shared parentId, which goes up afterwards.
		/// </summary>
		private void GeneratePlateBoundRect(BlockReference _blockRef, SeePlane _plane, System.Collections.Generic.List<Entity> _drillHoleList, MachiningDefinitionData _machiningData = null)
		{
			System.Collections.Generic.List<Point2D> ptList = null;
			if(_machiningData != null)
			{
				System.Collections.Generic.List<Point3D> minMaxTab = _machiningData.CalculateBoundingBox(_blockRef, this.seePaper.Blocks);
				if (minMaxTab == null || minMaxTab.Count < 8)
					return;
				ptList = SeeBaseMathUtility.GetProjectedBoundPolygon(minMaxTab, _plane);
			}
			else
				ptList = _plane.GetBound2DRectangle();

			if (ptList == null || ptList.Count < 2)
				return;
			float drillLineWeight = (float)(this.seePaper.SeeSettings.GetPropertyCustom(SeeSettingsIniEnum.MachiningLineWeightIndex) as SeeLineWeightList).GetActiveLineWeight();
			ptList.Add(ptList[0]);
			for (int i = 0; i < ptList.Count - 1; i ++)
			{
				Line dirLine = new Line(_plane.Clone() as Plane, ptList[i].Clone() as Point2D, ptList[i + 1].Clone() as Point2D);
				dirLine.Color = _blockRef.Color;
				dirLine.ColorMethod = colorMethodType.byEntity;
				dirLine.LineWeightMethod = colorMethodType.byEntity;
				dirLine.LineWeight = drillLineWeight;
				dirLine.EntityData = this.parentId;
				_drillHoleList.Add(dirLine);
			}
			this.parentId ++;
		}

		/// <summary>
		/// Center-line segment with fixed red color and 0.18 weight, tagged with the current
		/// parentId.
		/// </summary>
		private Line DrawLine(Point3D pt1, Point3D pt2)
		{
			Line line = new Line(pt1, pt2);
			line.ColorMethod = colorMethodType.byEntity;
			line.LineWeightMethod = colorMethodType.byEntity;
			line.LineTypeMethod = colorMethodType.byEntity;
			line.LineWeight = 0.18f;
			line.Color = Color.Red;
			line.EntityData = this.parentId;
			this.seePaper.RegenEntity(line, false);
			return line;
		}

		/// <summary>
		/// For a block reference, makes hole contours from every DrillData entity inside its block
		/// definition, placed in drawing coordinates with the same transform pattern as
		/// GetDrillMountedPlanes. Each such entity becomes its own hole group through
		/// GetDrillHolesContour.
		/// </summary>
		protected void GenerateDrillHolesComponent(Entity _entity, List<Entity> _drillHoleList, System.Collections.Generic.HashSet<Circle> _circleCenterLinesSet = null)
		{
			BlockReference blockRef = _entity as BlockReference;
			if (blockRef == null)
				return;
			Block block = null;
			if (!this.seePaper.Blocks.TryGetValue(blockRef.BlockName, out block))
				return;

			this.parentEntity = _entity;
			Circle circleCenterLines = null;
			bool drillThread = false;
			Transformation transform = blockRef.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
			foreach (Entity entity in block.Entities)
			{
				if (SeeBaseUtility.EntityHasCustomData(entity, typeof(DrillData)))
				{
					this.GetDrillHolesContour(entity, transform, _drillHoleList, true, out circleCenterLines, out drillThread, _circleCenterLinesSet);
				}
			}
		}

		/// <summary>
		/// Copies every curve of one drill block into the list, placed by the parent transform
		/// composed with this block's own, and tags them with the current parentId. It tracks the
		/// largest circle (arcs included); that circle is used for center lines and, for an "M"
		/// tool, gets the thread shape. A curve that is not a circle stops this tracking, so that
		/// hole gets neither. Outputs the chosen circle and whether a thread was added. parentId
		/// goes up and a DrillHoleInfos is stored only when at least one curve was copied.
		/// </summary>
		protected void GetDrillHolesContour(Entity _entity, Transformation _parentTransformation, System.Collections.Generic.List<Entity> _drillHoleList, bool _createCenterLines, out Circle _circleCenterLines, out bool _drillThread, System.Collections.Generic.HashSet<Circle> _circleCenterLinesSet = null)
		{
			_circleCenterLines = null;
			_drillThread = false;
			BlockReference blockRef = _entity as BlockReference;
			if (blockRef == null)
				return;
			Block block = null;
			if (!this.seePaper.Blocks.TryGetValue(blockRef.BlockName, out block))
				return;

			Transformation transform = null;
			if (_parentTransformation != null)
				transform = _parentTransformation * blockRef.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
			else
				transform = blockRef.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);

			Entity tmpEntity = null;
			bool drill = false;
			Circle minCircle = null;
			Circle maxCircle = null;
			bool curveIsCircle = false;
			// Without a description, the label is built from the first circle or arc found: the
			// tool type, or "D" when none is set, plus its diameter, such as "D8".
			string drillSize = SeeBaseUtility.GetAttributeValue(_entity, "$Description");
			string drillToolType = SeeBaseUtility.GetAttributeValue(_entity, "$DrillToolType");
			bool threadHole = false;
			bool minHoleIsHoleDrill = false;
			double diameter = 0;
			if (!string.IsNullOrEmpty(drillToolType))
			{
				if (drillToolType.Equals("M", StringComparison.OrdinalIgnoreCase))
					threadHole = true;
			}
			foreach (Entity entity in block.Entities)
			{
				if (string.IsNullOrEmpty(drillSize))
				{
					if (entity is Circle || entity is Arc)
					{
						double dia = 0;
						Circle circle = entity as Circle;
						if (circle != null)
							dia = circle.Diameter;
						else
							dia = (entity as Arc).Diameter;
						string strTool = "";
						if (string.IsNullOrEmpty(drillToolType))
							strTool = "D";
						else
							strTool = drillToolType.ToUpper();

						drillSize = strTool + String.Format("{0:0.##}", dia);
					}
				}

				if(entity is ICurve)
				{
					// Curves whose color comes from their parent take the block reference's color,
					// since the copy no longer sits inside that reference.
					drill = true;
					tmpEntity = entity.Clone() as Entity;
					tmpEntity.ColorMethod = colorMethodType.byEntity;
					if (entity.ColorMethod == colorMethodType.byParent)
						tmpEntity.Color = blockRef.Color;
					tmpEntity.TransformBy(transform);
					this.seePaper.RegenEntity(tmpEntity, false);
					_drillHoleList.Add(tmpEntity);
					this.dicDrillHolesSize[tmpEntity] = drillSize;
					tmpEntity.EntityData = this.parentId;
					if (!curveIsCircle)
					{
						maxCircle = tmpEntity as Circle;
						if (maxCircle != null)
						{
							// minHoleIsHoleDrill stays true only when the first circle found is
							// also the largest; a later, larger circle clears it.
							if (minCircle == null)
							{
								minCircle = maxCircle;
								minHoleIsHoleDrill = true;
							}
							else if (maxCircle.Diameter > minCircle.Diameter)
							{
								minCircle = maxCircle;
								minHoleIsHoleDrill = false;
							}
						}
						else
						{
							// Once a curve that is not a circle has been seen, no further circles
							// are tracked and no circle is chosen.
							curveIsCircle = true;
							minCircle = null;
							minHoleIsHoleDrill = false;
						}
					}
				}
			}

			if (drill)
			{
				if (minCircle != null)
				{
					if(threadHole && minHoleIsHoleDrill)
					{
						// The variable holds the original radius, such as 3, while the copied
						// circle shrinks to 0.8 of it, 2.4, and the thread shape is drawn at 3.
						diameter = minCircle.Radius;
						minCircle.Radius = 0.8 * minCircle.Radius;
						this.seePaper.RegenEntity(minCircle, false);

						Circle threadCircle = null;
						if (this.createFullDrillThread)
							threadCircle = new Circle(minCircle.Plane.Clone() as Plane, minCircle.Center.Clone() as Point3D, diameter);
						else
							threadCircle = new Arc(minCircle.Plane.Clone() as Plane, minCircle.Center.Clone() as Point3D, diameter, 1.5707963267948966, 6.283185307179586);

						threadCircle.Color = minCircle.Color;
						threadCircle.ColorMethod = minCircle.ColorMethod;
						threadCircle.LineWeightMethod = minCircle.LineWeightMethod;
						threadCircle.LineWeight = minCircle.LineWeight;
						threadCircle.EntityData = this.parentId;
						this.seePaper.RegenEntity(threadCircle, false);
						_drillHoleList.Add(threadCircle);
						this.dicDrillHolesSize[threadCircle] = drillSize;
						// The thread shape becomes the circle used for center lines and plane
						// checks.
						minCircle = threadCircle;
						_drillThread = true;
					}

					_circleCenterLines = minCircle;
					if (_createCenterLines && this.createCenterLines)
					{
						if (_circleCenterLinesSet != null)
							_circleCenterLinesSet.Add(_circleCenterLines);
						else
							_drillHoleList.AddRange(this.DrawDrillCenterLines(minCircle.Center, minCircle.Plane, minCircle.Diameter));
					}
				}

				DrillHolesManager.DrillHoleInfos drillHoleInfo = new DrillHolesManager.DrillHoleInfos()
				{
					BlockReference = blockRef,
					ParentEntity = this.parentEntity,
				};
				this.dicDrillHoleInfos.Add(this.parentId, drillHoleInfo);

				this.parentId++;
			}
		}

		/// <summary>
		/// Returns whether the curve lies on any of the given planes, testing them in order and
		/// stopping at the first match. In both-side mode it also clones the curve onto the first
		/// other plane of that plane's parallel group that is at a nonzero offset. The offset is
		/// the vector from the matched plane's origin to its projection on the other plane, and the
		/// clone takes the source's size label when it has one.
		/// </summary>
		protected bool CheckIfDrillHoleIsInsidePlane(Entity _entity, System.Collections.Generic.List<PlaneData> _planesList, System.Collections.Generic.Dictionary<SeePlane, System.Collections.Generic.List<SeePlane>> _dicParallelPlanes, bool _createBothSide, out Entity _entityOnOtherSide)
		{
			// check if entity is inside plane
			bool inside = false;
			SeePlane plane = null;
			SeePlane planeOtherSide = null;
			System.Collections.Generic.List<SeePlane> parallelPlaneList = null;
			Point2D ptProject = null;
			Point3D ptOtherSide = null;
			Translation translOtherSide = null;
			_entityOnOtherSide = null;

			for (int i = 0; i < _planesList.Count; i++)
			{
				plane = _planesList[i].SeePlane;
				if (SeeBaseMathUtility.CurveInsidePlane(_entity, _planesList[i]))
				{
					inside = true;
					break;
				}
			}

			if (inside && _createBothSide && _dicParallelPlanes != null)
			{
				// Planes without a parallel group yield no mirrored copy.
				if (_dicParallelPlanes.TryGetValue(plane, out parallelPlaneList) && parallelPlaneList != null && parallelPlaneList.Count > 0)
				{
					for (int i = 0; i < parallelPlaneList.Count; i ++)
					{
						planeOtherSide = parallelPlaneList[i];
						if (planeOtherSide == plane)
							continue;

						// create new entity
						ptProject = planeOtherSide.Project(plane.Origin);
						ptOtherSide = planeOtherSide.PointAt(ptProject);
						translOtherSide = new Translation(new Vector3D(plane.Origin.Clone() as Point3D, ptOtherSide));
						if (!translOtherSide.IsIdentity())
						{
							_entityOnOtherSide = _entity.Clone() as Entity;
							_entityOnOtherSide.TransformBy(translOtherSide);
							this.seePaper.RegenEntity(_entityOnOtherSide, false);
							// The clone is still returned even when the source has no size label.
							if (!this.dicDrillHolesSize.ContainsKey(_entity))
								break;
							string drSize = dicDrillHolesSize[_entity];
							this.dicDrillHolesSize[_entityOnOtherSide] = drSize;
							break;
						}
					}
				}
			}
			return inside;
		}
	}
}
