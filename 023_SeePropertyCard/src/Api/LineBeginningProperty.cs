/*
 * Stores a line start chosen from the shared LineStarts list and serializes it as an id string;
 * edits in the editor are committed immediately.
 */
using System;
using System.Linq;
using System.Xml;

namespace SeePropertyCard.Api
{
    public class LineBeginningProperty : Property<LineStart>
    {
        internal LineBeginningProperty(ApiDocument document) : base(document)
        {
        }
        
        public override PropertyType PropertyType { get { return PropertyType.LineBeginningProperty; } }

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

        protected override LineStart ConvertValueFromString(String value)
        {
            int id;
            // For example "3" selects Lines[2], while text that is not a number, "0" and ids above
            // the list count all select Lines[0].
            if (Int32.TryParse(value, out id) == false) id = 0;
            // 0 is "no value", 1 is index 0, 2 is index 1, ...
            if (id > 0 && id <= LineStarts.Lines.Count)
                return LineStarts.Lines[id - 1];
            return LineStarts.Lines[0];
        }
        protected override String ConvertValueToString(LineStart value)
        {
            // A null value is written as the id of the first entry in the list.
            return (value ?? LineStarts.Lines[0]).Id.ToString();
        }
    }
}
