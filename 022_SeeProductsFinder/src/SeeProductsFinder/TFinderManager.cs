using System;
using System.Xml;
using Microsoft.Win32;
using System.Text;
using SeeProductsFinder.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SeeVRep;

namespace SeeProductsFinder
{
  /// <summary>
  /// Internal class implementation of the Finder manager
  /// </summary>
  class TFinderManager : IFinderManager
  {
    #region CLASS MEMBERS
    private XmlDocument m_xmlConfigurationFile;
    private XmlDocument m_xmlOutputXml;
    private ProductNumber m_ProductNumber;
    private ProductNumber m_ProductNumberCompare;
    private EResult m_eResult;
    /// <summary>
    /// Outcome of the constructor load; every search returns eUndefined unless this is eOK.
    /// </summary>
    private EResult m_eLoadedResult;
    private EProdNumberComparison m_eFiler;
    private ECPUArchitecture m_eArchitecture;
    /// <summary>
    /// Family name to catalogue entries, case-insensitive; null until the catalogue loads and
    /// validates.
    /// </summary>
    private SortedDictionary<string, List<TProduct>> m_DictionaryFamily;
    /// <summary>
    /// Inputs of the latest search; every call overwrites them, so one instance must not serve
    /// concurrent searches.
    /// </summary>
    private string m_strFamily = string.Empty;
    private string m_strProductVersion = string.Empty;
    private string m_strArchitecture = string.Empty;
    /// <summary>
    /// Products matched by the current search; cleared at the start of each search.
    /// </summary>
    private List<TProduct> m_listProducts = new List<TProduct>();
    #endregion CLASS MEMBERS

    #region Handlers
    internal ISeeVRep_1 m_seeVRep;
    internal ISettings m_settingsHandler;
    internal IFile m_fileHandler;
    internal IXmlValidator m_xmlValidator;
    internal IRegistry m_registryHandler;
    internal IMsiHandler m_msiHandler;
    #endregion Handlers

    #region CLASS CONSTRUCTOR

    /// <summary>
    /// Default class constructor using the default handler implementations
    /// </summary>
    public TFinderManager() : this(new TSeeVRep(), new Settings(), new SeeProductsFinder.File(), new TXmlValidator(), new Registry(), new MsiHandler())
    {
    }

    /// <summary>
    /// Class constructor
    /// </summary>
    /// <param name="A_seeVRep">SeeVRep object instance</param>
    /// <param name="A_settingsHandler">Settings handler object instance</param>
    /// <param name="A_fileHandler">File handler object instance</param>
    /// <param name="A_xmlValidator">Xml validator object instance</param>
    /// <param name="A_registryHandler">Registry handler object instance</param>
    /// <param name="A_msiHandler">Windows Installer(MSI) handler object instance</param>
    public TFinderManager(ISeeVRep_1 A_seeVRep, ISettings A_settingsHandler, IFile A_fileHandler, IXmlValidator A_xmlValidator, IRegistry A_registryHandler, IMsiHandler A_msiHandler)
    {
      if (A_seeVRep == null)
      {
        throw new System.ArgumentNullException("A_seeVRep");
      }
      if (A_settingsHandler == null)
      {
        throw new System.ArgumentNullException("A_settingsHandler");
      }
      if (A_fileHandler == null)
      {
        throw new System.ArgumentNullException("A_fileHandler");
      }
      if (A_xmlValidator == null)
      {
        throw new System.ArgumentNullException("A_xmlValidator");
      }
      if (A_registryHandler == null)
      {
        throw new System.ArgumentNullException("A_registryHandler");
      }
      if (A_msiHandler == null)
      {
        throw new System.ArgumentNullException("A_msiHandler");
      }

      m_seeVRep = A_seeVRep;
      m_settingsHandler = A_settingsHandler;
      m_fileHandler = A_fileHandler;
      m_xmlValidator = A_xmlValidator;
      m_registryHandler = A_registryHandler;
      m_msiHandler = A_msiHandler;

      //Load the products for quicker interrogation
      LoadProducts();
    }
    #endregion CLASS CONSTRUCTOR

