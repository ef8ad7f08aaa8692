/*
 * Shows an XmlReport as an HTML page inside a browser control that is loaded at run time from a
 * fixed folder under Program Files. The constructor picks a per-window temp folder, registers a
 * resolver for the control's CefSharp dependencies and creates the control through reflection.
 * LoadReport writes report.html and a report_files folder into that temp folder, and the window's
 * Loaded event navigates to the page, so the report must be set before the window loads. The
 * toolbar filters and Expand/Collapse rewrite script.js and reload the page. Search shares the
 * finding, loadAllAfterExpand and wholeReportLoaded flags with the browser's loaded handler, so a
 * search can continue after a reload. Closing saves the window placement, closes the browser and
 * deletes the temp folder.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.IO;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Reflection;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ServerMode;
using DevExpress.Xpf.Grid.HitInfo;
using DevExpress.Xpf.WindowsUI;
using Microsoft.Win32;
using System.Windows.Interop;
using System.ComponentModel;
using System.Windows.Threading;
using SeeCommon.Infrastructure.Concrete;
using DevExpress.Xpf.Bars;
using SeeSPMPLMClientBaseHelpers;
using SPMPLMClientBase;
using System.Diagnostics;
using SeeCommon.XmlReport.View;
using SeeCommon.ProgressBar;
using SeeCommon.SeeMessageBox;
using System.Threading;
using SeeHTMLBrowserInterface;

namespace SeeCommon.XmlReport
{
    /// <summary>
    /// Interaction logic for XmlReportDialog.xaml
    /// </summary>
    public partial class XmlReportDialog : Window
    {
        /// <summary>
        /// Reads through webBrowser, which stays null if the constructor could not create the
        /// control.
        /// </summary>
        public ContentControl WebBrowser { get { return webBrowser.WebBrowser; } }

        /// <summary>
        /// Created by reflection in the constructor and left null when loading the control assembly
        /// fails; most callers below wrap their use of it in try blocks that log.
        /// </summary>
        private ISeeHtmlBrowserControl webBrowser;
        /// <summary>
        /// Static because the static AssemblyResolveHandler reads it to locate the CefSharp
        /// assemblies; each new dialog assigns it again.
        /// </summary>
        private static string cefPath;
        /// <summary>
        /// The GUID suffix gives every window its own folder, so two open dialogs never share temp
        /// files; the folder is deleted recursively on close.
        /// </summary>
        private string reportDialogPath;
        private string reportDialogFilesPath;
        private string reportPath;

        /// <summary>
        /// Produces the text of script.js from the expand flag and the four toolbar check states.
        /// </summary>
        private ScriptPreparer scriptPreparer;
        /// <summary>
        /// Whether the page script shows the tree expanded; Find forces it to true before
        /// searching.
        /// </summary>
        private bool expand;
        /// <summary>
        /// True once the page's LoadAll function has reported success for the page currently shown;
        /// RefreshReport resets it because a reload starts a fresh page.
        /// </summary>
        private bool wholeReportLoaded;
        /// <summary>
        /// Set by Find when it had to reload the page expanded, telling webBrowser_Loaded to finish
        /// that search once the new page is ready.
        /// </summary>
        private bool loadAllAfterExpand;
        /// <summary>
        /// Blocks re-entrant searches while a reload or an awaited LoadAll is pending; cleared at
        /// the end of Find or in webBrowser_Loaded.
        /// </summary>
        private bool finding;

        public XmlReportDialog()
        {
            reportDialogPath = Path.GetTempPath() + @"\ReportDlg_" + Guid.NewGuid();
            reportDialogFilesPath = Path.Combine(reportDialogPath, "report_files");
            scriptPreparer = new ScriptPreparer();
            expand = false;
            
            // The handler loads CefSharp.Wpf, CefSharp and CefSharp.Core from cefPath, so it has
            // to be registered before the control assembly is loaded and asks for them.
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolveHandler;

            string programFilesPath = Environment.GetEnvironmentVariable("ProgramFiles");
            // Chooses the build that matches the process bitness, because a process cannot load an
            // assembly built for the other architecture.
            string controlLib = (Environment.Is64BitProcess) ? "SeeHTMLBrowserControl_x64" : "SeeHTMLBrowserControl_x86";

            // Any failure to load or create the control is only logged; the window still opens,
            // with webBrowser null.
            try
            {
                cefPath = Path.Combine(programFilesPath, @"Common Files\BELVORIA\SeeHTMLBrowser\1\");
                Assembly seeWebBrowserControlAssembly = Assembly.LoadFrom(Path.Combine(cefPath, controlLib + ".dll"));
                Type seeWebBrowserControlControlType = seeWebBrowserControlAssembly.GetType(controlLib + ".SeeHTMLBrowserControl");
                if (seeWebBrowserControlControlType != null)
                {
                    SeeHtmlBrowserFindHandler findHandler = new SeeHtmlBrowserFindHandler();
                    findHandler.ErrorNotFound += findHandler_ErrorNotFound;
                    findHandler.StringNotFound += findHandler_StringNotFound;
                    // The control is constructed with the CEF folder and the find handler; the two
                    // not-found handlers below marshal to the UI thread with Dispatcher.Invoke.
                    webBrowser = (ISeeHtmlBrowserControl)Activator.CreateInstance(seeWebBrowserControlControlType, cefPath, findHandler);
                    // Raised on each page load; webBrowser_Loaded uses it to finish a search that
                    // needed an expanded reload.
                    webBrowser.WebBrowserLoaded += webBrowser_Loaded;
                }
            }
            catch (Exception ex) 
            {
                SeeLogWrapper.Log(ex);
            }

            // Makes bindings in the XAML resolve against this window's own properties, such as
            // ShowTreeNodeImages and AllowOpenInSeparateInstance.
            DataContext = this;

            InitializeComponent();
        }

        /// <summary>
        /// Writes the page into the per-window temp folder. A failure is swallowed, so LoadReport
        /// still returns and the window opens with whatever files were written.
        /// </summary>
        private void CreateTempFiles()
        {
            try
            {
                SaveHtmlWithFiles(Path.Combine(reportDialogPath, "report.html"));
            }
            catch (Exception)
            {
                // Already logged by SaveHtmlWithFiles.
            }
            // Points at the XML copy that SaveHtmlWithFiles wrote into report_files.
            reportPath = Path.Combine(reportDialogFilesPath, "report.xml");
        }

        /// <summary>
        /// Writes the HTML page to filename and a sibling folder named report_files holding the
        /// report XML, jQuery, the script, the stylesheet and the icons the page uses. For example,
        /// C:\out\r.html gives C:\out\report_files\report.xml, script.js and so on. It builds both
        /// the temp page and a page saved as .html, so both have the same layout.
        /// </summary>
        private void SaveHtmlWithFiles(string filename)
        {
            try
            {
                string path = Path.GetDirectoryName(filename);
                string filesPath = Path.Combine(path, "report_files");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                if (!Directory.Exists(filesPath))
                {
                    Directory.CreateDirectory(filesPath);
                }

                _xml_report.SaveAsXml(Path.Combine(filesPath, "report.xml"));
                File.WriteAllText(filename, Properties.Resources.report);
                File.WriteAllText(Path.Combine(filesPath, "jquery.min.js"), Properties.Resources.jquery_min);
                // The first script shows the tree collapsed, with hierarchy and all three message
                // types switched on; the arguments are expand, hierarchy, info, warning, error,
                // the same order RefreshReport uses.
                File.WriteAllText(Path.Combine(filesPath, "script.js"), scriptPreparer.Prepare(false, true, true, true, true));
                File.WriteAllText(Path.Combine(filesPath, "style.css"), Properties.Resources.style);
                Properties.Resources.info_16x16.Save(Path.Combine(filesPath, "info_16x16.png"));
                Properties.Resources.warning_16x16.Save(Path.Combine(filesPath, "warning_16x16.png"));
                Properties.Resources.error_16x16.Save(Path.Combine(filesPath, "error_16x16.png"));
                Properties.Resources.Expand_16x16.Save(Path.Combine(filesPath, "Expand_16x16.png"));
                Properties.Resources.Collapse_16x16.Save(Path.Combine(filesPath, "Collapse_16x16.png"));
            }
            catch (Exception ex)
            {
                // Any failure here is logged and passed on to the caller, so the HTML branch of
                // Save on its worker thread can report the error to the user.
                SeeLogWrapper.Log(ex);
                throw;
            }
        }
        
        /// <summary>
        /// Errors are logged, including the case where the browser control was never created.
        /// </summary>
        private void ShowReport()
        {
            try
            {
                webBrowser.Navigate(Path.Combine(reportDialogPath, "report.html"));
            }
            catch (Exception ex)
            {
                SeeLogWrapper.Log(ex);
            }
        }

        /// <summary>
        /// Answers only the three CefSharp assembly names, loading them from cefPath. Every other
        /// name returns null, so normal binding failure goes on; XmlSerializer and satellite
        /// .resources probes are turned away before any file access. Load failures are logged and
        /// also return null.
        /// </summary>
        private static Assembly AssemblyResolveHandler(object sender, ResolveEventArgs e)
        {
            Assembly res = null;

            AssemblyName asmName = new AssemblyName(e.Name);
            if (asmName.Name.EndsWith(".xmlserializers", StringComparison.OrdinalIgnoreCase) || asmName.Name.EndsWith(".resources", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            try
            {
                switch (asmName.Name)
                {
                    case "CefSharp.Wpf":
                        res = Assembly.LoadFrom(Path.Combine(cefPath, "CefSharp.Wpf.dll"));
                        break;
                    case "CefSharp":
                        res = Assembly.LoadFrom(Path.Combine(cefPath, "CefSharp.dll"));
                        break;
                    case "CefSharp.Core":
                        res = Assembly.LoadFrom(Path.Combine(cefPath, "CefSharp.Core.dll"));
                        break;
                }
            }
            catch (FileNotFoundException fnfe)
            {
                SeeLogWrapper.Log(fnfe);
            }
            catch (FileLoadException flde)
            {
                SeeLogWrapper.Log(flde);
            }
            catch (BadImageFormatException bife)
            {
                SeeLogWrapper.Log(bife);
            }

            return res;
        }

        /// <summary>
        /// Fixed values for XAML bindings; the setters leave them unchanged.
        /// </summary>
        public bool ShowTreeNodeImages
        {
            get { return true; }
            set { /* nothing */ }
        }

        public bool ShowTreeLines
        {
            get { return false; }
            set { /* nothing */ }
        }

        /// <summary>
        /// Visibility and enablement are always set together, and the getter is true only when both
        /// are true.
        /// </summary>
        public bool AllowOpenInSeparateInstance
        {
            get { return barButtonOpenInSeparateWindow.IsVisible && barButtonOpenInSeparateWindow.IsEnabled; }
            set
            {
                barButtonOpenInSeparateWindow.IsVisible = value;
                barButtonOpenInSeparateWindow.IsEnabled = value;
            }
        }

        /// <summary>
        /// Disposed in DXWindow_Closing when it is not null.
        /// </summary>
        private SeeCommon.XmlReport.View.XmlReportModelView _model_view;
        private SeeCommon.XmlReport.View.XmlReportModelView ReportView
        {
            get { return _model_view; }
            set { _model_view = value; }
        }

        private XmlReport _xml_report; 
        /// <summary>
        /// Only stores the report and writes the temp files; the page is shown later, from the
        /// window's Loaded event.
        /// </summary>
        public void LoadReport(XmlReport report)
        {
            _xml_report = report;
            CreateTempFiles();
        }

        /// <summary>
        /// Called from DXWindow_Loaded, after LoadReport has written the page.
        /// </summary>
        private void DeferredLoadReport()
        {
            ShowReport();
        }

        private void barButtonExpand_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The flag is written into script.js by RefreshReport, which then reloads the page.
            expand = true;
            RefreshReport();
        }

        private void barButtonCollapse_ItemClick(object sender, ItemClickEventArgs e)
        {
            expand = false;
            RefreshReport();
        }

        /// <summary>
        /// RefreshReport reads the check states directly, so no state is changed here.
        /// </summary>
        private void barCheckFiltersAndHierarhy_ItemClick(object sender, ItemClickEventArgs e)
        {
            RefreshReport();
        }

        /// <summary>
        /// Saving runs on a BackgroundWorker while a modal indeterminate progress dialog blocks the
        /// UI; the completion handler closes the progress dialog and shows any error.
        /// </summary>
        private void barButtonSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog fd = new SaveFileDialog();
            fd.FileName = this.Title;
            fd.DefaultExt = ".igexaoreport";
            fd.Filter = Properties.Resources.XmlReportDialog_LogFileFilter;

            var res = fd.ShowDialog(this);
            // ShowDialog returns false or null when the user cancels.
            if (!res.HasValue || res == false || string.IsNullOrEmpty(fd.FileName))
                return;

            String errorMsg = String.Empty;
            var filename = fd.FileName;

            ProgressBarDlg progressDlg = new ProgressBarDlg() { Owner=this, IsIndeterminate=true };

            BackgroundWorker worker = new BackgroundWorker();
            // Only an exact ".html" extension takes the page-with-files route; every other name
            // goes to XmlReportSaveHelper, which writes XML or throws for an extension it does not
            // know.
            worker.DoWork += (_s, _e) =>
            {
                try
                {
                    if (Path.GetExtension(filename) == ".html")
                    {
                        SaveHtmlWithFiles(filename);
                    }
                    else
                    {
                        XmlReportSaveHelper.Save(_xml_report, filename);
                    }
                }
                catch (Exception ex)
                {
                    // The closure passes the message to RunWorkerCompleted, which BackgroundWorker
                    // raises back on the UI thread that started it.
                    errorMsg = ex.Message;
                }
            };
            worker.RunWorkerCompleted += (_s, _e) =>
            {
                progressDlg.CloseDialog();

                if (!String.IsNullOrEmpty(errorMsg))
                    DXMessageBox.Show(String.Format(Properties.Resources.XmlReportDialog_ErrorSavingLog, errorMsg), "", MessageBoxButton.OK, MessageBoxImage.Error);
            };

            // The worker has to start before ShowDialog, because ShowDialog blocks until
            // CloseDialog runs in the completion handler, and that handler is delivered through
            // the dispatcher loop ShowDialog runs.
            worker.RunWorkerAsync();

            progressDlg.ShowDialog();
        }

        /// <summary>
        /// Only errors thrown before the print helper returns reach the message box, such as a null
        /// report or a failed MHT conversion; the printing itself happens later, when the page has
        /// loaded.
        /// </summary>
        private void barButtonPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            String exc_str = String.Empty;
            try
            {
                XmlReportPrintHelper.Print(_xml_report);
            }
            catch (Exception ex)
            {
                exc_str = ex.Message;
            }

            if (!String.IsNullOrEmpty(exc_str))
                DXMessageBox.Show(String.Format(Properties.Resources.XmlReportDialog_ErrorPrintingLog, exc_str), "", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void barButtonReportToReportViewer_ItemClick(object sender, ItemClickEventArgs e)
        {
            String errorMsg = String.Empty;
            try
            {
                // The window title becomes the name of the attachment, with the report extension.
                XmlReportSender.CreateMailReport(_xml_report, this.Title, ".igexaoreport");
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }

            if (!String.IsNullOrEmpty(errorMsg))
                DXMessageBox.Show(String.Format(Properties.Resources.XmlReportDialog_ErrorAttachingReportFile, errorMsg));
        }

        /// <summary>
        /// A saved size of 0×0 means no placement was stored, so the defaults stay; the position is
        /// restored only together with the size.
        /// </summary>
        private void DXWindow_Initialized(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.XmlReportDialog_Maximized)
            {
                this.WindowState = System.Windows.WindowState.Maximized;
            }
            else if (Properties.Settings.Default.XmlReportDialog_Size != new Size(0, 0))
            {
                this.SetSize(Properties.Settings.Default.XmlReportDialog_Size);
                this.Left = Properties.Settings.Default.XmlReportDialog_Position.X;
                this.Top = Properties.Settings.Default.XmlReportDialog_Position.Y;
            }
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            DeferredLoadReport();
        }

        /// <summary>
        /// Disposes the model view, drops the report and forces a full collection and the pending
        /// finalizers. Placement is saved only in the Maximized or Normal state, so closing while
        /// minimized keeps the earlier settings. Finally it closes the browser and deletes the temp
        /// folder with everything in it.
        /// </summary>
        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (null != _model_view)
                _model_view.Dispose();

            _xml_report = null;

            GC.Collect();
            GC.WaitForFullGCComplete();
            GC.WaitForPendingFinalizers();

            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                Properties.Settings.Default.XmlReportDialog_Maximized = true;
                Properties.Settings.Default.Save();
            }
            else if (this.WindowState == System.Windows.WindowState.Normal)
            {
                Properties.Settings.Default.XmlReportDialog_Size = this.GetSize();
                Properties.Settings.Default.XmlReportDialog_Position = new Point(Left, Top);
                Properties.Settings.Default.XmlReportDialog_Maximized = false;
                Properties.Settings.Default.Save();
            }

            try
            {
                // Wrapped because webBrowser may be null; a failure is logged and closing
                // continues.
                webBrowser.CloseBrowser();
            }
            catch (Exception ex)
            {
                SeeLogWrapper.Log(ex);
            }

            if (Directory.Exists(reportDialogPath))
            {
                Directory.Delete(reportDialogPath, true);
            }
        }

        /// <summary>
        /// Uses the tunnelling Preview event, so Escape closes the window even when a focused child
        /// control handles KeyDown.
        /// </summary>
        private void DXWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }

        /// <summary>
        /// Enter and F3 call Find with true; Shift+F3 passes false.
        /// </summary>
        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Find();
            }
            else if (e.Key == Key.F3)
            {
                Find(!Keyboard.Modifiers.HasFlag(ModifierKeys.Shift));
            }
        }

        /// <summary>
        /// Saves the XML to a temp file with the report extension and hands it to the shell "open"
        /// verb, so whichever application is registered for that extension opens it. The current
        /// culture is passed along, for example "de-DE" gives "/LANG:de-DE". Any exception, such as
        /// no associated application, shows a message box.
        /// </summary>
        private void barButtonOpenInSeparateWindow_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Call the application and pass the temp path as a parameter.
                if (_xml_report != null)
                {
                    var tempPath = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), Path.GetTempFileName()), ".igexaoreport");
                    _xml_report.SaveAsXml(tempPath);

                    ProcessStartInfo info = new ProcessStartInfo(tempPath);
                    info.Verb = "open";

                    string language = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                    info.Arguments = "/LANG:" + language;

                    System.Diagnostics.Process.Start(info);
                }
            }
            catch (Exception)
            {
                SeeMessageBoxHelper.Show(
                    this,
                    Properties.Resources.XmlReportDialog_NoExternalAppElvoTorReport,
                    this.Title,
                    MessageBoxButton.OK,
                    EIconType.eIconHand);
            }
        }

        /// <summary>
        /// Calls a function defined in the page's script by name; errors, including a null browser,
        /// are logged.
        /// </summary>
        private void RunJavaScriptFunction(string name)
        {
            try
            {
                webBrowser.RunJSFunction(name);
            }
            catch (Exception ex)
            {
                SeeLogWrapper.Log(ex);
            }
        }

        /// <summary>
        /// Navigates away first, then rewrites script.js from the current expand flag and toolbar
        /// checks, then reloads the page so the new script runs. wholeReportLoaded is cleared
        /// because the reloaded page has not yet run LoadAll.
        /// </summary>
        private void RefreshReport()
        {
            try
            {
                webBrowser.Navigate(string.Empty);

                File.WriteAllText(Path.Combine(reportDialogFilesPath, "script.js"), scriptPreparer.Prepare(expand, barCheckHierarhy.IsChecked.Value, barCheckInfo.IsChecked.Value, barCheckWarning.IsChecked.Value, barCheckError.IsChecked.Value));
                webBrowser.Navigate(Path.Combine(reportDialogPath, "report.html"));
            }
            catch (Exception ex)
            {
                SeeLogWrapper.Log(ex);
            }
            wholeReportLoaded = false;
        }

        /// <summary>
        /// Runs in up to three stages. If the tree is collapsed, it sets the flags, reloads the
        /// page expanded and returns, and webBrowser_Loaded finishes the search. If the page is
        /// expanded but not fully loaded, it awaits the page's LoadAll. Only after LoadAll succeeds
        /// does it call the browser's Find. For example, a first Enter on a collapsed report
        /// reloads it; the next Enter goes straight to Find. Empty search text does nothing.
        /// </summary>
        private async void Find(bool forward = true)
        {
            if (finding)
                return;

            string findText = barEditFind.EditValue != null ? barEditFind.EditValue.ToString() : null;
            if (!string.IsNullOrEmpty(findText))
            {
                finding = true;
                if (!expand)
                {
                    loadAllAfterExpand = true;
                    expand = true;
                    RefreshReport();
                    // finding stays true here, so further searches are ignored until
                    // webBrowser_Loaded clears it.
                    return;
                }
                if (!wholeReportLoaded)
                {
                    // While this is awaited the UI thread stays free, and the finding flag rejects
                    // overlapping searches; when LoadAll returns false, no find runs and finding
                    // is reset.
                    wholeReportLoaded = await webBrowser.RunJSFunctionAsync("LoadAll", "true");
                }
                if (wholeReportLoaded)
                {
                    webBrowser.Find(findText, findNext: true);
                }

                finding = false;
            }
        }

        /// <summary>
        /// Runs on every page load, including Expand/Collapse and filter reloads, but acts only
        /// when Find asked for it. It clears both flags even if LoadAll fails.
        /// </summary>
        private async void webBrowser_Loaded(object sender, EventArgs e)
        {
            if (loadAllAfterExpand)
            {
                wholeReportLoaded = await webBrowser.RunJSFunctionAsync("LoadAll", "true");
                if (wholeReportLoaded)
                {
                    string findText = barEditFind.EditValue != null ? barEditFind.EditValue.ToString() : null;
                    webBrowser.Find(findText, findNext: true);
                }

                loadAllAfterExpand = false;
                finding = false;
            }
        }

        /// <summary>
        /// The First/Next/Previous/Last buttons call highlight functions defined in the page
        /// script; failures are only logged.
        /// </summary>
        private void barButtonFirst_ItemClick(object sender, ItemClickEventArgs e)
        {
            RunJavaScriptFunction("highlightFirst");
        }

        private void barButtonNext_ItemClick(object sender, ItemClickEventArgs e)
        {
            RunJavaScriptFunction("highlightNext");
        }

        private void barButtonPrevious_ItemClick(object sender, ItemClickEventArgs e)
        {
            RunJavaScriptFunction("highlightPrevious");
        }

        private void barButtonLast_ItemClick(object sender, ItemClickEventArgs e)
        {
            RunJavaScriptFunction("highlightLast");
        }

        private void barButtonFindNext_ItemClick(object sender, ItemClickEventArgs e)
        {
            Find();
        }

        private void barButtonFindPrev_ItemClick(object sender, ItemClickEventArgs e)
        {
            Find(false);
        }

        /// <summary>
        /// Does nothing while a search or its reload is pending; otherwise it calls Find with null
        /// text and empties the search box.
        /// </summary>
        private void ClearSearch_Click(object sender, RoutedEventArgs e)
        {
            if (!finding)
            {
                webBrowser.Find(null, findNext: true);
                barEditFind.EditValue = string.Empty;
            }
        }

        /// <summary>
        /// Dispatcher.Invoke shows the message on the UI thread and blocks the calling thread until
        /// the box is dismissed.
        /// </summary>
        private void findHandler_ErrorNotFound(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke((Action)(() =>
            {
                SeeMessageBoxHelper.Show(
                    this,
                    Properties.Resources.XmlReportDialog_NoErrorFound,
                    this.Title,
                    MessageBoxButton.OK,
                    EIconType.eIconInformation);
            }));
        }

        private void findHandler_StringNotFound(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke((Action)(() =>
            {
                SeeMessageBoxHelper.Show(
                    this,
                    Properties.Resources.XmlReportDialog_SpecifiedTextNotFound,
                    this.Title,
                    MessageBoxButton.OK,
                    EIconType.eIconInformation);
            }));
        }
    }
}
