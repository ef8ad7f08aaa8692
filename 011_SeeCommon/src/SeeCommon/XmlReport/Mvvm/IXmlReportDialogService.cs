namespace SeeCommon.XmlReport.Mvvm
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents the dialog service that can display the XmlReport log,
    /// imported from the provided XmlReport log or defined by the <see cref="XmlReport"/>.
    /// </summary>
    public interface IXmlReportDialogService
    {
        /// <summary>
        /// Shows the dialog window displaying the provided <see cref="XmlReport"/>.
        /// </summary>
        /// <param name="title">The dialog window title.</param>
        /// <param name="xmlReportLog">The XmlReport log to display as a string argument.</param>
        /// <returns></returns>
        bool? ShowDialog(
            [Required(AllowEmptyStrings = true)] string title, 
            [Required] string xmlReportLog);

        /// <summary>
        /// Shows the dialog window displaying the provided <see cref="XmlReport"/>.
        /// </summary>
        /// <param name="title">The dialog window title.</param>
        /// <param name="reportLog">The XmlReport log to display as a <see cref="XmlReport"/> object instance.</param>
        /// <returns></returns>
        bool? ShowDialog(
            [Required(AllowEmptyStrings = true)] string title,
            [Required] XmlReport reportLog);

        /// <summary>
        /// Shows the unmodal dialog window displaying the provided <see cref="XmlReport"/>.
        /// </summary>
        /// <param name="title">The dialog window title.</param>
        /// <param name="xmlReportLog">The XmlReport log to display as a string argument.</param>
        void Show(
            [Required(AllowEmptyStrings = true)] string title,
            [Required] string xmlReportLog);

        /// <summary>
        /// Shows the unmodal dialog window displaying the provided <see cref="XmlReport"/>.
        /// </summary>
        /// <param name="title">The dialog window title.</param>
        /// <param name="reportLog">The XmlReport log to display as a <see cref="XmlReport"/> object instance.</param>
        void Show(
            [Required(AllowEmptyStrings = true)] string title,
            [Required] XmlReport reportLog);
    }
}
