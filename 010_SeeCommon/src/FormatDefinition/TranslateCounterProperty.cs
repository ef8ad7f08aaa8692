/*
 * A boolean format setting with a fixed display name that records whether it is editable; it
 * defaults to true when only editability is given.
 */
namespace SeeCommon.FormatDefinition
{
    internal class TranslateCounterProperty : BoolProperty
    {
        public TranslateCounterProperty(bool editable, bool value)
        {
            this._Editable = editable;
            this.Value = value;
            this._Name = "Translate counter";
        }
        public TranslateCounterProperty(bool editable)
            : this(editable, true)
        { }

        /// <summary>
        /// Goes through the two-argument constructor so the copy keeps the current value rather
        /// than the true default.
        /// </summary>
        public override BaseProperty Clone()
        {
            return new TranslateCounterProperty(this._Editable, this.Value);
        }
    }
}
