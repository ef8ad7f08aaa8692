namespace SeePropertyCard.Properties
{
    /// <summary>
    /// User settings of the property card (editor window position, multiline editor metrics).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public double MultilineStringPropertyEditor_Left
        {
            get { return ((double)(this["MultilineStringPropertyEditor_Left"])); }
            set { this["MultilineStringPropertyEditor_Left"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public double MultilineStringPropertyEditor_Top
        {
            get { return ((double)(this["MultilineStringPropertyEditor_Top"])); }
            set { this["MultilineStringPropertyEditor_Top"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("22")]
        public double MultilineStringProperty_FirstLineHeight
        {
            get { return ((double)(this["MultilineStringProperty_FirstLineHeight"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16")]
        public double MultilineStringProperty_DefaultNewLineHeight
        {
            get { return ((double)(this["MultilineStringProperty_DefaultNewLineHeight"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MultilineStringProperty_DefaultRowLinesNumber
        {
            get { return ((int)(this["MultilineStringProperty_DefaultRowLinesNumber"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4000")]
        public int MultilineStringProperty_MaxTextBytes
        {
            get { return ((int)(this["MultilineStringProperty_MaxTextBytes"])); }
        }
    }
}
