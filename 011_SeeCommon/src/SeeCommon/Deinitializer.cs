/*
 * Loads the browser control assembly that matches the process bitness from a fixed folder under
 * Program Files. If that assembly contains the deinitializer tool type, it creates an instance
 * through ICefDeinitializer and calls Deinitialize. Any failure, such as a missing file or failed
 * load, is swallowed.
 */
using System;
using System.IO;
using System.Reflection;
using SeeHTMLBrowserInterface;

namespace SeeCommon
{
    public class Deinitializer
    {
        public static void Deinitialize()
        {
            try
            {
                // Determine dll path
                var path = System.Environment.GetEnvironmentVariable("ProgramFiles");
                // The process bitness picks both the DLL file name and the namespace prefix used
                // for the type lookup.
                var SeeHTMLBrowserName = System.Environment.Is64BitProcess ? "SeeHTMLBrowserControl_x64" : "SeeHTMLBrowserControl_x86";

                var dllPath = Path.Combine(Path.Combine(path, @"Common Files\BELVORIA\SeeHTMLBrowser\1\"), SeeHTMLBrowserName + ".dll");

                // Load SeeHTMLBrowserControl
                var type = Assembly.LoadFrom(dllPath).GetType(SeeHTMLBrowserName + ".Tools.CefDeinitializer");

                if (type != null)
                {
                    // Instantiate tool
                    var cefDeinitializer = (ICefDeinitializer)Activator.CreateInstance(type);

                    // Deinitialize
                    cefDeinitializer.Deinitialize();
                }
            }
            catch(Exception)
            {
            }
        }
    }
}
