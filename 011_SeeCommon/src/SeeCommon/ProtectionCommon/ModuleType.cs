namespace SeeCommon.ProtectionCommon
{
    /// <summary>
    /// The licence kind of a module as the server's "Type" attribute numbers it; numbers from 0 up to
    /// but not including Last are kinds, anything else reads as Unknown.
    /// </summary>
    public enum ModuleType
    {
        Unknown = -1,
        Fixed = 0,
        Flexible = 1,
        Floating = 2,
        Last
    }
}
