using System;
using System.IO;
using System.Xml;
using SeeProductsFinder;

namespace SeeNativeManagedExchange {
	#region [ SEEProductFinder ]
	/// <summary>
	/// Finds installation information of a product family and version
	/// </summary>
	public sealed class SEEProductFinder {
		#region [ Fields ]
		/// <summary>
		/// Application family
		/// </summary>
		private string applicationFamily;

		/// <summary>
		/// Application version
		/// </summary>
		private string applicationVersion;
		#endregion

		#region [ Constructor ]
		/// <summary>
		/// C'tor.
		/// </summary>
		/// <param name="ApplicationFamily">The application family</param>
		/// <param name="ApplicationVersion">The application version</param>
		public SEEProductFinder( string ApplicationFamily, string ApplicationVersion ) {
			this.applicationFamily = ApplicationFamily;
			this.applicationVersion = ApplicationVersion;
		}
		#endregion

		#region [ Stuff ]
		/// <summary>
		/// Gets the install location of the product
		/// </summary>
		/// <param name="InstallLocation">Receives the install location</param>
		/// <returns>The result code of the lookup</returns>
		public int GetInstallLocation( ref string InstallLocation ) {
			// Starts as NotFound so any exception before a lookup result is assigned reports
			// NotFound.
			EResult result = EResult.eProductNotFoundInRegistry;
			// Cleared up front so a failed or aborted lookup never hands back the caller's
			// previous value.
			InstallLocation = string.Empty;
			try {
				XmlReader reader = null;
				result = this.getXML( ref reader );
				if( reader != null && result == EResult.eOK ) {
					while( reader.Read() ) {
						// Only Property elements that carry attributes are inspected; other nodes
						// are skipped.
						if( reader.NodeType == XmlNodeType.Element && reader.Name == "Property" && reader.HasAttributes ) {
							string propertyName = reader.GetAttribute( "Name" );
							if( !string.IsNullOrEmpty( propertyName ) && propertyName == "InstallLocation" ) {
								// The first matching property wins; later duplicates are never
								// read.
								InstallLocation = reader.GetAttribute( "Value" );
								break;
							}
						}
					}
					// A present but empty or missing Value attribute turns a successful lookup
					// into NotFound.
					if( string.IsNullOrEmpty( InstallLocation ) ) {
						result = EResult.eProductNotFoundInRegistry;
					}
				}
			} catch( Exception ) {
			}
			// The enum is returned as its underlying integer, so callers compare against EResult
			// values.
			return (int)result;
		}

		/// <summary>
		/// Gets the product information as an XML reader
		/// </summary>
		/// <param name="reader">Receives the XML reader</param>
		/// <returns>The result code of the lookup</returns>
		private EResult getXML( ref XmlReader reader ) {
			EResult result = EResult.eProductNotFoundInRegistry;
			try {
				IProductsFinder finder = ProductsManager.GetFinderService();
				string xml = "";
				result = finder.GetInfo3( this.applicationFamily, this.applicationVersion, ECPUArchitecture.any, EProdNumberComparison.eIsEqual, ref xml );
				// The reader is created whatever GetInfo3 returned; the caller checks the result
				// before reading.
				reader = XmlReader.Create( new StringReader( xml ) );
			} catch( Exception ) {
			}
			return result;
		}
		#endregion
	}
	#endregion
}
