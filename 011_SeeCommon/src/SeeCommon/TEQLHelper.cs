using System.Xml.Linq;

namespace SeeCommon
{
	/// <summary>
	/// Класс, выполняющий операции по созданию EQL-запроса в формате Teamcenter
	/// </summary>
    public static class TEQLHelper
    {
		/// <summary>
		/// Возможные значения для XML аттрибута DynamicOrStatic
		/// </summary>
		public enum DynamicOrStatic
		{
			/// <summary>
			/// По умолчанию, обрабатывается динамический или статический запрос
			/// </summary>
			Undefined, 
			/// <summary>
			/// Динамический запрос
			/// </summary>
			Dynamic,
			/// <summary>
			/// Статический запрос
			/// </summary>
			Static
		};

		/// <summary>
		/// Создает XML документ для TEQL-запроса по заданному EQL-запросу
		/// </summary>
		/// <param name="query">EQL-запрос</param>
		/// <returns>XML документ в строковом выражении</returns>
		public static string WrapEQLQuery(string query, string productContext = "", DynamicOrStatic dynamicOrStatic = DynamicOrStatic.Undefined)
		{
			// Every branch assigns this, so the empty string is never returned.
			string tqelQuery = string.Empty;
			// XText.ToString escapes ampersands and angle brackets but not double quotes, so double
			// quotes are replaced separately to keep the query inside the attribute.
			string escapedQuery = new XText(query).ToString().Replace("\"", "&quot;");
			// An empty context omits the QueryContext attribute entirely rather than writing it
			// blank.
			if (string.IsNullOrEmpty(productContext))
			{
                // Undefined leaves out DynamicOrStatic; otherwise the enum name, such as "Static",
                // is written.
                if (dynamicOrStatic != DynamicOrStatic.Undefined)
                {
                    tqelQuery = string.Format(
                        "<ELVOTOR_EQLQUERY XSDversion=\"1.00\"><QueryList><Query Query=\"{0}\" DynamicOrStatic=\"{1}\" /></QueryList></ELVOTOR_EQLQUERY>",
                        escapedQuery,
                        dynamicOrStatic.ToString()
                    );
                }
                else
                {
                    tqelQuery = string.Format(
                        "<ELVOTOR_EQLQUERY XSDversion=\"1.00\"><QueryList><Query Query=\"{0}\" /></QueryList></ELVOTOR_EQLQUERY>",
                        escapedQuery
                    );
                }
			}
			else
			{
                if (dynamicOrStatic != DynamicOrStatic.Undefined)
                {
                    // Unlike the query, productContext is inserted without any escaping.
                    tqelQuery = string.Format(
                        "<ELVOTOR_EQLQUERY XSDversion=\"1.00\"><QueryList><Query Query=\"{0}\" QueryContext=\"{1}\" DynamicOrStatic=\"{2}\" /></QueryList></ELVOTOR_EQLQUERY>",
                        escapedQuery,
                        productContext,
                        dynamicOrStatic.ToString()
                    );
                }
                else
                {
                    tqelQuery = string.Format(
                        "<ELVOTOR_EQLQUERY XSDversion=\"1.00\"><QueryList><Query Query=\"{0}\" QueryContext=\"{1}\" /></QueryList></ELVOTOR_EQLQUERY>",
                        escapedQuery,
                        productContext
                    );
                }
			}
			return tqelQuery;
		}
	}
}
