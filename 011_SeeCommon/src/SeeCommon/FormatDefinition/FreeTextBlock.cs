/*
 * Text element whose output comes from the data provider rather than straight from its text. The
 * free text and an optional counter selection script are passed as parameters under the block's
 * Name, and the provider's result becomes the value. Only the editor example shows the typed text
 * itself, falling back to Code when no text property exists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class FreeTextBlock : BaseBlock
    {
        private FreeTextProperty _FreeText;

        private ScriptTextProperty _CounterSelectionScript;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the format element</param>
        /// <param name="code">Code of the format element</param>
        public FreeTextBlock(string name, string code)
            : base(name, code)
        {
            Type = EFormatElementType.Text;
            _FreeText = null;
            _CounterSelectionScript = null;
        }
        /// <summary>
        /// Add a property to the format element
        /// </summary>
        /// <param name="property">Property to be add</param>
        public override void AddProperty(BaseProperty property)
        {
            if (property != null)
            {
                // Key 0 puts the text box in an untitled group box, while the script gets its own
                // group keyed by a resource label, shown as the header when it is a string. Exact
                // type matching means other property types reach only the base list.
                if (property.GetType() == typeof(FreeTextProperty))
                {
                    _FreeText = (FreeTextProperty)property;
                    AddToGroup(property, 0);                    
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
        /// Create a new instance of BaseBlock
        /// </summary>
        /// <returns>New instance of BaseBlock</returns>
        public override BaseBlock Clone()
        {
            FreeTextBlock ret = new FreeTextBlock(Name, Code);
            // Cloning re-adds each property through AddProperty, so the clone's cached fields and
            // groups are rebuilt.
            CloneProperties(ret);
            return ret;
        }
        public override string GetExampleString()
        {
            if (_FreeText != null)
                return _FreeText.Value;

            return Code;
        }

        internal override bool EvaluateBlock(IFormatDataProvider dataProvider, out string value)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            value = "";
            if (dataProvider == null)
                return false;

            // Absent properties add no key; with no provider, or a null result, value stays empty
            // and false is returned.
            if (_FreeText != null)
                parameters.Add("Free Text", _FreeText.Value);
            if (_CounterSelectionScript != null)
                parameters.Add("Counter Selection Script", _CounterSelectionScript.Value);

            object retVal = dataProvider.GetValue(this.Name, parameters);
            if (retVal == null)
                return false;

            value = retVal.ToString();
            return true;
        }
    }
}
