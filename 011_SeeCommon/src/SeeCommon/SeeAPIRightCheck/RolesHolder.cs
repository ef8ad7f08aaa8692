/*
 * Collects the distinct role names found in a user rights XML document. Clear empties the set,
 * AddRoles merges in the Role_Name of each User_Role under the root's User element, and GetRoles
 * returns the set itself rather than a copy.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Schema;
using SeeCommon.Properties;

namespace SeeCommon.SeeAPIRightCheck
{
    class RolesHolder
    {
        public const String XML_ELEM_USER = "User";
        public const String XML_ELEM_USER_ROLE = "User_Role";
        public const String XML_ATTRIB_ROLE_NAME = "Role_Name";

        private HashSet<string> _roles;

        public RolesHolder()
        {
            _roles = new HashSet<string>();
        }

        public void Clear()
        {
            _roles.Clear();
        }

        /// <summary>
        /// A document without a User element adds nothing, and duplicate names collapse. A
        /// User_Role lacking Role_Name throws NullReferenceException, as does malformed XML.
        /// </summary>
        public void AddRoles(string rightsDefinitionXML)
        {
            XElement xUser = XDocument.Parse(rightsDefinitionXML).Root.Element(XML_ELEM_USER);

            if (xUser != null)
            {
                foreach (var xElem in xUser.Descendants(XML_ELEM_USER_ROLE))
                {
                    _roles.Add(xElem.Attribute(XML_ATTRIB_ROLE_NAME).Value);
                }
            }
        }

        public HashSet<string> GetRoles()
        {
            return _roles;
        }
    }
}
