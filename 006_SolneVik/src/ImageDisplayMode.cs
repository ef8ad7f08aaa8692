using System.Xml.Serialization;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace SolneVik
{
    /// <summary>
    /// <para>Manage the image display mode.</para>
    /// </summary>
    public enum ImageDisplayMode
    {
        /// <summary>
        /// <para>Preserve the ratio.</para>
        /// </summary>
        PreserveRatio,
        /// <summary>
        /// <para>Allow stretching.</para>
        /// </summary>
        AllowStretching
    }
}
