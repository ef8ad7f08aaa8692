using System;
using System.Collections.Generic;
using NLog;
using NLog.Targets;
using NLog.Config;

using SeeLog.Targets;

namespace SeeLog
{
    /// <summary>
    /// Process-wide logger. The first Init call either builds a configuration from XML and
    /// publishes it under a new ConfExchangeID, or attaches to one already published under an ID.
    /// Later calls need the password to replace it.
    /// </summary>
    public class SeeLogger
    {
        /// <summary>
        /// Ordered from most to least severe, the reverse of NLog's ordinals, so convert with
        /// ELogLevelToNLog instead of casting.
        /// </summary>
        public enum ELogLevel
        {
            eFatal,
            eError,
            eWarn,
            eInfo,
            eDebug,
            eTrace
        }


        public enum EXmlRotation
        {
            eDisable,
            eBySize,
            eByDate
        }

        #region private members
        /// <summary>
        /// Password handed out on first initialisation. Only its holder can reconfigure through the
        /// ref overloads.
        /// </summary>
        private static String LogPassword;
        private static NLog.Logger m_Logger;
        private static ApplicationInfo AppInfo;
        #endregion

        #region  public methods
        //--------------------------------
        public static String SeeLoggerInitXML(String confXML)
        {
            // Once initialised, further calls ignore confXML and return the current ID. The
            // password created here is not handed back, so the ref overloads cannot reconfigure
            // afterwards.
            if (!IsInitialized)
            {
                LogPassword = Guid.NewGuid().ToString();
                // If confXML is rejected, nothing is initialised and the current ID is returned,
                // which is null on first use.
                ConfExchangeID = SeeLoggerInitXMLCommon(confXML);
            }

            return ConfExchangeID;
        }

        //--------------------------------
        public static String SeeLoggerInitXML(String confXML, ref String logPassword)
        {
            if (IsInitialized)
            {
                // An initialised logger is reconfigured only with the matching password. Otherwise
                // the empty string is returned and nothing changes.
                if (String.IsNullOrEmpty(logPassword) || logPassword != LogPassword)
                {
                    // SeeLogger is already Initialized and password is false :
                    // Don't do anything !
                    return String.Empty;
                }
            }
            else
            {
                // The password is issued even if confXML is rejected afterwards.
                LogPassword = Guid.NewGuid().ToString();
                logPassword = LogPassword;
            }

            // With the correct password, the configuration is rebuilt and published under a new
            // ID, and the password stays the same.
            ConfExchangeID = SeeLoggerInitXMLCommon(confXML);
            return ConfExchangeID;
        }

        //--------------------------------
        private static String SeeLoggerInitXMLCommon(String confXML)
        {
            ConfigurationData conf = SeeLogConfExchannge.ReadFromXml(confXML);
            if (conf != null)
            {
                if (NLog.LogManager.Configuration == null)
                {
                    NLog.LogManager.Configuration = new LoggingConfiguration();
                }
                else
                {
                    // Existing rules for the shared logger name are dropped first, so
                    // reinitialising replaces its targets rather than adding to them.
                    RemoveLoggingRule(SeeLogConstants.SeeLogger);
                }

                // Register Targets
                NLog.Config.ConfigurationItemFactory.Default.Targets.RegisterDefinition("SysLogTarget", typeof(SysLogTarget));
                // Registers the custom target types with NLog's factory under these names.
                NLog.Config.ConfigurationItemFactory.Default.Targets.RegisterDefinition("XmlTarget", typeof(XmlTarget));

                // Get Logger
                m_Logger = LogManager.GetLogger(SeeLogConstants.SeeLogger);

                AppInfo = new ApplicationInfo();
                AppInfo.ApplicationName = conf.ApplicationName;
                AppInfo.ApplicationVersion = conf.ApplicationVersion;

                foreach (TargetConfigurationData onetarget in conf.Targets)
                {
                    AddTarget(onetarget.Target, onetarget.MinLevel, SeeLogConstants.SeeLogger, AppInfo);
                }

                // Marks this process as the creator of the published configuration.
                IsLogOwner = true;
                // Each initialisation gets a new ID, so every rebuild is published under a fresh
                // map name.
                ConfExchangeID = Guid.NewGuid().ToString();
                SeeLogConfExchannge.Write(ConfExchangeID, conf);

            }
            return ConfExchangeID;
        }