    /// <summary>
    /// Create product from XmlNode
    /// </summary>
    /// <param name="productNode">XmlNode containing the product attributes</param>
    /// <returns>TProduct</returns>
    private TProduct CreateProduct(XmlNode productNode)
    {
      // Any other node name yields null, which the caller passes on to StoreProduct.
      if (productNode.Name == "Product")
      {
        // Every attribute must be present, otherwise GetNamedItem returns null and the Value read
        // throws.
        return new TProduct
        {
          ProductName = productNode.Attributes.GetNamedItem("Name").Value,
          ProductVersion = productNode.Attributes.GetNamedItem("Version").Value,
          Architecture = productNode.Attributes.GetNamedItem("Architecture").Value,
          Family = productNode.Attributes.GetNamedItem("Family").Value,
          ProductNumber = ProductNumber.LoadFromString(productNode.Attributes.GetNamedItem("ProductNumber").Value),
          ProductCode = productNode.Attributes.GetNamedItem("ProductCode").Value,
          UpgradeCode = productNode.Attributes.GetNamedItem("UpgradeCode").Value
        };

      }
      return null;
    }

    /// <summary>
    /// Add product to the sorted dictionary of Family
    /// </summary>
    /// <param name="product">Product to store</param>
    private void StoreProduct(TProduct product)
    {
      List<TProduct> products;
      // Family keys compare ignoring case, so families differing only by case share one list.
      if (!m_DictionaryFamily.TryGetValue(product.Family, out products))
      {
        products = new List<TProduct>();
        products.Add(product);
        m_DictionaryFamily.Add(product.Family, products);
      }
      else
      {
        products.Add(product);
      }
    }
    
    /// <summary>
    /// Loads the products in a sorted dictionary
    /// </summary>
    private void LoadProducts()
    {
      //Load configuration for xml file
      m_eLoadedResult = LoadXmlConfigurationFile();
      
      // Stays eConfigurationFileMissing or eXsdValidationFailed otherwise, and the dictionary
      // stays null.
      if (m_eLoadedResult == EResult.eOK)
      {
        //Validate xml with XSD
        if (!m_xmlValidator.ValidateXML(m_xmlConfigurationFile, Resource.SPF_ConfigurationFile_XSD))
        {
          // Dropping the document stops a later call from returning unvalidated XML.
          m_xmlConfigurationFile = null;
          m_eLoadedResult = EResult.eXsdValidationFailed;
          return;
        }
        
        //Select all products info
        XmlNodeList productNodeList = m_xmlConfigurationFile.SelectNodes("/ELVOTOR_SEE_PRODUCTS_FINDER_CONFIG/Product");

        // Case-insensitive so callers may give the family in any case;
        // CheckExistenceProductNameInConfigXML compares with exact case.
        m_DictionaryFamily = new SortedDictionary<string, List<TProduct>>(StringComparer.CurrentCultureIgnoreCase);

        //Parse xml and save parameters in property variables
        foreach (XmlNode productNode in productNodeList)
        {
          TProduct product = CreateProduct(productNode);

          StoreProduct(product);
        }
      }
    }

    /// <summary>
    /// Convert architecture enum to string
    /// </summary>
    private void GetArchitectureAsString()
    {
      // Any value not listed keeps the architecture string from the previous search.
      switch(m_eArchitecture)
      {
        case ECPUArchitecture.Empty:
          m_strArchitecture = "";
          break;
        case ECPUArchitecture.x64:
          m_strArchitecture = "x64";
          break;
        case ECPUArchitecture.x86:
          m_strArchitecture = "x86";
          break;
        case ECPUArchitecture.any:
          m_strArchitecture = "any";
          break;
      }
    }

    /// <summary>
    /// Get the Products Configuration as an XML string
    /// </summary>
    /// <param name="A_strResutlXML">Reference to configuration XML output string</param>
    public void GetXMLAsString(ref string A_strResutlXML)
    {
      A_strResutlXML = GetXMLAsString();
     
    }

    /// <summary>
    /// Get the Products Configuration as an XML string
    /// </summary>
    /// <returns>Configuration XML output string</returns>
    public string GetXMLAsString()
    {
      // Returns an empty string rather than throwing when loading or validation failed.
      if (m_eLoadedResult == EResult.eOK)
      {
        return m_xmlConfigurationFile.InnerXml;
      }

      return string.Empty;
    }

