/*
 * Returns the name of a method on the call stack, skipFrames levels above this one; for example, 1
 * gives the caller. NoInlining keeps that count stable.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ElvoTor.CommonTools
{
    public static class MethodInfoHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMethodName(int skipFrames)
        {
            var st = new StackTrace(new StackFrame(skipFrames));
            return st.GetFrame(0).GetMethod().Name;
        }
    }
}
