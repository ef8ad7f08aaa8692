/*
 * Prints a report by converting it to an MHT file in the temp folder and loading that file into a
 * WPF WebBrowser, whose LoadCompleted handler issues the MSHTML print command and then disposes
 * the browser. Print returns before any printing takes place.
 */
using System;
using System.IO;
using System.Windows.Controls;

namespace SeeCommon.XmlReport
{
    internal class XmlReportPrintHelper
    {
        static readonly string TempMhtFileName = "ReportLogFile.mht";
        static readonly string PrintCommand = "Print";

        public static void Print(XmlReport report)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            // The fixed file name means every print reuses one temp file, which is deleted first
            // so the conversion starts from nothing.
            var filePath = Path.Combine(Path.GetTempPath(), TempMhtFileName);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            // The WebBrowser prints from its LoadCompleted handler, so the print happens
            // asynchronously after Print returns.
            WebBrowser webBrowser = new WebBrowser();
            webBrowser.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(PrintDocument);

            XmlReportToMhtConverter.SaveAsMht(report, filePath);
            webBrowser.Navigate(new Uri(filePath));
        }

        /// <summary>
        /// Passing true as the second argument to execCommand makes MSHTML show the print dialog
        /// instead of printing silently.
        /// </summary>
        private static void PrintDocument(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            (((WebBrowser)sender).Document as mshtml.IHTMLDocument2).execCommand(PrintCommand, true, null);
            ((WebBrowser)sender).Dispose();
        }
    }
}
