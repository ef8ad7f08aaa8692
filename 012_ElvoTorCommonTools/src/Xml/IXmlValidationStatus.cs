namespace ElvoTor.CommonTools.Xml
	{
	/// <summary>
	/// Delegate for event property changed
	/// </summary>
	public delegate void PropertyChanged();
	}
