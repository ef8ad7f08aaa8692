/*
 * Shuts down the process-wide CEF runtime through ICefDeinitializer, as the control's Shutdown
 * does.
 */
using CefSharp;
using SeeHTMLBrowserInterface;

namespace SeeHTMLBrowserControl_x86.Tools
{
    public class CefDeinitializer : ICefDeinitializer
    {
        public void Deinitialize()
        {
            Cef.Shutdown();
        }
    }
}
