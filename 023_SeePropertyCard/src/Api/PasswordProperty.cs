using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.Api.Scripts;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Arguments of password strength evaluation event.
    /// </summary>
    public class CustomPasswordStrengthEventArgs : EventArgs
    {
        /// <summary>
        /// Password.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Password strength.
        /// </summary>
        public PasswordStrength PasswordStrength { get; set; }
    }
    /// <summary>
    /// Represents property of type password.
    /// </summary>
    public class PasswordProperty : Property<string>
    {
        /// <summary>
        /// Password strength evaluation event handler.
        /// </summary>
        /// <param name="eventArgs">Arguments of password strength evaluation event.</param>
        public delegate void CustomPasswordStrengthEventHandler(object sender, CustomPasswordStrengthEventArgs eventArgs);

        /// <summary>
        /// Occurs when password strength is evaluated.
        /// </summary>
        public event CustomPasswordStrengthEventHandler CustomPasswordStrength;

        /// <summary>
        /// Creates new instance of <see cref="PasswordProperty"/>.
        /// </summary>
        /// <param name="document">Card document, that contains this property.</param>
        internal PasswordProperty(ApiDocument document)
            : base(document)
        {
            // The command is created once here, so any view bound to it sends the editor's
            // strength events to InternalCustomPasswordStrength.
            CustomPasswordStrengthCommand = new DelegateCommand<PasswordStrengthEventArgs>(InternalCustomPasswordStrength);
        }

        #region Default values

        /// <summary>
        /// Default password-hiding character.
        /// </summary>
        internal static char DefaultPasswordChar = '●';
        /// <summary>
        /// Default maximal length for property of type password.
        /// </summary>
        internal static readonly int DefaultMaxLength = 0;
        /// <summary>
        /// Default minimal length for property of type password.
        /// </summary>
        internal static readonly int DefaultMinLength = 0;

        #endregion

        #region XML attribute definitions

        /// <summary>
        /// Contains XML helpers, used during property serialization and deserialization
        /// </summary>
        internal static class PasswordPropertyDefinitionXml
        {
            /// <summary>
            /// Password-hiding character
            /// </summary>
            public static readonly string AttributePasswordChar = "PasswordChar";

            /// <summary>
            /// Maximal allowed length of password characters.
            /// </summary>
            public static readonly string AttributePasswordMaxLength = "MaxLength";
            /// <summary>
            /// Minimal allowed length of password characters.
            /// </summary>
            public static readonly string AttributePasswordMinLength = "MinLength";
        }

        #endregion

        /// <summary>
        /// Checks if property value is correct.
        /// For password the method also checks maximal and minimal value length constraints.
        /// </summary>
        /// <param name="value">New value which needs to be checked.</param>
        /// <param name="useScript">If this parameter is true, the embedded validation script would be used for validation as well.</param>
        /// <returns>Enum value, which determines status of property validation.</returns>
        public override EValidationStatus CheckValue(object value, bool useScript)
        {
            EValidationStatus status = base.CheckValue(value, useScript);

            if (status == EValidationStatus.eSucceeded)
            {
                string str = value as string;
                // A null value always fails; a zero limit means that bound is not checked.
                if ((str == null) || ((MinLength != 0) && (str.Length < MinLength)) || ((MaxLength != 0) && (str.Length > MaxLength)))
                {
                    // Length rules are applied only when the base checks (mandatory and script)
                    // have already passed.
                    status = EValidationStatus.eError_IncorrectValue;
                }
            }

            return status;
        }

        /// <summary>
        /// Converts a string value into real property type.
        /// As value of the property has the same type as a value of the constructor, the method returns the passed argument.
        /// </summary>
        /// <param name="value">String representation of the property value. Has no any effect.</param>
        /// <returns>Converted string value.</returns>
        protected override string ConvertValueFromString(string value)
        {
            return value;
        }

        /// <summary>
        /// Gets string representation of the property value.
        /// </summary>
        /// <param name="value">Real property value.</param>
        /// <returns>String representation of the property value.</returns>
        protected override string ConvertValueToString(string value)
        {
            return value;
        }

        /// <summary>
        /// Called when password strength has been changed.
        /// </summary>
        /// <param name="passwordStrengthEventArgs">Password strength evaluation event args.</param>
        private void InternalCustomPasswordStrength(PasswordStrengthEventArgs passwordStrengthEventArgs)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate.
            CustomPasswordStrengthEventHandler handler = CustomPasswordStrength;
            if (handler != null)
            {
                //Arguments which will be transmitted into the event handler.
                CustomPasswordStrengthEventArgs eventArgs = new CustomPasswordStrengthEventArgs()
                                                            {
                                                                Password = passwordStrengthEventArgs.Password.ToString(),
                                                                PasswordStrength = ConvertToPasswordStrength(passwordStrengthEventArgs.PasswordStrength)
                                                            };

                //Calls password strength evaluation event handler.
                handler(this, eventArgs);

                //Update password strength.
                passwordStrengthEventArgs.PasswordStrength = ConvertToInternalPasswordStrength(eventArgs.PasswordStrength);

                //Store for future use.
                InternalPasswordStrength = passwordStrengthEventArgs.PasswordStrength;
            }
        }

        /// <summary>
        /// Converts password strength evaluation method internalp password strength evaluation value type to API type.
        /// </summary>
        /// <param name="passwordStrength">Internal password strength.</param>
        /// <returns>Password strength, converted into a valid API type.</returns>
        private PasswordStrength ConvertToPasswordStrength(DevExpress.Xpf.Editors.PasswordStrength passwordStrength)
        {
            // Each editor level maps one step up on the API scale: None→Weak, Weak→Fair,
            // Medium→Good, Strong→Strong.
            switch (passwordStrength)
            {
                case DevExpress.Xpf.Editors.PasswordStrength.None: { return PasswordStrength.Weak; }
                case DevExpress.Xpf.Editors.PasswordStrength.Weak: { return PasswordStrength.Fair; }
                case DevExpress.Xpf.Editors.PasswordStrength.Medium: { return PasswordStrength.Good; }
                case DevExpress.Xpf.Editors.PasswordStrength.Strong: { return PasswordStrength.Strong; }
            }

            // Any unmatched editor value is treated as the weakest API rating.
            return PasswordStrength.Weak;
        }

        /// <summary>
        /// Converts password strength evaluation method API value type to internal password strength evaluation value type.
        /// </summary>
        /// <param name="passwordStrength">Internal password strength.</param>
        /// <returns>API password strength, converted into the internal one.</returns>
        private DevExpress.Xpf.Editors.PasswordStrength ConvertToInternalPasswordStrength(PasswordStrength passwordStrength)
        {
            // This is the inverse of ConvertToPasswordStrength, so a value passed through both
            // conversions comes back unchanged.
            switch (passwordStrength)
            {
                case PasswordStrength.Weak: { return DevExpress.Xpf.Editors.PasswordStrength.None; }
                case PasswordStrength.Fair: { return DevExpress.Xpf.Editors.PasswordStrength.Weak; }
                case PasswordStrength.Good: { return DevExpress.Xpf.Editors.PasswordStrength.Medium; }
                case PasswordStrength.Strong: { return DevExpress.Xpf.Editors.PasswordStrength.Strong; }
            }

            // Any unmatched API value is treated as the editor's None level.
            return DevExpress.Xpf.Editors.PasswordStrength.None;
        }


        /// <summary>
        /// Checks if property can handle given script, override to implement custom scripts execution
        /// </summary>
        protected override bool CanHandlePropertyScriptImpl(PropertyScriptType scriptType)
        {
            return scriptType == PropertyScriptType.GetFilterPopupDisplayValue ||
                scriptType == PropertyScriptType.ButtonClicked;
        }

        /// <summary>
        /// Command invoked when password strength evaluation takes place.
        /// </summary>
        public ICommand CustomPasswordStrengthCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Property API type.
        /// </summary>
        public override PropertyType PropertyType
        {
            get
            {
                return PropertyType.PasswordProperty;
            }
        }

        /// <summary>
        /// Gets or sets character used to hide password characters.
        /// </summary>
        public char PasswordChar
        {
            get
            {
                return passwordChar;
            }
            set
            {
                if (!EqualityComparer<char>.Default.Equals(passwordChar, value))
                {
                    passwordChar = value;
                    // Changing the mask character raises the same full value-change notification
                    // as a value edit, so dependent state is refreshed.
                    OnValueChanged(true, true, true, true);
                }
            }
        }

        /// <summary>
        /// Gets current and previous property values.
        /// </summary>
        public override string ToolTip
        {
            get
            {
                // The tooltip never shows either password; both the current and the previous slot
                // show the confidential placeholder text.
                StringBuilder toolTip = new StringBuilder();
                toolTip.AppendLine(Properties.Resources.ToolTip_CurrentValue);
                toolTip.AppendLine(Properties.Resources.ToolTip_Confidential);
                toolTip.AppendLine();
                toolTip.AppendLine(Properties.Resources.ToolTip_PreviousValue);
                toolTip.AppendLine(Properties.Resources.ToolTip_Confidential);

                return toolTip.ToString();
            }
        }

        /// <summary>
        /// Gets or sets maximal length of password characters.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                // There is no range check here; zero means no limit, and MinLength is not compared
                // against MaxLength.
                maxLength = value;
                RaisePropertyChanged("MaxLength");
            }
        }

        /// <summary>
        /// Gets or sets minimal length of password characters.
        /// </summary>
        public int MinLength
        {
            get
            {
                return minLength;
            }
            set
            {
                minLength = value;
                RaisePropertyChanged("MinLength");
            }
        }

        /// <summary>
        /// Gets or sets current password strength.
        /// </summary>
        public DevExpress.Xpf.Editors.PasswordStrength InternalPasswordStrength
        {
            get;
            set;
        }

        /// <summary>
        /// Current password strength.
        /// </summary>
        public PasswordStrength PasswordStrength
        {
            get
            {
                return ConvertToPasswordStrength(InternalPasswordStrength);
            }
        }

        #region Serialization/Deserialization

        /// <summary>
        /// Checks if property can serialize it's settings
        /// </summary>
        internal override bool CanSerializeDefinitionSettings
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Deserializes settings when deserializing definition xml
        /// </summary>
        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);

            char passwordChar;
            // Each attribute is applied only when it is present and parses, so missing or
            // malformed entries keep the current setting.
            if (char.TryParse(element.XGetAttribute(PasswordPropertyDefinitionXml.AttributePasswordChar), out passwordChar))
            {
                PasswordChar = passwordChar;
            }

            int maxLength;
            if (int.TryParse(element.XGetAttribute(PasswordPropertyDefinitionXml.AttributePasswordMaxLength), out maxLength))
            {
                MaxLength = maxLength;
            }

            int minLength;
            if (int.TryParse(element.XGetAttribute(PasswordPropertyDefinitionXml.AttributePasswordMinLength), out minLength))
            {
                MinLength = minLength;
            }
        }

        /// <summary>
        /// Serializes settings when serializing definition xml
        /// </summary>
        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);

            // Default settings are left out of the XML, and on reading, absent attributes keep the
            // defaults.
            if (PasswordChar != DefaultPasswordChar)
            {
                element.XSetAttribute(PasswordPropertyDefinitionXml.AttributePasswordChar, PasswordChar.ToString());
            }
            if (MaxLength != 0)
            {
                element.XSetAttribute(PasswordPropertyDefinitionXml.AttributePasswordMaxLength, MaxLength.ToString());
            }
            if (MinLength != 0)
            {
                element.XSetAttribute(PasswordPropertyDefinitionXml.AttributePasswordMinLength, MinLength.ToString());
            }
        }

        #endregion Serialization/Deserialization

        /// <summary>
        /// Password-hiding character.
        /// </summary>
        private char passwordChar = DefaultPasswordChar;

        /// <summary>
        /// Maximal length of property of type password.
        /// </summary>
        private int maxLength = DefaultMaxLength;

        /// <summary>
        /// Minimal length of property of type password.
        /// </summary>
        private int minLength = DefaultMinLength;
    }
}
