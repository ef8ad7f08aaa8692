using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;

namespace SeeCommon.SeeAPIRightCheck
{
    /// <summary>
    /// Builds the list of method descriptions, each flagged by whether the user holds any of the
    /// rights required for it.
    /// </summary>
    class RightsHolder
    {
        private List<MethodDescription> _methodsRights;

        public RightsHolder()
        {
            _methodsRights = new List<MethodDescription>();
        }

        public void Clear()
        {
            _methodsRights.Clear();
        }

        /// <summary>
        /// The API method spec and the user rights document are both parsed here; a missing Name,
        /// or Argument Name or Value, attribute throws.
        /// </summary>
        public void AddRights(string methodsDefinitionXML, string rightsDefinitionXML)
        {
            XDocument xUserDefRights = XDocument.Parse(rightsDefinitionXML);
            XDocument xAPIMethodSpec = XDocument.Parse(methodsDefinitionXML);

            // The retrieved rights  (roles in USER_RIGHT attribute) for the current user are stored in the USER_RIGHT attribute.
            var userRights = GetChildNodeAttrValues(xUserDefRights.Root, "User_Right", "Id");

            SortedSet<string> methodRights = new SortedSet<string>();

            // retrieve right by method name;
            foreach (XElement xUDT in xAPIMethodSpec.Descendants("MethodGeneral").Union(xAPIMethodSpec.Descendants("MethodDetailed")))
            {
                // if MethodGeneral element (method without any arguments, e.g. getDefinitionList)
                if (xUDT.Name == "MethodGeneral")
                {                  
                    // A method is allowed when any Sac Right of the method is among the user's
                    // User_Right Ids; a method with no Sac rights gets false.
                    methodRights = GetChildNodeAttrValues(xUDT, "Sac", "Right");

                    // createa method description with flag whether the required right for it is in the current user's rights
                    MethodDescription mDesc = new MethodDescription(xUDT.Attribute("Name").Value, methodRights.Intersect(userRights).Any());
                    _methodsRights.Add(mDesc);
                }
                else // if MethodDetailed, (methods with arguments, e.g. getTheCatalogObjectUserAttrList - with argument type)
                {
                    // Each Argument becomes its own description, so one detailed method yields one
                    // entry per argument and value pair.
                    foreach (XElement xArg in xUDT.Descendants("Argument"))
                    {
                        // retrieve roles for this argument (for method specified only with argument name and its possible value - argument type in example above)
                        methodRights = GetChildNodeAttrValues(xArg, "Sac", "Right");

                        // createa method description with flag whether the required right for it is in the current user's rights
                        MethodDescription mDesc = new MethodDescription(xUDT.Attribute("Name").Value, xArg.Attribute("Name").Value, xArg.Attribute("Value").Value, methodRights.Intersect(userRights).Any());
                        _methodsRights.Add(mDesc);
                    }
                }
                // clear extracted roles for the processed method
                methodRights.Clear();
            }
        }

        /// <summary>
        /// Searches for implemented rights for the specified method and desired argument.
        /// </summary>
        /// <returns>True if the required right for method execution is available for the current user, otherwise - false. Returns false if required method is not found.</returns>
        public bool CheckMethodRight(string methodName, string argument = "", string argValue = "")
        {
            // finds description for all methods with the required name (methodName)
            List<MethodDescription> rIdList = _methodsRights.FindAll((item) => string.Compare(item.Name, methodName, true) == 0);

            // The first matching entry in document order wins. A general entry answers for any
            // argument, so it hides detailed entries of the same name that come after it.
            foreach (MethodDescription rd in rIdList)
            {
                // if method is general (it doesn't have any arguments) and we searched for general there definition we found it return flag if the method can be executed by current user.
                if (rd.IsGeneralDefinition)
                {
                    return rd.HasDefinedRight;
                } // if argument and value are found (method is detailed) for the required one again return flag if the method can be executed by an current user.
                else if (string.Compare(rd.Argument, argument, true) == 0 && string.Compare(rd.ArgumentValue, argValue, true) == 0)
                {
                    return rd.HasDefinedRight;
                }
            }

            // Unknown methods and unmatched argument pairs are denied.
            return false;
        }
        /// <summary>
        /// Returns all distinct unique attribute values for the specified parent node and child node name.
        /// </summary>
        private SortedSet<string> GetChildNodeAttrValues(XElement parentNode, string childNodeName, string attributeName)
        {
            // Sorted and deduplicated; e.g. Right values "B", "A", "B" give {"A", "B"}.
            var roles = new SortedSet<string>();

            foreach (var xElem in parentNode.Descendants(childNodeName).Attributes(attributeName))
            {
                roles.Add(xElem.Value);
            }

            return roles;
        }
    }
}
