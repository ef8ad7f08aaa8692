using System;
using System.Globalization;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Windows;
using System.Windows.Data;

namespace SeeCommon.IISTools.CreateServiceDlg
{
    /// <summary>
    /// Shows the certificate hash as its hexadecimal thumbprint and reads a thumbprint back (spaces
    /// ignored). An empty text gives no hash; text that is not hexadecimal leaves the hash unchanged.
    /// </summary>
    public class CertificateHashConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            byte[] hash = value as byte[];
            return hash == null ? string.Empty : new SoapHexBinary(hash).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string thumbprint = (value as string ?? string.Empty).Replace(" ", string.Empty);
            if (thumbprint.Length == 0)
                return null;
            try
            {
                return SoapHexBinary.Parse(thumbprint).Value;
            }
            catch (RemotingException)
            {
                return DependencyProperty.UnsetValue;
            }
        }
    }
}
