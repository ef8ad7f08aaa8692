/*
 * Stores a line style chosen from the shared LineStyles list and serializes it as an id string;
 * edits in the editor are committed immediately.
 */
using System;
using System.Linq;
using System.Xml;

namespace SeePropertyCard.Api
{
    public class LineStyleProperty : Property<LineStyle>
    {
        internal LineStyleProperty(ApiDocument document) : base(document)
        {
        }

        public override PropertyType PropertyType { get { return PropertyType.LineStyleProperty; } }

        public override bool IsEditorValueImmediateCommitRequired
        {
            get { return true; }
        }

        #region Xml
        internal override void OnSerializeDefinition(ref XmlElement element)
        {
            base.OnSerializeDefinition(ref element);
        }
        internal override void OnDeserializeDefinition(ref XmlElement element)
        {
            base.OnDeserializeDefinition(ref element);
        }
        #endregion

        protected override LineStyle ConvertValueFromString(String value)
        {
            int id;
            // For example "2" selects Lines[2]; text that is not a number becomes -1 and, like any
            // id outside the list, selects Lines[0].
            if (Int32.TryParse(value, out id) == false) id = -1;
            // -1 is "no value" 0 is "first line style"
            if (id >= 0 && id < LineStyles.Lines.Count)
                return LineStyles.Lines[id];
            return LineStyles.Lines[0];
        }
        protected override String ConvertValueToString(LineStyle value)
        {
            // A null value is written as the id of the first entry in the list.
            return (value ?? LineStyles.Lines[0]).Id.ToString();
        }
    }
}
