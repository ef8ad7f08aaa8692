/*
 * Internal enum listing the kinds of element a format definition distinguishes.
 */
namespace SeeCommon.FormatDefinition
{
    internal enum EFormatElementType
    {
        Param,
        Text,
        Combo,
        Digit,
        FG,
        CableOrder
    }
}
