/*
 * Holds the names and NLog layout strings used when setting up loggers and targets: the global
 * logger's name, the name given to each added target, and two message layouts.
 */
namespace SeeLog
{
    class SeeLogConstants
    {
        public static readonly string WildcardAll = @"*";

        public static readonly string SeeLogTarget = @"SeeLogTarget";
        public static readonly string SeeLogger = @"SeeLogger";

        public static readonly string LogSimpleMessagePattern = @"${message}";
        /// <summary>
        /// Writes the message, then a "Name: value" line for each of User, Session, Module,
        /// Location and File, but only when that event property is non-empty. The colon is escaped
        /// because a bare colon separates layout options.
        /// </summary>
        public static readonly string EventLogMessagePattern = @"${message}${newline}"
                                                                    + @"${when:when=(length('${event-context:item=User}')>0):inner=${literal:text=User\: }${event-context:item=User}${newline}}"
                                                                    + @"${when:when=(length('${event-context:item=Session}')>0):inner=${literal:text=Session\: }${event-context:item=Session}${newline}}"
                                                                    + @"${when:when=(length('${event-context:item=Module}')>0):inner=${literal:text=Module\: }${event-context:item=Module}${newline}}"
                                                                    + @"${when:when=(length('${event-context:item=Location}')>0):inner=${literal:text=Location\: }${event-context:item=Location}${newline}}"
                                                                    + @"${when:when=(length('${event-context:item=File}')>0):inner=${literal:text=File\: }${event-context:item=File}";
    }
}
