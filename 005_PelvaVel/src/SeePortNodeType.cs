/*
 * Port node kind: DeviceLink (0, the default value) or BranchLink (1).
 */
namespace PelvaVel
{
    public enum SeePortNodeType
    {
        DeviceLink = 0,
        BranchLink = 1
    }
}
