/*
 * Turns a methods definition XML and a user's rights XML into a flat list of method permissions
 * and answers permission queries from it. For each general method, and for each argument of a
 * detailed method, AddRights checks whether any listed Sac right appears among the user's
 * User_Right ids and appends the result. CheckMethodRight walks the entries for a name in list
 * order and stops at the first one that applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SeeCommon.SeeAPIRightCheck
{
    internal class RightsHolder
    {
        /// <summary>
        /// Entries build up across AddRights calls until Clear; order matters because
        /// CheckMethodRight returns on the first match.
        /// </summary>
        private List<MethodDescription> _methodsRights;

        public RightsHolder()
        {
            _methodsRights = new List<MethodDescription>();
        }

        public void Clear()
        {
            _methodsRights.Clear();
        }

        public void AddRights(string methodsDefinitionXML, string rightsDefinitionXML)
        {
            XDocument rightsDefXML = XDocument.Parse(rightsDefinitionXML);
            XDocument methodsDefXML = XDocument.Parse(methodsDefinitionXML);

            SortedSet<string> userRightIds = GetChildNodeAttrValues(
                rightsDefXML.Root, "User_Right", "Id");

            SortedSet<string> condSacIds = new SortedSet<string>(); 

            // Union yields every MethodGeneral element before any MethodDetailed one, so within
            // one call general entries are appended first.
            foreach (var method in methodsDefXML.Descendants(
                "MethodGeneral").Union(methodsDefXML.Descendants("MethodDetailed")))
            {
                if (method.Name == "MethodGeneral")
                {
                    condSacIds = GetChildNodeAttrValues(method, "Sac", "Right");

                    // Allowed when at least one Sac Right value matches a user right id as an
                    // exact string: rights {"3","7"} against user ids {"7","9"} give true, but
                    // "07" would not match "7".
                    MethodDescription md = new MethodDescription(
                        method.Attribute("Name").Value,
                        condSacIds.Intersect(userRightIds).Any());

                    _methodsRights.Add(md);
                }
                else if (method.Name == "MethodDetailed")
	            {
                    // Each Argument element gets its own entry under the same method name.
                    foreach (var argument in method.Descendants("Argument"))
                    {
                        condSacIds = GetChildNodeAttrValues(argument, "Sac", "Right");

                        MethodDescription md = new MethodDescription(
                            method.Attribute("Name").Value,
                            argument.Attribute("Name").Value,
                            argument.Attribute("Value").Value,
                            condSacIds.Intersect(userRightIds).Any());

                        _methodsRights.Add(md);
                    }
	            }

                condSacIds.Clear();    
            }
        }

        public bool CheckMethodRight(string methodName, string argument = "", string argValue = "")
        {
            // Names compare case-insensitively. A general entry answers at once whatever the
            // arguments, while a detailed one answers only when the argument and its value also
            // match case-insensitively; with no match the result is false.
            foreach (var method in _methodsRights.FindAll(
                item => String.Compare(item.Name, methodName, true) == 0))
            {
                if (method.IsGeneralDefinition)
                {
                    return method.HasDefinedRight;
                }
                else if (String.Compare(method.Argument, argument, true) == 0 &&
                    String.Compare(method.ArgumentValue, argValue, true) == 0)
                {
                    return method.HasDefinedRight;
                }
            }

            //default
            return false;
        }

        private SortedSet<string> GetChildNodeAttrValues(
            XElement parentNode, string childNodeName, string attributeName)
        {
            SortedSet<string> result = new SortedSet<string>();

            // Descendants looks at any depth below parentNode, and the set merges repeated values.
            foreach (var attribute in parentNode.Descendants(childNodeName).Attributes(attributeName))
	        {
                result.Add(attribute.Value);
	        }

            return result;
        }
    }
}
