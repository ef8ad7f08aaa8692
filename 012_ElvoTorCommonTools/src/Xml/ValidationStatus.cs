namespace ElvoTor.CommonTools.Xml
	{
	/// <summary>
	/// Enumeration for validation status
	/// </summary>
	public enum ValidationStatus
		{
		/// <summary>
		/// Completed validation
		/// </summary>
		Completed,
		/// <summary>
		/// Cancelled validation by user
		/// </summary>
		Canceled,
		/// <summary>
		/// Validation is running
		/// </summary>
		Running,
		/// <summary>
		/// Validation in unknown
		/// </summary>
		Unknown
		}
	}
