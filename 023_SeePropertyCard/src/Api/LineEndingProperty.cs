/*
 * Stores a line end chosen from the shared LineEnds list and serializes it as an id string; edits
 * in the editor are committed immediately.
 */
using System;
using System.Linq;
using System.Xml;

namespace SeePropertyCard.Api
{
    public class LineEndingProperty : Property<LineEnd>
    {
        internal LineEndingProperty(ApiDocument document) : base(document)
        {
        }

        public override PropertyType PropertyType { get { return PropertyType.LineEndingProperty; } }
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

        protected override LineEnd ConvertValueFromString(String value)
        {
            int id;
            // For example "2" selects Lines[1], while text that is not a number, "0" and ids above
            // the list count all select Lines[0].
            if (Int32.TryParse(value, out id) == false) id = 0;
            // 0 is "no value", 1 is index 0, 2 is index 1, ...
            if (id > 0 && id <= LineEnds.Lines.Count)
                return LineEnds.Lines[id-1];
            return LineEnds.Lines[0];
        }
        protected override String ConvertValueToString(LineEnd value)
        {
            // A null value is written as the id of the first entry in the list.
            return (value ?? LineEnds.Lines[0]).Id.ToString();
        }
    }

}
