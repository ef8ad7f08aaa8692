using System;
using NLog;

namespace SeeLog
{
    /// <summary>
    /// Shared bodies for SeeLogger and SeeLocalLogger, each of which passes in its own NLog logger.
    /// </summary>
    public class SeeLogCommonMethods
    {
        #region internal methods
        //------------------------------------------------------------------------
        // bool IsLevelEnabled()
        //------------------------------------------------------------------------
        /// <summary>
        /// Retourne True si le niveau de LOG donné en paramètre est activé.
        /// </summary>
        /// <param name="A_Level"> le niveau à tester</param>
        /// <returns>renvoie TRUE si le niveau est activé</returns>
        internal static Boolean IsLevelEnabled(NLog.Logger A_Logger, SeeLogger.ELogLevel A_Level)
        {
            // An uninitialised owner reports every level as disabled instead of throwing.
            if (A_Logger == null) return false;

            switch (A_Level)
            {
                case SeeLogger.ELogLevel.eFatal: return A_Logger.IsFatalEnabled;
                case SeeLogger.ELogLevel.eError: return A_Logger.IsErrorEnabled;
                case SeeLogger.ELogLevel.eWarn: return A_Logger.IsWarnEnabled;
                case SeeLogger.ELogLevel.eInfo: return A_Logger.IsInfoEnabled;
                case SeeLogger.ELogLevel.eDebug: return A_Logger.IsDebugEnabled;
                case SeeLogger.ELogLevel.eTrace: return A_Logger.IsTraceEnabled;
                // Values outside ELogLevel count as disabled.
                default: return false;
            }

        }


        //------------------------------------------------------------------------
        // Log(int)
        //------------------------------------------------------------------------
        /// <summary>
        /// Enregistre un événement dans le log.
        /// </summary>
        /// <param name="A_Level">Level de priorité dans le LOG</param>
        /// <param name="message"> le message à log</param>
        internal static void Log(NLog.Logger A_Logger, SeeLogger.ELogLevel A_Level, String message)
        {

            // Unlike IsLevelEnabled, this needs A_Logger to be non-null, so logging before
            // initialisation throws. Level filtering is left to the NLog rules.
            A_Logger.Log(SeeLogger.ELogLevelToNLog(A_Level), message);
        }


        //------------------------------------------------------------------------
        // Log(EventLevel, msg, loc, file)
        //------------------------------------------------------------------------
        /// <summary>
        /// Enregistre un événement dans le log avec des informations du context d'exécution.
        /// </summary>
        /// <param name="A_Level">Level de priorité dans le LOG</param>
        /// <param name="message">le message à loguer</param>
        /// <param name="location">le nom de la méthode ou de la fonction appelante</param>
        /// <param name="file"> le nom du fichier source appelant</param>
        internal static void Log(NLog.Logger A_Logger, SeeLogger.ELogLevel A_Level, String message, String location, String file)
        {
            // The event carries the logger's own name so that rules keyed on that name still
            // match.
            LogEventInfo msg = LogEventInfo.Create(SeeLogger.ELogLevelToNLog(A_Level), A_Logger.Name, message);
            // Property keys must match the event-context items read by
            // SeeLogConstants.EventLogMessagePattern. A null or empty value makes that pattern
            // skip the line.
            msg.Properties.Add("Location", location);
            msg.Properties.Add("File", file);

            A_Logger.Log(msg);
        }


        //------------------------------------------------------------------------
        // Log(EventLevel, msg, user, session, module, loc, file)
        //------------------------------------------------------------------------
        /// <summary>
        /// Log(EventLevel, msg, user,session, module, loc, File) :
        /// Enregistre un événement dans le log avec des informations du context d'exécution.et de l'application
        /// </summary>
        /// <param name="A_Level">Level de priorité dans le LOG</param>
        /// <param name="message">le message à loguer</param>
        /// <param name="user">le nom de l'utilisateur courant pour session</param>
        /// <param name="session">le numéro de session</param>
        /// <param name="module">le module dans lequel l'événement est loguer</param>
        /// <param name="location">le nom de la méthode ou de la fonction appelante</param>
        /// <param name="file"> le nom du fichier source appelant</param>
        internal static void Log(NLog.Logger A_Logger, SeeLogger.ELogLevel A_Level, String message, String user, String session, String module, String location, String file)
        {
            // Same keys as the shorter overload, plus User, Session and Module. Each event is new,
            // so Add never meets a duplicate key.
            LogEventInfo msg = LogEventInfo.Create(SeeLogger.ELogLevelToNLog(A_Level), A_Logger.Name, message);
            msg.Properties.Add("User", user);
            msg.Properties.Add("Session", session);
            msg.Properties.Add("Module", module);
            msg.Properties.Add("Location", location);
            msg.Properties.Add("File", file);

            A_Logger.Log(msg);
        }
        #endregion
    }
}
