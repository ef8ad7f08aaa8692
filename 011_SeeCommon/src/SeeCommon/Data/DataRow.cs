using System.Windows.Media;

namespace SeeCommon.Data
{
    /// <summary>
    /// One row of the protection information lists: a name and its values (a general row has one
    /// value; a module row has its level and its expiry), with the module's icon and the background
    /// colour of an expiring licence.
    /// </summary>
    public class DataRow
    {
        public DataRow(string name, params string[] values)
        {
            Name = name;
            Values = values ?? new string[0];
        }

        public string Name { get; set; }

        public string[] Values { get; set; }

        /// <summary>
        /// The first value: the value of a general row, the level of a module row.
        /// </summary>
        public string Value
        {
            get { return Values.Length > 0 ? Values[0] : null; }
            set
            {
                if (Values.Length == 0)
                    Values = new string[1];
                Values[0] = value;
            }
        }

        public ImageSource Icon { get; set; }

        public string Background { get; set; }
    }
}
