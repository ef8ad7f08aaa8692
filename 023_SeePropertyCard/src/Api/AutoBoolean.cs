namespace SeePropertyCard.Api
{
    /// <summary>
    /// A three-way switch: Auto lets the control decide.
    /// </summary>
    public enum AutoBoolean
    {
        Auto = 0,
        True = 1,
        False = 2,
    }
}
