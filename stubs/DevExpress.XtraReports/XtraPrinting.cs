// Stand-in for DevExpress.XtraPrinting: the page and export settings a report carries.
using System.Drawing;
using System.Drawing.Imaging;

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// These types only hold settings: nothing in them reads the values, and the report's image
    /// export here ignores them.
    /// </summary>
    public enum TextAlignment
    {
        TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight,
        BottomLeft, BottomCenter, BottomRight, TopJustify, MiddleJustify, BottomJustify
    }

    public struct PaddingInfo
    {
        public PaddingInfo(int left, int right, int top, int bottom, float dpi)
        {
            Left = left; Right = right; Top = top; Bottom = bottom; Dpi = dpi;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public float Dpi { get; set; }
    }

    public enum ImageExportMode
    {
        SingleFile, SingleFilePageByPage, DifferentFiles
    }

    public class ImageExportOptions
    {
        public ImageFormat Format { get; set; } = ImageFormat.Png;
        public int Resolution { get; set; } = 96;
        public ImageExportMode ExportMode { get; set; } = ImageExportMode.SingleFile;
        public Color PageBorderColor { get; set; } = Color.Black;
        public int PageBorderWidth { get; set; } = 1;
    }

    public class ExportOptions
    {
        public ImageExportOptions Image { get; } = new ImageExportOptions();
    }
}
