/*
 * Suppresses the browser's right-click menu by emptying the menu model before it is shown, and
 * leaves every other menu step to default handling.
 */
using CefSharp;
using System.Windows;
using System.Windows.Controls;

namespace SeeHTMLBrowserControl_x86
{
    public partial class SeeHTMLBrowserControl
    {
        internal class MenuHandler : IContextMenuHandler
        {
            public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
            {
                // Returning false lets default handling run the menu, which is already empty by
                // then.
                return false;
            }

            public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
            {
                // An empty model means Chromium shows no context menu at all.
                model.Clear();
            }

            public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
            {
                return false;
            }

            public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
            {
                return;
            }
        }
    }
}
