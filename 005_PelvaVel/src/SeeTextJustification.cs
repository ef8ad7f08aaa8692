/*
 * Nine text anchors whose value is 3 × row + column, with rows bottom, middle, top and columns
 * left, center, right; MiddleRight is 3 × 1 + 2 = 5.
 */
namespace PelvaVel
{
    public enum SeeTextJustification
    {
        BottomLeft = 0,
        BottomCenter = 1,
        BottomRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        TopLeft = 6,
        TopCenter = 7,
        TopRight = 8
    }
}
