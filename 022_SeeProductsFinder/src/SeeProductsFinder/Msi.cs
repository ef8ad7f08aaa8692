using System.Runtime.InteropServices;
using System.Text;

namespace SeeProductsFinder
{
  /// <summary>
  /// Implements the MSI API interface
  /// </summary>
  class MsiHandler : IMsiHandler
  {
    /// <summary>
    /// Return all MSI products properties
    /// </summary>
    /// <returns>An array of products properties</returns>
    public string[] GetProperties()
    {
      // Returns the shared static array itself, so changes made by a caller affect every later
      // lookup.
      return MSI_Api.MSI_Properties;
    }

    /// <summary>
    /// Read a property value of a specific MSI product
    /// </summary>
    public MSI_Api.MSI_ERROR GetProperty(string A_strProductCode, string A_strPropertyName, StringBuilder A_strValue)
    {
      // The caller owns the buffer; its capacity is the starting size handed to Windows Installer.
      return MSI_Api.GetProperty(A_strProductCode, A_strPropertyName, A_strValue);
    }
  }


  /// <summary>
  /// Definition of the MSI interface
  /// </summary>
  static class MSI_Api
  {
#if MSI_STANDIN
    // msi.dll can't be loaded here: the two calls go to the Windows Installer stand-in (stubs/Msi).
    internal static int MsiEnumRelatedProducts(string A_strUpgradeCode, int A_dwReserved, int A_iProductIndex, StringBuilder A_strProductBuf) => Msi.MsiDll.MsiEnumRelatedProducts(A_strUpgradeCode, A_dwReserved, A_iProductIndex, A_strProductBuf);
    internal static int MsiGetProductInfo(string A_strProductCode, string A_strProperty, StringBuilder A_strValueBuf, ref int A_cchValueBuf) => Msi.MsiDll.MsiGetProductInfo(A_strProductCode, A_strProperty, A_strValueBuf, ref A_cchValueBuf);
#else
    [DllImport("msi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    internal static extern int MsiEnumRelatedProducts(string A_strUpgradeCode, int A_dwReserved, int A_iProductIndex, StringBuilder A_strProductBuf);

    /// <summary>
    /// The buffer size argument counts characters, not bytes, because strings are marshaled as
    /// Unicode.
    /// </summary>
    [DllImport("msi.dll", CharSet = CharSet.Unicode, SetLastError = true)] //We use CharSet.Unicode to specify that the method has a StringBuilder argument that should be marshaled as Unicode.
    internal static extern int MsiGetProductInfo(string A_strProductCode, string A_strProperty, StringBuilder A_strValueBuf, ref int A_cchValueBuf);
#endif

    /// <summary>
    /// List of properties that are returned using the MSI API
    /// </summary>
    public static string[] MSI_Properties = new string[] {"HelpLink", "HelpTelephone", "InstallDate", "Language", "DisplayName",
                                                          "ProductName", "InstallLocation", "InstallSource", "Publisher", "URLInfoAbout",
                                                          "URLUpdateInfo", "Version", "VersionMajor", "VersionMinor", "AuthorizedCDFPrefix",
                                                          "WindowsInstaller", "DisplayVersion", "Contact", "Comments", "UninstallString",
                                                          "EngineVersion", "ModifyPath", "Readme", "DisplayIcon", "Size", "EstimatedSize", 
                                                          "NoModify", "NoRepair", "PackageName", "ProductIcon", "ProductVersion"};
    /// <summary>
    /// MSI API errors
    /// </summary>
    public enum MSI_ERROR : int
    {
      /// <summary>
      /// Not an error code: the character length of a braced product GUID, kept in the same enum.
      /// </summary>
      MaxGuidChars = 38,
      NoError = 0,
      ErrorInvalidParameter = 87,
      ErrorNoMoreItems = 259,
      ErrorUnknownProduct = 1605,
      ErrorUnknownProperty = 1608,
      ErrorMoreData = 234
    };


    /// <summary>
    /// Read MSI product property
    /// </summary>
    /// <param name="A_strProductCode">Product code</param>
    /// <param name="A_strPropertyName">Property name to read</param>
    /// <param name="A_strValue">Value of the selected property</param>
    /// <returns>MSI API error</returns>
    public static MSI_ERROR GetProperty(string A_strProductCode, string A_strPropertyName, StringBuilder A_strValue)
    {
      // Windows Installer reads this as the buffer size in characters and writes back the value
      // length without the terminating null.
      int l_iSize = A_strValue.Capacity;
      // Clears any value left from an earlier call so a failed read does not return stale text.
      A_strValue.Length = 0;
      MSI_ERROR l_MSI_Error = (MSI_ERROR)MsiGetProductInfo(A_strProductCode, A_strPropertyName, A_strValue, ref l_iSize);
      if (l_MSI_Error == MSI_ERROR.ErrorMoreData)
      {
        // Adds room for the terminating null, which the returned length leaves out; a 1500
        // character value needs 1501.
        l_iSize ++;
        A_strValue.EnsureCapacity(l_iSize);
        // Retried only once; any error from this second call is returned as is.
        l_MSI_Error = (MSI_ERROR)MsiGetProductInfo(A_strProductCode, A_strPropertyName, A_strValue, ref l_iSize);
      }

      return l_MSI_Error;
    }
  }
}
