/*
 * Forwards Chromium find results to the optional find handler, reporting only a search that ended
 * with zero matches.
 */
using CefSharp;
using SeeHTMLBrowserInterface;

namespace SeeHTMLBrowserControl_x86.Handlers
{
    internal class WebBrowserFindHandler : IFindHandler
    {
        private readonly ISeeHtmlBrowserFindHandler seeHtmlBrowserFindHandler;

        public WebBrowserFindHandler(ISeeHtmlBrowserFindHandler seeHtmlBrowserFindHandler)
        {
            this.seeHtmlBrowserFindHandler = seeHtmlBrowserFindHandler;
        }

        public void OnFindResult(IWebBrowser browserControl, IBrowser browser, int identifier, int count, Rect selectionRect, int activeMatchOrdinal, bool finalUpdate)
        {
            // Earlier updates may carry partial counts, so only the final update is checked; any
            // nonzero count is ignored.
            if ((finalUpdate) && (count == 0)) {
                seeHtmlBrowserFindHandler?.OnStringNotFound();
            }
        }
    }
}
