/*
 * Module kinds numbered 0 to 2, with Panel3D as the default value.
 */
namespace PelvaVel
{
    public enum SeeModulesType
    {
        Panel3D = 0,
        Cabling3D = 1,
        Wiring3D = 2
    }
}
