/*
 * Forwards both Process.Start overloads, by file name or by start info, so callers depend on
 * IProcess and get the Process.Start result unchanged.
 */
using System.Diagnostics;
using SeeCommon.Infrastructure.Abstract;

namespace SeeCommon.Infrastructure.Concrete
{
    class ProcessWrapper : IProcess
    {
        public Process Start(string fileName)
        {
            return Process.Start(fileName);
        }

        public Process Start(ProcessStartInfo startInfo)
        {
            return Process.Start(startInfo);
        }
    }

}
