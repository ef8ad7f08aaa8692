namespace PelvaVel
{
    /// <summary>
    /// Numbers are explicit and not in visual order. Resource label keys repeat these member names,
    /// spelling included, so a rename needs its key renamed too.
    /// </summary>
    public enum SeeLineStyle
    {
        Solid = 0,
        Dash = 1,
        Dot = 2,
        DashDot = 3,
        DashDotDot = 4,
        DashDashDot = 5,
        MeduimDashDash = 6,
        MeduimDashDashDash = 7,
        ShortDash = 8,
        ThinDot = 9,
        ShortDashDot = 10,
        ShortDashDotDot = 11,
        ShortDashShortDashDot = 12,
        DashShortDash = 13,
        DashShortDashShortDash = 14,
        MeduimDash = 15,
        MeduimDashDot = 16,
        MeduimDashDotDot = 17,
        MeduimDashDashDot = 18,
        LongDashDash = 19,
        LongDashDashDash = 20,
        TooShortDot = 21
    }
}
