/*
 * Cable order counter element: its typed properties (digit count, zero fill, translate flag,
 * counter parameters, selection script) are passed to an IFormatDataProvider under the block's
 * Name, and the counter it returns is zero-padded. AddProperty caches each known property in a
 * field and gives it a UI group, which BaseBlock's CreatePropertyUI uses to lay out the properties
 * dialog. GetExampleString and EvaluateBlock both format through FormatNumber, which reads those
 * cached fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class CableOrderBlock : BaseBlock
    {

        /// <summary>
        /// Set only by AddProperty, and null until a property of that exact type arrives; a later
        /// one of the same type replaces the reference, while both stay in the base list.
        /// </summary>
        private DigitProperty _DigitNumber;
        private ZeroFillingProperty _ZeroFill;
        private TranslateCounterProperty _TranslateCounter;
        private CounterParamProperty _CounterParamCounter;
        private ScriptTextProperty _CounterSelectionScript;
      
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the format element</param>
        /// <param name="code">Code of the format element</param>
        public CableOrderBlock(string name, string code)
            : base(name, code)
        {
            Type = EFormatElementType.CableOrder;
            _DigitNumber = null;
            _ZeroFill = null;
            _CounterParamCounter = null;
            _CounterSelectionScript = null;
        }
        /// <summary>
        /// Create a new instance of BaseBlock
        /// </summary>
        /// <returns>New instance of BaseBlock</returns>
        public override BaseBlock Clone()
        {
            CableOrderBlock ret = new CableOrderBlock(Name, Code);
            // CloneProperties re-adds cloned properties through the AddProperty override, so the
            // copy rebuilds its own cached fields and groups.
            CloneProperties(ret);
            return ret;
        }

        /// <summary>
        /// Add a property to the format element
        /// </summary>
        /// <param name="property">Property to be add</param>
        public override void AddProperty(BaseProperty property)
        {
            if (property != null)
            {
                // Matched by exact runtime type, so subclasses of these property types only reach
                // the base list. Boxed 0 keys compare equal, so these three share one group box,
                // which gets no header because the key is not a string; the resource labels below
                // give their properties separate groups, titled when the label is a string.
                if (property.GetType() == typeof(DigitProperty))
                {
                    _DigitNumber = (DigitProperty)property;
                    AddToGroup(property, 0);
                }
                else if (property.GetType() == typeof(ZeroFillingProperty))
                {
                    _ZeroFill = (ZeroFillingProperty)property;
                    AddToGroup(property, 0);
                }
                else if (property.GetType() == typeof(TranslateCounterProperty))
                {
                    _TranslateCounter = (TranslateCounterProperty)property;
                    AddToGroup(property, 0);
                }
                else if (property.GetType() == typeof(CounterParamProperty))
                {
                    _CounterParamCounter = (CounterParamProperty)property;
                    AddToGroup(property, SeeCommon.Properties.Resources.CounterParam_GroupLabel);
                }
                else if (property.GetType() == typeof(ScriptTextProperty))
                {
                    _CounterSelectionScript = (ScriptTextProperty)property;
                    AddToGroup(property, SeeCommon.Properties.Resources.CounterParam_SelectionScriptLabel);
                }
                base.AddProperty(property);
            }
        }

        /// <summary>
        /// Pads the Code text itself when padding applies, e.g. code "N" at 3 digits shows "00N".
        /// </summary>
        public override string GetExampleString()
        {
            return FormatNumber(Code);
        }

        internal override bool EvaluateBlock(IFormatDataProvider dataProvider, out string value)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            
            value = "";
            if (dataProvider == null)
                return false;

            // Only properties that are present add entries, so the provider may see any subset of
            // these keys.
            if (_CounterParamCounter != null)
            {
                parameters.Add("Cable Wire Type", _CounterParamCounter.CounterParam_WireType);
                parameters.Add("Cable Gauge", _CounterParamCounter.CounterParam_Gauge);
                parameters.Add("Cable Part Number", _CounterParamCounter.CounterParam_PartNumber);
                parameters.Add("Cable Color Requirement", _CounterParamCounter.CounterParam_ColorRequirement);
                parameters.Add("Cable Segregation", _CounterParamCounter.CounterParam_Segregation);
                parameters.Add("Cable Net", _CounterParamCounter.CounterParam_Net);
                parameters.Add("Cable Harness", _CounterParamCounter.CounterParam_Harness);
                parameters.Add("Cable Functional Group", _CounterParamCounter.CounterParam_FunctionalGroup);
                parameters.Add("Cable User Attribute", _CounterParamCounter.CounterParam_UserAttribute);
                parameters.Add("Cable User Attribute Name", _CounterParamCounter.CounterParam_UserAttributeName);
            }

            if (_CounterSelectionScript != null)
            {
                parameters.Add("Counter Selection Script", _CounterSelectionScript.Value);
            }

            if (_TranslateCounter != null)
            {
                parameters.Add("Translate Counter", _TranslateCounter.Value);
            }


            object retVal = dataProvider.GetValue(this.Name, parameters);
            // With no provider or a null result, value stays empty and false is returned.
            if (retVal == null)
                return false;

            value = FormatNumber(retVal.ToString());
            return true;
        }

        private string FormatNumber(string number)
        {
            // Left-pads with zeros up to the digit count unless translation is on, e.g. "7" at 3
            // digits gives "007" and "1234" is left alone. Zero fill and translate are read with
            // no null check, and the digit count too when padding applies.
            if (_ZeroFill.Value && !_TranslateCounter.Value)
                for (int i = number.Length; i < _DigitNumber.Value; i++)
                    number = "0" + number;

            return number;
        }
    }
}
