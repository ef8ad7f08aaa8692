/*
 * Loads a user's rights from an XML string that must pass an embedded schema, keeps the user's
 * name, license group name and a map from right id to label, and answers whether a given id is
 * present. Initialize parses the string, validates it and then fills this state, and any exception
 * along the way becomes a false return. The static GetLocalUserRights works on its own: on one
 * fixed Windows domain it reads an XML file named after the app, rights version, language and user
 * from the common application data folder. It validates that file against the same schema and
 * hands back its text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace SeeCommon.SACTools
{
    public class SACUserRightsHolder
    {
        /// <summary>
        /// Keyed by the parsed Id attribute; when an Id repeats, the label of its last occurrence
        /// wins.
        /// </summary>
        Dictionary<int, string> _rights; //id -> label

         /// <summary>
         /// Empty strings, not null, so callers can read the names before Initialize or after it
         /// fails.
         /// </summary>
         public SACUserRightsHolder()
        {
            _rights = new Dictionary<int,string>();
            UserName = string.Empty;
            LicenseGroupName = string.Empty;
        }

        public string UserName { get; private set; }

        public string LicenseGroupName { get; private set; }

        public bool Initialize(string xmlContent)
         {
             try
             {
                 XDocument xDoc = XDocument.Parse(xmlContent);
                 // Validation runs before any field is written, so a document that fails the
                 // schema leaves UserName, LicenseGroupName and the map untouched.
                 ValidateAgainstXSD(xDoc);

                 XElement user = xDoc.Root.Element(XmlConstants.USER);
                 if (user != null)
                 {
                     // A User element without a Name or License_Group_Name attribute throws here,
                     // and the catch turns that into false.
                     UserName = user.Attribute(XmlConstants.NAME).Value;
                     LicenseGroupName = user.Attribute(XmlConstants.LIC_GR_NAME).Value;
                 }

                 // Descendants searches the whole tree, so User_Right elements are found at any
                 // depth; entries from earlier calls are kept and replaced only when an id
                 // matches.
                 foreach (XElement ur in xDoc.Descendants(XmlConstants.USER_RIGHT))
                 {
                     // A non-numeric Id makes Convert.ToInt32 throw, and a missing attribute also
                     // throws; ids stored before that point stay in the map.
                     _rights[Convert.ToInt32(ur.Attribute(XmlConstants.ID).Value)] =
                         ur.Attribute(XmlConstants.LABEL).Value;
                 }
             }
             catch (Exception)
             {
                 return false;
             }

             return true;
         }

        public bool IsAllowed(int id)
        {
            // Only the presence of the id counts; the label is never consulted.
            return _rights.ContainsKey(id);
        }

        private void ValidateAgainstXSD(XDocument xml)
        {
            XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add("", XmlReader.Create(new StringReader(
                Properties.Resources.ELVOTOR_SAC_User_Right_Role_Definition)));

            // The handler throws on every validation event, warnings included, so the first schema
            // message becomes an exception that Initialize catches.
            xml.Validate(schemas, (o, e) => { throw new Exception(e.Message); });
        }

        public static bool GetLocalUserRights(string appName, int appRightsVersion, string language, string userName,
            ref string A_strXmlRights)
        {
            bool boRes = false;

            // Outside this one domain, compared case-insensitively, no file is looked for and the
            // method returns false without changing A_strXmlRights.
            if (Environment.UserDomainName.Equals("ELVOTOR", StringComparison.InvariantCultureIgnoreCase))
            {
                string sPath = Environment.GetFolderPath(
                   Environment.SpecialFolder.CommonApplicationData);

                if (!String.IsNullOrEmpty(sPath))
                {
                    // For example appName "App", version 3, language "en" and user "team/user1"
                    // give "App_3_en_team/user1.xml", which the next step turns into
                    // "App_3_en_team-user1.xml".
                    string sFileName = appName + "_" + appRightsVersion.ToString()
                        + "_" + language + "_" + userName + ".xml";

                    sFileName = (Path.GetInvalidFileNameChars().Aggregate(sFileName,
                        (current, c) => current.Replace(c.ToString(), "-")));

                    // The file is looked for in a fixed subfolder of the common application data
                    // folder.
                    sPath = sPath + "\\BELVORIA\\SeeCommon\\" + sFileName;

                    if (File.Exists(sPath))
                    {
                        try
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            // With the resolver cleared, external resources such as a DTD are not
                            // fetched while the file loads.
                            xmlDoc.XmlResolver = null;
                            xmlDoc.Load(sPath);

                            xmlDoc.Schemas.Add(null, XmlReader.Create(new StringReader(
                                Properties.Resources.ELVOTOR_SAC_User_Right_Role_Definition)));

                            // No handler is given, so a schema failure throws, ends in the catch
                            // and gives false.
                            xmlDoc.Validate(null);
                            // The document's InnerXml is returned, not the file's raw text.
                            A_strXmlRights = xmlDoc.InnerXml;
                            boRes = true;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    }
                }
            }

            return boRes;
        }

    }
}
