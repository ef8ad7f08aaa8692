using System;
using System.ComponentModel;

namespace SeeCommon.TaskManager
{
    /// <summary>
    /// An instance of a task item.
    /// </summary>
    public class TaskItem : INotifyPropertyChanged
    {
        #region Public properties

        /// <summary>
        /// Task unique ID.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Task name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Task status.
        /// </summary>
        public TaskItemStatus Status { get ; set; }

        /// <summary>
        /// Task details.
        /// </summary>
        public TaskItemDetails Details { get; set; }

        /// <summary>
        /// Task start time.
        /// </summary>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Task end time.
        /// </summary>
        public DateTime? EndTime
        {
            // EndTime is the only property of this class that raises PropertyChanged. Assigning
            // Name, Status, Details or ReportId afterwards is not announced.
            get
            {
                return _endTime;
            }
            set
            {
                // Null until the task finishes. Setting the same value again raises no event.
                if (value != this._endTime)
                {
                    this._endTime = value;
                    NotifyPropertyChanged("EndTime");
                }
            }
        }

        /// <summary>
        /// Reference to a corresponding report in the log file
        /// </summary>
        public int ReportId { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="taskName">The task name.</param>
        /// <param name="progressMode">Set to true if the task should be initialized in the progress mode, false otherwise.</param>
        public TaskItem(int taskId, string taskName, bool progressMode)
        {
            this.Id = taskId;
            this.Name = taskName;
            // The flag picks whether the status starts in progress mode.
            this.Status = new TaskItemStatus(progressMode);
            this.Details = new TaskItemDetails();
            // Start time is local time at item creation, not a time carried by the message.
            this.StartTime = DateTime.Now;
            // Zero means no report; OpenReport sends nothing for such an item.
            this.ReportId = 0;
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event to notify interested parties that binary data changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Private methods

        /// <summary>
        /// Helper method for invoking property changed event
        /// </summary>
        /// <param name="propertyName">The name of the property whose change is to be announced</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Task end time
        /// </summary>
        private DateTime? _endTime;

        #endregion
    }
}