        /// <summary>
        /// Builds an independent logger whose rules are keyed on a fresh GUID, leaving the static
        /// logger untouched. If confXML is rejected, a logger is still returned, but no rules exist
        /// for it and nothing is written.
        /// </summary>
        public static SeeLocalLogger SeeLoggerInitLocalXML(String confXML)
        {
            ConfigurationData conf = SeeLogConfExchannge.ReadFromXml(confXML);

            ApplicationInfo appInfo = new ApplicationInfo();
            String localConfID = Guid.NewGuid().ToString();

            // No rules are removed here because localConfID is new.
            if (conf != null)
            {
                if (NLog.LogManager.Configuration == null)
                {
                    NLog.LogManager.Configuration = new LoggingConfiguration();
                }

                // Register Targets
                NLog.Config.ConfigurationItemFactory.Default.Targets.RegisterDefinition("SysLogTarget", typeof(SysLogTarget));
                NLog.Config.ConfigurationItemFactory.Default.Targets.RegisterDefinition("XmlTarget", typeof(XmlTarget));

                appInfo.ApplicationName = conf.ApplicationName;
                appInfo.ApplicationVersion = conf.ApplicationVersion;

                foreach (TargetConfigurationData onetarget in conf.Targets)
                {
                    AddTarget(onetarget.Target, onetarget.MinLevel, localConfID, appInfo);
                }

                SeeLogConfExchannge.Write(localConfID, conf);
            }

            return new SeeLocalLogger(localConfID, appInfo, true);
        }

        // Returns true if logging is enabled for the Debug level.  
        public static Boolean IsDebugEnabled { get { return m_Logger != null && m_Logger.IsDebugEnabled; } }

        // Returns true if logging is enabled for the Error level.  
        public static Boolean IsErrorEnabled { get { return m_Logger != null && m_Logger.IsErrorEnabled; } }

        // Returns true if logging is enabled for the Fatal level.  
        public static Boolean IsFatalEnabled { get { return m_Logger != null && m_Logger.IsFatalEnabled; } }

        // Returns true if logging is enabled for the Info level.  
        public static Boolean IsInfoEnabled { get { return m_Logger != null && m_Logger.IsInfoEnabled; } }

        // Returns true if logging is enabled for the Trace level.  
        public static Boolean IsTraceEnabled { get { return m_Logger != null && m_Logger.IsTraceEnabled; } }

        // Returns true if logging is enabled for the Warn level.  
        public static Boolean IsWarnEnabled { get { return m_Logger != null && m_Logger.IsWarnEnabled; } }

        // Retourne true si le niveau donné en paramètre est activé.
        public static Boolean IsLevelEnabled(SeeLogger.ELogLevel A_Level) { return SeeLogCommonMethods.IsLevelEnabled(m_Logger, A_Level); }


        //------------------------------------------------------------------------
        // String InitID(strConfID):
        //------------------------------------------------------------------------
        /// <summary>
        /// Définit l'unique point d'entrée de l' API de loggage. <br/>
        /// IMPORTANT : Le ConfExchangeID utilisé est celui fourni en paramètre.
        /// </summary>
        /// <param name="confID">Identifiant de la Configuration de LOG associé au LOGGER pendant l'exécution de l'application.</param>
        /// <returns>Retourne une chaîne de caractère représentant l'identifiant de la configuration de logging associée. Normalement on récupère la même valeur qu'en paramètre.
        /// Si le SeeLogger est déjà initialisé, renvoie l'identifiant courant.</returns>
        /// <see cref="ELogLevel"/>
        public static String SeeLoggerInitID(String confID)
        {
            if (!IsInitialized)
            {
                LogPassword = Guid.NewGuid().ToString();
                ConfExchangeID = SeeLoggerInitIDCommon(confID);
            }

            return ConfExchangeID;
        }

