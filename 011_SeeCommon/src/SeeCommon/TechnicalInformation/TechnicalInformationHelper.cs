using System;
using System.Windows;
using System.Windows.Controls;
using SeeCommon.Data;
using SeeCommon.TechnicalInformation.Tabs.ViewModels;

namespace SeeCommon.TechnicalInformation
{
    /// <summary>
    /// The tabs of the technical information dialog. A tab's view model sends its value through the
    /// messenger to ask for its data.
    /// </summary>
    public enum TechnicalInformationTab
    {
        SystemInfo,
        VersionInformation,
        SAC,
        ProtectionInfo,
        LogPreview
    }

    /// <summary>
    /// The technical information dialog: one tab per kind of information. It answers each tab's
    /// request with that part of the dialog data (system, version, user access, protection, log
    /// preview); a part that is not given is not sent.
    /// </summary>
    public class TechnicalInformationHelper : Window
    {
        private TTechnicalInformationDlgData data;

        public TechnicalInformationHelper()
        {
            Title = Properties.Resources.TechnicalInformation_Title;
            Width = 700;
            Height = 500;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            DevExpress.Mvvm.Messenger.Default.Register<TechnicalInformationTab>(this, OnDataRequested);
            Closed += (s, e) => DevExpress.Mvvm.Messenger.Default.Unregister(this);
        }

        public void SetDialogData(TAboutDialogData dialogData)
        {
            data = dialogData != null ? dialogData.TechInfoDialogData : null;

            System.Windows.Controls.TabControl tabs = new System.Windows.Controls.TabControl();
            AddTab(tabs, TechnicalInformationTab.SystemInfo, new SystemInformationViewModel());
            AddTab(tabs, TechnicalInformationTab.VersionInformation, new VersionInformationViewModel());
            AddTab(tabs, TechnicalInformationTab.SAC, new SeeUserAccessViewModel());
            AddTab(tabs, TechnicalInformationTab.ProtectionInfo, new ProtectionInfoViewModel());
            AddTab(tabs, TechnicalInformationTab.LogPreview, new LogPreviewViewModel());
            Content = tabs;
        }

        private static void AddTab(System.Windows.Controls.TabControl tabs, TechnicalInformationTab tab, TabControl.SeeViewModelBase viewModel)
        {
            tabs.Items.Add(new TabItem { Header = tab.ToString(), Content = viewModel, DataContext = viewModel });
            viewModel.Initialize();
        }

        /// <summary>
        /// Sends the requested part of the data to the tab that asked for it.
        /// </summary>
        internal void OnDataRequested(TechnicalInformationTab tab)
        {
            if (data == null)
                return;
            switch (tab)
            {
                case TechnicalInformationTab.SystemInfo:
                    if (data.SystemInfoData != null) DevExpress.Mvvm.Messenger.Default.Send(data.SystemInfoData);
                    break;
                case TechnicalInformationTab.VersionInformation:
                    if (data.VerInfoData != null) DevExpress.Mvvm.Messenger.Default.Send(data.VerInfoData);
                    break;
                case TechnicalInformationTab.SAC:
                    if (data.SACData != null) DevExpress.Mvvm.Messenger.Default.Send(data.SACData);
                    break;
                case TechnicalInformationTab.ProtectionInfo:
                    if (data.ProtectionInfoData != null) DevExpress.Mvvm.Messenger.Default.Send(data.ProtectionInfoData);
                    break;
                case TechnicalInformationTab.LogPreview:
                    if (data.LogPreviewData != null) DevExpress.Mvvm.Messenger.Default.Send(data.LogPreviewData);
                    break;
            }
        }
    }
}
