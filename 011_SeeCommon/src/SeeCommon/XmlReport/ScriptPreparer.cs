using SeeCommon.Properties;

namespace SeeCommon.XmlReport
{
	internal class ScriptPreparer
	{
		/// <summary>
		/// Установка новых переменные в скрипте
		/// </summary>
		/// <param name="expand">Развернуть все иерархию</param>
		/// <param name="hierarhy">Показать/скрыть иерархию</param>
		/// <param name="info">Показать/скрыть информацию</param>
		/// <param name="warning">Показать/скрыть предупреждения</param>
		/// <param name="error">Показать/скрыть ошибки</param>
		/// <returns>Скрипт</returns>
		public string Prepare(
			bool expand = false,
			bool hierarhy = true,
			bool info = true,
			bool warning = true,
			bool error = true
		)
		{
			// The embedded script must contain each "var name = value;" declaration set below.
			string resultScript = SeeCommon.Properties.Resources.script;

			resultScript = SetValueOfVariable(resultScript, "expand", expand);
			resultScript = SetValueOfVariable(resultScript, "hierarhy", hierarhy);
			resultScript = SetValueOfVariable(resultScript, "infoFilter", info);
			resultScript = SetValueOfVariable(resultScript, "warningFilter", warning);
			resultScript = SetValueOfVariable(resultScript, "errorFilter", error);

			return resultScript;
		}

		/// <summary>
		/// Задание значения переменной
		/// </summary>
		/// <param name="script">Скрипт</param>
		/// <param name="variable">Имя переменной</param>
		/// <param name="value">Значение</param>
		/// <returns>Скрипт</returns>
		private string SetValueOfVariable(string script, string variable, bool value)
		{
			string searchStr = "var " + variable + " = ";
			// If the declaration is missing, IndexOf returns -1 and the position becomes
			// searchStr.Length - 1, editing the wrong spot.
			int posBeginCurrentValue = script.IndexOf(searchStr);
			posBeginCurrentValue += searchStr.Length;
			// Everything between "= " and the next semicolon is replaced, e.g. "var expand =
			// false;" becomes "var expand = true;".
			int posEndCurrentValue = script.IndexOf(';', posBeginCurrentValue);
			return script.Remove(posBeginCurrentValue, posEndCurrentValue - posBeginCurrentValue).Insert(posBeginCurrentValue, BoolToString(value));
		}

		/// <summary>
		/// Перевод значения из bool в javascript
		/// </summary>
		/// <param name="value">Значение</param>
		/// <returns>Значение в виде строки</returns>
		private string BoolToString(bool value)
		{
			// JavaScript literals must be lower case, whereas bool.ToString gives "True".
			if (value)
				return "true";
			return "false";
		}
	}
}
