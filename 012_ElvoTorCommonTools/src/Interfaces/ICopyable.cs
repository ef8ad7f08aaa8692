namespace ElvoTor.CommonTools.Interfaces
	{
	/// <summary>
	/// Copyable elements from an element to be updated to the object that call the interface
	/// </summary>
	/// <typeparam name="T">Type of object that will be edited</typeparam>
	public interface ICopyable<T>
		{
		/// <summary>
		/// Returns a new object of type T carrying the copied values.
		/// </summary>
		T Copy();
		}
	}
