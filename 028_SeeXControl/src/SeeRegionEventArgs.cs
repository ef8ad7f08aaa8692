/*
 * Holds the rectangle reported by AfterMarkRegion: X and Y are its smallest coordinates on the XY
 * plane, and Width and Height are its absolute extents, as the mark-region tool fills them.
 */
using System;
using PelvaVel;

namespace SeeXControl
{
    public class SeeRegionEventArgs : EventArgs
    {
        private double x;
        private double y;
        private double width;
        private double height;

        /// <summary>
        /// The default instance is the zero rectangle, which is what a tool ended before its second
        /// click reports.
        /// </summary>
        public SeeRegionEventArgs()
        {
            x = 0;
            y = 0;
            width = 0;
            height = 0;
        }

        public SeeRegionEventArgs(double _x, double _y, double _width, double _height)
        {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }


        public double X
        {
            set { x = value; }
            get { return x; }

        }

        public double Y
        {
            set { y = value; }
            get { return y; }
        }

        public double Width
        {
            set { width = value; }
            get { return width; }
        }

        public double Height
        {
            set { height = value; }
            get { return height; }
        }
    }
}
