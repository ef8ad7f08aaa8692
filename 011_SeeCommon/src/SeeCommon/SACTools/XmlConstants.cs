/*
 * Holds string constants for the XML element and attribute names of user rights documents, such as
 * user right, id, label, user, name and license group name; it has no logic or state.
 */
using System;
using System.Xml.Schema;
using SeeCommon.Properties;

namespace SeeCommon.SACTools
{
    class XmlConstants
    {
        public const String USER_RIGHT = "User_Right";
        public const String ID = "Id";
        public const String LABEL = "Label";
        public const String USER = "User";
        public const String NAME = "Name";
        public const String LIC_GR_NAME = "License_Group_Name";
    }
}
