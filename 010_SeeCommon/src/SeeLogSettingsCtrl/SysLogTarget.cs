using System;
using System.Collections.Generic;

namespace SeeCommon.SeeLogSettingsCtrl
{
    internal class SysLogTarget : BaseTarget
    {
        public SysLogTarget()
        {
            Values = new BaseProperty[]
            {
                new StringProperty()
                {
                    Name = Properties.Resources.LogConfig_Server,
                    Value = "127.0.0.1"
                },
                new UIntProperty()
                {
                    Name = Properties.Resources.LogConfig_Port,
                    Value = 514
                },
                new EnumProperty()
                {
                    Name = Properties.Resources.LogConfig_Level,
                    Value = ElogLevel.eError
                }
            };
            // Indices 0, 1 and 2 must match the array order above, because these handlers and the
            // typed properties both rely on it.
            Values[0].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Server"); };
            Values[1].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Port"); };
            Values[2].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Level"); };
            AdditionalAttributes = new List<Tuple<string, string>>();
        }
        public BaseProperty[] Values { get; private set; }
        public string Server
        {
            get { return ((StringProperty)Values[0]).Value; }
            set { ((StringProperty)Values[0]).Value = value; NotifyPropertyChanged("Server"); }
        }

        public uint Port
        {
            get { return ((UIntProperty)Values[1]).Value; }
            set { ((UIntProperty)Values[1]).Value = value; NotifyPropertyChanged("Port"); }
        }

        public ElogLevel Level
        {
            get { return ((EnumProperty)Values[2]).Value; }
            set { ((EnumProperty)Values[2]).Value = value; NotifyPropertyChanged("Level"); }
        }

        public string Name
        {
            get { return Properties.Resources.LogConfig_LogUsingSyslogServer; }
        }

        public override bool IsCorrect()
        {
            return !string.IsNullOrWhiteSpace(Server);
        }

        public List<Tuple<string,string>> AdditionalAttributes { get; set; }
    }
}
