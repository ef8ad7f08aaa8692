namespace ElvoTor.CommonTools.Logging
	{
	/// <summary>
	/// Types of log messages
	/// </summary>
	public enum LogMessageType
		{
		/// <summary>
		/// Information message
		/// </summary>
		Information,
		/// <summary>
		/// Warning message type
		/// </summary>
		Warning,
		/// <summary>
		/// Error message type
		/// </summary>
		Error,
		/// <summary>
		/// Exception message type
		/// </summary>
		Exception
		}
	}
