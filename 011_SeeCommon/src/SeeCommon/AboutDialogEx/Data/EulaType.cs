/*
 * The kind of EULA. EulaUnknown is zero, so an unset field of this type reads as unknown.
 */
namespace SeeCommon.AboutDialogEx.Data
{
    public enum EulaType
    {
        EulaUnknown = 0,
        EulaFree = 1,
        EulaFull = 2
    }
}