    /// <summary>
    /// Get the installation parameters of the products matching the search criteria
    /// </summary>
    /// <param name="A_strFamily">Product family</param>
    /// <param name="A_strProductVersion">Product version</param>
    /// <param name="A_eArchitecture">Product architecture</param>
    /// <param name="A_eProdNumberComparison">Type of comparison on the product number</param>
    /// <param name="A_strResultXml">Result of the function. An output XML which contains the properties of the found products</param>
    /// <param name="A_ProductNumber">Product number to compare with</param>
    /// <returns>EResult</returns>
    public EResult GetInstallationParameters(string A_strFamily, string A_strProductVersion, ECPUArchitecture A_eArchitecture, EProdNumberComparison A_eProdNumberComparison, 
                                             ref string A_strResultXml, string A_ProductNumber = null)
    {
      // Stays eUndefined when products are found but the MSI read reports failure without its own
      // result.
      m_eResult = EResult.eUndefined;
      
      if(m_eLoadedResult != EResult.eOK)
      {
        // The output is cleared only on this path; on other failures the caller's string is left
        // as it was.
        A_strResultXml = string.Empty;
        return m_eResult;
      }

      m_strFamily = A_strFamily;
      m_strProductVersion = A_strProductVersion;
      m_eArchitecture = A_eArchitecture;
      m_eFiler = A_eProdNumberComparison;
      GetArchitectureAsString();
      
      // Kept apart from m_ProductNumber, which the version lookup may later replace; both null
      // when no number is given.
      m_ProductNumberCompare = ProductNumber.LoadFromString(A_ProductNumber);
      m_listProducts.Clear();

      //Retrieve product number from the parameter if no version is given
      if(A_strProductVersion == null)
      {
        // An equality search without a version matches by pattern instead of a parsed number.
        if(m_eFiler != EProdNumberComparison.eIsEqual)
        {
          m_ProductNumber = ProductNumber.LoadFromString(A_ProductNumber);
        }
        else
        {
          m_ProductNumber = null;
        }
      }
      
      //Try to find product by GUIDs using list constructed from configuration file
      if (FindProductGuids(A_ProductNumber))
      {
        //Get parameters using MSI API
        if(ReadPropertiesUsingMSI())
        {
          // OuterXml includes the UTF-8 declaration added by CreateOutputXml.
          A_strResultXml = m_xmlOutputXml.OuterXml;
          m_eResult = EResult.eOK;
        }
      }

      return m_eResult;
    }

    /// <summary>
    /// Load the xml configuration file
    /// </summary>
    /// <returns>eOK if the load is ok, eConfigurationFileMissing if the file is missing, eXsdValidationFailed if the content cannot be loaded</returns>
    private EResult LoadXmlConfigurationFile()
    {
      //Prepare configuration file path
      string l_strConfigurationFilePath = GetConfigRepoXMLPath();
      string l_strConfigurationFileContent = string.Empty;

      //Check Existance of XML and return error if not exist
      if (m_fileHandler.FileExists(l_strConfigurationFilePath))
      {
        // The repository must be opened before the checks and reads that name the catalogue entry.
        m_seeVRep.SetRepositoryFilePathAndPassword(l_strConfigurationFilePath, Resource.SeeVRepRepoPassword);
      
        if (m_seeVRep.CheckExistence("SeeProductsFinder.xml") == ESeeVRepErrors.eFileOrLabelNotFound)
        {
          return EResult.eConfigurationFileMissing;
        }

        // The returned status is not checked; an empty content then fails in LoadXml below.
        m_seeVRep.ReadTextFile("SeeProductsFinder.xml", out l_strConfigurationFileContent);
          
        //Load configuration xml
        m_xmlConfigurationFile = new XmlDocument();
        try
        {
          m_xmlConfigurationFile.LoadXml(l_strConfigurationFileContent);
        }
        catch(Exception)
        {
          // A parse failure reports the same result as a schema failure, so callers cannot tell
          // them apart.
          return EResult.eXsdValidationFailed;
        }

        return EResult.eOK;
      }
      else
      {
        return EResult.eConfigurationFileMissing;
      }
    }

