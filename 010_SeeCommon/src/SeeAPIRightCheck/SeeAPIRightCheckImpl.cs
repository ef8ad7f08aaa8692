/*
 * Implements ISeeAPIRightCheck by checking a methods definition XML and a user rights XML against
 * two embedded schemas, then rebuilding the permission list and the role set from them. Init must
 * run before Query or GetRoles give useful answers. Both Query overloads go to RightsHolder, which
 * returns false for unknown methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace SeeCommon.SeeAPIRightCheck
{
    public class SeeAPIRightCheckImpl : ISeeAPIRightCheck
    {
        private RightsHolder _rightsHolder;
        private RolesHolder _rolesHolder;

        public SeeAPIRightCheckImpl()
        {
            _rightsHolder = new RightsHolder();
            _rolesHolder = new RolesHolder();
        }

        public void Init(string methodsXML, string rightsXML)
        {
            // Validation runs before Clear, so an invalid pair of documents throws and leaves the
            // previous rights and roles in place.
            ValidateAgainstXSD(methodsXML, rightsXML);

            _rightsHolder.Clear();
            _rightsHolder.AddRights(methodsXML, rightsXML);
            _rolesHolder.Clear();
            _rolesHolder.AddRoles(rightsXML);
        }

        public bool Query(string name)
        {
            return _rightsHolder.CheckMethodRight(name, "", "");
        }

        public bool Query(string name, string argument, string argument_value)
        {
            return _rightsHolder.CheckMethodRight(name, argument, argument_value);
        }

        private void ValidateAgainstXSD(
            string methodsXML, string rightsXML)
        {
            // Each pair holds a document's text and the schema text it must satisfy.
            List<KeyValuePair<string, string>> xmlDocs =
                new List<KeyValuePair<string, string>>();

            xmlDocs.Add(new KeyValuePair<string, string>(
                methodsXML,
                Properties.Resources.ELVOTOR_API_AUTHORIZATION_TEMPLATE_1_00));

            xmlDocs.Add(new KeyValuePair<string, string>(
                rightsXML,
                Properties.Resources.ELVOTOR_SAC_User_Right_Role_Definition));

            foreach (var xmlDoc in xmlDocs)
            {
                XmlSchemaSet schemas = new XmlSchemaSet();
                schemas.Add("", XmlReader.Create(new StringReader(xmlDoc.Value)));
                // Every validation event, warning or error, becomes an exception carrying the
                // schema message, which propagates out of Init.
                XDocument.Parse(xmlDoc.Key).Validate(schemas,
                    (o, e) => { throw new Exception(e.Message); });
            }
        }

        public List<string> GetRoles()
        {
            // ToList copies the set, so callers cannot change the stored roles.
            return _rolesHolder.GetRoles().ToList();
        }
    }
}
