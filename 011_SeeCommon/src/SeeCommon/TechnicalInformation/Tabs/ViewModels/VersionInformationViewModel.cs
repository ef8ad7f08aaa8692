/*
 * Holds TVersionInformationsData for its tab, received through the default messenger after
 * OnInitialized registers for it and sends the VersionInformation request. When the data carries
 * no AppType, it sets AppTypeVisibility to Collapsed.
 */
using DevExpress.Mvvm;
using SeeCommon.Data;
using System;
using System.Windows;

namespace SeeCommon.TechnicalInformation.Tabs.ViewModels
{
	public class  VersionInformationViewModel : TabControl.SeeViewModelBase
	{
		public VersionInformationViewModel() 	       
        {
        }

        #region Messenger initialization

        private void OnLoadData(TVersionInformationsData data)
        {
            VerInfoData = data;

            // VerInfoData is dereferenced here, so a null payload throws. Nothing in this class
            // sets AppTypeVisibility back to visible, so after an empty or null AppType it stays
            // collapsed even if later data has a value.
            if (VerInfoData.AppType == String.Empty || VerInfoData.AppType == null)
            {
                AppTypeVisibility = Visibility.Collapsed;
            }
        }

        protected override void OnInitialized()
        {
            DevExpress.Mvvm.Messenger.Default.Register<TVersionInformationsData>(this, OnLoadData);
            DevExpress.Mvvm.Messenger.Default.Send(TechnicalInformationTab.VersionInformation);
        }
        #endregion

        #region Public properties
        public Visibility AppTypeVisibility
        {
            get
            {
                return _AppTypeVisibility;
            }
            set
            {
                _AppTypeVisibility = value;
                RaisePropertyChanged(() => AppTypeVisibility);
                SaveNotify();
            }
        }

        public TVersionInformationsData VerInfoData
        {
            get
            {
                return _VerInfoData;
            }
            set
            {
                _VerInfoData = value;
                RaisePropertyChanged(() => VerInfoData);
                SaveNotify();
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Starts at the default Visibility value, Visible, so AppType shows unless OnLoadData
        /// collapses it.
        /// </summary>
        private Visibility _AppTypeVisibility;
        private TVersionInformationsData _VerInfoData;
        #endregion
    }
}
