/*
 * Adds a center point and radius, kept as doubles, to the line width, color and style that the
 * constructor hands to See2DVector.
 */
using System;
using System.Drawing;


namespace PelvaVel
{
    /// <summary>
    /// A circle given by its center and radius, drawn with the pen of the vector base.
    /// </summary>
    public class See2DCircle : See2DVector
    {
        #region Private Fields

        private Double centerX;
        private Double centerY;
        /// <summary>
        /// Stored exactly as given; zero or negative values are not rejected.
        /// </summary>
        private Double radius;

        #endregion

        //==============================================================================

        #region Constructors

        public See2DCircle()
        {
        }

        /// <summary>
        /// The pen values go to the base constructor first, then the geometry is stored; the
        /// parameterless constructor leaves center and radius at 0.
        /// </summary>
        public See2DCircle(
            Double _centerX, Double _centerY, Double _radius,
            float _lineWidth, Color _color, SeeLineStyle _lineStyle)
            : base(_lineWidth, _color, _lineStyle)
        {
            this.centerX = _centerX;
            this.centerY = _centerY;
            this.radius = _radius;
        }

        #endregion

        //==============================================================================

        #region Public Fields

        public Double CenterX
        {
            get { return centerX; }
            set { centerX = value; }
        }

        public Double CenterY
        {
            get { return centerY; }
            set { centerY = value; }
        }

        public Double Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        #endregion

        //==============================================================================
    }
}
