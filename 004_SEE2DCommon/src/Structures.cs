/*
 * Enumerations shared across the library for attribute scopes, component and entity kinds, path
 * segments, fonts, text and drawing styles, edit commands, arrow options, alignment and draw-by
 * modes. Most rely on implicit numbering from 0, so member order fixes each stored integer.
 * TextFont and TextStyle add Display names that supply readable labels.
 */
using System.ComponentModel.DataAnnotations;

namespace SEE2DCommon
{
    public enum AttType
    {
        Common,
        Page,
        Entity,
        Component,
        MetaData,
        PartNumber,
        Block,
        Group
    }
    public enum ComponentType
    {
        /// <summary>
        /// None is pinned to -1, so Wire takes 0, and a default-initialized ComponentType is Wire
        /// rather than None.
        /// </summary>
        None = -1,
        Wire,
        Device,
        Harness,
        HarnessBranch,
        Equipotential,
        WireGroup,
        Net
    };
    public enum EntityType
    {
        Line,
        Text,
        /// <summary>
        /// The explicit 3 leaves the value 2 without a name and shifts every later member up by
        /// one; for example, Circle is 4 and Arrow is 22.
        /// </summary>
        TextAttribute = 3,
        Circle,
        Ellipse,
        Bezier,
        Spline,
        Polyline,
        Polygon,
        Image,
        PageReference,
        Symbol,
        Block,
        BlockReference,
        Page,
        Other,
        All,
        Reference,
        Port,
        Rectangle,
        Dimension,
        Arrow,
        TextFormular,
        TextScript,
        Path,
        Comment
    }
    public enum PathType
    {
        Line,
        Arc,
        Bezier,
        Quadratic
    }
    public enum TextFont
    {
        /// <summary>
        /// Display names carry the spaced font family names that identifiers cannot hold, such as
        /// Times New Roman for TimesNewRoman.
        /// </summary>
        [Display(Name = "Andale Mono")]
        AndaleMono,
        [Display(Name = "Arial")]
        Arial,
        [Display(Name = "Arial Black")]
        ArialBlack,
        [Display(Name = "Comic Sans MS")]
        ComicSansMS,
        [Display(Name = "Courier New")]
        CourierNew,
        [Display(Name = "Georgia")]
        Georgia,
        [Display(Name = "Impact")]
        Impact,
        [Display(Name = "Lucida Console")]
        LucidaConsole,
        [Display(Name = "Lucida Sans Unicode")]
        LucidaSansUnicode,
        [Display(Name = "Marlett")]
        Marlett,
        [Display(Name = "Minion Web")]
        MinionWeb,
        [Display(Name = "Symbol")]
        Symbol,
        [Display(Name = "Times New Roman")]
        TimesNewRoman,
        [Display(Name = "Tahoma")]
        Tahoma,
        [Display(Name = "Trebuchet MS")]
        TrebuchetMS,
        [Display(Name = "Verdana")]
        Verdana,
        [Display(Name = "Webdings")]
        Webdings,
    }
    public enum TextStyle
    {
        [Display(Name = "None")]
        None,
        [Display(Name = "Underline")]
        Underline,
        [Display(Name = "Frame")]
        Frame,
    };
    public enum PenStyle
    {
        Solid,
        Dotted,
        DashDot,
        DashDotDot,
        Dashed,
        Background
    }
    public enum BrushStyle
    {
        None,
        Solid,
        Horizontal,
        Vertical,
        LeftDiagonal,
        RightDiagonal,
        Grid,
        Cross,
        Background,
        LinearGradient,
        Texture
    }
    /// <summary>
    /// JsonArrow's full constructor sets Add.
    /// </summary>
    public enum Command
    {
        None,
        Add,
        Update,
        Delete
    }
    public enum ArrowDirection
    {
        Horizontal,
        Vertical
    }
    public enum ArrowHead
    {
        Single,
        Double
    }
    /// <summary>
    /// Sides are listed bottom, right, top, left, so each next value moves a quarter turn around
    /// the shape.
    /// </summary>
    public enum ArrowPosition
    {
        Bottom,
        Right,
        Top,
        Left
    }
    public enum TextAlign
    {
        /// <summary>
        /// The nine values form a 3 by 3 grid, bottom row first and left to right within each row,
        /// so a value equals row times 3 plus column; CenterMiddle is 1*3+1 = 4.
        /// </summary>
        LeftBottom,
        CenterBottom,
        RightBottom,
        LeftMiddle,
        CenterMiddle,
        RightMiddle,
        LeftTop,
        CenterTop,
        RightTop
    }
    public enum ArialAlign
    {
        /// <summary>
        /// The first four members walk the corners in turn, from top-left across to top-right, down
        /// to bottom-right and back to bottom-left; Anonymous follows as 4.
        /// </summary>
        LeftTop,
        RightTop,
        RightBottom,
        LeftBottom,
        Anonymous
    }

    public enum DrawBy
    {
        Entity,
        Layer,
        Block
    }
}
