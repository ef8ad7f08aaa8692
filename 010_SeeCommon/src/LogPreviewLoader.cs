using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using SeeCommon.Properties;
using System.Windows;

using DevExpress.Data.Filtering;
using SeeXmlLog;
 
namespace SeeCommon.Data
{
    /// <summary>
    /// 打开文件后，用于装载文件数据以及绑定表格以供列表显示
    /// </summary>
    public class LogPreviewLoader : INotifyPropertyChanged
    {

        private bool m_bLoading;
        public string Path { get; set; }
        public bool Loading { get { return this.m_bLoading; } }

        private double _progress;
        public double Progress
        {
            get
            {
                return _progress;
            }
        }
        private ObservableCollection<LogItem> _selectedData = new ObservableCollection<LogItem>();
        public ObservableCollection<LogItem> SelectedData
        {
            get { return _selectedData; }
            set
            {
                _selectedData = value;
                OnPropertyChanged("SelectedData");
            }
        }

        private ObservableCollection<LogItem> _data;
        public ObservableCollection<LogItem> Data
        {
            get
            {
                return _data;
            }
        }



        public event PropertyChangedEventHandler PropertyChanged;


        private Visibility _NoLogFilesGridVisibility = Visibility.Collapsed;
       #region   构造、打开文件方法
        public LogPreviewLoader(string A_strPath)
        {
           m_bLoading = false;
            Path = A_strPath;
            _data = new ObservableCollection<LogItem>();
        }

        /// <summary>
        /// Path must be set before this call because the worker reads it.
        /// </summary>
        public void StartLoad()
        {
            this.m_bLoading = true;
            this.OnPropertyChanged("Loading");

            BackgroundWorker bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            bw.DoWork += new DoWorkEventHandler(bgw_DoWork);
            bw.ProgressChanged += new ProgressChangedEventHandler(bgw_ProgressChanged);

            bw.RunWorkerAsync();
        }

        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the thread that called StartLoad when that thread has a dispatcher, so the
            // bound Data collection is only changed there, one item per log file read.
            _progress = e.ProgressPercentage;
            _data.Add((LogItem)e.UserState);
            // Progress has no setter, so its change is announced here.
            OnPropertyChanged("Progress");
        }

        private  void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            string[] fi = Directory.GetFiles(Path, "*.xml");
            BackgroundWorker bw = sender as BackgroundWorker;
            int iCount = fi.Length;

            // Counts from 1 so the last file reports 100; with 4 files the reports are 25, 50, 75
            // and 100. An empty folder skips the loop, so iCount is never used as a divisor.
            for (int i = 1; i < iCount+1; i++)
            {
                try
                {
                    bw.ReportProgress(i*100/iCount, new LogItem(fi[i-1]));
                }
                catch (Exception ex)
                {
                    // A file that cannot be read as a log is left out and the rest still load;
                    // the first such error is shown when loading ends.
                    if (e.Result == null)
                        e.Result = ex;
                }
            }

        }

        /// <summary>
        /// Also runs when DoWork throws, for example on a missing folder, so Loading is still
        /// cleared and the empty-list panel is shown; that error, or the first file's that could
        /// not be read, is shown in a message box.
        /// </summary>
        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.m_bLoading = false;
            this.OnPropertyChanged("Loading");

            if (this._data.Count <= 0)
            {
                NoLogFilesGridVisibility = Visibility.Visible;


            }

            Exception error = e.Error ?? e.Result as Exception;
            if (error != null)
            {
                MessageBox.Show(error.Message, Resources.TechnicalInformation_Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
       }


        #endregion


        #region 属性变更通知
        protected virtual void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region PLM log show control enhancement
        public System.Windows.Visibility NoLogFilesGridVisibility
        {
            get
            {
                return _NoLogFilesGridVisibility;
            }
            set
            {
                _NoLogFilesGridVisibility = value;
                OnPropertyChanged("NoLogFilesGridVisibility");
            }
        }
        #endregion

        #region 记录窗口显示状态供生成SeeRecord消息使用
    
        public Visibility IsVisible { get; set; }
        #endregion


    }
}
