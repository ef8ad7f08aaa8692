/*
 * A dialog lets the user view and edit one value per supported culture of a multilanguage string
 * property. The view model builds one EditorItem per culture, copying that culture's predefined
 * values into an observable collection and taking the current value and ID from the property. The
 * code-behind makes Enter commit a cell and step to the next row. It also passes text typed into a
 * lookup editor that matches no entry to the view model, which adds that text as an external
 * predefined value; the lookup editor's Tag must hold the row's CultureID for this to work.
 */
using SeePropertyCard.Api;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using DevExpress.Xpf.Editors;

namespace SeePropertyCard.PropertyGrid.Editors
{
    /// <summary>
    /// Interaction logic for MultilanguageStringPropertyEditorView.xaml
    /// </summary>
    public partial class MultilanguageStringPropertyEditor : DXWindow
    {
        public MultilanguageStringPropertyEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult to true closes the modal window with a positive result; the edited
        /// values stay in the view model's items.
        /// </summary>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        //===========================================================================================

        private void tableValuesView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter closes the active editor, moves focus down one row and reopens the editor
            // there; on the last row focus does not change, so no editor is reopened, and marking
            // the key handled stops further routing.
            TableView view = sender as TableView;
            if (view != null)
            {
                if (e.Key == Key.Return)
                {
                    view.CloseEditor();
                    int rowHandle = view.FocusedRowHandle;
                    view.MoveNextRow();
                    if (rowHandle != view.FocusedRowHandle)
                    {
                        view.ShowEditor();
                    }
                    e.Handled = true;
                }
            }
        }

