using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    abstract class BaseProperty
    {
        //common width for properties names
        protected static double _NameMinLength = 120;

        protected string _Name;

        protected bool _Editable;

        public string Name { get { return _Name; } }
        public bool Editable { get { return _Editable; } }

        public abstract System.Windows.FrameworkElement GetPropertyUI();
        //retrieves the data stored in the ui and sets the UI as null (if ui is not going to be used any longer)
        public abstract void UpdateData(bool removeUI);

        /// <summary>
        /// Returns a copy of the stored values only; any live UI is not carried over.
        /// </summary>
        public abstract BaseProperty Clone();

        /// <summary>
        /// Checks an incoming property against this one, used as the reference. On success it may
        /// copy fixed settings onto the incoming property.
        /// </summary>
        public abstract bool ValidateProperty(BaseProperty prop);


        protected BaseProperty()
        {
        }
    }
}
