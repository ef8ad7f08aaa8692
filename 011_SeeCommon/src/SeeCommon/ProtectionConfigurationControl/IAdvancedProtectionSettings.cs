namespace SeeCommon.ProtectionConfigurationControl
{
    /// <summary>
    /// Where the advanced protection settings dialog keeps its window placement and layout.
    /// </summary>
    public interface IAdvancedProtectionSettings
    {
        string AdvancedSettingsDialogWindowLayout { get; set; }

        string AdvancedSettingsDialogWindowPlacement { get; set; }

        void Save();
    }
}
