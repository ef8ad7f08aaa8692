/*
 * Reports a validation script error for a property together with its error text.
 */
using System;

namespace SeePropertyCard.Api
{
    public class ValidationScriptErrorEventArgs : EventArgs
    {
        #region Declaration
        protected PropertyBase _Property;
        protected string _Error;

        /// <summary>
        /// Script is not stored; it is read from the property's ValidationScript on each access, so
        /// it reflects whatever script the property holds at that moment.
        /// </summary>
        public ValidationScript Script
        { get { return this._Property.ValidationScript; } }

        public PropertyBase Property
        { get { return _Property; } }

        public string Error
        { get { return _Error; } }

        #endregion Declaration

        #region Constructors
        public ValidationScriptErrorEventArgs(PropertyBase property, string error)
        {
            this._Property = property;
            this._Error = error;
        }

        #endregion Constructors
    }
}
