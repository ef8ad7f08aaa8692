using System;
using System.Globalization;

namespace SeeProductsFinder
{
  /// <summary>
  /// Product number of the catalogue: dot-separated non-negative numbers ("12.3.0.41"), compared
  /// part by part, missing parts counting as 0. ToString gives back the text it was loaded from.
  /// </summary>
  class ProductNumber : IComparable<ProductNumber>, IComparable
  {
    #region CLASS MEMBERS
    private readonly string m_strText;
    private readonly int[] m_Parts;
    #endregion CLASS MEMBERS

    private ProductNumber(string A_strText, int[] A_Parts)
    {
      m_strText = A_strText;
      m_Parts = A_Parts;
    }

    /// <summary>
    /// Load a product number from its text
    /// </summary>
    /// <param name="A_strProductNumber">Text of the product number</param>
    /// <returns>The product number; null for null text or text that is not a product number</returns>
    public static ProductNumber LoadFromString(string A_strProductNumber)
    {
      if (A_strProductNumber == null)
        return null;

      string[] l_strParts = A_strProductNumber.Trim().Split('.');
      int[] l_Parts = new int[l_strParts.Length];
      for (int i = 0; i < l_strParts.Length; i++)
      {
        if (!int.TryParse(l_strParts[i], NumberStyles.None, CultureInfo.InvariantCulture, out l_Parts[i]))
          return null;
      }
      return new ProductNumber(A_strProductNumber.Trim(), l_Parts);
    }

    /// <summary>
    /// A product number has one to four parts
    /// </summary>
    public bool IsValid()
    {
      return m_Parts.Length >= 1 && m_Parts.Length <= 4;
    }

    public int CompareTo(ProductNumber A_other)
    {
      if (ReferenceEquals(A_other, null))
        return 1;

      int l_iCount = Math.Max(m_Parts.Length, A_other.m_Parts.Length);
      for (int i = 0; i < l_iCount; i++)
      {
        int l_iThis = i < m_Parts.Length ? m_Parts[i] : 0;
        int l_iOther = i < A_other.m_Parts.Length ? A_other.m_Parts[i] : 0;
        if (l_iThis != l_iOther)
          return l_iThis.CompareTo(l_iOther);
      }
      return 0;
    }

    int IComparable.CompareTo(object A_other)
    {
      return CompareTo(A_other as ProductNumber);
    }

    /// <summary>
    /// Null is lower than any product number and equal to null
    /// </summary>
    private static int Compare(ProductNumber A_left, ProductNumber A_right)
    {
      if (ReferenceEquals(A_left, null))
        return ReferenceEquals(A_right, null) ? 0 : -1;
      return A_left.CompareTo(A_right);
    }

    public static bool operator <(ProductNumber A_left, ProductNumber A_right)
    {
      return Compare(A_left, A_right) < 0;
    }

    public static bool operator >(ProductNumber A_left, ProductNumber A_right)
    {
      return Compare(A_left, A_right) > 0;
    }

    public static bool operator ==(ProductNumber A_left, ProductNumber A_right)
    {
      return Compare(A_left, A_right) == 0;
    }

    public static bool operator !=(ProductNumber A_left, ProductNumber A_right)
    {
      return Compare(A_left, A_right) != 0;
    }

    public override bool Equals(object A_other)
    {
      return (A_other is ProductNumber) && Compare(this, (ProductNumber)A_other) == 0;
    }

    public override int GetHashCode()
    {
      // Trailing zero parts are left out, so numbers that compare equal hash alike.
      int l_iHash = 17;
      int l_iLast = m_Parts.Length - 1;
      while (l_iLast >= 0 && m_Parts[l_iLast] == 0)
        l_iLast--;
      for (int i = 0; i <= l_iLast; i++)
        l_iHash = l_iHash * 31 + m_Parts[i];
      return l_iHash;
    }

    public override string ToString()
    {
      return m_strText;
    }
  }
}
