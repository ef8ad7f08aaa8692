/*
 * Holds view data for a technical information dialog: version details, SAC settings, collaborative
 * mode status, and an aggregate that creates every part. Constructing the aggregate runs the
 * system and drive queries in TSystemInfoData straight away.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using SeeCommon.Properties;

namespace SeeCommon.Data
{
    public class TVersionInformationsData
    {
        public TVersionInformationsData()
        {
            IsVisible = Visibility.Visible;
        }

        public BitmapImage Image { get; set; }

        public string ApplicationName { get; set; }

        public string Version { get; set; }

        public string Build { get; set; }

        public string AppType { get; set; }

        public string AppLanguage { get; set; }

        public Visibility IsVisible { get; set; }

        public string VersionBuildDisplayValue
        {
            // For example, Version "2.1", label "Build" and Build "305" give "2.1 Build 305". Null
            // parts become empty text.
            get { return Version + " " + Resources.About_Build + " " + Build; }
        }
    }

    public class TSACData
    {
        public TSACData()
        {
            IsVisible = Visibility.Visible;
        }

        public bool ControlSettingsBtnEnabled { get; set; }

        public string UserName { get; set; }

        public RoutedEventHandler Handler { get; set; }

        public Visibility IsVisible { get; set; }
    }

    public class TCollaborativeData
    {
        public string Version { get; set; }

        public EApplicationMode RealMode { get; set; }

        public EApplicationMode CurrentMode { get; set; }

        public Visibility IsVisible
        {
            get
            {
                // Shown only when the real mode is collaborative; CurrentMode has no effect on
                // visibility.
                return RealMode == EApplicationMode.eApplicationMode_Collaborative_1 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string Information
        {
            get
            {
                // Matching modes give the OK text with the version in {0}; a mismatch gives the
                // error text, which contains no version.
                if (RealMode == CurrentMode)
                {
                    return string.Format(Resources.Collaborative_OK, Version);
                }
                return Resources.Collaborative_ERROR;
            }
        }

        public enum EApplicationMode
        {
            eApplicationMode_Normal = 0,
            eApplicationMode_Collaborative_1 = 1,
        }
    }

    public class TTechnicalInformationDlgData
    {
        public TTechnicalInformationDlgData()
        {
            // Queries the host at this point, so creating this object waits for WMI and drive
            // access.
            SystemInfoData = new TSystemInfoData();
            ProtectionInfoData = new TProtectionInfo();
            LogPreviewData = new LogPreviewLoader("");
            VerInfoData = new TVersionInformationsData();
            SACData = new TSACData();
            CollaborativeData = new TCollaborativeData();
        }

        public TSystemInfoData SystemInfoData { get; set; }

        public TProtectionInfo ProtectionInfoData { get; set; }

        public LogPreviewLoader LogPreviewData { get; set; }

        public TVersionInformationsData VerInfoData { get; set; }

        public TSACData SACData { get; set; }

        public TCollaborativeData CollaborativeData { get; set; }
    }
}
