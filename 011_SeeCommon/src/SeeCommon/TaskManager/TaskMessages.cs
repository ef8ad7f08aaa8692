namespace SeeCommon.TaskManager
{
    /// <summary>
    /// A notification about an asynchronous task start.
    /// </summary>
    public class TaskStartedMessage
    {
        #region Public properties

        /// <summary>
        /// Task id.
        /// </summary>
        public int TaskId { get; private set; }

        /// <summary>
        /// Task name.
        /// </summary>
        public string TaskName { get; private set; }

        /// <summary>
        /// Task progress mode.
        /// </summary>
        public bool ProgressMode { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Task definition
        /// </summary>
        /// <param name="taskId">Task Id</param>
        /// <param name="taskName">Task name</param>
        /// <param name="progressMode">Task progress </param>
        public TaskStartedMessage(int taskId, string taskName, bool progressMode = true)
        {
            // ProgressMode defaults to true when omitted. The task manager ignores a second start
            // for an id it already lists.
            this.TaskId = taskId;
            this.TaskName = taskName;
            this.ProgressMode = progressMode;
        }

        #endregion
    }

    /// <summary>
    /// A notification about an asynchronous task progress change.
    /// </summary>
    public class TaskProgressMessage
    {
        #region Public properties

        /// <summary>
        /// Task id.
        /// </summary>
        public int TaskId { get; private set; }

        /// <summary>
        /// Task progress.
        /// </summary>
        public int TaskProgress { get; private set; }

        /// <summary>
        /// Task message.
        /// </summary>
        public string Message { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Task progress message
        /// </summary>
        /// <param name="taskId">Task Id</param>
        /// <param name="taskProgress">Task progress </param>
        /// <param name="message">Task message to display</param>
        public TaskProgressMessage(int taskId, int taskProgress, string message = null)
        {
            // The progress value is passed to the item's status unchanged; no range is enforced
            // here. A null message clears the shown details text.
            this.TaskId = taskId;
            this.TaskProgress = taskProgress;
            this.Message = message;
        }

        #endregion
    }

    /// <summary>
    /// A notification about an asynchronous task details change.
    /// </summary>
    public class TaskDetailsMessage
    {
        #region Public properties

        /// <summary>
        /// Task id.
        /// </summary>
        public int TaskId { get; private set; }

        /// <summary>
        /// Task message.
        /// </summary>
        public string Message { get; private set; }

        #endregion

        #region Public methods


        /// <summary>
        /// Task details message
        /// </summary>
        /// <param name="taskId">Task Id</param>
        /// <param name="message">Task message to display</param>
        public TaskDetailsMessage(int taskId, string message)
        {
            // Replaces only the details text and leaves progress untouched.
            this.TaskId = taskId;
            this.Message = message;
        }

        #endregion
    }

    /// <summary>
    /// A notification about an asynchronous task end.
    /// </summary>
    public class TaskFinishedMessage
    {
        #region Public properties

        /// <summary>
        /// Task id.
        /// </summary>
        public int TaskId { get; private set; }

        /// <summary>
        /// Message denoting whether the task was successful.
        /// </summary>
        public bool TaskSucceeded { get; private set; }

        /// <summary>
        /// Identification code for SEE log
        /// </summary>
        public int ReportId { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// A notification about an asynchronous task end.
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <param name="taskSucceeded">Task status</param>
        /// <param name="reportId">Task Report id</param>
        public TaskFinishedMessage(int taskId, bool taskSucceeded, int reportId = 0)
        {
            // ReportId defaults to 0, meaning no report: no link text is set and OpenReport sends
            // nothing. A positive id adds the link text.
            this.TaskId = taskId;
            this.TaskSucceeded = taskSucceeded;
            this.ReportId = reportId;
        }

        #endregion
    }

    /// <summary>
    /// A request to display a task report from the log.
    /// </summary>
    public class DisplayLogMessage
    {
        #region Public properties

        /// <summary>
        /// Identification code for SEE log
        /// </summary>
        public int ReportId { get; private set; }
        #endregion

        #region Public methods

        /// <summary>
        /// A request to display a task report.
        /// </summary>
        /// <param name="reportId">Task Report id</param>
        public DisplayLogMessage (int reportId)
        {
            // The task manager sends this when the selected task has a nonzero report id.
            this.ReportId = reportId;
        }

        #endregion
    }
}
