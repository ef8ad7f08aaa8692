using System.IO;
using System.Text;
using System.Windows.Controls;
using SeeCommon.Properties;

namespace SeeCommon.TaskManager
{
    /// <summary>
    /// A task manager visual control showing the background tasks in progress.
    /// </summary>
    public partial class TaskManagerControl : UserControl
    {
        #region Public Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public TaskManagerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Restores the grid appearence.
        /// </summary>
        public void RestoreGridLayout()
        {
            // With no saved layout, the grid keeps the column layout from XAML.
            if (string.IsNullOrEmpty(Settings.Default.TaskManagerControl_GridLayout))
            {
                return;
            }

            // Restore the grid layout
            try
            {
                // The layout is kept as a UTF-8 string setting. A layout the grid cannot read is
                // ignored and the XAML layout stays.
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(Settings.Default.TaskManagerControl_GridLayout)))
                {
                    ms.Position = 0;
                    gridControl.RestoreLayoutFromStream(ms);
                }
            }
            catch
            {
                // Nothing to do here...
            }
        }

        /// <summary>
        /// Stores the grid appearence.
        /// </summary>
        public void SaveGridLayout()
        {
            // Save grid appearence
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    gridControl.SaveLayoutToStream(ms);
                    // Saving leaves the position at the end, so the stream is rewound before
                    // reading.
                    ms.Position = 0;

                    // StreamReader defaults to UTF-8, matching the decoding in RestoreGridLayout.
                    using (StreamReader sr = new StreamReader(ms))
                    {
                        Settings.Default.TaskManagerControl_GridLayout = sr.ReadToEnd();
                    }
                }
            }
            catch
            {
                // Nothing to do here...
            }
            // Runs even when serializing failed, saving the previous layout value unchanged.
            Settings.Default.Save();
        }
        #endregion
    }
}
