/*
 * Holds one remark: a rectangle given by origin, width and height, its colour, a text, a short
 * index and a string id. Each property reads and writes its own field with no checks.
 */
using System;
using System.Drawing;

namespace SeeSymbolSelector
{
    public class SeeRemarkInfo
    {
        private double regionX = 0;
        private double regionY = 0;
        private double regionWidth = 0;
        private double regionHeight = 0;
        /// <summary>
        /// Three-argument FromArgb sets alpha to 255, so the default region colour is opaque red.
        /// </summary>
        private Color regionColor = Color.FromArgb(255, 0, 0);
        private String text = "";
        private short regionIndex = 0;
        private string id = "";

        public double RegionX
        {
            get { return this.regionX; }
            set { this.regionX = value; }
        }
        public double RegionY
        {
            get { return this.regionY; }
            set { this.regionY = value; }
        }
        public double RegionWidth
        {
            get { return this.regionWidth; }
            set { this.regionWidth = value; }
        }
        public double RegionHeight
        {
            get { return this.regionHeight; }
            set { this.regionHeight = value; }
        }
        public Color RegionColor
        {
            get { return this.regionColor; }
            set { this.regionColor = value; }
        }
        public String Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
        public short RegionIndex
        {
            get { return this.regionIndex; }
            set { this.regionIndex = value; }
        }
        public string Id
        {
            get => id;
            set => id = value;
        }

        /// <summary>
        /// Each new instance gets a fresh GUID string as Id, so two remarks differ by Id even when
        /// all other values match; the setter can still replace it.
        /// </summary>
        public SeeRemarkInfo()
        {
            Id = Guid.NewGuid().ToString();
        }
    }
}
