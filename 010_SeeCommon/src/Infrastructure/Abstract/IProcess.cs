/*
 * Internal wrapper for starting a process, either from start info or from a file name.
 */
using System.Diagnostics;

namespace SeeCommon.Infrastructure.Abstract
{
    internal interface IProcess
    {
        Process Start(ProcessStartInfo startInfo);
        Process Start(string fileName);
    }
}
