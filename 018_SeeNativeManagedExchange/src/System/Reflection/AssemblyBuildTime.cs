using System;

namespace System.Reflection {
	#region [ AssemblyBuildTime ]
	/// <summary>
	/// Assembly build timestamp
	/// </summary>
	[AttributeUsage( AttributeTargets.Assembly )]
	internal class AssemblyBuildTime : Attribute {
		#region [ Fields ]
		/// <summary>
		/// Build time field
		/// </summary>
		private string _bulidTime;
		#endregion

		#region [ Stuff ]
		/// <summary>
		/// Build time property
		/// </summary>
		public string BuildTime {
			get {
				return this._bulidTime;
			}
		}
		#endregion

		#region [ Constructor ]
		/// <summary>
		/// C'tor.
		/// </summary>
		/// <param name="BuildTime">The build time as a string</param>
		public AssemblyBuildTime( string BuildTime ) {
			// Stores the string exactly as given; no parsing or validation of the time format is
			// done here.
			this._bulidTime = BuildTime;
		}
		#endregion
	}
	#endregion
}
