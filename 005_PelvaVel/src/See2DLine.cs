/*
 * Adds start and end coordinates, as doubles, to the pen values the constructor passes to
 * See2DVector.
 */
using System;
using System.Drawing;


namespace PelvaVel
{
    /// <summary>
    /// A straight line from a start point to an end point, drawn with the pen of the vector base.
    /// </summary>
    public class See2DLine : See2DVector
    {
        #region Private Fields

        /// <summary>
        /// Start and end keep their direction, so swapping them describes the same segment stored
        /// the other way round.
        /// </summary>
        private Double startX;
        private Double startY;
        private Double endX;
        private Double endY;

        #endregion

        //==============================================================================

        #region Constructors

        public See2DLine()
        {
        }

        /// <summary>
        /// The pen values reach the base constructor before the endpoints are stored; the
        /// parameterless constructor leaves all four coordinates at 0.
        /// </summary>
        public See2DLine(
            Double _startX, Double _startY, Double _endX, Double _endY,
            float _lineWidth, Color _color, SeeLineStyle _lineStyle)
            : base(_lineWidth, _color, _lineStyle)
        {
            // Equal start and end points are accepted, giving a zero-length line.
            this.startX = _startX;
            this.startY = _startY;
            this.endX = _endX;
            this.endY = _endY;
        }

        #endregion

        //==============================================================================

        #region Public Fields

        public Double StartX
        {
            get { return startX; }
            set { startX = value; }
        }

        public Double StartY
        {
            get { return startY; }
            set { startY = value; }
        }

        public Double EndX
        {
            get { return endX; }
            set { endX = value; }
        }

        public Double EndY
        {
            get { return endY; }
            set { endY = value; }
        }

        #endregion

        //==============================================================================
    }
}
