using System;
using System.ComponentModel;

namespace SeeCommon.TaskManager
{
    /// <summary>
    /// The state of a background task.
    /// </summary>
    public enum TaskStatus
    {
        Running,
        Succeeded,
        Failed
    }

    /// <summary>
    /// A task's status cell: running with a progress in percent (progress mode) or without one,
    /// then succeeded or failed. Sorts by state, then by progress.
    /// </summary>
    public class TaskItemStatus : INotifyPropertyChanged, IComparable
    {
        private TaskStatus _status = TaskStatus.Running;
        private int _progress;

        public TaskItemStatus(bool progressMode)
        {
            this.ProgressMode = progressMode;
        }

        public bool ProgressMode { get; private set; }

        public TaskStatus Status
        {
            get { return this._status; }
            set
            {
                if (value != this._status)
                {
                    this._status = value;
                    NotifyPropertyChanged("Status");
                }
            }
        }

        public int Progress
        {
            get { return this._progress; }
            set
            {
                if (value != this._progress)
                {
                    this._progress = value;
                    NotifyPropertyChanged("Progress");
                }
            }
        }

        public int CompareTo(object that)
        {
            var other = that as TaskItemStatus;
            if (other == null)
            {
                return 1;
            }
            int result = this.Status.CompareTo(other.Status);
            return result != 0 ? result : this.Progress.CompareTo(other.Progress);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
