/*
 * Declares the contract for a control that edits connection properties, plus delegates shaped like
 * a property descriptor's per-component operations: reset check, child properties, get, reset, set
 * and serialize check.
 */
using System;
using System.ComponentModel;

namespace See.Common.ConnectionUI
{
    public interface IDataConnectionUIControl
    {
        void Initialize(IDataConnectionProperties connectionProperties);
        /// <summary>
        /// Takes no argument, so the properties object reaches the control only through Initialize.
        /// </summary>
        void LoadProperties();
    }

    internal delegate bool CanResetValueHandler(object component);
    internal delegate PropertyDescriptorCollection GetChildPropertiesHandler(object instance, Attribute[] filter);
    internal delegate object GetValueHandler(object component);
    internal delegate void ResetValueHandler(object component);
    internal delegate void SetValueHandler(object component, object value);
    internal delegate bool ShouldSerializeValueHandler(object component);
}
