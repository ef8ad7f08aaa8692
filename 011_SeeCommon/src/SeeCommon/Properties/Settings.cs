using System.Configuration;
using System.Windows;

namespace SeeCommon.Properties
{
    /// <summary>
    /// The user settings SeeCommon keeps: window layout and placement of its dialogs, grid layouts,
    /// the tab control's tree width, the work-order dialog's placement and the last service address.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ManageLicensesDialogWindowLayout
        {
            get { return (string)this["ManageLicensesDialogWindowLayout"]; }
            set { this["ManageLicensesDialogWindowLayout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ManageLicensesDialogWindowPlacement
        {
            get { return (string)this["ManageLicensesDialogWindowPlacement"]; }
            set { this["ManageLicensesDialogWindowPlacement"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AdvancedSettingsDialogWindowLayout
        {
            get { return (string)this["AdvancedSettingsDialogWindowLayout"]; }
            set { this["AdvancedSettingsDialogWindowLayout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AdvancedSettingsDialogWindowPlacement
        {
            get { return (string)this["AdvancedSettingsDialogWindowPlacement"]; }
            set { this["AdvancedSettingsDialogWindowPlacement"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ConnectServiceViewModel_LastAddress
        {
            get { return (string)this["ConnectServiceViewModel_LastAddress"]; }
            set { this["ConnectServiceViewModel_LastAddress"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ReportLogsViewerDlg_GridLayout
        {
            get { return (string)this["ReportLogsViewerDlg_GridLayout"]; }
            set { this["ReportLogsViewerDlg_GridLayout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ReportLogsViewerDlg_Maximized
        {
            get { return (bool)this["ReportLogsViewerDlg_Maximized"]; }
            set { this["ReportLogsViewerDlg_Maximized"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0,0")]
        public Point ReportLogsViewerDlg_Position
        {
            get { return (Point)this["ReportLogsViewerDlg_Position"]; }
            set { this["ReportLogsViewerDlg_Position"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0,0")]
        public Size ReportLogsViewerDlg_Size
        {
            get { return (Size)this["ReportLogsViewerDlg_Size"]; }
            set { this["ReportLogsViewerDlg_Size"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool XmlReportDialog_Maximized
        {
            get { return (bool)this["XmlReportDialog_Maximized"]; }
            set { this["XmlReportDialog_Maximized"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0,0")]
        public Point XmlReportDialog_Position
        {
            get { return (Point)this["XmlReportDialog_Position"]; }
            set { this["XmlReportDialog_Position"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0,0")]
        public Size XmlReportDialog_Size
        {
            get { return (Size)this["XmlReportDialog_Size"]; }
            set { this["XmlReportDialog_Size"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string TaskManagerControl_GridLayout
        {
            get { return (string)this["TaskManagerControl_GridLayout"]; }
            set { this["TaskManagerControl_GridLayout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double SeeTab_TreeViewWidth
        {
            get { return (double)this["SeeTab_TreeViewWidth"]; }
            set { this["SeeTab_TreeViewWidth"] = value; }
        }

        [UserScopedSetting]
        public SeeWOSelection.TWODlgSettings WODlgSetting
        {
            get { return (SeeWOSelection.TWODlgSettings)this["WODlgSetting"]; }
            set { this["WODlgSetting"] = value; }
        }
    }
}
