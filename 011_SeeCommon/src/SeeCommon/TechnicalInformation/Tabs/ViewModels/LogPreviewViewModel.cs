/*
 * Backs the log preview tab. It receives a LogPreviewLoader through the default messenger and
 * starts loading when the loader holds no items. It lets the user open or delete the selected log
 * files. OnInitialized registers for the loader before sending the LogPreview request, so a reply
 * sent in response reaches OnLoadData. Opening starts each file path with its associated program.
 * Deleting removes each file from disk and from the loader's data.
 */
using SeeCommon.Data;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using SeeCommon.Properties;

namespace SeeCommon.TechnicalInformation.Tabs.ViewModels
{
	public class  LogPreviewViewModel : TabControl.SeeViewModelBase
	{
        private LogPreviewLoader _LogPreview;

        public LogPreviewViewModel()
        {
            LogPreview_Open_Click = new DelegateCommand(() => OnClick_Open());
            LogPreview_Delete_Click = new DelegateCommand(() => OnClick_Delete());
            LogPreview_Grid_MouseDoubleClick = new DelegateCommand<MouseButtonEventArgs>(args => OnMouseDoubleClick_Grid(args));
        }

        #region Messenger initialization

        private void OnLoadData(LogPreviewLoader data)
        {
            LogPreview = data;
        }

        protected override void OnInitialized()
        {
            DevExpress.Mvvm.Messenger.Default.Register<LogPreviewLoader>(this, OnLoadData);

            DevExpress.Mvvm.Messenger.Default.Send(TechnicalInformationTab.LogPreview);

            // Loading starts only when a loader has arrived and holds no data, so a loader that
            // already has items is not loaded again.
            if (LogPreview != null)
             if (   LogPreview.Data.Count == 0)
                {
                LogPreview.StartLoad();
                }
        }
        #endregion

        #region ICommand

        public ICommand LogPreview_Open_Click { get; private set; }
        public ICommand LogPreview_Delete_Click { get; private set; }
        public ICommand LogPreview_Grid_MouseDoubleClick { get; private set; }
        #endregion
        public LogPreviewLoader LogPreview
        {
            get
            {
                return _LogPreview;
            }
            set
            {
                _LogPreview = value;
                RaisePropertyChanged(() => LogPreview);
                SaveNotify();
            }
        }

        /// <summary>
        /// A double-click opens only the first selected item, and with an empty selection nothing
        /// happens.
        /// </summary>
        public void OnMouseDoubleClick_Grid(MouseButtonEventArgs args)
        {
            if (LogPreview.SelectedData.Count != 0)
            {
                System.Diagnostics.Process.Start(LogPreview.SelectedData.ElementAt(0).Path);
            }
        }

        private void OnClick_Open() 
        {
            Boolean openUp = true;

            // Opening more than ten selected files needs a Yes answer first, and No or Cancel
            // opens none of them; with exactly ten, they open without asking.
            if (LogPreview.SelectedData.Count > 10)
            {
                if (MessageBox.Show(Resources.LogPrew_MultiOpenQuestion, Resources.TechnicalInformation_Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    openUp = false;
            }

            if (openUp == true)
            {
                foreach (LogItem logFile in LogPreview.SelectedData)
                {
                    System.Diagnostics.Process.Start(logFile.Path);
                }
            }
        }

        private void OnClick_Delete()
        {
            if (MessageBox.Show(Resources.LogPrew_DeleteConfirm, Resources.TechnicalInformation_Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                var selectedData = LogPreview.SelectedData;
                // Walks the selection from the end. Removal from Data follows File.Delete inside
                // the same try, so a file that cannot be deleted stays listed.
                for (int i = selectedData.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        File.Delete(selectedData[i].Path);
                        LogPreview.Data.Remove(selectedData[i]);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Shows the empty-state grid once every log entry is gone.
                if (LogPreview.Data.Count == 0)
                {
                    LogPreview.NoLogFilesGridVisibility = Visibility.Visible;
                }
            }
        }
	}
}
