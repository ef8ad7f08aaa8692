using System;
namespace SolneVik
{
	/// <summary>
	/// <para>Manage the type of wire snap.</para>
	/// </summary>
	public enum SnapType
	{
		/// <summary>
		/// <para>No snap.</para>
		/// </summary>
		None = 1,
		/// <summary>
		/// <para>Snap on grid.</para>
		/// </summary>
		Grid = 2,
		/// <summary>
		/// <para>Snap on end point.</para>
		/// </summary>
		EndPoint = 4,
		/// <summary>
		/// <para>Snap on mid point.</para>
		/// </summary>
		MidPoint = 8,
		/// <summary>
		/// <para>Snap on center.</para>
		/// </summary>
		Center = 16,
		/// <summary>
		/// <para>Snap on quadrant.</para>
		/// </summary>
		Quadrant = 32,
		/// <summary>
		/// <para>Snap on intersection.</para>
		/// </summary>
		Intersection = 64,
		/// <summary>
		/// <para>Snap an object.</para>
		/// </summary>
		Object = 128,
		/// <summary>
		/// <para>Snap on a plane.</para>
		/// </summary>
		Plane = 256,
		/// <summary>
		/// <para>Snap a mate.</para>
		/// </summary>
		Mate = 512,
		/// <summary>
		/// <para>Snap an object on a predefinied plane.</para>
		/// </summary>
		ObjectOnPlane = 1024
	}

	/// <summary>
	/// <para>Manage the snap plane position.</para>
	/// </summary>
	public enum SnapPlanePositionType
	{
		/// <summary>
		/// <para>Position is the same as it has been drawn.</para>
		/// </summary>
		Original,
		/// <summary>
		/// <para>Position is at the center of the bounding box.</para>
		/// </summary>
		Center,
		/// <summary>
		/// <para>Position is at the top of the bounding box.</para>		
		/// </summary>
		Top
	}
}
