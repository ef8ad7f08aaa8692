/*
 * Models editable log output settings for a log file, a syslog server and the event log, as
 * objects that raise change notifications. Each target keeps its settings in a Values array of
 * small typed property objects, and its named accessors read and write fixed slots of that array
 * by cast. The constructor forwards each slot's change event under the setting's name, so
 * listeners see edits made through either the array or the accessors. IsCorrect gives each
 * target's own validity rule, and the property classes differ only in the type of their Value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SeeCommon.Properties;

namespace SeeCommon.SeeLogSettingsCtrl
{
    #region Config targets

    /// <summary>
    /// File target; it defaults to the desktop folder, error level, rotation disabled and both
    /// limits set to 1.
    /// </summary>
    internal class XmlTarget : BaseTarget
    {
        /// <summary>
        /// Slot order is fixed: folder, level, rotation, maximum file size, then maximum days. The
        /// accessors cast by index, so inserting or reordering slots breaks them with invalid
        /// casts.
        /// </summary>
        public BaseProperty[] Values { get; private set; }

        /// <summary>
        /// The concurrent write settings live outside Values, so they have no forwarded slot
        /// events; null means not set.
        /// </summary>
        private Nullable<Boolean> _ConcurrentWrites;
        public Nullable<Boolean> ConcurrentWrites 
        {
            get { return _ConcurrentWrites; }
            set
            {
                _ConcurrentWrites = value;
                NotifyPropertyChanged(nameof(ConcurrentWrites));
            }
        }

        private Nullable<Int32> _ConcurrentWriteAttempts;
        public Nullable<Int32> ConcurrentWriteAttempts 
        {
            get { return _ConcurrentWriteAttempts; }
            set
            {
                _ConcurrentWriteAttempts = value;
                NotifyPropertyChanged(nameof(ConcurrentWriteAttempts));
            }
        }

        private Nullable<Int32> _ConcurrentWriteAttemptDelay;
        public Nullable<Int32> ConcurrentWriteAttemptDelay 
        {
            get { return _ConcurrentWriteAttemptDelay; }
            set
            {
                _ConcurrentWriteAttemptDelay = value;
                NotifyPropertyChanged(nameof(ConcurrentWriteAttemptDelay));
            }
        }

        public XmlTarget()
        {
            Values = new BaseProperty[] 
                { 
                    new FolderProperty() {Name = Resources.LogConfig_Folder, Value = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) },
                    new EnumProperty() { Name = Resources.LogConfig_Level, Value = ElogLevel.eError },
                    new LogRotationProperty() {Name = Resources.LogConfig_Rotation, Value = ElogRotation.Disable },
                    new MaxFileSizeProperty() {Name = Resources.LogConfig_MaxFileSize, Value = 1 },
                    new MaxDaysDurationProperty() { Name = Resources.LogConfig_MaxDaysDuration, Value = 1 }
                };

            // Slot 0 is forwarded as Folder although its accessor is Directory, so setting
            // Directory raises both names. The other accessors raise their own name twice, once
            // from the slot and once directly.
            Values[0].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Folder"); };
            Values[1].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Level"); };
            Values[2].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Rotation"); };
            Values[3].PropertyChanged += (sender, e) => { NotifyPropertyChanged("MaxFileSize"); };
            Values[4].PropertyChanged += (sender, e) => { NotifyPropertyChanged("MaxDaysDuration"); };

            AdditionalAttributes = new List<Tuple<string, string>>();
        }

        public string Directory
        {
            get { return ((FolderProperty)Values[0]).Value; }
            set 
            {
                ((FolderProperty)Values[0]).Value = value;
                NotifyPropertyChanged(nameof(Directory));
            }
        }

        public ElogLevel Level
        {
            get { return ((EnumProperty)Values[1]).Value; }
            set 
            {
                ((EnumProperty)Values[1]).Value = value;
                NotifyPropertyChanged(nameof(Level));
            }
        }

        public ElogRotation Rotation
        {
            get { return ((LogRotationProperty)Values[2]).Value; }
            set 
            {
                ((LogRotationProperty)Values[2]).Value = value;
                NotifyPropertyChanged(nameof(Rotation));
            }
        }

        public int MaxFileSize
        {
            get { return ((MaxFileSizeProperty)Values[3]).Value; }
            set 
            {
                ((MaxFileSizeProperty)Values[3]).Value = value;
                NotifyPropertyChanged(nameof(MaxFileSize));
            }
        }

        public int MaxDaysDuration
        {
            get { return ((MaxDaysDurationProperty)Values[4]).Value; }
            set 
            {
                ((MaxDaysDurationProperty)Values[4]).Value = value;
                NotifyPropertyChanged(nameof(MaxDaysDuration));
            }
        }

        public string Name
        {
            get { return Resources.LogConfig_LogUsingFile; }
        }

        /// <summary>
        /// A blank directory is always invalid. With BySize rotation, MaxFileSize must lie in 1 to
        /// 100, so 0 or 101 fails and 100 passes; ByDays applies the same range to MaxDaysDuration.
        /// For any other rotation only the directory is checked.
        /// </summary>
        public override bool IsCorrect()
        {
            Boolean isCorrect = true;

            isCorrect = !String.IsNullOrWhiteSpace(Directory);
            if (isCorrect)
            {
                switch (Rotation)
                {
                    case ElogRotation.BySize:
                        isCorrect = MaxFileSize > 0 && MaxFileSize <= 100;
                        break;
                    case ElogRotation.ByDays:
                        isCorrect = MaxDaysDuration > 0 && MaxDaysDuration <= 100;
                        break;
                    default:
                        break;
                }
            }

            return isCorrect;
        }

        /// <summary>
        /// Extra name and value pairs, empty by default; IsCorrect does not look at them.
        /// </summary>
        public List<Tuple<string, string>> AdditionalAttributes { get; set; }
    }

    /// <summary>
    /// Syslog target with slots for server, port and level; it defaults to the local address, the
    /// standard syslog port 514 and error level.
    /// </summary>
    internal class SysLogTarget : BaseTarget
    {
        public BaseProperty[] Values { get; private set; }

        public SysLogTarget()
        {
            Values = new BaseProperty[] 
                { 
                    new StringProperty() { Name = Resources.LogConfig_Server, Value = "127.0.0.1" },
                    new UIntProperty() {Name = (Resources.LogConfig_Port), Value = 514 },
                    new EnumProperty() {Name = (Resources.LogConfig_Level), Value = ElogLevel.eError }
                };

            Values[0].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Server"); };
            Values[1].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Port"); };
            Values[2].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Level"); };

            AdditionalAttributes = new List<Tuple<string, string>>();
        }

        public string Server
        {
            get { return ((StringProperty)Values[0]).Value; }
            set 
            {
                ((StringProperty)Values[0]).Value = value;
                NotifyPropertyChanged(nameof(Server));
            }
        }

        public UInt32 Port
        {
            get { return ((UIntProperty)Values[1]).Value; }
            set 
            {
                ((UIntProperty)Values[1]).Value = value;
                NotifyPropertyChanged(nameof(Port));
            }
        }

        public ElogLevel Level
        {
            get { return ((EnumProperty)Values[2]).Value; }
            set 
            {
                ((EnumProperty)Values[2]).Value = value;
                NotifyPropertyChanged(nameof(Level));
            }
        }

        public string Name
        {
            get { return Resources.LogConfig_LogUsingSyslogServer; }
        }

        /// <summary>
        /// Only the server text is checked; the port is accepted as stored, including 0.
        /// </summary>
        public override bool IsCorrect()
        {
            return !String.IsNullOrWhiteSpace(Server);
        }

        public List<Tuple<string, string>> AdditionalAttributes { get; set; }
    }

    /// <summary>
    /// Event log target with a single level slot.
    /// </summary>
    internal class EventLogTarget : BaseTarget
    {
        public BaseProperty[] Values { get; private set; }

        public EventLogTarget()
        {
            Values = new BaseProperty[] 
                { 
                    new EnumProperty() {Name = (Resources.LogConfig_Level), Value = ElogLevel.eError }
                };

            Values[0].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Level"); };

            AdditionalAttributes = new List<Tuple<string, string>>();
        }

        public ElogLevel Level
        {
            get { return ((EnumProperty)Values[0]).Value; }
            set 
            {
                ((EnumProperty)Values[0]).Value = value;
                NotifyPropertyChanged(nameof(Level));
            }
        }

        public string Name
        {
            get { return Resources.LogConfig_LogUsingEventlogServer; }
        }

        /// <summary>
        /// No setting here can be invalid, so this always passes.
        /// </summary>
        public override bool IsCorrect()
        {
            return true;
        }

        public List<Tuple<string, string>> AdditionalAttributes { get; set; }
    }
    #endregion

    #region Properties

    /// <summary>
    /// Base for all setting slots. Name is the display label, filled from resources by the targets,
    /// and every change raises a notification for the member that changed.
    /// </summary>
    internal class BaseProperty : NotifyPropertyChangedImpl
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set 
            {
                _Name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }
    }

    internal class StringProperty : BaseProperty
    {
        private string _Value;

        public string Value
        {
            get { return this._Value; }
            set 
            {
                _Value = value;
                NotifyPropertyChanged(nameof(Value));
            }
        }
    }

    /// <summary>
    /// Unsigned, so a negative port cannot be stored.
    /// </summary>
    internal class UIntProperty : BaseProperty
    {
        private UInt32 _Value;
        public UInt32 Value
        {
            get { return this._Value; }
            set 
            {
                _Value = value;
                NotifyPropertyChanged(nameof(Value));
            }
        }
    }

    /// <summary>
    /// Holds only a log level; XmlTarget's rotation uses LogRotationProperty instead.
    /// </summary>
    internal class EnumProperty : BaseProperty
    {
        private ElogLevel _Value;
        public ElogLevel Value
        {
            get { return this._Value; }
            set 
            {
                _Value = value;
                NotifyPropertyChanged(nameof(Value));
            }
        }
    }

    /// <summary>
    /// No range check is made here; the 1 to 100 limit is enforced only by XmlTarget.IsCorrect when
    /// rotating by size.
    /// </summary>
    internal class MaxFileSizeProperty : BaseProperty
    {
        private int _Value;
        public int Value
        {
            get { return this._Value; }
            set 
            {
                _Value = value;
                NotifyPropertyChanged(nameof(Value));
            }
        }
    }

    /// <summary>
    /// Also unchecked here; XmlTarget.IsCorrect applies the 1 to 100 limit only when rotating by
    /// days.
    /// </summary>
    internal class MaxDaysDurationProperty : BaseProperty
    {
        private int _Value;
        public int Value
        {
            get { return this._Value; }
            set 
            {
                _Value = value;
                NotifyPropertyChanged(nameof(Value));
            }
        }
    }

    internal class LogRotationProperty : BaseProperty
    {
        private ElogRotation _Value;
        public ElogRotation Value
        {
            get { return this._Value; }
            set 
            {
                _Value = value;
                NotifyPropertyChanged(nameof(Value));
            }
        }
    }

    /// <summary>
    /// Separate string holder for the directory slot; it performs no path checks.
    /// </summary>
    internal class FolderProperty : BaseProperty
    {
        private string _Value;
        public string Value
        {
            get { return this._Value; }
            set 
            {
                _Value = value;
                NotifyPropertyChanged(nameof(Value));
            }
        }
    }

    #endregion
}
