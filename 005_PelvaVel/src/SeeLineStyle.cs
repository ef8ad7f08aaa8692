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
        TooShortDot = 21,
        // Names of the line type list in SolneVik, numbered after the styles above; they have no
        // resource label, so their description is the member name.
        Continuous = 22,
        LongDash = 23,
        DashDot2 = 24,
        DashDot3 = 25,
        DashTwoDot = 26,
        DashTwoDot2 = 27,
        ShortDot = 28,
        ShortDashDot2 = 29,
        ShortDashDot3 = 30,
        ShortDashTwoDot = 31,
        ShortDashTwoDot2 = 32,
        ShortLineDash = 33,
        ShortLineDotDash = 34,
        ShortLineDash2 = 35,
        ShortLineDashDot = 36,
        ShortLineTwoDots = 37,
        ShortLineTwoDots2 = 38,
        HiddenDash = 39,
        ByLayer = 40
    }
}
