/*
 * Every texture property, 18 in all, calls one helper, so each name returns an identical one-pixel
 * white image. Nothing is cached: each read builds a new Bitmap, two reads of the same property
 * give two distinct objects, and each caller owns and should dispose the one it receives.
 */
using System.Drawing;

namespace SolneVik.Properties
{
    /// <summary>
    /// The material textures and the blank environment map. The images of the first commit did not
    /// survive; each one is a blank 1x1 placeholder made here.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// A 1x1 bitmap has one pixel at (0, 0), which is set to white so the image does not keep
        /// its initial pixel value.
        /// </summary>
        private static Bitmap Placeholder()
        {
            Bitmap bitmap = new Bitmap(1, 1);
            bitmap.SetPixel(0, 0, Color.White);
            return bitmap;
        }

        /// <summary>
        /// Each getter builds a fresh bitmap per access, so changing the one returned does not
        /// affect later reads.
        /// </summary>
        internal static Bitmap Alu
        {
            get { return Placeholder(); }
        }

        internal static Bitmap Brick
        {
            get { return Placeholder(); }
        }

        internal static Bitmap Carbon
        {
            get { return Placeholder(); }
        }

        internal static Bitmap Chrome
        {
            get { return Placeholder(); }
        }

        internal static Bitmap Concrete
        {
            get { return Placeholder(); }
        }

        internal static Bitmap DarkWood
        {
            get { return Placeholder(); }
        }

        internal static Bitmap DarkWoodFloor
        {
            get { return Placeholder(); }
        }

        internal static Bitmap Grass
        {
            get { return Placeholder(); }
        }

        internal static Bitmap PolishSteel
        {
            get { return Placeholder(); }
        }

        internal static Bitmap Rubber
        {
            get { return Placeholder(); }
        }

        internal static Bitmap Stone
        {
            get { return Placeholder(); }
        }

        internal static Bitmap Wood
        {
            get { return Placeholder(); }
        }

        internal static Bitmap WoodFloor
        {
            get { return Placeholder(); }
        }

        internal static Bitmap ZENSADEX
        {
            get { return Placeholder(); }
        }

        /// <summary>
        /// The lower-case names keep their spelling and call the same helper as the others.
        /// </summary>
        internal static Bitmap blank
        {
            get { return Placeholder(); }
        }

        internal static Bitmap copper
        {
            get { return Placeholder(); }
        }

        internal static Bitmap gold
        {
            get { return Placeholder(); }
        }

        internal static Bitmap steel
        {
            get { return Placeholder(); }
        }
    }
}
