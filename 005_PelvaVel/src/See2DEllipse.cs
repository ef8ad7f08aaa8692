/*
 * Adds a center, two radii and a rotation angle, all doubles, to the pen values the constructor
 * passes to See2DVector.
 */
using System;
using System.Drawing;


namespace PelvaVel
{
    /// <summary>
    /// An ellipse given by its center, its two radii and its rotation angle, drawn with the pen of
    /// the vector base.
    /// </summary>
    public class See2DEllipse : See2DVector
    {
        #region Private Fields

        private Double centerX;
        private Double centerY;
        /// <summary>
        /// RadiusX and RadiusY are not ordered, so RadiusX may be the smaller one; equal radii give
        /// a circular outline but the object stays an ellipse.
        /// </summary>
        private Double radiusX;
        private Double radiusY;
        /// <summary>
        /// Kept as given with no normalising, so 370 stays 370 rather than becoming 10.
        /// </summary>
        private Double angle;

        #endregion

        //==============================================================================

        #region Constructors

        public See2DEllipse()
        {
        }

        /// <summary>
        /// Stores the pen values through the base constructor, then the five geometry values; the
        /// parameterless constructor leaves them all at 0.
        /// </summary>
        public See2DEllipse(
            Double _centerX, Double _centerY, Double _radiusX, Double _radiusY, Double _angle,
            float _lineWidth, Color _color, SeeLineStyle _lineStyle)
            : base(_lineWidth, _color, _lineStyle)
        {
            this.centerX = _centerX;
            this.centerY = _centerY;
            this.radiusX = _radiusX;
            this.radiusY = _radiusY;
            this.angle = _angle;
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

        public Double RadiusX
        {
            get { return radiusX; }
            set { radiusX = value; }
        }

        public Double RadiusY
        {
            get { return radiusY; }
            set { radiusY = value; }
        }

        public Double Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        #endregion

        //==============================================================================
    }
}
