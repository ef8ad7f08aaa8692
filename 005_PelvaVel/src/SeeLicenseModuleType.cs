/*
 * License module kinds numbered from 1, so the default value 0 names no member.
 */
namespace PelvaVel
{
    public enum SeeLicenseModuleType
    {
        Panel3DPlus = 1,
        Panel3DShopFloor = 2,
        Copper = 3,
        Cabling = 4
    }
}
