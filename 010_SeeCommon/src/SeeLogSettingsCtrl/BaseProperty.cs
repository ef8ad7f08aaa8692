/*
 * Defines named, typed setting values for a log configuration view, and each setter calls
 * NotifyPropertyChanged with the name of the property it set. BaseProperty holds the shared Name,
 * and each subclass adds a Value of one type. This lets a target keep mixed settings in one
 * BaseProperty array and relay their changes. The setters notify even when the new value equals
 * the old one.
 */
namespace SeeCommon.SeeLogSettingsCtrl
{
    internal class BaseProperty : NotifyPropertyChangedImpl
    {
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }
    }

    internal class StringProperty : BaseProperty
    {
        private string _Value;

        public string Value
        {
            get { return _Value; }
            set { _Value = value; NotifyPropertyChanged("Value"); }
        }
    }

    internal class UIntProperty : BaseProperty
    {
        /// <summary>
        /// Used for the syslog port, so negative values cannot be stored.
        /// </summary>
        private uint _Value;

        public uint Value
        {
            get { return _Value; }
            set { _Value = value; NotifyPropertyChanged("Value"); }
        }
    }

    internal class EnumProperty : BaseProperty
    {
        /// <summary>
        /// Holds an ElogLevel, the type that the Level entries of both targets edit.
        /// </summary>
        private ElogLevel _Value;

        public ElogLevel Value
        {
            get { return _Value; }
            set { _Value = value; NotifyPropertyChanged("Value"); }
        }
    }

    internal class MaxFileSizeProperty : BaseProperty
    {
        private int _Value;

        public int Value
        {
            get { return _Value; }
            set { _Value = value;  NotifyPropertyChanged("Value"); }
        }

    }

    internal class MaxDaysDurationProperty : BaseProperty
    {
        private int _Value;

        public int Value
        {
            get { return _Value; }
            set { _Value = value; NotifyPropertyChanged("Value"); }
        }
    }

    internal class LogRotationProperty : BaseProperty
    {
        private ElogRotation _Value;

        public ElogRotation Value
        {
            get { return _Value; }
            set { _Value = value; NotifyPropertyChanged("Value"); }
        }
    }

    internal class FolderProperty : BaseProperty
    { 
        private string _Value;

        public string Value
        {
            get { return _Value; }
            set { _Value = value; NotifyPropertyChanged("Value"); }
        }
    }
}