        //--------------------------------
        public static String SeeLoggerInitID(String confID, ref String logPassword)
        {
            if (IsInitialized)
            {
                if (String.IsNullOrEmpty(logPassword) || logPassword != LogPassword)
                {
                    // SeeLogger is already Initialized and password is false :
                    // Don't do anything !
                    return String.Empty;
                }
            }
            else
            {
                // Same password handling as the XML overload.
                LogPassword = Guid.NewGuid().ToString();
                logPassword = LogPassword;
            }

            ConfExchangeID = SeeLoggerInitIDCommon(confID);
            return ConfExchangeID;
        }

        //--------------------------------
        private static String SeeLoggerInitIDCommon(String confID)
        {
            // Read throws when no configuration was published under confID.
            ConfExchangeID = confID;

            ConfigurationData conf = SeeLogConfExchannge.Read(ConfExchangeID);
            if (NLog.LogManager.Configuration == null)
            {
                NLog.LogManager.Configuration = new LoggingConfiguration();
            }
            else
            {
                // Dropping the shared logger's rules first keeps targets from piling up when the
                // process attaches again.
                RemoveLoggingRule(SeeLogConstants.SeeLogger);
            }

            // Register Targets
            NLog.Config.ConfigurationItemFactory.Default.Targets.RegisterDefinition("SysLogTarget", typeof(SysLogTarget));
            NLog.Config.ConfigurationItemFactory.Default.Targets.RegisterDefinition("XmlTarget", typeof(XmlTarget));

            // Get Logger
            m_Logger = LogManager.GetLogger(SeeLogConstants.SeeLogger);

            AppInfo = new ApplicationInfo();
            AppInfo.ApplicationName = conf.ApplicationName;
            AppInfo.ApplicationVersion = conf.ApplicationVersion;

            foreach (TargetConfigurationData onetarget in conf.Targets)
            {
                AddTarget(onetarget.Target, onetarget.MinLevel, SeeLogConstants.SeeLogger, AppInfo);
            }

            // An attached process does not own the published configuration.
            IsLogOwner = false;

            return ConfExchangeID;
        }


        //------------------------------------------------------------------------
        // SeeLocalLogger SeeLoggerInitLocalID(confID):
        //------------------------------------------------------------------------
        /// <summary>
        /// Renvoie un objet SeeLocalLogger.
        /// </summary>
        /// <param name="confID">Identifiant de la Configuration</param>
        /// <returns></returns>

        public static SeeLocalLogger SeeLoggerInitLocalID(String confID)
        {
            // Read throws when nothing is published under confID.
            ConfigurationData conf = SeeLogConfExchannge.Read(confID);
            
            ApplicationInfo appInfo = new ApplicationInfo();
            appInfo.ApplicationName = conf.ApplicationName;
            appInfo.ApplicationVersion = conf.ApplicationVersion;

            if (NLog.LogManager.Configuration == null)
            {
                NLog.LogManager.Configuration = new LoggingConfiguration();
            }
            else
            {
                // Rules already keyed on confID are dropped, so attaching twice with one ID does
                // not duplicate targets.
                RemoveLoggingRule(confID);
            }

            // Register Targets
            NLog.Config.ConfigurationItemFactory.Default.Targets.RegisterDefinition("SysLogTarget", typeof(SysLogTarget));
            NLog.Config.ConfigurationItemFactory.Default.Targets.RegisterDefinition("XmlTarget", typeof(XmlTarget));
            foreach (TargetConfigurationData onetarget in conf.Targets)
            {
                AddTarget(onetarget.Target, onetarget.MinLevel, confID, appInfo);
            }

            return new SeeLocalLogger(confID, appInfo, false);
        }

