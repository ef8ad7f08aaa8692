/*
 * Holds one product entry read from the configuration XML. CreateProduct fills it through the
 * properties, StoreProduct groups it by family, and TFinderManager filters it before copying its
 * fields into the output XML.
 */
namespace SeeProductsFinder
{
  /// <summary>
  /// Products found info class implementation
  /// </summary>
  class TProduct
  {
    #region CLASS MEMBERS
    internal string m_strProductName;
    internal string m_strProductVersion;
    /// <summary>
    /// Internal so the highest/lowest search can read it directly; that search compares it
    /// case-insensitively with the requested architecture.
    /// </summary>
    internal string m_strArchitecture;
    /// <summary>
    /// Used as the key of the family dictionary, which matches family names case-insensitively.
    /// </summary>
    internal string m_strFamily;
    /// <summary>
    /// Passed to the MSI calls and appended to the registry Uninstall path as the key name.
    /// </summary>
    internal string m_strProductCode;
    internal string m_strUpgradeCode;
    /// <summary>
    /// AddProductInfoToXml leaves out the ProductNumber attribute when this is null.
    /// </summary>
    internal ProductNumber m_ProductNumber;
    #endregion CLASS MEMBERS

    #region Properties
    /// <summary>
    /// Product name
    /// </summary>
    public string ProductName
    {
      get
      {
        return m_strProductName;
      }
      set
      {
        m_strProductName = value;
      }
    }

    /// <summary>
    /// Product version
    /// </summary>
    public string ProductVersion
    {
      get
      {
        return m_strProductVersion;
      }
      set
      {
        m_strProductVersion = value;
      }
    }

    /// <summary>
    /// Product architecture
    /// </summary>
    public string Architecture
    {
      get
      {
        return m_strArchitecture;
      }
      set
      {
        m_strArchitecture = value;
      }
    }

    /// <summary>
    /// Product family
    /// </summary>
    public string Family
    {
      get
      {
        return m_strFamily;
      }
      set
      {
        m_strFamily = value;
      }
    }

    /// <summary>
    /// Product code
    /// </summary>
    public string ProductCode
    {
      get
      {
        return m_strProductCode;
      }
      set
      {
        m_strProductCode = value;
      }
    }

    /// <summary>
    /// Product upgrade code
    /// </summary>
    public string UpgradeCode
    {
      get
      {
        return m_strUpgradeCode;
      }
      set
      {
        m_strUpgradeCode = value;
      }
    }

    /// <summary>
    /// Product number
    /// </summary>
    public ProductNumber ProductNumber
    {
      get
      {
        return m_ProductNumber;
      }
      set
      {
        m_ProductNumber = value;
      }
    }
    #endregion Properties
  }
}
