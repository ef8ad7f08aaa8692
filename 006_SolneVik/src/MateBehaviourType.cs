/*
 * Enumerates three mate behaviour choices for planes on a drawing: plus, minus, or both.
 */
namespace SolneVik
{
    public enum MateBehaviourType
    {
        PlusPlanesOnDrawing,
        MinusPlanesOnDrawing,
        Both,

    }
}
