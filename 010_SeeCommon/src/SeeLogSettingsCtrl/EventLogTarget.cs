/*
 * An event-log target with one editable setting, the log level, which defaults to eError. The
 * level can be edited generically through Values or through the typed Level property, and a change
 * made through Values[0] is passed on as a Level notification.
 */
using System;
using System.Collections.Generic;

namespace SeeCommon.SeeLogSettingsCtrl
{
    internal class EventLogTarget : BaseTarget
    {
        public EventLogTarget()
        {
            Values =new BaseProperty[]
            {
                new EnumProperty()
                {
                    Name = Properties.Resources.LogConfig_Level,
                    Value = ElogLevel.eError
                }
            };
            Values[0].PropertyChanged += (sender, e) => { NotifyPropertyChanged("Level"); };
            AdditionalAttributes = new List<Tuple<string, string>>();
        }
        public BaseProperty[] Values { get; private set; }

        public ElogLevel Level
        {
            // Reads Values[0] by cast, so the array built in the constructor must keep the
            // EnumProperty first.
            get { return ((EnumProperty)Values[0]).Value; }
            set { ((EnumProperty)Values[0]).Value = value; NotifyPropertyChanged("Level"); }
        }
        public string Name
        {
            get { return Properties.Resources.LogConfig_LogUsingEventlogServer; }
        }
        /// <summary>
        /// None of its settings can be invalid, so it always reports true.
        /// </summary>
        public override bool IsCorrect()
        {
            return true;
        }

        public List<Tuple<string, string>> AdditionalAttributes { get; set; }
    }
}
