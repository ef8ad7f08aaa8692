/*
 * Intercepts JavaScript alert, confirm and prompt dialogs so none is shown. A message equal to the
 * sentinel reports a failed search to the find handler, and every such dialog is then accepted at
 * once.
 */
using CefSharp;
using SeeHTMLBrowserInterface;

namespace SeeHTMLBrowserControl_x86.Handlers
{
    internal class JsDialogHandler : IJsDialogHandler
    {
        /// <summary>
        /// A dialog whose text is exactly this string is taken as the page's signal that a search
        /// found nothing, not as a message to show.
        /// </summary>
        private const string NO_ERROR_MESSAGE = "1";

        private readonly ISeeHtmlBrowserFindHandler seeHtmlBrowserFindHandler;

        public JsDialogHandler(ISeeHtmlBrowserFindHandler seeHtmlBrowserFindHandler)
        {
            this.seeHtmlBrowserFindHandler = seeHtmlBrowserFindHandler;
        }

        public bool OnJSDialog(IWebBrowser browserControl, IBrowser browser, string originUrl, string acceptLang, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
        {
            if ( messageText == NO_ERROR_MESSAGE )
            {
                // The find handler is optional; the control's one-argument constructor passes
                // null.
                seeHtmlBrowserFindHandler?.OnErrorNotFound();
            }

            // Continuing with true and returning true closes the dialog as accepted without
            // displaying it.
            callback.Continue(true);
            return true;
        }

        public bool OnJSBeforeUnload(IWebBrowser browserControl, IBrowser browser, string message, bool isReload, IJsDialogCallback callback)
        {
            // Returning false leaves before-unload dialogs to default handling.
            return false;
        }

        public void OnResetDialogState(IWebBrowser browserControl, IBrowser browser)
        {
        }

        public void OnDialogClosed(IWebBrowser browserControl, IBrowser browser)
        {
        }
    }
}
