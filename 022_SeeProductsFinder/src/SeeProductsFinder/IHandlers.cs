using System;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace SeeProductsFinder
{
  /// <summary>
  /// Settings interface
  /// </summary>
  interface ISettings
  {
    string ConfigurationFilePath { get; set; }
  }

  /// <summary>
  /// File interface
  /// </summary>
  interface IFile
  {
    bool FileExists(string pathToFile);

    string GetEnvironmentFolderPath(Environment.SpecialFolder folder);
  }

  /// <summary>
  /// Registry interface
  /// </summary>
  interface IRegistry
  {
    RegistryKey OpenLocalMachineSubKey(string registryKey);
  }

  /// <summary>
  /// Windows Installer (MSI) interface
  /// </summary>
  interface IMsiHandler
  {
    string[] GetProperties();

    MSI_Api.MSI_ERROR GetProperty(string A_strProductCode, string A_strPropertyName, StringBuilder A_strValue);
  }

  /// <summary>
  /// Xml validator interface
  /// </summary>
  interface IXmlValidator
  {
    bool ValidateXML(XmlDocument A_xmlDocument, string A_strXsd);
  }
}
