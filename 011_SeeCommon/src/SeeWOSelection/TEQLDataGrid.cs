/*
 * A DevExpress grid that shows objects from an XML query result. SetEQLData checks the XML against
 * a schema held in the project resources, builds column entries in _ColumnNames from the
 * AttributeName elements, and turns each Object element into a DisplayElement row. Rows appear
 * through unbound String columns whose Tag holds the attribute ID, and the CustomUnboundColumnData
 * handler fills those cells on demand. A later call without columnReset merges the new objects
 * into the current list by Identifier instead of replacing the list. Sorting goes through the
 * natural-order AlphanumComparator, and the selection helpers read values back from the selected
 * DisplayElement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Schema;
using System.Windows.Input;
using SeeCommon;
using SeeCommon.SeeMessageBox;
using System.Xml;
using System.IO;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core.Serialization;
using SeeCommon.EQLParserInterface;
using DevExpress.XtraGrid;
using DevExpress.Data;

namespace SeeWOSelection
{
    public class TEQLDataGrid : GridControl
    {
		/// <summary>
		/// One grid row: the object's Identifier plus its attribute values keyed by attribute ID,
		/// the same ID a column carries in its Tag.
		/// </summary>
		protected class DisplayElement
		{
			public string Identifier {get; set;}
			public Dictionary<int, string> Values {get; set;}

			public DisplayElement()
			{
				Identifier = "";
				Values = new Dictionary<int,string>();
			}

			/// <summary>
			/// Fills the element from one Object element, and GetElementsByTagName matches
			/// Attribute descendants at any depth. A non-numeric ID or a repeated ID throws from
			/// Convert.ToInt32 or Dictionary.Add. The catch then clears both members and returns
			/// false, so SetEQLData drops the whole object rather than showing a partial row.
			/// </summary>
			public bool InitElement(XmlElement objectElement)
			{
				bool result = true;
				// Reset so a repeated call does not mix in values from an earlier load.
				Values = new Dictionary<int,string>();

				try
				{
					XmlNodeList attributeElementList = objectElement.GetElementsByTagName(EDB_OBJ_NAMES.Attribute);					
					Identifier = objectElement.GetAttribute(EDB_OBJ_NAMES.Identifier);
					if(Identifier == null)
						Identifier = "";

					foreach(XmlElement attributeElement in attributeElementList)
					{
						String id = attributeElement.GetAttribute(EDB_OBJ_NAMES.ID);
						String value = attributeElement.GetAttribute(EDB_OBJ_NAMES.Value);
						
						int idAsInt = Convert.ToInt32(id);
						Values.Add(idAsInt, value);
					}
				}
				catch (Exception)
				{
					Identifier = "";
					Values.Clear();
					result = false;
				}

				return result;
			}

			/// <summary>
			/// Looks up one attribute value by ID; when the object has no such attribute the result
			/// is false and value is null.
			/// </summary>
			public bool GetMCValue(int mcID, out string value)
			{
				return Values.TryGetValue(mcID, out value);
			}
		};

		/// <summary>
		/// Element and attribute names read from the query result XML.
		/// </summary>
		protected class EDB_OBJ_NAMES
		{ 
			public static string AttributeName = "AttributeName";
			public static string Name = "Name";
			public static string Object = "Object";
			public static string ID = "ID";
			public static string Attribute = "Attribute";
			public static string Value = "Value";
			public static string Identifier = "Identifier";
			public static string CustomName = "CustomName";
		};

	    /// <summary>
	    /// Natural-order comparer behind every custom-sorted column. Both strings are cut into
	    /// alternating runs of digits and non-digits, the run pairs are compared left to right, and
	    /// the first difference decides.
	    /// </summary>
	    protected class AlphanumComparator : IComparer<object>
	    {
	        public int Compare(object x, object y)
	        {
	            // Any non-string value, such as an empty cell, compares equal to everything, so
	            // such rows get no defined place in the order.
	            string s1 = x as string;
	            if (s1 == null)
	            {
	                return 0;
	            }
	            string s2 = y as string;
	            if (s2 == null)
	            {
	                return 0;
	            }
	            int len1 = s1.Length;
	            int len2 = s2.Length;
	            int marker1 = 0;
	            int marker2 = 0;
	
	            // Walk through two the strings with two markers.
	            while (marker1 < len1 && marker2 < len2)
	            {
	                char ch1 = s1[marker1];
	                char ch2 = s2[marker2];
	
	                // Some buffers we can build up characters in for each chunk.
	                char[] space1 = new char[len1];
	                int loc1 = 0;
	                char[] space2 = new char[len2];
	                int loc2 = 0;
	
	                // Walk through all following characters that are digits or
	                // characters in BOTH strings starting at the appropriate marker.
	                // Collect char arrays.
	                do
	                {
	                    space1[loc1++] = ch1;
	                    marker1++;
	
	                    if (marker1 < len1)
	                    {
	                        ch1 = s1[marker1];
	                    }
	                    else
	                    {
	                        break;
	                    }
	                } while (Char.IsDigit(ch1) == Char.IsDigit(space1[0]));
	
	                // Same run extraction for the second string; each pass of the outer loop takes
	                // exactly one run from each string.
	                do
	                {
	                    space2[loc2++] = ch2;
	                    marker2++;
	
	                    if (marker2 < len2)
	                    {
	                        ch2 = s2[marker2];
	                    }
	                    else
	                    {
	                        break;
	                    }
	                } while (Char.IsDigit(ch2) == Char.IsDigit(space2[0]));
	
	                // If we have collected numbers, compare them numerically.
	                // Otherwise, if we have strings, compare them alphabetically.
	                string str1 = new String(space1);
	                string str2 = new String(space2);
	                
	                int result;
	
	                // Numeric chunks compare by value, so "item9" sorts before "item10". Digit runs
	                // of any length are compared without conversion to a number type.
	                if (Char.IsDigit(space1[0]) && Char.IsDigit(space2[0]))
	                {
	                    // Leading zeros are dropped so equal values match: "007" and "7" both
	                    // become "7", while "7" against "12" is decided by length, 1 against 2.
	                    string thisNumericChunk = new String(space1, 0, loc1).TrimStart('0');
	                    string thatNumericChunk = new String(space2, 0, loc2).TrimStart('0');
	                    result = thisNumericChunk.Length != thatNumericChunk.Length
	                        ? thisNumericChunk.Length.CompareTo(thatNumericChunk.Length)
	                        : String.CompareOrdinal(thisNumericChunk, thatNumericChunk);
	                }
	                else
	                {
	                    // Run pairs where either side is not numeric use the culture-sensitive
	                    // String.Compare.
	                    result = String.Compare(str1, str2);
	                }
	
	                if (result != 0)
	                {
	                    return result;
	                }
	            }
	
	            // All compared runs were equal, so the shorter string sorts first: "007" against
	            // "7" gives 3 - 1 = 2, placing "007" after "7".
	            return len1 - len2;
	        }
	    }

        /// <summary>
        /// Maps each column ID to a (field name, custom header) pair; the ID is also the column's
        /// Tag. SetEQLData rebuilds it only when columns are reset, so it stays null until the
        /// first such call.
        /// </summary>
        private Dictionary<int, Tuple<string, string>> _ColumnNames;
		/// <summary>
		/// Written by the MouseMove handler; it holds whether the pointer was last seen over a row.
		/// </summary>
		private bool _MouseOverRow;
		public bool MouseOverRow
		{
			get { return _MouseOverRow; }
		}

        /// <summary>
        /// Unbound columns get their cell text from CustomUnboundColumnData, and columns with
        /// Custom sort mode raise CustomColumnSort. Both handlers are attached here, before any
        /// data is set.
        /// </summary>
        public TEQLDataGrid() : base()
        {
			_MouseOverRow = false;	
            this.CustomUnboundColumnData += new GridColumnDataEventHandler(TEQLDataGrid_CustomUnboundColumnData);
			this.MouseMove += new MouseEventHandler(TEQLDataGrid_MouseMove);
			this.CustomColumnSort += new DevExpress.Xpf.Grid.CustomColumnSortEventHandler(TEQLDataGrid_CustomColumnSort);
        }

		/// <summary>
		/// Reads one attribute of the selected row by attribute ID. With no selection, value is
		/// empty and the result is false.
		/// </summary>
		public bool GetSelectedMCValue(int mcID, out string value)
		{
			DisplayElement selectedItem = (DisplayElement) this.View.DataControl.SelectedItem;
			if(selectedItem != null)
				return selectedItem.GetMCValue(mcID, out value);

            value = "";
            return false;
		}

        /// <summary>
        /// Returns the selected row's Identifier, or an empty string and false when nothing is
        /// selected.
        /// </summary>
        public bool GetSelectedIdentifier(out string identifier)
        {
            DisplayElement selectedItem = (DisplayElement)this.View.DataControl.SelectedItem;
            if (selectedItem != null)
            {
                identifier = selectedItem.Identifier;
                return true;
            }

            identifier = "";
            return false;
        }

        /// <summary>
        /// Focuses the first visible data row whose identifier matches by CompareIdentifiers,
        /// skipping group rows, and returns whether one was found. A null or empty identifier
        /// returns false at once. MoveFocusedRow receives the visible index i, not the row handle.
        /// </summary>
        internal bool SetFocusToItem (string identifier)
        {
            if (identifier == null || identifier.Length == 0)
                return false;

            int rowHandle = 0;
            for (int i = 0; i < this.VisibleRowCount; i++)
            {
                rowHandle = this.GetRowHandleByVisibleIndex(i);                
                if (!this.IsGroupRowHandle(rowHandle))
                {
                    DisplayElement item = (DisplayElement)this.GetRow(rowHandle);
                    if (item != null)
                    {
                        if (CompareIdentifiers(item.Identifier, identifier))
						{
                            this.View.MoveFocusedRow(i);
							return true;
						}
                    }

                }
            }
            return false;            
        }

        /// <summary>
        /// Two identifiers match when both split on ';' into at least three parts and parts 1 and 2
        /// agree. Part 0 and any later parts are ignored, so "a;X;Y" matches "b;X;Y;z", but "X;Y"
        /// matches nothing.
        /// </summary>
        private bool CompareIdentifiers(string identifier_1, string identifier_2)
        {
            char[] delimiters = { ';' };
            var schemaIds_1 = identifier_1.Split(delimiters);
            var schemaIds_2 = identifier_2.Split(delimiters);
            if (schemaIds_1.Length < 3 || schemaIds_2.Length < 3)
                return false;

            if (schemaIds_1[1] == schemaIds_2[1] && schemaIds_1[2] == schemaIds_2[2])
                return true;

            return false;

        }

        /// <summary>
        /// Loads a query result into the grid and returns false on any failure. Columns are rebuilt
        /// only when columnReset is true or the grid has none yet; otherwise the existing columns
        /// and _ColumnNames stay and only the rows change. With columnReset the rows are replaced
        /// outright. Without it, DeltaUpdate tries to merge them into the current list, and a full
        /// replacement follows if it declines. Errors after validation are caught and yield false
        /// without a message.
        /// </summary>
        public bool SetEQLData(string xml, bool columnReset = false)
        {
            bool result = true;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);

                // Load the schema definition                
                doc.Schemas.Add(XmlSchema.Read(new StringReader(SeeCommon.Properties.Resources.ELVOTOR_EDB_Objects_1_01), null));

                try
                {
                    // XMLValidationCallBack rethrows every reported problem, so the first
                    // validation event shows a message box and ends the call before the grid is
                    // touched.
                    doc.Validate(XMLValidationCallBack);
                }
                catch (System.Exception ex)
                {
                    SeeMessageBoxHelper.Show(Window.GetWindow(this), ex.Message, ex.Message, MessageBoxButton.OK, EIconType.eIconExclamation);
                    return false;
                }

                XmlNodeList attributeNameElementList = doc.GetElementsByTagName(EDB_OBJ_NAMES.AttributeName);
                if(columnReset || this.Columns.Count == 0) // Grid must be reinitialized?
                {
                    //Remove items source and columns
                    this.ItemsSource = null;
                    this.Columns.Clear();

                    //Initialized column names from EQL names map
                    _ColumnNames = new Dictionary<int, Tuple<string, string>>(); 
                    // Each AttributeName element becomes one column entry; a non-numeric or
                    // repeated ID throws here and the call returns false.
                    foreach (XmlElement attrNameElement in attributeNameElementList)
                    {
                        string idAsString = attrNameElement.GetAttribute(EDB_OBJ_NAMES.ID);
                        string name = attrNameElement.GetAttribute(EDB_OBJ_NAMES.Name);
                        string customName = attrNameElement.GetAttribute(EDB_OBJ_NAMES.CustomName);
                        int id = Convert.ToInt32(idAsString);
                        _ColumnNames.Add(id, new Tuple<string, string>(name, customName));
                    }

                    //Create columns
                    CreateColumns();
                }

                //Get all object elements
                XmlNodeList objectElementList = doc.GetElementsByTagName(EDB_OBJ_NAMES.Object);
                // Objects whose InitElement fails are left out silently; the rest keep document
                // order.
                List<DisplayElement> newData = new List<DisplayElement>();
                foreach (XmlElement objectElement in objectElementList)
                {
                    DisplayElement newElement = new DisplayElement();
                    if (newElement.InitElement(objectElement))
                    {
                        newData.Add(newElement);
                    }
                }

                if (columnReset)  //given data need no update?
                { 
                    this.ItemsSource = newData;
                }
                else if (!DeltaUpdate (newData))
                {
                    this.ItemsSource = newData;
                }
                // Runs in every path, including a merge where ItemsSource was set back to the same
                // list object it already held.
                this.RefreshData();
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns the stored field name for an attribute ID, not the header. It returns an empty
        /// string when the ID is unknown or no columns were built yet.
        /// </summary>
        public string GetColumnNameByID(int id)
        {
            Tuple<string, string> colName = null;  //tuple stores EQL name and custom name
            if (_ColumnNames != null)
                _ColumnNames.TryGetValue(id, out colName);
            return colName != null ? colName.Item1 : "";   //return the EQL name
        }

        //rename the column
        public void RenameColumnNameByID(int id, string newFieldName, string newHeader)
        {
            // Finds the column by its Tag, and the new names are also saved to _ColumnNames so
            // ReloadColumnNames and GetColumnNameByID return them later. An ID with no column
            // changes nothing.
            GridColumn column = this.Columns.Where(x => (int)x.Tag == id).FirstOrDefault();
            if (column != null)
            {
                column.Header = newHeader;
                column.FieldName = newFieldName;
                _ColumnNames[id] = new Tuple<string, string>(newFieldName, newHeader); //save newly selected column name
            }
        }

        /// <summary>
        /// Reapplies saved custom headers to existing columns. An entry with an empty custom name
        /// keeps the current header, and field names are not touched.
        /// </summary>
        public void ReloadColumnNames()
        {
            Tuple<string, string> colName;
            foreach (GridColumn column in this.Columns)
            {
                if (_ColumnNames.TryGetValue((int)column.Tag, out colName))
                {
                    if (!String.IsNullOrEmpty(colName.Item2))
                    {
                        column.Header = colName.Item2;
                    }
                }
            }
        }

        /// <summary>
        /// Moves only the first column whose Tag equals id; nothing happens when no column matches.
        /// </summary>
        public void PutColumnOnPosition (int id, int visibleIndex)
        {
            foreach(GridColumn column in this.Columns)
            {
                if ((int)column.Tag == id)
                { 
                    column.VisibleIndex = visibleIndex;
                    break;
                }
            }
        }

		/// <summary>
		/// Non-negative row handles count as being over a row; anything else clears the flag.
		/// </summary>
		private void TEQLDataGrid_MouseMove(object sender, MouseEventArgs e)
		{
			_MouseOverRow = this.View.GetRowHandleByMouseEventArgs(e) >= 0;
		}

        /// <summary>
        /// Supplies cell text for the unbound columns from the DisplayElement at the row's list
        /// index, taking the attribute ID from the column Tag. Tag 1000 shows the object's
        /// Identifier instead of an attribute value. A row lacking the attribute leaves the cell
        /// value unset.
        /// </summary>
        private void TEQLDataGrid_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            if (e == null || this.ItemsSource == null)
                return;

            //Get DisplayElement
            if (e.IsGetData && (this.ItemsSource).GetType() == typeof(List<DisplayElement>))
            {
                DisplayElement displayElement = ((List<DisplayElement>)this.ItemsSource)[e.ListSourceRowIndex];
                string value = "";

                int colID = e.Column != null ? (int)e.Column.Tag : 0;
                if (colID != 1000)
                {
                    if (displayElement.Values.TryGetValue(colID, out value))
                    {
                        e.Value = value;
                    }
                }
                else
                {
                    e.Value = displayElement.Identifier;
                }
            } 
        }

        /// <summary>
        /// Adds one unbound String column per _ColumnNames entry, in the dictionary's enumeration
        /// order. The attribute ID goes into Tag and into the name "col" + ID. Sort mode is Custom,
        /// so CustomColumnSort decides the order.
        /// </summary>
        private void CreateColumns()
        {
            foreach (KeyValuePair<int, Tuple<string, string>> nameEntry in _ColumnNames)
            {
				GridColumn newColumn = new GridColumn();
                if (nameEntry.Value.Item2 != null) 
                {
					newColumn.Header = nameEntry.Value.Item2;
                }
				newColumn.FieldName = nameEntry.Value.Item1;
				newColumn.UnboundType = UnboundColumnType.String;
                newColumn.Tag = nameEntry.Key;
				newColumn.Name = "col" + nameEntry.Key.ToString();

				//Events for serializion
				newColumn.AddHandler(DXSerializer.AllowPropertyEvent, new AllowPropertyEventHandler(column_AllowProperty));

				newColumn.SortMode = ColumnSortMode.Custom;
				this.Columns.Add(newColumn);
            }
        }

		/// <summary>
		/// Keeps UnboundType and SortMode out of DevExpress layout serialization, so saving or
		/// restoring a layout leaves the String unbound type and custom sorting as CreateColumns
		/// set them.
		/// </summary>
		private void column_AllowProperty(object sender, AllowPropertyEventArgs e)
		{
			e.Allow = !(e.DependencyProperty == GridColumn.UnboundTypeProperty);

			if (e.Allow)
			{
				e.Allow = !(e.DependencyProperty == GridColumn.SortModeProperty);
			}
		}

        /// <summary>
        /// Merges newData into the current list by Identifier and returns true. It returns false,
        /// so SetEQLData replaces the list, when there is no current list or when an identifier on
        /// either side is empty. A duplicate identifier in newData throws from Dictionary.Add,
        /// which SetEQLData turns into a false result. Example: current [A, B] and new [B, C] leave
        /// newData as [C] and dataToDelete as [A], giving [B, C] with B still the existing object.
        /// </summary>
        private bool DeltaUpdate (List<DisplayElement> newData)
        {
            if (ItemsSource == null) // no current data in EQL window available => update all
                return false;

            List<DisplayElement> currentData = (List<DisplayElement>)this.ItemsSource;
            List<DisplayElement> dataToDelete = new List<DisplayElement>();
            Dictionary<string, DisplayElement> dataToInsert = new Dictionary<string, DisplayElement>();

            foreach (DisplayElement newElement in newData)
            {
                if (newElement.Identifier == "")
                    return false;
                dataToInsert.Add(newElement.Identifier, newElement);
            }

            if (currentData.Any(element => element.Identifier == ""))
                return false;

            foreach (DisplayElement currentElement in currentData)
            {
                if (dataToInsert.ContainsKey(currentElement.Identifier))
                    newData.Remove(dataToInsert[currentElement.Identifier]);
                else
                    dataToDelete.Add(currentElement);
            }

            currentData.AddRange(newData);
            foreach (DisplayElement unneededElement in dataToDelete)
            {
                currentData.Remove(unneededElement);
            }
            // Set back to the same list that was edited in place.
            this.ItemsSource = currentData;
            return true;
        }


        /// <summary>
        /// Replaces the grid's ordering for every column created with Custom sort mode, and Handled
        /// makes the grid use this result.
        /// </summary>
        private void TEQLDataGrid_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
			AlphanumComparator ac = new AlphanumComparator();

            e.Result = ac.Compare(e.Value1, e.Value2);
			e.Handled = true;
        }

		/// <summary>
		/// Throws on every validation event, whatever its severity, so Validate in SetEQLData stops
		/// at the first one.
		/// </summary>
		static void XMLValidationCallBack(object sender, ValidationEventArgs args)
		{
			throw args.Exception;
		}
    }
}
