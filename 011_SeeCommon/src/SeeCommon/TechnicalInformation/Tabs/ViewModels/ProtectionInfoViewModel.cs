/*
 * Shows protection information for its tab. On initialization it registers for TProtectionInfo
 * messages and then sends the ProtectionInfo request, and each TProtectionInfo received replaces
 * ProtectionInfoData.
 */
using SeeCommon.Data;

namespace SeeCommon.TechnicalInformation.Tabs.ViewModels
{
	public class  ProtectionInfoViewModel : TabControl.SeeViewModelBase
	{
		public ProtectionInfoViewModel()
		{
		}

		private void OnLoadData(TProtectionInfo data)
		{
			ProtectionInfoData = data;
		}

        #region Messenger initialization

        protected override void OnInitialized()
        {
            DevExpress.Mvvm.Messenger.Default.Register<TProtectionInfo>(this, OnLoadData);

            DevExpress.Mvvm.Messenger.Default.Send(TechnicalInformationTab.ProtectionInfo);
        }

        #endregion

        #region Public properties

        public TProtectionInfo ProtectionInfoData {
			get
			{
				return _ProtectionInfoData;
			}
			// Every assignment raises the change notification and calls SaveNotify, even when the
			// same object is assigned again.
			set
			{
                _ProtectionInfoData = value;
                RaisePropertyChanged(() => ProtectionInfoData);
				SaveNotify();
			}
		}   
		#endregion
        private TProtectionInfo _ProtectionInfoData;
	}
}
