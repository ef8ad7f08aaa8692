/*
 * Sends each NLog event as one UDP datagram in syslog form to HostName and Port. Write renders the
 * layout, and ConvertToSyslogMessage maps the NLog level to a syslog severity and builds the
 * header. SendTheMessageToRemoteHost then sends the bytes through a new UdpClient.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Net.Sockets;
using NLog;
using NLog.Config;
using NLog.Targets;
using System.Globalization;
using SeeLog.Properties;

namespace SeeLog
{
    [Target("SeeSysLogTarget")]
    sealed class SysLogTarget : TargetWithLayout
    {
        /// <summary>
        /// Values are the numeric syslog severities 0 to 7 and are added directly into the priority
        /// header, so they must not be renumbered.
        /// </summary>
        private enum ESysLogSeverity
        {
            // Syslog Message Severities
            eEmergency = 0,
            eAlert = 1,
            eCritical = 2,
            eError = 3,
            eWarning = 4,
            eNotice = 5,
            eInformational = 6,
            eDebug = 7
        }

        public SysLogTarget()
        {


        }

        public String ApplicationName { get; set; }
        public String HostName { get; set; }
        public Int32 Port { get; set; }

        protected override void Write(LogEventInfo logEvent)
        {
            String Msg = this.Layout.Render(logEvent);
            Byte[] binMsg = ConvertToSyslogMessage(logEvent.Level, Msg);
            SendTheMessageToRemoteHost(binMsg);
        }

        /// <summary>
        /// A new client is opened and closed for every event. Any exception, such as an
        /// unresolvable host, is swallowed and the event is lost, so logging never throws back into
        /// the caller.
        /// </summary>
        private void SendTheMessageToRemoteHost(Byte[] binMsg)
        {
            try
            {
                System.Net.Sockets.UdpClient t = new System.Net.Sockets.UdpClient(this.HostName, this.Port);
                t.Send(binMsg, binMsg.Length);
                t.Close();
            }
            catch (Exception)
            {
                // Nothing to do ...
            }

        }

        private Byte[] ConvertToSyslogMessage(LogLevel level, String message)
        {
            Int32 Sev = (Int32)NlogLevelToSysLogSeverity(level);

            // Syslog header is : <[Local0 Severity]> = ( 16 * 8 + Sev) = (128...135)
            Int32 calc = (128 + Sev);

            // For example, Error maps to severity 3, giving "<131>". The text is then
            // ASCII-encoded, so any non-ASCII character is sent as '?'.
            String Header = String.Format("<" + calc.ToString(CultureInfo.InvariantCulture) + ">");

            String stringMessage = Header + ApplicationName + " " + message + Environment.NewLine;
            return System.Text.Encoding.ASCII.GetBytes(stringMessage);
        }

        /// <summary>
        /// Fatal is sent as Critical (2), so Emergency and Alert are never produced. Any level not
        /// listed also falls back to Notice.
        /// </summary>
        private ESysLogSeverity NlogLevelToSysLogSeverity(LogLevel level)
        {
            if (level == LogLevel.Fatal)
                return ESysLogSeverity.eCritical;
            else if (level == LogLevel.Error)
                return ESysLogSeverity.eError;
            else if (level == LogLevel.Warn)
                return ESysLogSeverity.eWarning;
            else if (level == LogLevel.Info)
                return ESysLogSeverity.eInformational;
            else if (level == LogLevel.Debug)
                return ESysLogSeverity.eDebug;
            else if (level == LogLevel.Trace)
                return ESysLogSeverity.eNotice; // Nlog "Trace" log will be send as "Notice"

            return ESysLogSeverity.eNotice;
        }
    }
}
