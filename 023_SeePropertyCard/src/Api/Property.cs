/*
 * Generic value tracking for card properties: each instance holds a current, previous, reference
 * and default value of type T, and a subclass supplies only the two string conversions. The Value
 * setter notifies only on a real change; accepting copies current into previous, and restoring
 * copies previous back into current. Loading a definition reads the read-only and mandatory flags
 * and the default and reference values, then sets Value to the default and PreviousValue to the
 * reference. Loading content afterwards sets Value from XML and, when no previous value exists,
 * seeds one. PropertyActivator creates property subclasses by type name through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

using DevExpress.Mvvm;

using SeePropertyCard.Api.Extensions;
using SeePropertyCard.Api.Scripts;
using SeePropertyCard.Api.Tracing;

namespace SeePropertyCard.Api
{
    public abstract class Property<T> : Property
    {
        /// <summary>
        /// Backing fields for the four tracked values; a subclass that overrides Value writes
        /// _Value directly, and such a write raises no notification unless it calls OnValueChanged
        /// itself.
        /// </summary>
        protected T _Value;
        protected T _ReferenceValue;
        protected T _DefaultValue;
        protected T _PreviousValue;

        /// <summary>
        /// These two conversions are the only abstract members; they feed XML serialization,
        /// GetStringValue, SetStringValue and, by default, the display strings.
        /// </summary>
        protected abstract string ConvertValueToString(T value);
        protected abstract T ConvertValueFromString(string value);

        internal Property( ApiDocument document )
            : base( document )
        {
        }

        public virtual T Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // Assigning an equal value does nothing; for strings the default comparer compares
                // content, so setting "abc" over "abc" raises no OnValueChanged.
                if ( !EqualityComparer<T>.Default.Equals( _Value, value ) )
                {
                    _Value = value;
                    OnValueChanged( true, true, true, true );
                }
            }
        }
        public virtual T ReferenceValue
        {
            get
            {
                return _ReferenceValue;
            }
            set
            {
                // The check runs before the assignment, so the field is written only after
                // ValidateDesignTime returns.
                ValidateDesignTime();
                _ReferenceValue = value;
            }
        }
        public virtual T PreviousValue
        {
            get
            {
                return _PreviousValue;
            }
            set
            {
                _PreviousValue = value;
                // Changing the baseline recomputes the changed state, so IsValueChanged follows
                // the new PreviousValue without Value being touched.
                UpdateValueChanged();
            }
        }
        public virtual T DefaultValue
        {
            get
            {
                return _DefaultValue;
            }
            set
            {
                ValidateDesignTime();
                _DefaultValue = value;
            }
        }
        public virtual object BindingProxyValue
        {
            get
            {
                return Value;
            }
            set
            {
                // The cast throws InvalidCastException for an object of the wrong type, and
                // unboxing null throws when T is a value type.
                Value = ( T )value;
            }
        }

        public virtual bool CanRestoreReferenceValue
        {
            get
            {
                return !IsReferenceValue;
            }
        }

        protected internal EValidationStatus LastValidationStatus
        {
            get { return _ValueValidationStatus; }
        }

        #region Override

        public override bool CanRestoreValue
        {
            get
            {
                // A null previous value means there is no baseline; otherwise, e.g. previous "a"
                // and current "b" gives true, while both "a" gives false.
                if ( PreviousValue == null )
                    return false;
                return !EqualityComparer<T>.Default.Equals( PreviousValue, Value );
            }
        }
        public override bool CanAcceptValue
        {
            get
            {
                // A null current value cannot be accepted; previous null with current "x" gives
                // true, because the comparer treats null and "x" as unequal.
                if ( Value == null )
                    return false;
                return !EqualityComparer<T>.Default.Equals( PreviousValue, Value );
            }
        }

        public override int ActualImageIndex
        {
            get
            {
                ApiDocument.CustomizationSettingsSection settings = Document.CustomizationSettings;
                int? imageIndex = null;
                // The first matching state that has an icon wins: modified, then non-reference,
                // then mandatory; a changed value with no modified icon set falls through to the
                // later checks.
                if ( IsValueChanged && settings.ModifiedFieldsHighlight.Icon.HasValue )
                    imageIndex = settings.ModifiedFieldsHighlight.Icon;
                else if ( !IsReferenceValue && settings.ReferenceFieldsHighlight.Icon.HasValue )
                    imageIndex = settings.ReferenceFieldsHighlight.Icon;
                else if ( IsMandatory && settings.MandatoryFieldsHighlight.Icon.HasValue )
                    imageIndex = settings.MandatoryFieldsHighlight.Icon;
                if ( imageIndex.HasValue )
                {
                    return imageIndex.Value;
                }
                else
                {
                    return base.ActualImageIndex;
                }
            }
        }

        protected override void OnRestoreValue()
        {
            // IsValueChanged alone is enough to restore, so with a null PreviousValue the value
            // becomes null; the status is then set to eSucceeded without running CheckValue.
            if ( CanRestoreValue || IsValueChanged )
            {
                Value = PreviousValue;
                _ValueValidationStatus = EValidationStatus.eSucceeded;
                UpdateValueChanged();
            }
        }
        protected override void OnAcceptValue()
        {
            if ( CanAcceptValue || IsValueChanged )
            {
                PreviousValue = Value;
                UpdateValueChanged();
            }
        }
        protected internal override void OnDocumentModeChanging( DocumentMode currentMode, DocumentMode newMode )
        {
            // The changed state is recomputed before the base class handles the mode switch.
            UpdateValueChanged();
            base.OnDocumentModeChanging( currentMode, newMode );
        }
        public override void ResetValue()
        {
            if ( CanRestoreValue || IsValueChanged )
            {
                if ( Document.EventTrace != null )
                    Document.EventTrace.ReportMessage( "Reset value to: '{0}' (previous: '{1}')", PreviousValue, Value );
                OnRestoreValue();
            }
            // The validation status is cleared even when nothing was restored.
            _ValueValidationStatus = EValidationStatus.eSucceeded;
        }

        public override void AcceptValue()
        {
            if ( CanAcceptValue || IsValueChanged )
            {
                if ( Document.EventTrace != null )
                    Document.EventTrace.ReportMessage( "Accept new value: '{0}' (previous: '{1}')", Value, PreviousValue );
                OnAcceptValue();
            }
        }

        public override EValidationStatus CheckValue( object value, bool useScript )
        {
            if ( IsMandatory )
            {
                if ( value == null )
                    return EValidationStatus.eError_MandatoryField;
                // A non-null empty string fails as mandatory, but a whitespace-only string passes
                // this check; non-string values pass whenever they are non-null.
                if ( value is string && IsMandatory && string.IsNullOrEmpty( value as string ) )
                    return EValidationStatus.eError_MandatoryField;
            }

            // The script runs only after the mandatory checks pass, so eError_MandatoryField takes
            // precedence over eError_ValidationScript.
            if ( useScript && !ValidateWithScript( value ) )
            {
                return EValidationStatus.eError_ValidationScript;
            }
            return EValidationStatus.eSucceeded;
        }

        public override EValidationStatus ValidateValue()
        {
            // The result is cached in _ValueValidationStatus, which LastValidationStatus exposes.
            _ValueValidationStatus = CheckValue( Value, true );
            return _ValueValidationStatus;
        }

        public override string GetStringValue()
        {
            // A null conversion result becomes an empty string, so callers never get null here.
            return ConvertValueToString( Value ) ?? String.Empty;
        }
        public override object GetValue()
        {
            return Value;
        }
        public override void SetStringValue( string value )
        {
            Value = ConvertValueFromString( value );
        }

        public override object GetReferenceValue()
        {
            return ReferenceValue;
        }
        public override object GetDefaultValue()
        {
            return DefaultValue;
        }
        public override object GetPreviousValue()
        {
            return PreviousValue;
        }

        public override string ValueAsString
        {
            get
            {
                // Display strings go through ConvertDisplayValueToString, which a subclass can
                // override apart from the serialization conversion.
                return ConvertDisplayValueToString( Value );
            }
        }
        public override string PreviousValueAsString
        {
            get
            {
                return ConvertDisplayValueToString( PreviousValue );
            }
        }
        public override string ReferenceValueAsString
        {
            get
            {
                return ConvertDisplayValueToString( ReferenceValue );
            }
        }
        public override string DefaultValueAsString
        {
            get
            {
                return ConvertDisplayValueToString( DefaultValue );
            }
        }

        public override void RestoreDefinitionValue()
        {
            OnRestoreDefaultValue();
        }
        public override void RestoreDefinitionPreviousValue()
        {
            if ( IsValueChanged )
            {
                // Only a changed property has its previous value reset to the reference value.
                OnRestorePreviousValue();
            }
        }

        #endregion Override

        #region Serialization/Deserialization

        protected internal override void OnRestoreDefaultValue()
        {
            Value = DefaultValue;
        }

        protected internal virtual void OnSerializeDefinitionValues( ref XmlElement element )
        {
            // A value is written only when it is non-null and converts to a non-blank string, so a
            // whitespace-only default is not saved and stays unset after reloading.
            if ( DefaultValue != null )
            {
                string value = ConvertValueToString( DefaultValue );
                if ( !String.IsNullOrWhiteSpace( value ) )
                {
                    element.CreateSerialized( DefinitionXML.Element_DefaultValue ).XSetAttribute( DefinitionXML.Attribute_Value, value );
                }
            }
            if ( ReferenceValue != null )
            {
                string value = ConvertValueToString( ReferenceValue );
                if ( !String.IsNullOrWhiteSpace( value ) )
                {
                    element.CreateSerialized( DefinitionXML.Element_ReferenceValue ).XSetAttribute( DefinitionXML.Attribute_Value, value );
                }
            }
        }
        protected internal virtual void OnDeserializeDefinitionValues( ref XmlElement element )
        {
            XmlElement DefaultValueElement = element[ DefinitionXML.Element_DefaultValue ];
            XmlElement ReferenceValueElement = element[ DefinitionXML.Element_ReferenceValue ];

            // A missing element leaves the existing value in place; present elements go through
            // the setters, which run ValidateDesignTime.
            if ( DefaultValueElement != null )
            {
                DefaultValue = ConvertValueFromString( DefaultValueElement.XGetAttribute( DefinitionXML.Attribute_Value ) );
            }
            if ( ReferenceValueElement != null )
            {
                ReferenceValue = ConvertValueFromString( ReferenceValueElement.XGetAttribute( DefinitionXML.Attribute_Value ) );
            }
        }

        protected internal virtual void OnRestorePreviousValue()
        {
            PreviousValue = ReferenceValue;
        }

        internal override void OnSerializeDefinition( ref XmlElement element )
        {
            base.OnSerializeDefinition( ref element );

            element.XSetAttribute( DefinitionXML.Attribute_IsReadOnly, IsReadOnly );
            element.XSetAttribute( DefinitionXML.Attribute_IsMandatory, IsMandatory );

            OnSerializeDefinitionValues( ref element );
        }
        internal override void OnDeserializeDefinition( ref XmlElement element )
        {
            base.OnDeserializeDefinition( ref element );

            IsReadOnly = element.XGetAttribute( DefinitionXML.Attribute_IsReadOnly, false );
            IsMandatory = element.XGetAttribute( DefinitionXML.Attribute_IsMandatory, false );

            OnDeserializeDefinitionValues( ref element );
            // Order matters: values are read first, then Value takes the default and PreviousValue
            // takes the reference, so a fresh definition starts at its default with the reference
            // as baseline.
            OnRestoreDefaultValue();
            OnRestorePreviousValue();
        }

        internal override void OnSerializeContent( ref XmlElement element )
        {
            // If Value is null the default is written instead; with both null no value attribute
            // is written.
            if ( Value != null )
                element.XSetAttribute( DefinitionXML.Attribute_Value, ConvertValueToString( Value ) );
            else if ( DefaultValue != null )
                element.XSetAttribute( DefinitionXML.Attribute_Value, ConvertValueToString( DefaultValue ) );
            base.OnSerializeContent( ref element );
        }
        internal override void OnDeserializeContent( ref XmlElement element )
        {
            base.OnDeserializeContent( ref element );

            Value = ConvertValueFromString( element.XGetAttribute( XmlValues.Attribute_Value ) );
            if ( Document.EventTrace != null )
                Document.EventTrace.ReportEvent( this, "OnValueLoaded", "Value loaded: '{0}'", Value );
            // A previous value is seeded only when absent: the reference if set, else the loaded
            // value; e.g. no reference and loaded "abc" gives previous "abc", so the property
            // starts unchanged.
            if ( PreviousValue == null )
            {
                if ( ReferenceValue != null ) 
                {
                    PreviousValue = ReferenceValue;
                }
                else
                {
                    PreviousValue = Value;
                }
            }
            // Raised here in every case, since the Value setter stays silent when the loaded value
            // equals the current one.
            OnValueChanged(true, true, true,true);
        }

        #endregion Serialization/Deserialization

        protected virtual string ConvertDisplayValueToString( T value )
        {
            return ConvertValueToString( value );
        }
        
        /// <summary>
        /// Compares current value with two different values: 'previous' and reference.
        /// It compares the values and answers two questions:
        /// - Is current value equal to the previous value?
        /// - Is current value equal to the reference value?
        /// Item1 of the returned T2 is a flag, which tells if current value is equal to the previous value
        /// Item2 of the returned T2 is a flag, which tells if current value is equal to the reference value
        /// </summary>
        /// <returns>T2 value, where Item1 is a flag, which tells if current value is equal to the previous value, Item2 tells if current value is equal to the reference value</returns>
        public override Tuple<bool, bool> CompareValues()
        {
            bool isValueChanged = false;
            // A null previous or reference value counts as unchanged; e.g. previous "a", reference
            // null, value "b" returns (true, false).
            if(PreviousValue != null)
                isValueChanged = !EqualityComparer<T>.Default.Equals(PreviousValue, Value);
            bool isReferenceValueChanged = false;
            if(ReferenceValue != null)
                isReferenceValueChanged = !EqualityComparer<T>.Default.Equals(ReferenceValue, Value);
            return Tuple.Create(isValueChanged, isReferenceValueChanged);
        }
    }

    public static class PropertyActivator
    {
        public static PropertyBase ActivateInstance( ApiDocument document, string propertyType )
        {
            // The requested name is appended to PropertyBase's namespace; throwOnError is false,
            // so an unknown name yields null rather than an exception.
            Type type = Type.GetType( String.Format( "{0}.{1}", typeof( PropertyBase ).Namespace, propertyType ), false );
            if ( type == null || !type.IsSubclassOf( typeof( PropertyBase ) ) )
                return null;
            // Only non-public instance constructors are searched, matching the internal
            // constructors that take the document as their single argument.
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            return Activator.CreateInstance( type, flags, null, new object[] { document }, null ) as PropertyBase;
        }
        public static T ActivateInstance<T>( ApiDocument document ) where T : PropertyBase
        {
            // The simple type name of T is used, so T must sit in PropertyBase's namespace or the
            // result is null.
            return ActivateInstance( document, typeof( T ).Name ) as T;
        }
    }
}
