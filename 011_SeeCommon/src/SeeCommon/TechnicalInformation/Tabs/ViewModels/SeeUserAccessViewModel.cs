/*
 * Holds the TSACData for its tab, received through the default messenger after OnInitialized
 * registers for it and sends the SAC request. It exposes a command that forwards a button click to
 * the handler carried in that data.
 */
using DevExpress.Mvvm;
using SeeCommon.Data;
using System.Windows;
using System.Windows.Input;

namespace SeeCommon.TechnicalInformation.Tabs.ViewModels
{
	public class  SeeUserAccessViewModel : TabControl.SeeViewModelBase
	{
        public SeeUserAccessViewModel()
        {
            SAC_OnButtonClickCommand = new DelegateCommand(() => SAC_OnButtonClick());
        }

        private void OnLoadData(TSACData data)
        {
            SACData = data;
        }

        #region Messenger initialization

        protected override void OnInitialized()
        {
            DevExpress.Mvvm.Messenger.Default.Register<TSACData>(this, OnLoadData);

            DevExpress.Mvvm.Messenger.Default.Send(TechnicalInformationTab.SAC);
        }
        #endregion

        #region Public properties

        public TSACData SACData
        {
            get
            {
                return _SACData;
            }
            set
            {
                _SACData = value;
                RaisePropertyChanged(() => SACData);
                SaveNotify();
            }
        }

        public ICommand SAC_OnButtonClickCommand { get; private set; }
        
        /// <summary>
        /// Calls the data's Handler with a null sender and null arguments. If no TSACData has
        /// arrived yet, SACData is null and this throws a NullReferenceException.
        /// </summary>
        public void  SAC_OnButtonClick()
        {
            RoutedEventArgs e = null; //Is not important
            SACData.Handler(null, e);
        }
        #endregion

        #region Private members

        private TSACData _SACData;

        #endregion
    }
}
