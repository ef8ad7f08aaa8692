/*
 * Holds a panel's width, height and depth, an optional material and a part number string. Each
 * dimension setter throws ArgumentException for zero or negative input, naming the property, but
 * the backing fields start at 0, so an unset dimension still reads 0.
 */
using System;

namespace ElvoTor.PanelThermalDissipation.Controls
{
    public class PanelPartNumber
    {
        /// <summary>
        /// Backing fields are only written through the validating setters below.
        /// </summary>
        private double width;
        private double height;
        private double depth;

        public double Width
        {
            get { return width; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentException("Dimension must be greater than 0!", "Width");
                }
                width = value;
            }
        }

        public double Height
        {
            get { return height; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentException("Dimension must be greater than 0!", "Height");
                }
                height = value;
            }
        }

        public double Depth
        {
            get { return depth; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentException("Dimension must be greater than 0!", "Depth");
                }
                depth = value;
            }
        }

        public MaterialType? Material { get; set; }

        public string PartNumber { get; set; }
    }
}
