// Stand-in for CefSharp (the embedded Chromium browser): the types and members that
// SeeHTMLBrowserControl_x86 calls. No browser engine runs here: Cef only records that it was
// initialised, and a script evaluation reports no success.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CefSharp
{
    public enum LogSeverity { Default = 0, Verbose = 1, Info = 2, Warning = 3, Error = 4, Disable = 99 }
    public enum CefState { Default = 0, Enabled = 1, Disabled = 2 }
    public enum CefMenuCommand { NotFound = -1 }
    public enum CefEventFlags { None = 0 }
    public enum CefJsDialogType { Alert = 0, Confirm = 1, Prompt = 2 }

    public struct Rect
    {
        public int X, Y, Width, Height;
    }

    public class CefSettings
    {
        public string BrowserSubprocessPath { get; set; }
        public string LocalesDirPath { get; set; }
        public string ResourcesDirPath { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Ignores the settings, starts no browser process and always returns true, whereas
        /// CefSharp's Cef.Initialize starts the Chromium engine with these settings and returns
        /// false when that fails.
        /// </summary>
        public static bool Initialize(CefSettings settings)
        {
            IsInitialized = true;
            return true;
        }

        /// <summary>
        /// Only clears the flag, whereas CefSharp's Shutdown tears down the Chromium engine and its
        /// browsers.
        /// </summary>
        public static void Shutdown()
        {
            IsInitialized = false;
        }
    }

    public class BrowserSettings
    {
        public CefState FileAccessFromFileUrls { get; set; }
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public object Result { get; set; }
    }

    public class LoadingStateChangedEventArgs : System.EventArgs
    {
        public LoadingStateChangedEventArgs(bool isLoading) { IsLoading = isLoading; }
        public bool IsLoading { get; }
    }

    public interface IBrowser { }
    public interface IFrame { }
    public interface IContextMenuParams { }
    public interface IRunContextMenuCallback { }
    public interface IMenuModel { bool Clear(); }
    public interface IJsDialogCallback { void Continue(bool success, string userInput = null); }

    public interface IWebBrowser
    {
        Task<JavascriptResponse> EvaluateScriptAsync(string script);
        void ExecuteScriptAsync(string methodName, params object[] args);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public interface IJsDialogHandler
    {
        bool OnJSDialog(IWebBrowser browserControl, IBrowser browser, string originUrl, string acceptLang, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage);
        bool OnJSBeforeUnload(IWebBrowser browserControl, IBrowser browser, string message, bool isReload, IJsDialogCallback callback);
        void OnResetDialogState(IWebBrowser browserControl, IBrowser browser);
        void OnDialogClosed(IWebBrowser browserControl, IBrowser browser);
    }

    public interface IFindHandler
    {
        void OnFindResult(IWebBrowser browserControl, IBrowser browser, int identifier, int count, Rect selectionRect, int activeMatchOrdinal, bool finalUpdate);
    }
}
