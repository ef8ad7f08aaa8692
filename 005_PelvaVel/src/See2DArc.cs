/*
 * Represents an arc as a bounded part of an ellipse: the constructor hands center, radii, rotation
 * angle, line width, color and line style to See2DEllipse and keeps only the start and end angles
 * here.
 */
using System;
using System.Drawing;


namespace PelvaVel
{
    public class See2DArc : See2DEllipse
    {
        #region Private Fields

        /// <summary>
        /// Start and end angles are stored exactly as passed or set; nothing checks their range or
        /// their order, so a start greater than the end is kept as is.
        /// </summary>
        private Double startAngle;
        private Double endAngle;

        #endregion

        //==============================================================================

        #region Constructors

        public See2DArc()
        {
        }

        public See2DArc(
            Double _centerX, Double _centerY, Double _radiusX, Double _radiusY, Double _angle, 
            Double _startAngle, Double _endAngle, 
            float _lineWidth, Color _color, SeeLineStyle _lineStyle)
            : base(_centerX, _centerY, _radiusX, _radiusY, _angle, _lineWidth, _color, _lineStyle)
        {
            this.startAngle = _startAngle;
            this.endAngle = _endAngle;
        }

        #endregion

        //==============================================================================

        #region Public Fields

        public Double StartAngle
        {
            get { return startAngle; }
            set { startAngle = value; }
        }

        public Double EndAngle
        {
            get { return endAngle; }
            set { endAngle = value; }
        }

        #endregion

        //==============================================================================
    }
}
