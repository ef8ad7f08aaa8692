/*
 * Holds the element and attribute names for the right-check XML, listing node names first and
 * attribute names after. As const strings, they are compiled into each place that uses them.
 */
namespace SeeCommon.SeeAPIRightCheck.Constants
{
    static class XMLConstants 
    {
        public const string XML_NODE_METHOD_GENERAL = "MethodGeneral";
        public const string XML_NODE_METHOD_DETAIL = "MethodDetailed";
        public const string XML_NODE_METHOD_ARG = "Argument";
        public const string XML_NODE_SAC = "Sac";
        public const string XML_NODE_USER_RIGHT = "User_Right";

        public const string XML_ATTRIBUTE_ID = "Id";
        public const string XML_ATTRIBUTE_RIGHT = "Right";
        public const string XML_ATTRIBUTE_NAME = "Name";
        public const string XML_ATTRIBUTE_VALUE = "Value";
    }
}
