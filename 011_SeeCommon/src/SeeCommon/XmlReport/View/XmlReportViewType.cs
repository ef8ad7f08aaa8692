namespace SeeCommon.XmlReport.View
{
    /// <summary>
    /// Represents the type of the <see cref="ITypedXmlReportView"/> implementations.
    /// </summary>
    public enum XmlReportViewType
    {
        /// <summary>
        /// Displays the empty window.
        /// </summary>
        Empty = 0,

        /// <summary>
        /// Displays the message window.
        /// </summary>
        Message = 1,

        /// <summary>
        /// Displays the table window.
        /// </summary>
        Table = 2,

        /// <summary>
        /// Displays the table row window.
        /// </summary>
        TableRow = 3
    }
}
