/*
 * Holds TSystemInfoData for its tab, delivered by the default messenger once OnInitialized
 * registers for it and sends the SystemInfo request. It offers a command that starts MSInfo32.exe.
 */
using DevExpress.Mvvm;
using SeeCommon.Data;
using System.Windows.Input;

namespace SeeCommon.TechnicalInformation.Tabs.ViewModels
{
	public class  SystemInformationViewModel : TabControl.SeeViewModelBase
	{
		public SystemInformationViewModel() 	       
        {
            RunMsInfo_OnClickCommand = new DelegateCommand(() => RunMsInfo_OnClick());
        }

        private void OnLoadData(TSystemInfoData data)
        {
            SystemInfoData = data;
        }

        #region Messenger initialization

        protected override void OnInitialized()
        {
            DevExpress.Mvvm.Messenger.Default.Register<TSystemInfoData>(this, OnLoadData);
            // The registration comes before the request so that a reply sent in response is not
            // missed.
            DevExpress.Mvvm.Messenger.Default.Send(TechnicalInformationTab.SystemInfo);
        }
        #endregion

        #region Public properties

        public TSystemInfoData SystemInfoData
        {
            get
            {
                return _SystemInfoData;
            }
            // Each assignment raises the notification and calls SaveNotify, whether or not the
            // value changed.
            set
            {
                _SystemInfoData = value;
                RaisePropertyChanged(() => SystemInfoData);
                SaveNotify();
            }
        }

        public ICommand RunMsInfo_OnClickCommand { get; private set; }

        public void RunMsInfo_OnClick()
        {
            // The program name has no path, so Process.Start relies on the shell to find it.
            System.Diagnostics.Process.Start(@"MSInfo32.exe");
        }
        #endregion

        #region Private members

        private TSystemInfoData _SystemInfoData;

        #endregion
    }
}
