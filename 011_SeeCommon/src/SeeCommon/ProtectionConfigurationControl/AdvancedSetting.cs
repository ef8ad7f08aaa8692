/*
 * Holds one advanced protection option as a bindable object: a fixed Name plus DisplayName and
 * Setting values that raise PropertyChanged when they change, so bound WPF controls refresh.
 */
using System;
using System.ComponentModel;


namespace SeeCommon.ProtectionConfigurationControl
{
    public class AdvancedSetting : INotifyPropertyChanged
    {
        private string displayName;
        private string setting;

        /// <summary>
        /// Name raises no change notification, so bindings will not see later changes to it.
        /// </summary>
        public string Name { get; set; }

        public string DisplayName
        {
            get { return displayName; }
            set
            {
                // Assigning an equal string is skipped, so it raises no event.
                if (displayName != value)
                {
                    displayName = value;
                    NotifyPropertyChanged("DisplayName");
                }
            }
        }

        public string Setting
        {
            get { return setting; }
            set
            {
                if(setting != value)
                {
                    setting = value;
                    NotifyPropertyChanged("Setting");
                }
            }
        }

        public AdvancedSetting(string name, string displayName, string setting)
        {
            this.Name = name;
            // Assigning through the properties runs their change checks, but no handler can be
            // attached yet, so no event reaches anyone.
            this.DisplayName = displayName;
            this.Setting = setting;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(String propName)
        {
            if(this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
