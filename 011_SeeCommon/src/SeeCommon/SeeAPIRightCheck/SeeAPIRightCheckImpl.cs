/*
 * Answers whether an API method, optionally with an argument name and value, may be called, based
 * on a method definition XML and a user rights XML. Init validates both documents against schemas
 * stored in resources, then rebuilds the rights and roles holders from them. Query delegates to
 * the rights holder, which returns false for unknown methods, so queries before Init always answer
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml;
using SeeCommon.Properties;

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

        /// <summary>
        /// Validation runs before the holders are cleared, so an invalid document throws and the
        /// previously loaded rights and roles stay in effect.
        /// </summary>
        public void Init(string methodsXML, string rightsXML)
        {
            // validate both methodsXML (Call stack XML for API call - example from SEEDOC) and rightsXML (
            // implemented role xml based on defined catalog etc.) against xsd templates - methods..., rightsXsd.

            ValidateAgainstXSD(methodsXML, rightsXML);

            _rightsHolder.Clear();
            _rightsHolder.AddRights(methodsXML, rightsXML);

            _rolesHolder.Clear();
            _rolesHolder.AddRoles(rightsXML);
        }

        public bool Query(String name)
        {
             return _rightsHolder.CheckMethodRight(name);
        }

        public bool Query(String name, String argument, String argument_value)
        {
            return _rightsHolder.CheckMethodRight(name, argument, argument_value);
        }

        private void ValidateAgainstXSD(string methodsXML, string rightsXML)
        {
            var xmlsToValidate = new List<KeyValuePair<string, string>>();

            xmlsToValidate.Add(new KeyValuePair<string, string>(methodsXML, Resources.ELVOTOR_API_AUTHORIZATION_TEMPLATE_1_00));
            xmlsToValidate.Add(new KeyValuePair<string, string>(rightsXML, Resources.ELVOTOR_SAC_User_Right_Role_Definition));

            foreach (var pair in xmlsToValidate)
            {
                var archivesettings = new XmlSchemaSet();
                archivesettings.Add(String.Empty, XmlReader.Create(new System.IO.StringReader(pair.Value)));

                XDocument xInput = XDocument.Parse(pair.Key);            
                // The handler throws on the first warning or error, so validation stops there with
                // that message.
                xInput.Validate(archivesettings, (o, e) =>
                {
                    throw new Exception(e.Message);
                }); 
            }                        
        }

        /// <summary>
        /// Returns a new list, so callers cannot change the held roles through it; the order
        /// follows the HashSet and is not defined.
        /// </summary>
        public List<string> GetRoles()
        {
            return _rolesHolder.GetRoles().ToList();
        }
    }
}
