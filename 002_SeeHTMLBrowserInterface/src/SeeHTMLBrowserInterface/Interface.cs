/*
 * Declares contracts for driving an embedded browser from WPF code: navigation, calling page
 * script, text search and shutdown. A separate callback interface receives find outcomes, and
 * another holds a single deinitialization hook.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace SeeHTMLBrowserInterface
{
    public interface ICefDeinitializer
    {
        void Deinitialize();
    }

    public interface ISeeHtmlBrowserControl
    {
        /// <summary>
        /// Typed as a WPF ContentControl so a host can place the browser directly in its visual
        /// tree.
        /// </summary>
        ContentControl WebBrowser { get; }
        void Navigate(string Address);
        void CloseBrowser();
        void Shutdown();
        void RunJSFunction(string name);
        Task<bool> RunJSFunctionAsync(string name, params object[] args);
        /// <summary>
        /// findNext defaults to true; pass false to search backwards.
        /// </summary>
        void Find(string text, bool findNext = true);

        event EventHandler WebBrowserLoaded;
    }

    public interface ISeeHtmlBrowserFindHandler
    {
        void OnStringNotFound();
        void OnErrorNotFound();
    }
}
