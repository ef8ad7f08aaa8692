using SeeHTMLBrowserInterface;
using System;

namespace SeeCommon.XmlReport
{
	/// <summary>
	/// Turns the browser's search callbacks into .NET events for the report view.
	/// </summary>
	internal class SeeHtmlBrowserFindHandler : ISeeHtmlBrowserFindHandler
	{
		/// <summary>
		/// Структура не найдена
		/// </summary>
		public void OnErrorNotFound()
		{
			// Does nothing when no handler is attached.
			if (ErrorNotFound != null)
				ErrorNotFound(this, new EventArgs());
		}

		/// <summary>
		/// Строка не найдена
		/// </summary>
		public void OnStringNotFound()
		{
			if (StringNotFound != null)
				StringNotFound(this, new EventArgs());
		}

		/// <summary>
		/// Структура не найдена
		/// </summary>
		public event EventHandler<EventArgs> ErrorNotFound;

		/// <summary>
		/// Строка не найдена
		/// </summary>
		public event EventHandler<EventArgs> StringNotFound;
	}
}
