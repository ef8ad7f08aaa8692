/*
 * Message box icons; Warning, Question, Error and Info are aliases that share values with the
 * e-prefixed members.
 */
namespace SeeCommon.SeeMessageBox
{
  	public enum EIconType
	{
	    eIconExclamation,
	    eIconQuestion,
	    eIconHand,
	    eIconInformation,
	    Warning = eIconExclamation,
	    Question = eIconQuestion,
	    Error = eIconHand,
	    Info = eIconInformation
	}
}
