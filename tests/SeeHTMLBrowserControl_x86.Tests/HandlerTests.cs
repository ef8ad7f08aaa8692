/*
 * Loads the browser assembly's two handler classes by name through reflection. It drives them with
 * recorded callbacks, then reads the FindReports counters to see which dialog and find results
 * became "not found" reports.
 */
using System;
using CefSharp;
using SeeHTMLBrowserInterface;
using Xunit;

// The browser itself is WPF over Chromium and can't run here; its two handlers are plain logic
// that turns the browser's callbacks into the find handler's "not found" reports.
public class HandlerTests
{
    class FindReports : ISeeHtmlBrowserFindHandler
    {
        public int StringNotFound, ErrorNotFound;
        public void OnStringNotFound() { StringNotFound++; }
        public void OnErrorNotFound() { ErrorNotFound++; }
    }

    class Callback : IJsDialogCallback
    {
        public bool? Result;
        public void Continue(bool success, string userInput = null) { Result = success; }
    }

    /// <summary>
    /// Resolves the type from the assembly that holds CefDeinitializer. The true argument makes
    /// GetType throw on a wrong name. The handler's constructor must accept the reports object.
    /// </summary>
    static object Create(string name, FindReports reports)
    {
        Type t = typeof(SeeHTMLBrowserControl_x86.Tools.CefDeinitializer).Assembly
            .GetType("SeeHTMLBrowserControl_x86.Handlers." + name, true);
        return Activator.CreateInstance(t, reports);
    }

    [Fact]
    public void AlertOfOneReportsAnErrorAndEveryDialogIsAccepted()
    {
        var reports = new FindReports();
        var handler = (IJsDialogHandler)Create("JsDialogHandler", reports);
        bool suppress = false;
        var first = new Callback();
        // Browser and frame are null, so only the dialog type, message text and callback take
        // part.
        Assert.True(handler.OnJSDialog(null, null, "", "", CefJsDialogType.Alert, "1", "", first, ref suppress));
        var second = new Callback();
        Assert.True(handler.OnJSDialog(null, null, "", "", CefJsDialogType.Alert, "other", "", second, ref suppress));
        Assert.Equal(1, reports.ErrorNotFound);
        Assert.True(first.Result.Value && second.Result.Value);
    }

    [Fact]
    public void OnlyTheFinalEmptyFindResultCountsAsNotFound()
    {
        var reports = new FindReports();
        var handler = (IFindHandler)Create("WebBrowserFindHandler", reports);
        // The first call is not final and the second finds 3 matches, so neither reports. Only a
        // final result with 0 matches counts.
        handler.OnFindResult(null, null, 0, 0, new Rect(), 0, false);
        handler.OnFindResult(null, null, 0, 3, new Rect(), 1, true);
        Assert.Equal(0, reports.StringNotFound);
        handler.OnFindResult(null, null, 0, 0, new Rect(), 0, true);
        Assert.Equal(1, reports.StringNotFound);
    }
}
