namespace SEEReport
{
    /// <summary>
    /// The commands ReportGenerator.ExecuteReportCommand runs on a saved report layout.
    /// </summary>
    public enum ReportCommands
    {
        Preview,
        Xlsx,
        Xls,
        Pdf,
        Print,
        Design
    }
}
