using System;

namespace SeeCommon.XmlReport
{
    /// <summary>
    /// Represents the message type.
    /// </summary>
    [Flags]
    public enum XmlReportMessageType
    {
        /// <summary>
        /// Indicates the undefined message.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates the informational message.
        /// </summary>
        Information = 0x1,

        /// <summary>
        /// Indicates the warning message.
        /// </summary>
        Warning = 0x2,

        /// <summary>
        /// Indicates the error message.
        /// </summary>
        Error = 0x4,

        /// <summary>
        /// Indicates all types of the messages.
        /// </summary>
        All = 0x7
    }
}