    /// <summary>
    /// Read product properties from registry using the registry node
    /// </summary>
    /// <returns>bool</returns>
    private bool ReadPropertiesFromRegistry()
    {
      bool l_bReturnValue = true;
      int l_iProductsFound = 0;
      // Only a 64-bit Windows has the Wow6432Node view to fall back on.
      bool l_bSearchWow6432Node = System.Environment.Is64BitOperatingSystem;

      CreateOutputXml();

      XmlElement l_xmlDeps = m_xmlOutputXml.CreateElement("ProductProperties");

      // Keys are named after the product code, braces included.
      string l_strRegistryUninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
      string l_strProductRegistryPath = string.Empty;
      
      foreach (TProduct l_tProduct in m_listProducts)
      {
        //Build product registry path
        l_strProductRegistryPath = l_strRegistryUninstallPath + l_tProduct.ProductCode;

        //Open registry node
        RegistryKey l_regExeKey = m_registryHandler.OpenLocalMachineSubKey(l_strProductRegistryPath);
        //Try to search inside 64bits registry if not found and supported
        if (l_regExeKey == null && l_bSearchWow6432Node)
        {
          //Wow6432Node
          l_strProductRegistryPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\" + l_tProduct.ProductCode;
          l_regExeKey = m_registryHandler.OpenLocalMachineSubKey(l_strProductRegistryPath); 
        }

        if (l_regExeKey != null)
        {
          l_iProductsFound ++;

          XmlElement l_XmlProduct = l_xmlDeps.OwnerDocument.CreateElement("Product");
          AddProductInfoToXml(l_XmlProduct, l_tProduct);
          string[] names = l_regExeKey.GetValueNames();
          string l_strValue = string.Empty;
          foreach (string name in names)
          {
            // Values are written through ToString, so multi-string and binary values show their
            // type name rather than the content.
            l_strValue = l_regExeKey.GetValue(name).ToString();
            WritePropertyToXML(l_XmlProduct, name, l_strValue);
          }
          l_xmlDeps.AppendChild(l_XmlProduct);
        }
      }

      //Return error if no product found in registry
      if (l_iProductsFound == 0)
      {
        //Destroy output XML
        m_xmlOutputXml = null;
        // The result is named for the registry, and the MSI path reports the same value.
        m_eResult = EResult.eProductNotFoundInRegistry;
        l_bReturnValue = false;
      }
      else
      {
        m_xmlOutputXml.AppendChild(l_xmlDeps);
      }

      return l_bReturnValue;
    }

    /// <summary>
    /// Read product properties using the MSI API
    /// </summary>
    /// <returns>bool</returns>
    private bool ReadPropertiesUsingMSI()
    {
      bool l_bReturnValue = true;
      int l_iProductsFound = 0;

      // One buffer is reused for every property; GetProperty clears it before each read.
      StringBuilder l_sbOutputValue = new StringBuilder(1024);

      CreateOutputXml();

      XmlElement l_xmlProperties = m_xmlOutputXml.CreateElement("ProductProperties");

      foreach (TProduct l_tProduct in m_listProducts)
      {
        // A product counts as installed only if its InstallLocation can be read without error.
        if(IsProductInstalled(l_tProduct.ProductCode))
        {
          l_iProductsFound++;

          XmlElement l_XmlProduct = l_xmlProperties.OwnerDocument.CreateElement("Product");
          AddProductInfoToXml(l_XmlProduct, l_tProduct);

          foreach (string strProperties in m_msiHandler.GetProperties())
          {
            // Properties that fail, including unknown ones, are left out instead of being written
            // empty.
            if (m_msiHandler.GetProperty(l_tProduct.ProductCode, strProperties, l_sbOutputValue) == MSI_Api.MSI_ERROR.NoError)
            {
              WritePropertyToXML(l_XmlProduct, strProperties, l_sbOutputValue.ToString());
            }
          }

          l_xmlProperties.AppendChild(l_XmlProduct);
        }
      }

      //Return error if no product is found by the MSI API
      if (l_iProductsFound == 0)
      {
        // Range searches succeed with an empty ProductProperties element when nothing is
        // installed; exact, highest and lowest searches fail.
        if (m_eFiler == EProdNumberComparison.eLowerThan || m_eFiler == EProdNumberComparison.eHigherThan || m_eFiler == EProdNumberComparison.eLowerThanOrEqual || m_eFiler == EProdNumberComparison.eHigherThanOrEqual)
        {
          m_xmlOutputXml.AppendChild(l_xmlProperties);
          return l_bReturnValue;
        }
        //Destroy output XML
        m_xmlOutputXml = null;
        m_eResult = EResult.eProductNotFoundInRegistry;
        l_bReturnValue = false;
      }
      else
      {
        m_xmlOutputXml.AppendChild(l_xmlProperties);
      }

      return l_bReturnValue;
    }