        private void PART_Editor_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            try
            {
                MultilanguageStringPropertyEditorViewModel model = DataContext as MultilanguageStringPropertyEditorViewModel;
                LookUpEdit editor = sender as LookUpEdit;
                // The Tag cast expects a CultureID; any exception here, including a failed cast,
                // is swallowed and the event stays unhandled.
                if (model != null && editor != null && editor.Tag != null)
                {
                    CultureID cultureID = (CultureID)editor.Tag;
                    bool handled = model.SetNewValue(cultureID, e.DisplayText);
                    // Handled becomes true only when the culture's row has predefined values, so a
                    // row without them leaves the text to the editor's default processing.
                    if (handled)
                    {
                        e.Handled = handled;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }

    //===================================================================================================

    public class MultilanguageStringPropertyEditorViewModel : DevExpress.Mvvm.ViewModelBase
    {
        /// <summary>
        /// Rows shown in the grid, one per supported culture, filled only by the constructor.
        /// </summary>
        private ObservableCollection<EditorItem> _Items = new ObservableCollection<EditorItem>();

        public MultilanguageStringPropertyEditorViewModel (MultilanguageStringProperty property)
        {
            // Rows follow the order of the document's supported cultures, and each row's current
            // value and ID are read from property.Values for that culture.
            foreach (CultureID culture in property.Document.SupportedCultures)
            {
                // Each culture gets its own new collection of (key, value) tuples, so external
                // entries added in the dialog change only this collection and not
                // property.PredefinedValues.
                IEnumerable<KeyValuePair<string, MultilanguageStringProperty.PredefinedValue>> cultureValues = property.PredefinedValues.FilterByCulture(culture);

                ObservableCollection<Tuple<string, MultilanguageStringProperty.PredefinedValue>> collection = new ObservableCollection<Tuple<string, MultilanguageStringProperty.PredefinedValue>>();
                foreach (var cultureValue in cultureValues)
                {
                    collection.Add(Tuple.Create(cultureValue.Key, cultureValue.Value));
                }

                MultilanguageStringProperty.MultilanguageValue cultureValue2 = property.Values[culture];
                EditorItem item = new EditorItem(culture, cultureValue2.Value, cultureValue2.ValueID, collection, property.IsEditable);
                _Items.Add(item);
            }
        }

        //===========================================================================================

        public ObservableCollection<EditorItem> Items
        {
            get { return _Items; }
        }

        //===========================================================================================

        internal bool SetNewValue(EditorItem editor, string value)
        {
            // Typed text becomes a new external entry, and earlier external entries are removed
            // first, so exactly one external entry remains afterwards. Walking backwards keeps
            // indices valid while removing. Example: [A, ext1, B] loses ext1 and becomes [A, B,
            // ext2].
            if (editor.HasPredefinedValues)
            {
                //Remove previous external values
                for (int index = editor.Collection.Count - 1; index >= 0; index--)
                {
                    if (editor.Collection.ElementAt(index).Item2.IsExternal)
                    {
                        editor.Collection.RemoveAt(index);
                    }
                }

                MultilanguageStringProperty.PredefinedValue predefinedValue = new MultilanguageStringProperty.PredefinedValue();
                predefinedValue.IsExternal = true;
                predefinedValue.ValueCultureID = editor.CultureID;
                predefinedValue.Value = value;

                // The new entry's key is a fresh GUID string; Value and ValueID of the row are not
                // changed here.
                editor.Collection.Add(Tuple.Create(Guid.NewGuid().ToString(), predefinedValue));

                return true;
            }

            return false;
        }
        internal bool SetNewValue(CultureID cultureID, string value)
        {
            // If no row matches the culture, false is returned and nothing changes.
            EditorItem item = _Items.FirstOrDefault(x => x.CultureID == cultureID);
            if (item != null)
            {
                return SetNewValue(item, value);
            }
            return false;
        }

        //======================================================================================

        public class EditorItem : DevExpress.Mvvm.ViewModelBase
        {
            public EditorItem (CultureID culture,
                               string value,
                               string valueId,
                               ObservableCollection<Tuple<string, MultilanguageStringProperty.PredefinedValue>> collection,
                               bool isEditable)
            {
                CultureID = culture;
                Collection = collection;

                Value = value;
                ValueID = valueId;
                LanguageAsText = culture.DisplayName;
                IsEditable = isEditable;
            }



            public CultureID CultureID { get; private set; }

            public ObservableCollection<Tuple<string, MultilanguageStringProperty.PredefinedValue>> Collection { get; private set; }

            /// <summary>
            /// True when the currently selected ValueID refers to an entry flagged as external,
            /// such as one added by SetNewValue.
            /// </summary>
            public bool IsValueExternal
            {
                get
                {
                    var itemValue = Collection.FirstOrDefault(x => x.Item1 == ValueID);
                    return itemValue != null && itemValue.Item2.IsExternal;
                }
            }
            public string LanguageAsText { get; private set; }
            public string Value { get; set; }
            public string ValueID { get; set; }
            public bool IsEditable { get; private set; }

            public bool HasPredefinedValues
            {
                get { return Collection.Count > 0; }
            }

            /// <summary>
            /// The editor binding goes through this property: with predefined values it exposes the
            /// key (ValueID), and otherwise the plain text Value.
            /// </summary>
            public object BindingProxyValue
            {
                get
                {
                    if (HasPredefinedValues)
                    {
                        return ValueID;
                    }
                    else
                    {
                        return Value;
                    }
                }
                set
                {
                    if (HasPredefinedValues)
                    {
                        // Example: setting "k1" where Collection holds ("k1", "Hello") sets
                        // ValueID to "k1" and Value to "Hello". An unknown key clears both, and a
                        // non-string value leaves them as they are.
                        string key = value as string;
                        if (key != null)
                        {
                            var predefinedValue = Collection.FirstOrDefault(x => x.Item1 == key);
                            if (predefinedValue != null)
                            {
                                ValueID = predefinedValue.Item1;
                                Value = predefinedValue.Item2.Value;
                            }
                            else
                            {
                                ValueID = Value = null;
                            }
                        }
                    }
                    else
                    {
                        Value = value as string;
                    }
                    // Notifications go out for this property, Value and ValueID in every branch,
                    // so bound controls refresh all three.
                    RaisePropertyChanged();
                    RaisePropertyChanged(() => Value);
                    RaisePropertyChanged(() => ValueID);
                }
            }
        }
    }
}
