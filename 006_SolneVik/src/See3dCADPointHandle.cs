using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using devDept.Graphics;


namespace SolneVik
{
    /// <summary>
    /// /// <para>Manage the dimension extension line, see <see cref="SeeDbDimension.ExtensionLineType"/>.</para>
    /// </summary>
    public enum SeeDimensionExtensionLineType
    {
        /// <summary>None</summary>
        None,
        /// <summary>Short</summary>
        Short,
        /// <summary>Normal</summary>
        Normal
    }

    /// <summary>
    /// <para>Manage the dimension arrow type, see <see cref="SeeDbDimension.ArrowsType"/>.</para>
    /// </summary>
    public enum SeeDimensionArrowsType
    {
        /// <summary>None</summary>
        None,
        /// <summary>Filled Arrow</summary>
        FilledArrow,
        /// <summary>Empty Arrow</summary>
        EmptyArrow,
        /// <summary>Slash</summary>
        Slash,
        /// <summary>Circle</summary>
        Circle
    }
}
