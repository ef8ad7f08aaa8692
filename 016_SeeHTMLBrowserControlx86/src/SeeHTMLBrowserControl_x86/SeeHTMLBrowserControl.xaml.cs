/*
 * Hosts a CefSharp Chromium browser inside a WPF user control and exposes navigation, script calls
 * and text search through ISeeHtmlBrowserControl. The constructor initializes the CEF runtime from
 * a given folder unless it is already running, then wires menu, dialog and find handlers that pass
 * search failures to an optional callback. Address and IsBrowserVisible are exposed through the
 * control's own DataContext and raise PropertyChanged. Navigate only sets them and never calls the
 * browser directly. Loading-state changes switch a wait cursor on the UI thread and raise
 * WebBrowserLoaded when loading ends.
 */
using CefSharp;
using SeeHTMLBrowserControl_x86.Handlers;
using SeeHTMLBrowserInterface;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SeeHTMLBrowserControl_x86
{
    public partial class SeeHTMLBrowserControl : UserControl, INotifyPropertyChanged, ISeeHtmlBrowserControl
    {
        private string _Address;
        public string Address
        {
            get { return _Address; }
            set
            {
                // PropertyChanged is raised only on a real change, so assigning the same address
                // again does nothing.
                if (_Address != value)
                {
                    _Address = value;
                    OnPropertyChanged("Address");
                }
            }
        }

        private bool _IsBrowserVisible;
        public bool IsBrowserVisible
        {
            get { return _IsBrowserVisible; }
            set
            {
                if (_IsBrowserVisible != value)
                {
                    _IsBrowserVisible = value;
                    OnPropertyChanged("IsBrowserVisible");
                }
            }
        }

        public SeeHTMLBrowserControl(string cefPath) : this(cefPath, null)
        {
        }

        public SeeHTMLBrowserControl(string cefPath, ISeeHtmlBrowserFindHandler seeHtmlBrowserFindHandler)
        {
            // Setting DataContext to the control itself lets its XAML bindings reach Address and
            // IsBrowserVisible.
            this.DataContext = this;

            Address = string.Empty;
            IsBrowserVisible = false;

            // With a null or empty path the settings step is skipped, leaving CEF initialization
            // to whatever happened earlier in the process.
            if (!string.IsNullOrEmpty(cefPath))
            {
                // The subprocess, locales and resources are all resolved under cefPath; for
                // example, "cef" gives "cef\CefSharp.BrowserSubprocess.exe" and "cef\locales\".
                string BrowserSubprocessPath = System.IO.Path.Combine(cefPath, "CefSharp.BrowserSubprocess.exe");
                string LocalesDirPath = System.IO.Path.Combine(cefPath, @"locales\");
                var settings = new CefSettings();
                settings.BrowserSubprocessPath = BrowserSubprocessPath;
                settings.LocalesDirPath = LocalesDirPath;
                settings.ResourcesDirPath = cefPath;
                settings.LogSeverity = LogSeverity.Disable;
                // GPU use is turned off through a Chromium command-line switch, and CEF logging is
                // disabled.
                settings.CefCommandLineArgs.Add("disable-gpu", "1");

                // CEF can be initialized only once per process, so a later control reuses the
                // first runtime, and a different cefPath then has no effect.
                if (!Cef.IsInitialized)
                {
                    Cef.Initialize(settings);
                }
            }

            this.InitializeComponent();

            // Lets pages loaded from file URLs read other file URLs.
            webBrowser.BrowserSettings.FileAccessFromFileUrls = CefState.Enabled;
            webBrowser.MenuHandler = new MenuHandler();
            webBrowser.LoadingStateChanged += WebBrowser_LoadingStateChanged;
            webBrowser.JsDialogHandler = new JsDialogHandler(seeHtmlBrowserFindHandler);
            webBrowser.FindHandler = new WebBrowserFindHandler(seeHtmlBrowserFindHandler);
        }

        void WebBrowser_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            // CefSharp raises this event off the WPF UI thread, so cursor changes are marshalled
            // through the browser's Dispatcher.
            if (!e.IsLoading)
            {
                webBrowser.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        Mouse.OverrideCursor = null;
                        // This already runs on the UI thread, so the Dispatcher.Invoke inside
                        // OnWebBrowserLoaded runs synchronously.
                        OnWebBrowserLoaded(e);
                    }
                    )
                );
            }
            else
            {
                webBrowser.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                    }
                    )
                );
            }
        }

        public void Shutdown()
        {
            // Stops the process-wide CEF runtime, not just this control; CEF cannot be initialized
            // again in the same process.
            Cef.Shutdown();
        }

        public void CloseBrowser()
        {
            Mouse.OverrideCursor = null;
            // Disposing releases the underlying CEF browser, so this control cannot show pages
            // afterwards.
            webBrowser.Dispose();
            GC.SuppressFinalize(webBrowser);
        }

        public void RunJSFunction(string name)
        {
            // Calls the named function with no arguments, fire-and-forget; its result or any error
            // is not observed.
            var args = new object[] { };

            webBrowser.ExecuteScriptAsync(name, args);
        }

        public async Task<bool> RunJSFunctionAsync(string name, params object[] args)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Wraps the call in an immediately invoked function, so only success is reported and
            // the return value is dropped. For example, name "f" with args 1 and 2 gives
            // "(function() { f(1, 2); })();". Each argument is inserted as its ToString text
            // without quoting.
            var result = (await webBrowser.EvaluateScriptAsync(string.Format("(function() {{ {0}({1}); }})();", name, string.Join(", ", args))));
            // A null result or a script error yields false.
            var success = ((result != null) && (result.Success));
            Mouse.OverrideCursor = null;
            return success;
        }

        public void Find(string text, bool forward = true)
        {
            // Null or empty text stops the current search and clears its highlighted selection
            // instead of searching.
            if (!string.IsNullOrEmpty(text))
            {
                // Identifier 0 with matchCase and findNext both false, so matching ignores case;
                // results come back through WebBrowserFindHandler.
                webBrowser.Find(0, text, forward, false, false);
            }
            else
            {
                webBrowser.StopFinding(true);
            }
        }

        /// <summary>
        /// Returns the control itself so a host can place it in its visual tree through the
        /// interface.
        /// </summary>
        public System.Windows.Controls.ContentControl WebBrowser
        {
            get
            {
                return this;
            }
        }

        public void Navigate(string Address)
        {
            // "this." separates the property from the same-named parameter; showing the browser is
            // set in the same call.
            this.Address = Address;
            IsBrowserVisible = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying to a local keeps the check and the call on the same delegate if a subscriber
            // detaches between them.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public event EventHandler WebBrowserLoaded;
        protected virtual void OnWebBrowserLoaded(EventArgs e)
        {
            // Raised through the browser's dispatcher so subscribers can safely touch WPF objects.
            webBrowser.Dispatcher.Invoke(
                new Action(() =>
                {
                    WebBrowserLoaded?.Invoke(this, e);
                })
            );
        }
    }
}
