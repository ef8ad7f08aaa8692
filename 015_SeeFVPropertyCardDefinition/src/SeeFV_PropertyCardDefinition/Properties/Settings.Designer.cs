namespace SeeFV_PropertyCardDefinition.Properties
{
    /// <summary>
    /// The version of the definition XSD and the name of its embedded file.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3.18")]
        public string XsdVersion
        {
            get { return ((string)(this["XsdVersion"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ELVOTOR_PROPERTY_CARD_DEFINITION.xsd")]
        public string XsdFileName
        {
            get { return ((string)(this["XsdFileName"])); }
        }
    }
}
