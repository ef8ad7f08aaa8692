/*
 * Holds the stroke settings (width, color and line style) that line-drawn 2D entities such as text
 * inherit; each has a matching get/set property with no checks.
 */
using System.Drawing;


namespace PelvaVel
{
    public class See2DVector : See2DEntity
    {
        #region Protected Fields

        protected float lineWidth;
        protected SeeLineStyle lineStyle;
        /// <summary>
        /// With the parameterless constructor the stroke is black, width 0 and lineStyle the zero
        /// value of SeeLineStyle; the fields are protected so subclasses can set them directly.
        /// </summary>
        protected Color color = Color.Black;

        #endregion

        //==============================================================================

        #region Constructors

        public See2DVector()
        {
        }

        public See2DVector(float _lineWidth, Color _color, SeeLineStyle _lineStyle)
        {
            this.lineWidth = _lineWidth;
            this.color = _color;
            this.lineStyle = _lineStyle;
        }

        #endregion

        //==============================================================================

        #region Public Fields

        public float LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public SeeLineStyle LineStyle
        {
            get { return lineStyle; }
            set { lineStyle = value; }
        }

        #endregion

        //==============================================================================
    }
}
