/*
 * Reads certificates from the personal ("My") store of the current user or the local machine.
 * ReloadCertificateInfoList fills an observable list with thumbprint/name pairs for binding,
 * keeping only certificates that have a private key. GetCertificateByThumbprint fetches a single
 * certificate by thumbprint.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

using SeeCommon.IISTools.EnumerationTools;

namespace SeeCommon.IISTools.Security
{
	public class CertificateStoresModel
	{
		public ObservableCollection<ValueDescription> CertificateInfoList { get; private set; }

		public CertificateStoresModel()
		{
			this.CertificateInfoList = new ObservableCollection<ValueDescription>();
		}

		/// <summary>
		/// Returns true when thumbprintToCheck matches a listed thumbprint, ignoring case; a null
		/// or unmatched thumbprint gives false. The list is cleared before the store opens, so a
		/// failed Open leaves it empty.
		/// </summary>
		public bool ReloadCertificateInfoList(string thumbprintToCheck, bool currentUserStore = true)
		{
			bool result = false;
			StoreLocation selectedStoreLocation = currentUserStore ? StoreLocation.CurrentUser : StoreLocation.LocalMachine;
			IEnumerable<ValueDescription> currentCertificateList = null;

			X509Store store = new X509Store(StoreName.My, selectedStoreLocation);

			this.CertificateInfoList.Clear();

			store.Open(OpenFlags.ReadOnly);

			try
			{
				currentCertificateList =
					from c in store.Certificates.Cast<X509Certificate2>()
					where c.HasPrivateKey
					select new ValueDescription() { Value = c.Thumbprint, Description = string.IsNullOrWhiteSpace(c.FriendlyName) ? c.GetNameInfo(X509NameType.SimpleName, false) : c.FriendlyName };
			}
			finally
			{
				store.Close();
			}

			if (currentCertificateList != null)
			{
				foreach (var certInfo in currentCertificateList)
					this.CertificateInfoList.Add(certInfo);
				result = currentCertificateList.Any(c => string.Compare(c.Value.ToString(), thumbprintToCheck, true) == 0);
			}

			return result;
		}

		/// <summary>
		/// Searches every certificate in the store, with or without a private key, ignoring case.
		/// It returns null for a null or empty thumbprint or when nothing matches.
		/// </summary>
		public static X509Certificate2 GetCertificateByThumbprint(string thumbprint, bool currentUserStore = true)
		{
			X509Certificate2 certificate = null;

			if (string.IsNullOrEmpty(thumbprint))
				return certificate;

			StoreLocation selectedStoreLocation = currentUserStore ? StoreLocation.CurrentUser : StoreLocation.LocalMachine;

			X509Store store = new X509Store(StoreName.My, selectedStoreLocation);

			store.Open(OpenFlags.ReadOnly);

			try
			{
				certificate =
					(from c in store.Certificates.Cast<X509Certificate2>()
					 where string.Compare(c.Thumbprint, thumbprint, true) == 0
					 select c).FirstOrDefault();
			}
			finally
			{
				store.Close();
			}

			return certificate;
		}
	}
}
