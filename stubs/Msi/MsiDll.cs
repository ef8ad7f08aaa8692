// Stand-in for msi.dll (Windows Installer), which can't be loaded here. Installed products are
// kept where Windows Installer registers them for Add/Remove Programs: one registry key per
// product code under HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall (Mono's file-based
// registry), holding the product's properties as string values.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;

namespace Msi
{
	/// <summary>
	/// The msi.dll functions the code calls, with the same arguments and Win32 error codes.
	/// </summary>
	public static class MsiDll
	{
		public const int ERROR_SUCCESS = 0;
		public const int ERROR_INVALID_PARAMETER = 87;
		public const int ERROR_MORE_DATA = 234;
		public const int ERROR_NO_MORE_ITEMS = 259;
		public const int ERROR_UNKNOWN_PRODUCT = 1605;
		public const int ERROR_UNKNOWN_PROPERTY = 1608;

		internal const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

		/// <summary>
		/// Copies the property value into the buffer when it holds the value and its terminating
		/// null (A_cchValueBuf counts characters); otherwise returns ERROR_MORE_DATA. Either way
		/// A_cchValueBuf receives the value length without the null.
		/// </summary>
		public static int MsiGetProductInfo(string A_strProductCode, string A_strProperty, StringBuilder A_strValueBuf, ref int A_cchValueBuf)
		{
			Guid code;
			if (string.IsNullOrEmpty(A_strProperty) || A_strProductCode == null || !Guid.TryParseExact(A_strProductCode, "B", out code))
				return ERROR_INVALID_PARAMETER;

			using (RegistryKey product = Registry.LocalMachine.OpenSubKey(UninstallKey + "\\" + A_strProductCode))
			{
				if (product == null || !IsInstallerProduct(product))
					return ERROR_UNKNOWN_PRODUCT;

				object value = product.GetValue(A_strProperty);
				if (value == null)
					return ERROR_UNKNOWN_PROPERTY;

				string text = value.ToString();
				if (A_strValueBuf == null)
				{
					A_cchValueBuf = text.Length;
					return ERROR_SUCCESS;
				}
				if (A_cchValueBuf <= text.Length)
				{
					A_cchValueBuf = text.Length;
					return ERROR_MORE_DATA;
				}
				A_strValueBuf.Length = 0;
				A_strValueBuf.Append(text);
				A_cchValueBuf = text.Length;
				return ERROR_SUCCESS;
			}
		}

		/// <summary>
		/// Gives the product code of the A_iProductIndex-th installed product of the upgrade code,
		/// or ERROR_NO_MORE_ITEMS past the last one. The buffer must hold 39 characters.
		/// </summary>
		public static int MsiEnumRelatedProducts(string A_strUpgradeCode, int A_dwReserved, int A_iProductIndex, StringBuilder A_strProductBuf)
		{
			Guid code;
			if (A_dwReserved != 0 || A_strProductBuf == null || A_strUpgradeCode == null || !Guid.TryParseExact(A_strUpgradeCode, "B", out code))
				return ERROR_INVALID_PARAMETER;

			List<string> related = new List<string>();
			using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(UninstallKey))
			{
				if (uninstall != null)
				{
					foreach (string name in uninstall.GetSubKeyNames())
					{
						using (RegistryKey product = uninstall.OpenSubKey(name))
						{
							if (product != null && IsInstallerProduct(product)
								&& string.Equals(product.GetValue("UpgradeCode") as string, A_strUpgradeCode, StringComparison.OrdinalIgnoreCase))
								related.Add(name);
						}
					}
				}
			}
			related.Sort(StringComparer.OrdinalIgnoreCase);

			if (A_iProductIndex < 0 || A_iProductIndex >= related.Count)
				return ERROR_NO_MORE_ITEMS;
			A_strProductBuf.Length = 0;
			A_strProductBuf.Append(related[A_iProductIndex]);
			return ERROR_SUCCESS;
		}

		private static bool IsInstallerProduct(RegistryKey A_product)
		{
			object installer = A_product.GetValue("WindowsInstaller");
			return installer != null && installer.ToString() == "1";
		}
	}

	/// <summary>
	/// What msiexec does for the stand-in: registers and removes installed products.
	/// </summary>
	public static class Installer
	{
		public static void InstallProduct(string A_strProductCode, string A_strUpgradeCode, IDictionary<string, string> A_properties)
		{
			Guid code;
			if (A_strProductCode == null || !Guid.TryParseExact(A_strProductCode, "B", out code))
				throw new ArgumentException("A product code is a braced GUID", "A_strProductCode");

			using (RegistryKey product = Registry.LocalMachine.CreateSubKey(MsiDll.UninstallKey + "\\" + A_strProductCode))
			{
				product.SetValue("WindowsInstaller", "1");
				if (A_strUpgradeCode != null)
					product.SetValue("UpgradeCode", A_strUpgradeCode);
				foreach (KeyValuePair<string, string> property in A_properties)
					product.SetValue(property.Key, property.Value);
			}
		}

		public static void RemoveProduct(string A_strProductCode)
		{
			Registry.LocalMachine.DeleteSubKeyTree(MsiDll.UninstallKey + "\\" + A_strProductCode, false);
		}
	}
}
