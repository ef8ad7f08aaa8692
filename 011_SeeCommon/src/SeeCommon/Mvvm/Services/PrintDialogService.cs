/*
 * Prints a text or RTF file after the user confirms the standard WPF print dialog. The file is
 * loaded into an off-screen rich-edit control laid out on A4 with fixed margins, and a nested
 * printer subclass turns it into a fixed document. That document goes to the first local or
 * connected print queue found; with no queue, nothing is shown or printed.
 */
using System.Linq;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.Printing;
using System.IO;
using System.Drawing.Printing;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(Window))]
    [TargetType(typeof(UserControl))]
    public class PrintDialogService : ServiceBase, IPrintDialogService
    {
        public void ShowPrintDialog(string filePath, SupportedPrintFormats format)
        {
            // Reads the whole file as text; a missing or unreadable file throws before any dialog
            // appears.
            CustomXpfRichEditPrinter richEditPrinter = new CustomXpfRichEditPrinter(File.ReadAllText(filePath), format);
            PrintDialog printDialog = new PrintDialog();

            var printServer = new PrintServer();
            // Only the first queue enumerated is used as the dialog's preselected printer.
            var queueEnumerator = printServer.GetPrintQueues(
                new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }).GetEnumerator();
            PrintQueue printQueue = null;
            if (queueEnumerator.MoveNext())
            {
                printQueue = queueEnumerator.Current;
            }

            if (printQueue != null)
            {
                printDialog.PrintQueue = printQueue;

                // fetch the fixed document from the rich text document
                FixedDocument fixedDocument = richEditPrinter.CreateFixedDocument();
                // The fixed document is already built at this point, even if the user cancels
                // here.
                bool? print = printDialog.ShowDialog();
                // Prints only when the dialog returned true: a null result falls through to print
                // == true, which is false.
                if (print ?? (print == true))
                {
                    printDialog.PrintDocument(fixedDocument.DocumentPaginator, string.Empty);
                }
            }
        }

        /// <summary>
        /// Printer subclass whose constructor builds its own rich-edit control from the file
        /// content.
        /// </summary>
        class CustomXpfRichEditPrinter : XpfRichEditPrinter
        {
            public CustomXpfRichEditPrinter(string content, SupportedPrintFormats format) : base(CreatePrintableRichEditControl(content, format))
            {
            }

            static DevExpress.XtraRichEdit.IRichEditControl CreatePrintableRichEditControl(string content, SupportedPrintFormats format)
            {
                DevExpress.Xpf.RichEdit.RichEditControl richEdit = new DevExpress.Xpf.RichEdit.RichEditControl();
                richEdit.Document.Sections[0].Page.PaperKind = PaperKind.A4;
                
                // Formats other than Text and Rtf leave the document empty.
                switch (format)
                {
                    case SupportedPrintFormats.Text:
                        richEdit.Document.InsertText(richEdit.Document.Range.End, content);
                        break;
                    case SupportedPrintFormats.Rtf:
                        richEdit.Document.InsertRtfText(richEdit.Document.Range.End, content);
                        break;
                }

                richEdit.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.PrintLayout;
                richEdit.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
                richEdit.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;

                // Sets the measurement unit before the margins below, so those values are read in
                // document units.
                richEdit.Unit = DevExpress.Office.DocumentUnit.Document;
                richEdit.Document.Sections[0].Margins.Left = 200;
                richEdit.Document.Sections[0].Margins.Right = 200;
                richEdit.Document.Sections[0].Margins.Top = 250;
                richEdit.Document.Sections[0].Margins.Bottom = 250;

                return richEdit;
            }
            /// <summary>
            /// Public entry that lets ShowPrintDialog call the base printer's fixed-document
            /// conversion.
            /// </summary>
            public FixedDocument CreateFixedDocument()
            {
                return base.CreateFixedDocument();
            }
        }
    }
}
