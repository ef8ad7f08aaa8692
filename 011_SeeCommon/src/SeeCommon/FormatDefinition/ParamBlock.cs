using System;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// Block for a project parameter looked up by block Name. It has no properties, so its example
    /// is its Code.
    /// </summary>
    class ParamBlock : BaseBlock
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the format element</param>
        /// <param name="code">Code of the format element</param>
        public ParamBlock(string name, string code)
            : base(name, code)
        {
            Type = EFormatElementType.Param;
        }

        /// <summary>
        /// Create a new instance of BaseBlock
        /// </summary>
        /// <returns>New instance of BaseBlock</returns>
        public override BaseBlock Clone()
        {
            ParamBlock ret = new ParamBlock(Name, Code);
            CloneProperties(ret);
            return ret;
        }

        internal override bool EvaluateBlock(IFormatDataProvider dataProvider, out string value)
        {
            value = "";
            if (dataProvider == null)
                return false;

            object retVal = dataProvider.GetValue(this.Name, null);
            if (retVal == null)
                return false;

            value = retVal.ToString();
            return true;
        }
    }
}