    /// <summary>
    /// Create the output XML and sets the declaration
    /// </summary>
    private void CreateOutputXml()
    {
      //Create XML output
      m_xmlOutputXml = new XmlDocument();

      // UTF-8 is only stated in the declaration; the OuterXml string carries no encoding.
      XmlDeclaration l_xmlDeclaration = m_xmlOutputXml.CreateXmlDeclaration("1.0", "UTF-8", null);

      m_xmlOutputXml.AppendChild(l_xmlDeclaration);
    }

    /// <summary>
    /// Check if product is installed using the MSI API interface
    /// </summary>
    /// <param name="A_strProductCode">Product code to check</param>
    /// <returns>True or false</returns>
    private bool IsProductInstalled(string A_strProductCode)
    {
      StringBuilder l_sbOutputValue = new StringBuilder(1024);

      // Windows Installer reports unknown products with an error, so any failure counts as not
      // installed.
      if (m_msiHandler.GetProperty(A_strProductCode, "InstallLocation", l_sbOutputValue) == MSI_Api.MSI_ERROR.NoError)
        return true;
      return false;
    }

    /// <summary>
    /// Add product info to the given Xml element
    /// </summary>
    /// <param name="A_xmlElement">XmlElement to add product attributes</param>
    /// <param name="A_Product">Product info to add</param>
    private void AddProductInfoToXml(XmlElement A_xmlElement, TProduct A_Product)
    {
      A_xmlElement.SetAttribute("ProductName", A_Product.ProductName);
      A_xmlElement.SetAttribute("ProductVersion", A_Product.ProductVersion);
      A_xmlElement.SetAttribute("Architecture", A_Product.Architecture);
      A_xmlElement.SetAttribute("Family", A_Product.Family);
      // The number may be null when the catalogue value failed to parse.
      if (A_Product.ProductNumber != null)
      {
        A_xmlElement.SetAttribute("ProductNumber", A_Product.ProductNumber.ToString());
      }
      A_xmlElement.SetAttribute("ProductCode", A_Product.ProductCode);
      A_xmlElement.SetAttribute("UpgradeCode", A_Product.UpgradeCode);
    }

    /// <summary>
    /// Add property value to xml element
    /// </summary>
    /// <param name="A_xmlElement">Xml element to add the property node to</param>
    /// <param name="A_strPropertyName">Name attribute of the property node</param>
    /// <param name="A_strPropertyValue">Value attribute of the node</param>
    private void WritePropertyToXML(XmlNode A_xmlElement, string A_strPropertyName, string A_strPropertyValue)
    {
      XmlElement l_xmlProperties = A_xmlElement.OwnerDocument.CreateElement("Property");
      l_xmlProperties.SetAttribute("Name", A_strPropertyName);
      l_xmlProperties.SetAttribute("Value", A_strPropertyValue);
      A_xmlElement.AppendChild(l_xmlProperties);
    }

