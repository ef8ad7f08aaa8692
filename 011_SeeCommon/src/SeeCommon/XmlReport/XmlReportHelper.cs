/*
 * Counts the Message elements in an XML report log whose numeric Type attribute matches one of the
 * flags set in messageType, where Information, Warning and Error map to type codes 1, 2 and 3. A
 * blank log or any parsing failure yields 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SeeCommon.XmlReport
{
    public static class XmlReportHelper
    {
        private const int MessageTypeInfo = 1;
        private const int MessageTypeWarning = 2;
        private const int MessageTypeError = 3;

        /// <summary>
        /// For example, Warning|Error builds the set {2,3}, so a log with types 1, 2, 3 and 3 gives
        /// 3. A Message without a Type attribute, or with a non-numeric one, makes the int cast
        /// throw, and the whole count becomes 0.
        /// </summary>
        public static int GetMessageCount(string xmlReportLog, XmlReportMessageType messageType)
        {
            int messageCount = 0;

            if (string.IsNullOrWhiteSpace(xmlReportLog))
            {
                return 0;
            }

            var messageTypes = new HashSet<int>();
            if (messageType.HasFlag(XmlReportMessageType.Information))
            {
                messageTypes.Add(MessageTypeInfo);
            }
            if (messageType.HasFlag(XmlReportMessageType.Warning))
            {
                messageTypes.Add(MessageTypeWarning);
            }
            if (messageType.HasFlag(XmlReportMessageType.Error))
            {
                messageTypes.Add(MessageTypeError);
            }

            try
            {
                messageCount = XElement.Parse(xmlReportLog).Descendants("Message")
                            .Where(messages => messageTypes.Contains((int)messages.Attribute("Type")))
                            .Count();
            }
            catch (Exception)
            {
                //nothing to do here                            
            }

            return messageCount;
        }
    }
}
