/*
 * Output kind: Bitmap (0, the default value) or Vector (1).
 */
namespace PelvaVel
{
    public enum SeeOutputType
    {
        Bitmap = 0,
        Vector = 1
    }
}
