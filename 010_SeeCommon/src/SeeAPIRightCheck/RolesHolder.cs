/*
 * Collects the role names found under the User element of a rights XML into a set. The set keeps
 * growing across AddRoles calls until Clear.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace SeeCommon.SeeAPIRightCheck
{
    internal class RolesHolder
    {
        public const string XML_ELEM_USER = "User";
        public const string XML_ELEM_USER_ROLE = "User_Role";
        public const string XML_ATTRIB_ROLE_NAME = "Role_Name";

        private HashSet<string> _roles;
        
        public RolesHolder()
        {
            _roles = new HashSet<string>();
        }

        public void Clear()
        {
            _roles.Clear();
        }

        public void AddRoles(string rightsDefinitionXML)
        {
            // Only the first User element directly under the root is read; if there is none,
            // nothing is added.
            XElement user = XDocument.Parse(rightsDefinitionXML).
                Root.Element(XML_ELEM_USER);

            if (user != null)
            {
                foreach (var role in user.Descendants(XML_ELEM_USER_ROLE))
                {   
                    // A User_Role without Role_Name throws here, after the earlier roles were
                    // already added.
                    _roles.Add(role.Attribute(XML_ATTRIB_ROLE_NAME).Value);
                }            
            }
        }

        public HashSet<string> GetRoles()
        { 
            // The stored set itself is returned, so callers see later changes.
            return _roles;
        }
    }
}
