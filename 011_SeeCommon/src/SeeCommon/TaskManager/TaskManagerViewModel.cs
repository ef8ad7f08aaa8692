using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using SeeCommon.Properties;

namespace SeeCommon.TaskManager
{
    /// <summary>
    /// Task manager View model
    /// </summary>
    public class TaskManagerViewModel
    {
        #region Constructors

        /// <summary>
        /// Factory method for Task Manager View Model
        /// </summary>
        /// <returns>TaskManagerViewModel</returns>
        public static TaskManagerViewModel Create()
        {
            // ViewModelSource builds a runtime subclass that adds change notification to the
            // virtual properties and a command for OpenReport. This is why the constructor is
            // protected and instances come from Create.
            return ViewModelSource.Create(() => new TaskManagerViewModel());
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected TaskManagerViewModel()
        {
            TaskList = new ObservableCollection<TaskItem>();
            // Every message of these types updates this list, whoever sends it.
            DevExpress.Mvvm.Messenger.Default.Register<TaskStartedMessage>(this, OnTaskStartedMessage);
            DevExpress.Mvvm.Messenger.Default.Register<TaskProgressMessage>(this, OnProgressMessage);
            DevExpress.Mvvm.Messenger.Default.Register<TaskDetailsMessage>(this, OnDetailsMessage);
            DevExpress.Mvvm.Messenger.Default.Register<TaskFinishedMessage>(this, OnFinishedMessage);
        }
        #endregion

        #region Public properties
        /// <summary>
        /// List of task.
        /// </summary>
        public  virtual ObservableCollection<TaskItem> TaskList { get; set; }
        /// <summary>
        /// Bound to the grid's selected row; OpenReport reads it.
        /// </summary>
        public  virtual TaskItem SelectedTask { get; set; }
        #endregion



        #region Claused properties
        /// <summary>
        /// Click on completed task
        /// </summary>
        public void OpenReport()
        {
            // Needs a selected task with a nonzero report id. Negative ids are sent too, although
            // the link text is set only for positive ones.
            if (SelectedTask != null && SelectedTask.ReportId != 0)
            {
                DevExpress.Mvvm.Messenger.Default.Send(new DisplayLogMessage(SelectedTask.ReportId));
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Handles the started task event.
        /// </summary>
        /// <param name="taskStarted">The started task event.</param>
        private void OnTaskStartedMessage(TaskStartedMessage taskStarted)
        {
            // Check internal structures
            if (!_taskMap.ContainsKey(taskStarted.TaskId))
            {
                // Create a task item
                TaskItem item = new TaskItem(taskStarted.TaskId, taskStarted.TaskName, taskStarted.ProgressMode);

                // Insert item
                _taskMap[taskStarted.TaskId] = item;
                // Map and list are filled together and never shrink, so finished tasks stay
                // listed. A repeated start for a known id is ignored and keeps the first start
                // time.
                this.TaskList.Add(item);
            }
        }

        /// <summary>
        /// Handles the task progress event.
        /// </summary>
        /// <param name="taskProgress">The task progress event.</param>
        private void OnProgressMessage(TaskProgressMessage taskProgress)
        {
            // Find an item
            TaskItem item = null;
            // Messages for an id with no start message are dropped.
            if (_taskMap.TryGetValue(taskProgress.TaskId, out item))
            {
                // Update item
                item.Status.Progress = taskProgress.TaskProgress;
                // A progress message without text sets Message to null, clearing earlier details
                // text.
                item.Details.Message = taskProgress.Message;
            }
        }

        /// <summary>
        /// Handles the task notification event.
        /// </summary>
        /// <param name="taskDetails">The task notification event.</param>
        private void OnDetailsMessage(TaskDetailsMessage taskDetails)
        {
            // Find an item
            TaskItem item = null;
            if (_taskMap.TryGetValue(taskDetails.TaskId, out item))
            {
                // Update item
                item.Details.Message = taskDetails.Message;
            }
        }

        /// <summary>
        /// Handles the task duration on Finish
        /// </summary>
        /// <param name="taskFinished">The finished task event.</param>
        private void OnFinishedMessage(TaskFinishedMessage taskFinished)
        {
            // Find an item
            TaskItem item = null;
            if (_taskMap.TryGetValue(taskFinished.TaskId, out item))
            {
                // Update item
                item.Status.Status = taskFinished.TaskSucceeded ? TaskStatus.Succeeded : TaskStatus.Failed;
                // Clears the running text, so the details cell shows at most the report link.
                item.Details.Message = null;
                item.ReportId = taskFinished.ReportId;
                // Only a positive id shows the link text; zero or negative leaves HyperLink as it
                // was.
                if (taskFinished.ReportId > 0)
                {
                    item.Details.HyperLink = Resources.TaskManagerViewModel_CheckReport;
                }
                // End time is local time when the finish message is handled.
                item.EndTime = DateTime.Now;
            }
        }
        #endregion

        #region Private members

        /// <summary>
        /// Task map.
        /// </summary>
        private Dictionary<int, TaskItem> _taskMap = new Dictionary<int, TaskItem>();
        #endregion
    }
}
