/*
 * Functional group element: one property picks the depth and whether a separator is used, with a
 * level of 0 meaning the property's MaxLevel. The data provider receives both settings under the
 * block's Name, and the editor example is built locally from the same settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class FGBlock : BaseBlock
    {
        private FGProperty _FGLevel;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the format element</param>
        /// <param name="code">Code of the format element</param>
        public FGBlock(string name, string code)
            : base(name, code)
        {
            Type = EFormatElementType.FG;
            _FGLevel = null;
        }

        /// <summary>
        /// Create a new instance of BaseBlock
        /// </summary>
        /// <returns>New instance of BaseBlock</returns>
        public override BaseBlock Clone()
        {
            FGBlock ret = new FGBlock(Name, Code);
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
                if (property.GetType() == typeof(FGProperty))
                    _FGLevel = (FGProperty)property;
                base.AddProperty(property);
            }
        }

        /// <summary>
        /// Requires the property to have been added, since _FGLevel is read without a null check.
        /// </summary>
        public override string GetExampleString()
        {
            if(_FGLevel.Level != 0)
                return CreateExample(_FGLevel.Level, _FGLevel.UseSeparator);
            else
                return CreateExample(_FGLevel.MaxLevel, _FGLevel.UseSeparator);
        }

        internal override bool EvaluateBlock(IFormatDataProvider dataProvider, out string value)
        {
            value = "";
            // With no provider, or a null result, value stays empty and false is returned.
            if (dataProvider == null)
                return false;

            Dictionary<string, object> parameters = new Dictionary<string, object>();
 
            if (_FGLevel.Level != 0)
                parameters.Add("FGLevel", _FGLevel.Level);
            else
                parameters.Add("FGLevel", _FGLevel.MaxLevel);

            // The provider receives the same effective level that GetExampleString shows.
            parameters.Add("UseSeparator", _FGLevel.UseSeparator);

            object retVal = dataProvider.GetValue(this.Name, parameters);
            if (retVal == null)
                return false;

            value = retVal.ToString();
            return true;
        }

        /// <summary>
        /// Builds FG1 up to FG&lt;level&gt;; e.g. level 3 with separator gives "FG1;FG2;FG3",
        /// without gives "FG1FG2FG3", and any level below 2 gives just "FG1".
        /// </summary>
        private string CreateExample(int level, bool useSeparator)
        {
            string ex = "FG1";
            for (int i = 2; i <= level; i++)
                ex += (useSeparator ? ";" : "") + "FG" + i.ToString();

            return ex;
        }
    }
}
