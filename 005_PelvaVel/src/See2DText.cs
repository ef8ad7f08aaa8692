/*
 * Describes a block of text lines for 2D drawing: position, letter height, rotation, font and
 * justification place the strings of Values, and optional background filling sits behind them.
 * Line width and color come from See2DVector, and the full constructor always passes a solid line
 * style to it. The parameterless constructor leaves Values null and keeps the field defaults,
 * while the full constructor overwrites every field except Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;


namespace PelvaVel
{
    public class See2DText : See2DVector
    {
        #region Private Fields

        /// <summary>
        /// Position and height are plain doubles with no unit conversion or validation here; a zero
        /// or negative height is stored as given.
        /// </summary>
        private Double positionX;
        private Double positionY;
        private Double height;
                
        /// <summary>
        /// Null until set by the full constructor or the setter, so code reading Values from a
        /// default-constructed text has to handle null.
        /// </summary>
        private List<String> values;
        /// <summary>
        /// MiddleCenter here and White for backColor only survive when the parameterless
        /// constructor is used, because the full constructor assigns both from its arguments.
        /// </summary>
        private SeeTextJustification justification = SeeTextJustification.MiddleCenter;
        private Boolean useBackgroundFilling;
        private Color backColor = Color.White;
        private Boolean mergeBackground;
        private Double lineSpaceDistance;
        private Double angle;
        /// <summary>
        /// fontStyle defaults to FontStyle.Regular, the enum's zero value, and mergeBackground and
        /// useBackgroundFilling default to false.
        /// </summary>
        private FontStyle fontStyle;
        /// <summary>
        /// Empty-string defaults; the full constructor replaces fontName with whatever it is given,
        /// null included, while tag is never set by a constructor and stays empty until assigned.
        /// </summary>
        private String fontName = "";
        private String tag = "";

        #endregion

        //==============================================================================

        #region Constructors

        public See2DText()
        {
        }

        public See2DText(
            Double _positionX, Double _positionY, Double _height, List<String> _values, Double _angle,
            FontStyle _fontStyle, String _fontName, SeeTextJustification _justification, Double _lineSpaceDistance,
            float _lineWidth, Color _color, Boolean _useBackgroundFilling, Color _backColor, Boolean _mergeBackground)
            : base(_lineWidth, _color, SeeLineStyle.Solid)
        {
            this.positionX = _positionX;
            this.positionY = _positionY;
            this.height = _height;
            // The list reference is stored, not copied, so later edits to the caller's list change
            // this text's lines.
            this.values = _values;
            this.justification = _justification;
            this.useBackgroundFilling = _useBackgroundFilling;
            // Goes through the BackColor property, whose setter only assigns backColor, so the
            // effect is the same as the direct field assignments around it.
            this.BackColor = _backColor;
            this.lineSpaceDistance = _lineSpaceDistance;
            this.mergeBackground = _mergeBackground;
            this.angle = _angle;
            this.fontStyle = _fontStyle;
            this.fontName = _fontName;
        }

        #endregion

        //==============================================================================

        #region Public Methods

        /// <summary>
        /// PositionX of Middle/Center Point of Text Box
        /// </summary>
        public Double PositionX
        {
            get { return positionX; }
            set { positionX = value; }
        }

        /// <summary>
        /// PositionY of Middle/Center Point of Text Box
        /// </summary>
        public Double PositionY
        {
            get { return positionY; }
            set { positionY = value; }
        }

        /// <summary>
        /// Height of Letters
        /// </summary>
        public Double Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Text Strings List
        /// </summary>
        public List<String> Values
        {
            get { return values; }
            set { values = value; }
        }

        /// <summary>
        /// Justification of the Text inside the Text Box
        /// </summary>
        public SeeTextJustification Justification
        {
            get { return justification; }
            set { justification = value; }
        }

        /// <summary>
        /// Use Text Background Filling
        /// </summary>
        public Boolean UseBackgroundFilling
        {
            get { return useBackgroundFilling; }
            set { useBackgroundFilling = value; }
        }

        /// <summary>
        /// Get/Set Background color of the text
        /// </summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// Get/Set Line Space Distance
        /// </summary>
        public Double LineSpaceDistance
        {
            get { return lineSpaceDistance; }
            set { lineSpaceDistance = value; }
        }

        /// <summary>
        /// Remove the White (or White invisible) background color
        /// </summary>
        public Boolean MergeBackground
        {
            get { return mergeBackground; }
            set { mergeBackground = value; }
        }

        /// <summary>
        /// Get/Set Angle
        /// </summary>
        public Double Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// Get/Set Font Style of the Text
        /// </summary>
        public FontStyle FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }

        /// <summary>
        /// Get/Set Font Name
        /// </summary>
        public String FontName
        {
            get { return fontName; }
            set { fontName = value; }
        }

        /// <summary>
        /// Text Tag Info
        /// </summary>
        public String Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        #endregion

        //==============================================================================
    }
}