        //---------------------------------------------------------------
        public static void RemoveLoggingRule(String A_LoggerName)
        {
            // Matches are collected first because removing from LoggingRules while enumerating it
            // would throw. LogManager.Configuration must already be set. The pattern must equal
            // A_LoggerName exactly; wildcards are not expanded.
            List<LoggingRule> oldRules = new List<LoggingRule>();
            foreach (var rule in NLog.LogManager.Configuration.LoggingRules)
            {
                if (rule.LoggerNamePattern == A_LoggerName)
                {
                    oldRules.Add(rule);
                }
            }

            foreach (var rule in oldRules)
            {
                NLog.LogManager.Configuration.LoggingRules.Remove(rule);
            }

            // Loggers already handed out cache their targets, and this call makes them stop using
            // the removed rules.
            LogManager.ReconfigExistingLoggers();
        }

        //---------------------------------------------------------------
        internal static Boolean AddTarget(Targets.SeeBaseTarget A_Target, SeeLogger.ELogLevel A_MinLevel, String A_LoggerName, ApplicationInfo A_AppInfo)
        {
            // Without a configuration or application info, nothing is added and false is returned.
            if (NLog.LogManager.Configuration == null || A_AppInfo == null)
            {
                return false;
            }

            TargetWrapper wrapper = A_Target.Initialise(A_AppInfo, A_MinLevel, A_LoggerName);
            // Every target is added under the same name, SeeLogTarget.
            NLog.LogManager.Configuration.AddTarget(SeeLogConstants.SeeLogTarget, wrapper.Target);
            NLog.LogManager.Configuration.LoggingRules.Add(wrapper.Rule);
            // Needed so that cached loggers pick up the new rule.
            LogManager.ReconfigExistingLoggers();
            return true;
        }

        //--------------------------------
        public static Boolean IsInitialized { get { return (m_Logger != null && AppInfo != null); } }

        //------------------------------------------------------------------------
        // Log(int)
        //------------------------------------------------------------------------
        /// <summary>
        /// Enregistre un événement dans le log.
        /// </summary>
        /// <param name="A_Level">Level de priorité dans le LOG</param>
        /// <param name="message"> le message à log</param>
        public static void Log(SeeLogger.ELogLevel A_Level, String message) { SeeLogCommonMethods.Log(m_Logger, A_Level, message); }
        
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
        public static void Log(SeeLogger.ELogLevel A_Level, String message, String location, String file) { SeeLogCommonMethods.Log(m_Logger, A_Level, message, location, file); }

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
        public static void Log(SeeLogger.ELogLevel A_Level, String message, String user, String session, String module, String location, String file) { SeeLogCommonMethods.Log(m_Logger, A_Level, message, user, session, module, location, file); }
        #endregion

        #region internal methods
        /// <summary>
        /// Unknown values map to Trace, the most verbose level.
        /// </summary>
        internal static LogLevel ELogLevelToNLog(ELogLevel A_level)
        {
            switch (A_level)
            {
                case SeeLogger.ELogLevel.eFatal: return LogLevel.Fatal;
                case SeeLogger.ELogLevel.eError: return LogLevel.Error;
                case SeeLogger.ELogLevel.eWarn: return LogLevel.Warn;
                case SeeLogger.ELogLevel.eInfo: return LogLevel.Info;
                case SeeLogger.ELogLevel.eDebug: return LogLevel.Debug;
                case SeeLogger.ELogLevel.eTrace: return LogLevel.Trace;
                default: return LogLevel.Trace;
            }
        }
        #endregion

        #region public properties
        public static String ConfExchangeID { get; private set; }
        public static Boolean IsLogOwner { get; private set; }
        #endregion
    }

    class ApplicationInfo
    {
        public String ApplicationName { get; set; }
        public String ApplicationVersion { get; set; }

    };
}
