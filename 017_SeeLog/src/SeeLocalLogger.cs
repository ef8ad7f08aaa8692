/*
 * Wraps one NLog logger named by a configuration id and offers per-instance versions of
 * SeeLogger's level checks and Log overloads. Each of these forwards to SeeLogCommonMethods with
 * that logger. SeeLogger's local init methods create it, so several independent configurations can
 * log side by side in one process.
 */
using System;
using NLog;

using SeeLog.Targets;

namespace SeeLog
{
    public class SeeLocalLogger 
    {
        #region private members

        private Logger m_Logger;
        private ApplicationInfo AppInfo;

        #endregion

        #region public methods
        /// <summary>
        /// isLogOwner is true when the instance was built from XML and wrote the shared map itself,
        /// and false when it was built from an existing id.
        /// </summary>
        internal SeeLocalLogger(String id, ApplicationInfo appInfo, Boolean isLogOwner)
        {
            ConfExchangeID = id;
            AppInfo = appInfo;
            IsLogOwner = isLogOwner;

            // The logger name is the same string SeeLogger passes to AddTarget as the logger name,
            // which ties this logger to the rules added for that configuration.
            m_Logger = LogManager.GetLogger(ConfExchangeID);
        }

        public Boolean IsDebugEnabled { get { return m_Logger != null && m_Logger.IsDebugEnabled; } }
        public Boolean IsErrorEnabled { get { return m_Logger != null && m_Logger.IsErrorEnabled; } }
        public Boolean IsFatalEnabled { get { return m_Logger != null && m_Logger.IsFatalEnabled; } }
        public Boolean IsInfoEnabled { get { return m_Logger != null && m_Logger.IsInfoEnabled; } }
        public Boolean IsTraceEnabled { get { return m_Logger != null && m_Logger.IsTraceEnabled; } }
        public Boolean IsWarnEnabled { get { return m_Logger != null && m_Logger.IsWarnEnabled; } }
        public Boolean IsLevelEnabled(SeeLogger.ELogLevel A_Level) { return SeeLogCommonMethods.IsLevelEnabled(m_Logger, A_Level); }

        /// <summary>
        /// SeeLogger always passes a non-null ApplicationInfo, so this is true even when the XML
        /// failed to parse and no target was added.
        /// </summary>
        public Boolean IsInitialized { get { return (m_Logger != null && AppInfo != null); } }

        public void Log(SeeLogger.ELogLevel A_Level, String message) { SeeLogCommonMethods.Log(m_Logger, A_Level, message); }

        public void Log(SeeLogger.ELogLevel A_Level, String message, String location, String file) { SeeLogCommonMethods.Log(m_Logger, A_Level, message, location, file); }

        public void Log(SeeLogger.ELogLevel A_Level, String message, String user, String session, String module, String location, String file) { SeeLogCommonMethods.Log(m_Logger, A_Level, message, user, session, module, location, file); }

        public String ConfExchangeID { get; private set; }
        public Boolean IsLogOwner { get; private set; }

        #endregion
    }
}
