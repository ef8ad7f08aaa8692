/*
 * Models a string-valued property with up to three attached buttons, each holding an image index
 * and an event type, plus a button count, an editability flag and an input mask. A click enters
 * through ClickButton, which checks the 0-based index and logs it to the document's event trace.
 * It then either hands the click to the document's handler or runs the property's ButtonClicked
 * scripts, passing a 1-based index in both cases. Button settings are written to and read back
 * from the definition XML, and attributes that hold their defaults are left out. The string value
 * itself passes through conversion unchanged.
 */
using System;
using SeePropertyCard.Api;
using SeePropertyCard.Api.Scripts;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    public class StringWithButtonsProperty : Property<string>
    {
        #region constructor
        /// <summary>
        /// Instantiates a new Property of type StringWithButtonsProperty
        /// </summary>
        internal StringWithButtonsProperty(ApiDocument document)
          : base(document)
        {
        }
        #endregion

        #region class StringWithButtonsPropertyDefinitionXML
        /// <summary>
        /// Defines attributes for serializing/deserializing
        /// </summary>
        internal static class StringWithButtonsPropertyDefinitionXML
        {
            /// <summary>
            /// Attribute names for the definition XML; the numbered Image and Event names map to
            /// array slots 0, 1 and 2 in that order.
            /// </summary>
            public static readonly string Attribute_ButtonImage1 = "ButtonImage1";
            public static readonly string Attribute_ButtonImage2 = "ButtonImage2";
            public static readonly string Attribute_ButtonImage3 = "ButtonImage3";
            public static readonly string Attribute_ButtonEvent1 = "ButtonEvent1";
            public static readonly string Attribute_ButtonEvent2 = "ButtonEvent2";
            public static readonly string Attribute_ButtonEvent3 = "ButtonEvent3";
            public static readonly string Attribute_ButtonCount = "ButtonCount";
            public static readonly string Attribute_Editable = "Editable";
            public static readonly string Attribute_Mask = "Mask";
        }
        #endregion

        #region Properties

        private string _Mask;

        /// <summary>
        /// One slot per button; -1 means no image, and it is also the value that serialization
        /// skips and deserialization falls back to.
        /// </summary>
        private int[] _ButtonImage = new int[] { -1, -1, -1 };

        /// <summary>
        /// Each slot starts as Internal, which routes a click to the document instead of to
        /// scripts. Only non-Internal values are written to XML.
        /// </summary>
        private ButtonEventType[] _ButtonEvent = new ButtonEventType[3] {ButtonEventType.Internal, ButtonEventType.Internal, ButtonEventType.Internal};

        /// <summary>
        /// A new property starts at 1, but deserializing an element with no ButtonCount attribute
        /// sets 0.
        /// </summary>
        private int _ButtonCount = 1;

        private bool _IsEditable = true;

        /// <summary>
        /// Returns the type of this property as enumeration.
        /// </summary>
        public override PropertyType PropertyType
        {
            get { return PropertyType.StringWithButtonsProperty; }
        }

        /// <summary>
        /// Gets or sets the Image of the attached Button with index 0
        /// </summary>
        public int ButtonImage1
        {
            get
            {
                return _ButtonImage[0];
            }
            // Unlike IsEditable and Mask, the button image, button event and ButtonCount setters
            // raise no PropertyChanged notification.
            set
            {
                _ButtonImage[0] = value;
            }
        }

        /// <summary>
        /// Gets or sets the Image of the attached Button with index 1
        /// </summary>
        public int ButtonImage2
        {
            get
            {
                return _ButtonImage[1];
            }
            set
            {
                _ButtonImage[1] = value;
            }
        }

        /// <summary>
        /// Gets or sets the Image of the attached Button with index 2
        /// </summary>
        public int ButtonImage3
        {
            get
            {
                return _ButtonImage[2];
            }
            set
            {
                _ButtonImage[2] = value;
            }
        }

        /// <summary>
        /// Gets or sets the event type of the attached Button with index 0
        /// </summary>
        public ButtonEventType ButtonEvent1
        {
            get
            {
                return _ButtonEvent[0];
            }
            set
            {
                _ButtonEvent[0] = value;
            }
        }

        /// <summary>
        /// Gets or sets the event type of the attached Button with index 1
        /// </summary>
        public ButtonEventType ButtonEvent2
        {
            get
            {
                return _ButtonEvent[1];
            }
            set
            {
                _ButtonEvent[1] = value;
            }
        }

        /// <summary>
        /// Gets or sets the event type of the attached Button with index 2
        /// </summary>
        public ButtonEventType ButtonEvent3
        {
            get
            {
                return _ButtonEvent[2];
            }
            set
            {
                _ButtonEvent[2] = value;
            }
        }

        /// <summary>
        /// Gets or sets number of Buttons of this property
        /// </summary>
        public int ButtonCount
        {
            get
            {
                return _ButtonCount;
            }
            set
            {
                _ButtonCount = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this property is editable or not
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return _IsEditable;
            }
            set
            {
                _IsEditable = value;
                RaisePropertyChanged("IsEditable");
            }
        }

  

        /// <summary>
        /// Gets or sets Mask of property
        /// </summary>
        public string Mask
        {
            get
            {
                return _Mask;
            }
            set
            {
                _Mask = value;
                RaisePropertyChanged("Mask");
            }
        }

        /// <summary>
        /// Forwards to the base value unchanged, because a string value needs no clamping or
        /// conversion here.
        /// </summary>
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Provides the 1-based number of the clicked Button
        /// </summary>
        public struct ButtonClickedEventArgs
        {
            /// <summary>
            /// Calling this() zero-initializes the struct, so its fields are assigned before the
            /// auto-property setter runs, as older C# compilers require in struct constructors.
            /// </summary>
            public ButtonClickedEventArgs(int buttonIndex)
                : this()
            {
                ButtonIndex = buttonIndex;
            }
            /// <summary>
            /// 1-based: DoButtonClick passes buttonIndex + 1, so a click on slot 0 arrives as 1.
            /// </summary>
            public int ButtonIndex
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Accepts 0-based slots 0 to 2 regardless of ButtonCount. For example, index 1 reads
        /// _ButtonEvent[1] and is passed on to the document or the scripts as 2.
        /// </summary>
        internal void DoButtonClick(int buttonIndex)
        {
            if (buttonIndex < 0 || buttonIndex > 2)
            {
                throw new ArgumentOutOfRangeException("buttonIndex");
            }
            // The trace receives the 0-based index, while both handlers below receive the 1-based
            // one.
            if (Document.EventTrace != null)
                Document.EventTrace.ReportEvent(this, "OnButtonClick", "Index: '{0}'", buttonIndex);
            // Internal sends the click to the document's handler. Any other event type runs the
            // ButtonClicked scripts attached to this property.
            if (_ButtonEvent[buttonIndex] == ButtonEventType.Internal)
            {
                if (Document != null)
                    Document.OnStringPropertyButtonClicked(this, buttonIndex + 1);  // for compatibility to old TTR 1-based index
            }
            else
                ActionScripts.ExecuteScripts(this, PropertyScriptType.ButtonClicked, new StringWithButtonsProperty.ButtonClickedEventArgs(buttonIndex + 1));
        }

        /// <summary>
        /// Public entry point with the same range check and routing as DoButtonClick, so an index
        /// outside 0 to 2 throws ArgumentOutOfRangeException.
        /// </summary>
        public void ClickButton(int buttonIndex)
        {
            DoButtonClick(buttonIndex);
        }

        #endregion

        #region Overriden Methods of PropertyBase

        /// <summary>
        /// Only AfterValueChanged and ButtonClicked scripts can be attached; ButtonClicked is the
        /// script type that non-Internal button events run.
        /// </summary>
        protected override bool CanHandlePropertyScriptImpl(PropertyScriptType scriptType)
        {
            return scriptType == PropertyScriptType.AfterValueChanged || scriptType == PropertyScriptType.ButtonClicked;
        }

        /// <summary>
        /// Indicates if the content of this property can be serialized using IXmlSerializable
        /// </summary>
        internal override bool CanSerializeDefinitionSettings
        {
            get { return true; }
        }

        /// <summary>
        /// Runs the base settings first, then overwrites every button field. Missing attributes
        /// therefore reset values to image -1, event Internal, count 0, editable true and mask
        /// null.
        /// </summary>
        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);
            _ButtonImage[0] = element.XGetAttribute<int>(StringWithButtonsPropertyDefinitionXML.Attribute_ButtonImage1, -1);
            _ButtonImage[1] = element.XGetAttribute<int>(StringWithButtonsPropertyDefinitionXML.Attribute_ButtonImage2, -1);
            _ButtonImage[2] = element.XGetAttribute<int>(StringWithButtonsPropertyDefinitionXML.Attribute_ButtonImage3, -1);
            // Uses the ButtonEventType overload from ButtonEventTypeExtensions, so an event name
            // that fails to parse becomes Internal.
            _ButtonEvent[0] = ButtonEventTypeExtensions.XGetAttribute(element, StringWithButtonsPropertyDefinitionXML.Attribute_ButtonEvent1, ButtonEventType.Internal);
            _ButtonEvent[1] = ButtonEventTypeExtensions.XGetAttribute(element, StringWithButtonsPropertyDefinitionXML.Attribute_ButtonEvent2, ButtonEventType.Internal);
            _ButtonEvent[2] = ButtonEventTypeExtensions.XGetAttribute(element, StringWithButtonsPropertyDefinitionXML.Attribute_ButtonEvent3, ButtonEventType.Internal);
            _ButtonCount = element.XGetAttribute<int>(StringWithButtonsPropertyDefinitionXML.Attribute_ButtonCount, 0);
            _IsEditable = element.XGetAttribute(StringWithButtonsPropertyDefinitionXML.Attribute_Editable, true);
            _Mask = element.XGetAttribute(StringWithButtonsPropertyDefinitionXML.Attribute_Mask, default(string));
        }

        /// <summary>
        /// Mirrors OnDeserializeDefinitionSettings: images and events are written only when they
        /// differ from the reader's fallback. For example, images {-1, 4, -1} produce only
        /// ButtonImage2="4". Count and editability are always written.
        /// </summary>
        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);
            if (_ButtonImage[0] >= 0)
                element.XSetAttribute(StringWithButtonsPropertyDefinitionXML.Attribute_ButtonImage1, _ButtonImage[0]);
            if (_ButtonImage[1] >= 0)
                element.XSetAttribute(StringWithButtonsPropertyDefinitionXML.Attribute_ButtonImage2, _ButtonImage[1]);
            if (_ButtonImage[2] >= 0)
                element.XSetAttribute(StringWithButtonsPropertyDefinitionXML.Attribute_ButtonImage3, _ButtonImage[2]);
            // Internal is left out because the reader falls back to Internal when the attribute is
            // missing.
            if (_ButtonEvent[0] != ButtonEventType.Internal)
                ButtonEventTypeExtensions.XSetAttribute(element, StringWithButtonsPropertyDefinitionXML.Attribute_ButtonEvent1, _ButtonEvent[0]);
            if (_ButtonEvent[1] != ButtonEventType.Internal)
                ButtonEventTypeExtensions.XSetAttribute(element, StringWithButtonsPropertyDefinitionXML.Attribute_ButtonEvent2, _ButtonEvent[1]);
            if (_ButtonEvent[2] != ButtonEventType.Internal)
                ButtonEventTypeExtensions.XSetAttribute(element, StringWithButtonsPropertyDefinitionXML.Attribute_ButtonEvent3, _ButtonEvent[2]);
            element.XSetAttribute(StringWithButtonsPropertyDefinitionXML.Attribute_ButtonCount, _ButtonCount);
            element.XSetAttribute(StringWithButtonsPropertyDefinitionXML.Attribute_Editable, _IsEditable);
            // A mask is written only when it is set and differs from Property.DefaultMaskValue. An
            // omitted Mask deserializes as null, not as DefaultMaskValue.
            if (_Mask != Property.DefaultMaskValue && _Mask != null)
            {
                element.XSetAttribute(StringWithButtonsPropertyDefinitionXML.Attribute_Mask, _Mask);
            }

        }

        #endregion

        #region Overriden Methods of Property<string>

        /// <summary>
        /// The stored value is already a string, so conversion in both directions returns its
        /// input, including null.
        /// </summary>
        protected override string ConvertValueFromString(string value)
        {
            return value;
        }

        protected override string ConvertValueToString(string value)
        {
            return value;
        }


        #endregion
    }
}
