// Stand-in for CefSharp.Wpf's ChromiumWebBrowser: a plain WPF control that holds its Address and
// handlers. It renders nothing and loads no page; a script evaluation reports no success.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IDisposable
    {
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register("Address", typeof(string), typeof(ChromiumWebBrowser));

        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        public BrowserSettings BrowserSettings { get; } = new BrowserSettings();
        public IContextMenuHandler MenuHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }
        public IFindHandler FindHandler { get; set; }

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        /// <summary>
        /// Hands back a finished response with Success false and never runs the script, whereas
        /// CefSharp evaluates it in the page's main frame.
        /// </summary>
        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            return Task.FromResult(new JavascriptResponse { Success = false });
        }

        public void ExecuteScriptAsync(string methodName, params object[] args)
        {
        }

        public void Find(int identifier, string searchText, bool forward, bool matchCase, bool findNext)
        {
        }

        public void StopFinding(bool clearSelection)
        {
        }

        public void Dispose()
        {
            LoadingStateChanged = null;
        }
    }
}
