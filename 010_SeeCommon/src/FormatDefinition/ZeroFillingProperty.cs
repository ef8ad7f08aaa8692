/*
 * A boolean format setting named for showing leading zeros; it records editability and defaults to
 * true when no value is passed.
 */
namespace SeeCommon.FormatDefinition
{
    internal class ZeroFillingProperty : BoolProperty
    {
        public ZeroFillingProperty(bool editable, bool value)
        {
            this._Editable = editable;
            this.Value = value;
            this._Name = "Display starting zeros";
        }
        public ZeroFillingProperty(bool editable)
            : this(editable, true)
        { }

        /// <summary>
        /// Passes both fields on so the copy matches this instance and does not fall back to true.
        /// </summary>
        public override BaseProperty Clone()
        {
            return new ZeroFillingProperty(this._Editable, this.Value);
        }
    }
}