    /// <summary>
    /// Search for product GUID using the current search criteria
    /// </summary>
    /// <param name="A_strProductNumber">Product number to compare with</param>
    /// <returns>True or false</returns>
    private bool FindProductGuids(string A_strProductNumber)
    {
      //Get product GUID from Configuration xml file
      bool xmlExists = CheckExistenceProductNameInConfigXML();

      // Highest and lowest ignore the given product number and version.
      if (m_eFiler == EProdNumberComparison.eLowest || m_eFiler == EProdNumberComparison.eHighest)
      {
        GetProductsWithHighestOrLowestProductNumber();
      }
      else
      {
        GetProductsWithoutOrHigherThanOrLowerThanProductNumber(A_strProductNumber);
      }

      //Check that some product is found
      if (m_listProducts.Count == 0)
      {
        // Range searches on a known family keep their result so an empty list can still succeed.
        if (!xmlExists || m_eFiler == EProdNumberComparison.eIsEqual || m_eFiler == EProdNumberComparison.eLowest || m_eFiler == EProdNumberComparison.eHighest)
        {
          m_eResult = EResult.eProductNotFoundInConfigFile;
        }
      }

      // A range search on a known family returns true even with no candidates, giving an empty
      // result.
      return (m_listProducts.Count > 0) || (m_eFiler == EProdNumberComparison.eHigherThan && xmlExists) || (m_eFiler == EProdNumberComparison.eLowerThan && xmlExists) || (m_eFiler == EProdNumberComparison.eHigherThanOrEqual && xmlExists) || (m_eFiler == EProdNumberComparison.eLowerThanOrEqual && xmlExists);
    }

    /// <summary>
    /// Verify if the product family exist in the XML configuration
    /// </summary>
    /// <returns>True if the family exists</returns>
    private bool CheckExistenceProductNameInConfigXML()
    {
      bool exists = false;
      foreach (XmlNode xmlProducts in m_xmlConfigurationFile.SelectNodes("/ELVOTOR_SEE_PRODUCTS_FINDER_CONFIG/Product"))
      {
        // Exact, case-sensitive match, unlike the dictionary lookup, so a family differing only by
        // case counts as missing.
        if (xmlProducts.Attributes.GetNamedItem("Family").Value == m_strFamily)
        {
          exists = true;
        }
      }

      return exists;
    }

