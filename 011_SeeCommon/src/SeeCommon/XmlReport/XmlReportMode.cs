namespace SeeCommon.XmlReport
{
    /// <summary>
    /// Represents mode the XmlReport internal structures can be accessed.
    /// </summary>
    public enum XmlReportMode
    {
        /// <summary>
        /// Indicates the read-only mode.
        /// </summary>
        Read,

        /// <summary>
        /// Indicates the read-write mode.
        /// </summary>
        Write
    }
}
