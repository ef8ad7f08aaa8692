/*
 * Turns the library's own target descriptions into configured NLog targets, each paired with a
 * LoggingRule that sends the given logger name pattern at or above the given minimum level to that
 * target. Callers create an XML file, Windows event log or syslog description, set its properties,
 * then call Initialise with application info; the returned TargetWrapper carries both objects so
 * the caller can register them together.
 */
using System;
using System.IO;

using NLog;
using NLog.Config;
using NLog.Targets;
using NLog.Layouts;

using SeeLog.Tools;

namespace SeeLog.Targets
{
	class TargetWrapper
	{
		public LoggingRule Rule { get; set; }
		public Target Target { get; set; }
	}

	[Serializable]
	abstract class SeeBaseTarget
	{
		/// <summary>
		/// Implementations build a fresh target and rule on each call, mapping the level through
		/// SeeLogger.ELogLevelToNLog.
		/// </summary>
		internal abstract TargetWrapper Initialise(ApplicationInfo A_AppInfo, SeeLogger.ELogLevel A_MinLevel, string A_LoggerName);
	}

	[Serializable]
	internal class SeeXmlTarget : SeeBaseTarget
	{
		public SeeXmlTarget()
		{
			this.ConcurrentWrites = false;
			this.ConcurrentWriteAttempts= 10;
			this.ConcurrentWriteAttemptDelay= 50;
		}

		public string LogDirectory { get; set; }
		public string LogFileName { get; private set;}
		public bool ConcurrentWrites { get; set; }
		public int ConcurrentWriteAttempts { get; set; }
		public int ConcurrentWriteAttemptDelay { get; set; }
		public int? LogSize { get; set;}
		public int? LogDaysDuration { get; set; }
		public SeeLogger.EXmlRotation XmlLogRotation { get; set; }

		internal override TargetWrapper Initialise(ApplicationInfo A_AppInfo, SeeLogger.ELogLevel A_MinLevel, string A_LoggerName)
		{
			TargetWrapper returnedValue = new TargetWrapper();

			XmlTarget target = new XmlTarget();

			LoggingRule rule = new LoggingRule(A_LoggerName, SeeLogger.ELogLevelToNLog(A_MinLevel), target);

			string date = DateTime.Now.ToString("yyyy-MM-dd");
			string time = DateTime.Now.ToString("HH-mm-ss");

			// The name is generated only once and then kept, so later calls reuse it; the tripled
			// braces give a literal pair around the GUID, e.g. "App
			// v1.0_<date>_<time>_{guid}.xml", and XmlTarget relies on that closing brace when it
			// builds rotated names. The time uses hyphens because colons are not valid in Windows
			// file names.
			if (string.IsNullOrEmpty(LogFileName))
				LogFileName = string.Format("{0} v{1}_{2}_{3}_{{{4}}}.xml", 
					A_AppInfo.ApplicationName,
					A_AppInfo.ApplicationVersion,
					date,
					time,
					Guid.NewGuid().ToString());

			// ResolvePath returns null when the directory is null or empty or a placeholder cannot
			// be resolved, which leaves the target with a null path.
			string logDirectory = ResolvePath.Resolve(LogDirectory);
			target.Path = logDirectory == null ? null : Path.Combine(logDirectory, LogFileName);
			target.ApplicationName = A_AppInfo.ApplicationName;
			target.ApplicationVersion = A_AppInfo.ApplicationVersion;
			target.Layout = SeeLogConstants.LogSimpleMessagePattern;
			target.ConcurrentWrites = ConcurrentWrites;
			target.ConcurrentWriteAttempts = ConcurrentWriteAttempts;
			target.ConcurrentWriteAttemptDelay = ConcurrentWriteAttemptDelay;
			target.SizeLimit = LogSize;
			target.DaysLimit = LogDaysDuration;

			// Size rotation wins when both limits are set; with neither, rotation is left at the
			// target's default.
			if (LogSize != null)
				target.XmlLogRotation = SeeLogger.EXmlRotation.eBySize;
			else if(LogDaysDuration!= null)
				target.XmlLogRotation = SeeLogger.EXmlRotation.eByDate;

			returnedValue.Target = target;
			returnedValue.Rule = rule;
			return returnedValue;
		}
	}

	[Serializable]
	internal class SeeEventLogTarget : SeeBaseTarget
	{
		public SeeEventLogTarget()
		{
			LogName = "ZENSADEX+ELRABEX";
		}

		public string LogName { get; private set; }

		internal override TargetWrapper Initialise(ApplicationInfo A_AppInfo, SeeLogger.ELogLevel A_MinLevel, string A_LoggerName)
		{
			TargetWrapper returnedValue = new TargetWrapper();

			EventLogTarget target = new EventLogTarget();
			target.Log = LogName;
			// The event source is the application name and version joined as "App v1.0".
			target.Source = A_AppInfo.ApplicationName + " v" + A_AppInfo.ApplicationVersion;
			target.Layout = SeeLogConstants.EventLogMessagePattern;

			LoggingRule rule = new LoggingRule(A_LoggerName, SeeLogger.ELogLevelToNLog(A_MinLevel), target);

			returnedValue.Target = target;
			returnedValue.Rule = rule;
			return returnedValue;
		}
	}

	[Serializable]
	internal class SeeSysLogTarget : SeeBaseTarget
	{
		public string HostName { get; set; }
		public int Port { get; set; }

		public SeeSysLogTarget()
		{
		}

		internal override TargetWrapper Initialise(ApplicationInfo A_AppInfo, SeeLogger.ELogLevel A_MinLevel, string A_LoggerName)
		{
			TargetWrapper returnedValue = new TargetWrapper();

			SysLogTarget target = new SysLogTarget();
			target.ApplicationName= A_AppInfo.ApplicationName + " v" + A_AppInfo.ApplicationVersion;
			target.HostName = HostName;
			target.Port = Port;
			target.Layout = SeeLogConstants.EventLogMessagePattern;

			LoggingRule rule = new LoggingRule(A_LoggerName, SeeLogger.ELogLevelToNLog(A_MinLevel), target);

			returnedValue.Target = target;
			returnedValue.Rule = rule;
			return returnedValue;
		}
	}
}
