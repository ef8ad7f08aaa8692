using System;
using IronPython.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;

namespace SeePropertyCard.Api.Scripts
{
    /// <summary>
    /// One IronPython engine shared by every document; each run gets its own scope.
    /// </summary>
    public static class ScriptSupport
    {
        private static readonly object _Lock = new object();
        private static ScriptEngine _Engine;

        public static ScriptEngine Engine
        {
            get
            {
                lock (_Lock)
                {
                    if (_Engine == null)
                        _Engine = Python.CreateEngine();
                    return _Engine;
                }
            }
        }

        /// <summary>
        /// AutoDetect: a single expression (as validation scripts are) yields its value, other
        /// code runs as statements.
        /// </summary>
        public static ScriptSource CreateScript(string script)
        {
            return Engine.CreateScriptSourceFromString(script, SourceCodeKind.AutoDetect);
        }

        internal static ScriptSource CreateStatements(string script)
        {
            return Engine.CreateScriptSourceFromString(script, SourceCodeKind.Statements);
        }
    }
}