    /// <summary>
    /// Comparison of specific version and product number
    /// </summary>
    /// <param name="A_strProductNumber">Product number pattern to compare with</param>
    private void GetProductsWithoutOrHigherThanOrLowerThanProductNumber(string A_strProductNumber)
    {
      // With a version, a range search needs that version in the catalogue to supply the number it
      // compares against.
      if ((m_eFiler != EProdNumberComparison.eIsEqual) && (m_strProductVersion != null) && !GetProductNumber())
        return;

      // A range search with neither version nor number has nothing to compare and finds nothing.
      if ((m_eFiler != EProdNumberComparison.eIsEqual) && m_strProductVersion == null && m_ProductNumber == null)
        return;

      // A number given but not valid makes the search find nothing.
      if (m_ProductNumber == null || m_ProductNumber.IsValid())
      {
        List<TProduct> lProduct;
        if (m_DictionaryFamily.TryGetValue(m_strFamily, out lProduct))
        {
          var filteredQuery = from product in lProduct
                              where string.IsNullOrEmpty(m_strArchitecture) || product.Architecture.Equals(m_strArchitecture, StringComparison.CurrentCultureIgnoreCase)
                              select product;


          if (filteredQuery.Count() == 0)
            return;

          foreach (TProduct product in filteredQuery)
          {
            switch (m_eFiler)
            {
              case EProdNumberComparison.eHigherThan:
                // Equal numbers are skipped too, so this range excludes the bound;
                // eHigherThanOrEqual keeps it.
                if (product.ProductNumber < m_ProductNumber)
                {
                  continue;
                }
                else if (product.ProductNumber == m_ProductNumber)
                {
                  continue;
                }
                break;
              case EProdNumberComparison.eHigherThanOrEqual:
                if (product.ProductNumber < m_ProductNumber)
                {
                  continue;
                }
                break;
              case EProdNumberComparison.eLowerThan:
                if (product.ProductNumber > m_ProductNumber)
                {
                  continue;
                }
                else if (product.ProductNumber == m_ProductNumber)
                {
                  continue;
                }
                break;
              case EProdNumberComparison.eLowerThanOrEqual:
                if (product.ProductNumber > m_ProductNumber)
                {
                  continue;
                }
                break;
              default:

                // An empty version, rather than null, matches every version.
                if (m_strProductVersion != null)
                {
                  if (!string.IsNullOrEmpty(m_strProductVersion) && !product.ProductVersion.Equals(m_strProductVersion, StringComparison.CurrentCultureIgnoreCase))
                  {
                    continue;
                  }
                }
                else
                {
                  if (!string.IsNullOrEmpty(A_strProductNumber))
                  {
                    // Turns the number into an anchored pattern: "12.*" gives "^12\..*". Only "."
                    // is escaped; other regex characters in the input keep their meaning.
                    if (!Regex.IsMatch(product.ProductNumber.ToString(), A_strProductNumber.Insert(0, "^").Replace(".", "\\.").Replace("*", ".*")))
                    {
                      continue;
                    }
                  }
                }
                break;
            }

            // When a version and a product number are both given, only add the product whose product number matches
            if (m_strProductVersion == null || m_ProductNumberCompare == null || !(m_ProductNumberCompare != product.ProductNumber))
            {
              m_listProducts.Add(product);
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets the bound from the requested version: the lowest number among its entries for
    /// lower-than searches, the highest for higher-than ones. Returns false if the family or
    /// version is absent.
    /// </summary>
    private bool GetProductNumber()
    {
      List<TProduct> lProduct;
      if (m_DictionaryFamily.TryGetValue(m_strFamily, out lProduct))
      {
        // Version comparison here is exact and case-sensitive, unlike the filter using the same
        // field.
        var productsWithVersion = from product in lProduct where product.ProductVersion == m_strProductVersion orderby product.ProductNumber select product;

        if (productsWithVersion.Count() == 0)
          return false;

        if ((m_eFiler == EProdNumberComparison.eLowerThan) || (m_eFiler == EProdNumberComparison.eLowerThanOrEqual))
          m_ProductNumber = productsWithVersion.First().ProductNumber;
        else if ((m_eFiler == EProdNumberComparison.eHigherThan) || (m_eFiler == EProdNumberComparison.eHigherThanOrEqual))
          m_ProductNumber = productsWithVersion.Last().ProductNumber;

        return true;
      }
      return false;
    }

    /// <summary>
    /// Retrieve the product infos for the product family with the highest or lowest product number
    /// </summary>
    private void GetProductsWithHighestOrLowestProductNumber()
    {
      List<TProduct> lProduct;
      if (m_DictionaryFamily.TryGetValue(m_strFamily, out lProduct))
      {
        var filteredQuery = from product in lProduct
                            where string.IsNullOrEmpty(m_strArchitecture) || product.m_strArchitecture.Equals(m_strArchitecture, StringComparison.CurrentCultureIgnoreCase)
                            select product;
        if (filteredQuery.Count() == 0)
          return;

        //Search for highest/lowest product number
        m_ProductNumber = filteredQuery.First().ProductNumber;
        foreach (TProduct product in filteredQuery)
        {
          if (m_eFiler == EProdNumberComparison.eHighest)
            if (product.m_ProductNumber > m_ProductNumber)
              m_ProductNumber = product.m_ProductNumber;

          if (m_eFiler == EProdNumberComparison.eLowest)
            if (product.m_ProductNumber < m_ProductNumber)
              m_ProductNumber = product.m_ProductNumber;
        }

        //Filter the source product list with the detected product number and the architecture
        var productFilter = from product in filteredQuery
                            where (m_ProductNumber == product.m_ProductNumber) && (string.IsNullOrEmpty(m_strArchitecture) || product.m_strArchitecture.Equals(m_strArchitecture, 
                              StringComparison.CurrentCultureIgnoreCase))
                            select product;

        //store filtered product in list for further profession
        foreach (TProduct product in productFilter)
        {
          m_listProducts.Add(product);
        }
      }
    }

    /// <summary>
    /// Get the configuration XML repository path
    /// </summary>
    /// <returns>XML path</returns>
    private string GetConfigRepoXMLPath()
    {
      string l_strPath = string.Empty;

      l_strPath = m_fileHandler.GetEnvironmentFolderPath(Environment.SpecialFolder.CommonApplicationData);
      // With no common data folder, an empty path returns and FileExists then reports the
      // catalogue missing.
      if (!string.IsNullOrEmpty(l_strPath))
      {
        l_strPath += m_settingsHandler.ConfigurationFilePath;
      }

      return l_strPath;
    }
  }
}
