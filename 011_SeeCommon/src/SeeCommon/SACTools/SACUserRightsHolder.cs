using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace SeeCommon.SACTools
{
	/// <summary>
	/// Holds the rights read from one XML content; rights are keyed by their integer Id, so only
	/// the presence of an Id matters, not its label.
	/// </summary>
	public class SACUserRightsHolder
	{

		public SACUserRightsHolder()
		{

			_rights = new Dictionary<int, string>();
			UserName = string.Empty;
			LicenseGroupName = string.Empty;
		}

		/// <summary>
		/// Récupère le nom d'utilisateur fourni dans xmlContent initialisé via la méthode Initialize
		/// </summary>
		public string UserName { get; private set; }

		/// <summary>
		/// Récupère le nom du groupe de licences fourni dans xmlContent initialisé via la méthode Initialize
		/// </summary>
		public string LicenseGroupName { get; private set; }

		/// <summary>
		/// Initialise le parser avec les éventuels droits du contenu de xmlContent
		/// </summary>
		/// <exception cref="System.Exception">Dans le cas où xmlContent contient du xml mal formé, ou si l'attribut id des droits ne sont des entiers</exception>
		/// <param name="xmlContent">Contenu XML contenant les rôles et les droits de l'utilisateur</param>
		/// <returns>Un booléen indiquant si l'initlialisation s'est bien déroulée ou non</returns>
		public bool Initialize(string xmlContent)
		{
			// Any failure (malformed XML, schema error, missing attribute, non-integer Id) makes
			// this return false; rights already added before the failure stay in the dictionary.
			try
			{
				//Chargement du XML
				XDocument originalXmlDoc = XDocument.Parse(xmlContent);

				//Validation par rapport au XSD
				ValidateAgainstXSD(originalXmlDoc);

				//Récupération du nom et du rôle d'utilisateur
				XElement userNode = originalXmlDoc.Root.Element("User");
				// Without a User element the name and license group keep their previous values,
				// empty on a fresh instance.
				if (userNode != null)
				{
					this.UserName = userNode.Attribute("Name").Value;
					this.LicenseGroupName = userNode.Attribute("License_Group_Name").Value;
				}

				//Lecture des droits
				foreach (XElement rightNode in originalXmlDoc.Descendants("User_Right"))
				{
					// A duplicate Id does not throw: the last label read for that Id wins.
					_rights[Convert.ToInt32(rightNode.Attribute("Id").Value)] = rightNode.Attribute("Label").Value;
				}

			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Vérifie si l'action identifiée par l'id est autorisée pour l'utilisateur
		/// </summary>
		/// <param name="id">Identifiant de l'action à vérifier</param>
		/// <returns>Vrai si l'action est autorisée, faux sinon</returns>
		public bool IsAllowed(int id)
		{
			// An id is allowed only if it appeared in the content passed to Initialize; before any
			// successful Initialize everything is refused.
			return _rights.ContainsKey(id);
		}

		/// <summary>
		/// Valide le fichier XML des droits de l'utilisateur par rapport au XSD
		/// </summary>
		/// <param name="xml">Le XDocument à valider</param>
		/// <exception cref="System.Exception">Dans le cas où le fichier XML n'a pas été validé</exception>
		private void ValidateAgainstXSD(XDocument xml)
		{
			XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add("", XmlReader.Create(new StringReader(Properties.Resources.ELVOTOR_SAC_User_Right_Role_Definition)));
			xml.Validate(schemas, (o, e) =>
			{
				// Throwing from the handler turns any validation warning or error into an
				// exception, which Initialize catches and reports as false.
				throw new Exception(e.Message);
			});
		}

		/// <summary>
		/// Récupère les droits en local c'est à dire sur le disque de la machine, ne fonctionne pas pour un LDAP, car ils doivent être récupèrés sur un serveur 
		/// </summary>
		/// <exception cref="System.Exception">Liées à la création d'un document XML </exception>
		/// <exception cref="System.Security.SecurityException">Liées à la création d'un document XML </exception>
		/// <param name="appName">Le nom de l'application pour laquelle il faut récupèrer les droits</param>
		/// <param name="appRightsVersion">La version des droits applicatifs</param>
		/// <param name="language">Le langage utilisé par l'utilisateur</param>
		/// <param name="userName">Le nom de l'utilisateur</param>
		/// <param name="A_strXmlRights">[ref] Le résultat, si l'opération a fonctionné, xml contenant les droits de l'utilisateur pour l'application, inchangé si échec</param>
		/// <returns>Boolean indiquant si la récupération a fonctionné</returns>
		public static bool GetLocalUserRights(string appName, int appRightsVersion, string language, string userName, ref string A_strXmlRights)
		{
			//Les droits locaux ne sont lus que si l'utilisateur appartient au domaine attendu
			//
			//Attention, subtilité, il se peut que la valeur retournée par Environment.UserDomainName soit en minuscule alors que
			//le domaine est en majuscule ==> utilisation de la comparaison case-insensitive

			bool bHaveSomeRightsInFile = false;

			// Users outside this domain never get local rights: the method returns false without
			// looking for a file.
			if (Environment.UserDomainName.Equals("ELVOTOR", StringComparison.InvariantCultureIgnoreCase))
			{
				//Récupèration des données techniques pour localiser le fichier XML des droits de l'utilisateur
				string strCommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				if (!string.IsNullOrEmpty(strCommonAppData))//sinon, on ne peut pas lire de fichiers de droits
				{
					//Récupèration du nom du fichier XML, en remplaçant les caractères interdits par des -
					string strFileName = appName + "_" + appRightsVersion.ToString() + "_" + language + "_" + userName + ".xml";
					// Each invalid file name character becomes "-", so for example a user name
					// "a/b" gives "..._a-b.xml".
					strFileName = Path.GetInvalidFileNameChars().Aggregate(strFileName, (current, c) => current.Replace(c.ToString(), "-"));

					//Création du chemin d'accès au fichier XML
					strCommonAppData = strCommonAppData + "\\IGE+XAO\\SeeCommon\\" + strFileName;

					//Lecture du document XML s'il est disponible
					if (File.Exists(strCommonAppData))
					{
						try
						{
							XmlDocument xmlDoc = new XmlDocument();
							// No resolver, so external entities and DTD references in the file are
							// not fetched.
							xmlDoc.XmlResolver = null;
							xmlDoc.Load(strCommonAppData);

							//Validation de ce XML par rapport au XSD
							xmlDoc.Schemas.Add(null, XmlReader.Create(new StringReader(Properties.Resources.ELVOTOR_SAC_User_Right_Role_Definition)));
							// With a null handler, a validation error is raised as an exception
							// and caught below, leaving A_strXmlRights unchanged.
							xmlDoc.Validate(null);

							//En cas d'échec de validation, l'erreur est remontée via les exceptions
							A_strXmlRights = xmlDoc.InnerXml;
							bHaveSomeRightsInFile = true;
						}
						catch (Exception)
						{
							return false;
						}
					}
				}
			}

			// False also when the file does not exist or CommonApplicationData is unavailable.
			return bHaveSomeRightsInFile;
		}

		#region Members
		/// <summary>
		/// Les droits obtenus pour l'utilisateur
		/// </summary>
		private Dictionary<int, string> _rights;
		#endregion
	}
}
