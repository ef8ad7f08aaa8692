/*
 * License levels numbered 0 for Basic through 3 for Enterprise, so Basic is the default value.
 */
namespace PelvaVel
{
    public enum SeeLicenseLevel
    {
        Basic = 0,
        Standard = 1,
        Advanced = 2,
        Enterprise = 3
    }
}
