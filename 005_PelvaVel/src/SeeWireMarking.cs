/*
 * Wire marking modes numbered from 1 with Undefined first, so the default value 0 names no member.
 */
namespace PelvaVel
{
    public enum SeeWireMarking
    {
        Undefined = 1,
        To_Up = 2,
        To_Down = 3,
        To_Left = 4,
        To_Right = 5,
        Full = 6
    }
}
