/*
 * Writes to SeeLogger at error level. Every method returns without logging while the logger is not
 * initialized.
 */
using System;
using SeeCommon.Infrastructure.Abstract;
using ELogLevel = SeeLog.SeeLogger.ELogLevel;
using SLogger = SeeLog.SeeLogger;

namespace SeeCommon.Infrastructure.Concrete
{
   class SeeLogWrapper : ILogger
    {
        internal static void Log(Exception exception)
        {
            if (!SLogger.IsInitialized) return;
            // Joins the outer message with the first inner exception's message, separated by a
            // space. Deeper inner exceptions and the inner stack trace are left out.
            if (exception == null) return;

            var message = exception.Message;
            if (exception.InnerException != null)
            {
                message = message + " " + exception.InnerException.Message;
            }

            SLogger.Log(ELogLevel.eError, message, exception.StackTrace, string.Empty);
        }

        public void Log(string message, Exception ex)
        {
            if (!SLogger.IsInitialized) return;
            // Only the stack trace of ex is logged beside the caller's message, not its own
            // message. A null exception skips logging entirely.
            if (ex == null) return;
            
            SLogger.Log(ELogLevel.eError, message, ex.StackTrace, string.Empty);
        }

        public void Log(string message)
        {
            if (!SLogger.IsInitialized) return;

            SLogger.Log(ELogLevel.eError, message);
        }

        void ILogger.Log(Exception ex)
        {
            Log(ex);
        }
    }
}
