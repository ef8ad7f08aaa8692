using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// Base of every format block. One instance sits in the block list as a template; each use in
    /// the format is a clone of it (see CreateFormatButton).
    /// </summary>
    abstract class BaseBlock : IComparable
    {
        protected List<BaseProperty> _Properties;
        /// <summary>
        /// Maps a property to a group key. Properties with no entry are shown on their own;
        /// properties sharing a key share one GroupBox.
        /// </summary>
        protected Dictionary<BaseProperty,object> _Groups;
        
        public string Name { get; set; } /// Name of the block
        public string Code { get; set; } /// Code of the block
        public int Order { get; set; } /// Order of the block
        public EFormatElementType Type { get; set; } /// Type of the block
        /// <summary>
        /// Counts only clones made by CreateFormatButton. It is never lowered in this class, so
        /// removal must be handled elsewhere.
        /// </summary>
        public int UseCount { get; set; } /// How many times this block has been add to the format
        public int MinUse { get; set; } /// Minimum count of this block in any one format
        public int MaxUse { get; set; } /// Maximum count of this block in any one format
        public List<BaseProperty> Properties { get { return _Properties; } } /// Properties of the block
        /// <summary>
        /// Static and only ever grows, so the widest block name seen so far sets the minimum width
        /// of every later format button.
        /// </summary>
        public static double ButtonMinWidth = 75; /// Minimum width of a button
        private static double ButtonMinHeight = 20; /// Minimum height of a button
        public static int FormatButtonMargin = 4; /// Button margin (In Format)

        private FormatDefinitionWindow _ParentWindow; /// Reference to its parent window

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Block Name</param>
        /// <param name="code">Block Code</param>
        public BaseBlock(string name, string code)
        {
            UseCount = 0;
            MinUse = 0;
            MaxUse = 1;
            Order = 0;
            Name = name;
            Code = code;
            _Properties = new List<BaseProperty>();
            _Groups = new Dictionary<BaseProperty, object>();
        }

        /// <summary>
        /// Create a new instance of BaseBlock
        /// </summary>
        /// <returns>New instance of BaseBlock</returns>
        public abstract BaseBlock Clone();

        /// <summary>
        /// Define how to create the Block Button
        /// </summary>
        /// <returns>The Button</returns>
        public Button CreateBlockButton()
        {
            Button blockButton = new Button();
            blockButton.Content = Name;
            blockButton.Margin = new Thickness(FormatButtonMargin, FormatButtonMargin, 0, FormatButtonMargin);
            // Tag holds the template block itself, not a copy.
            blockButton.Tag = this;
            // Press mode fires Click on mouse-down, which lets a press start a drag before
            // release.
            blockButton.ClickMode = ClickMode.Press;
            blockButton.MouseDoubleClick += new MouseButtonEventHandler(button_BlockMouseDoubleClick);

            ContextMenu menu = new ContextMenu();
            MenuItem menuItem = new MenuItem();
            menuItem.Header = "_Add to format";
            menuItem.Click += new RoutedEventHandler(OnAddToFormatClick);
            menuItem.Tag = blockButton;
            menu.Items.Add(menuItem);
            blockButton.ContextMenu = menu;

            Typeface fontType = new Typeface(blockButton.FontFamily, blockButton.FontStyle, blockButton.FontWeight, blockButton.FontStretch);
            FormattedText formatedText = new FormattedText(Name, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, fontType, blockButton.FontSize, blockButton.Foreground);

            // FormattedText measures the name in the button's font; the width feeds ButtonMinWidth
            // for format buttons made later, not for this button.
            if (ButtonMinWidth < formatedText.Width)
                ButtonMinWidth = formatedText.Width;

            return blockButton;
        }

        /// <summary>
        /// Define how to create the Format Button
        /// </summary>
        /// <returns>The Button</returns>
        public Button CreateFormatButton(bool useExistingBlock)
        {
            Button formatButton = new Button();
            formatButton.Content = Name;
            formatButton.Margin = new Thickness(FormatButtonMargin, FormatButtonMargin, 0, FormatButtonMargin);
            // With useExistingBlock the button reuses this instance (for example when reloading a
            // saved format); otherwise a fresh clone is made, so edits to one use never touch the
            // template or other uses.
            if (useExistingBlock)
                formatButton.Tag = this;
            else
            formatButton.Tag = this.Clone();
            formatButton.ClickMode = ClickMode.Press;
            // Handlers are bound to the block in Tag, not to this, so events act on the clone that
            // owns the button.
            formatButton.MouseDoubleClick += new MouseButtonEventHandler(((BaseBlock)formatButton.Tag).button_FormatMouseDoubleClick);
            formatButton.MouseEnter += new MouseEventHandler(((BaseBlock)formatButton.Tag).button_FormatMouseOverChange);
            formatButton.MouseLeave += new MouseEventHandler(((BaseBlock)formatButton.Tag).button_FormatMouseOverChange);

            ContextMenu menu = new ContextMenu();
            MenuItem menuItem = new MenuItem();
            menuItem.Header = "_Properties";
            menuItem.Click += new RoutedEventHandler(((BaseBlock)formatButton.Tag).OnPropertiesClick);
            menuItem.Tag = formatButton;
            // Checked on this block; a clone has the same property count, so the answer is the
            // same.
            menuItem.IsEnabled = HasProperties();
            menu.Items.Add(menuItem);
            menu.Items.Add(new Separator());
            menuItem = new MenuItem();
            menuItem.Header = "_Remove";
            menuItem.Tag = formatButton;
            menuItem.Click += new RoutedEventHandler(((BaseBlock)formatButton.Tag).OnRemoveClick);
            menu.Items.Add(menuItem);
            formatButton.ContextMenu = menu;
            formatButton.VerticalAlignment = VerticalAlignment.Stretch;
            formatButton.MinWidth = ButtonMinWidth;
            formatButton.MinHeight = ButtonMinHeight;

            // Counted on the template, so UseCount tracks how many clones were made from it.
            if (!useExistingBlock)
                UseCount++;
                
            return formatButton;
        }

        /// <summary>
        /// Event Handler
        /// Add a new button to the format window when the block button is double clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arg</param>
        private void button_BlockMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(_ParentWindow != null)
                _ParentWindow.AddNewFormatElement(this,-1, false);
        }

        /// <summary>
        /// Event Handler
        /// Display the properties of the format element when double clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arg</param>
        private void button_FormatMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(HasProperties())
                DisplayProperty();
        }

        /// <summary>
        /// Event Handler
        /// Update example when mouse go in and out of the format button
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arg</param>
        private void button_FormatMouseOverChange(object sender, MouseEventArgs e)
        {
            if (_ParentWindow != null)
                _ParentWindow.UpdateExample();
        }

        /// <summary>
        /// Event Handler
        /// Add a new format button of this element to the format window
        /// when "add to format" button clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arg</param>
        private void OnAddToFormatClick(object sender, RoutedEventArgs e)
        {
            if (_ParentWindow != null)
                _ParentWindow.AddNewFormatElement(this, -1, false);
        }

        /// <summary>
        /// Event Handler
        /// Display the properties of the format element 
        /// when properties button clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arg</param>
        private void OnPropertiesClick(object sender, RoutedEventArgs e)
        {
            DisplayProperty();
        }

        /// <summary>
        /// Event Handler
        /// Remove the format element when remove button clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arg</param>
        private void OnRemoveClick(object sender, RoutedEventArgs e)
        {
            if (_ParentWindow != null)
                _ParentWindow.RemoveFormatElement((Button)((MenuItem)sender).Tag);
        }

        /// <summary>
        /// Add format element name to the property window title
        /// </summary>
        /// <param name="property">The property window</param>
        protected void AddBlockName(BlockProperty property)
        {
            if(property != null)
                property.Title += Name;
        }

        /// <summary>
        /// Display the Property UI
        /// </summary>
        protected void DisplayProperty()
        {
            BlockProperty propery = CreatePropertyUI();

            if (propery != null)
            {
                propery.Tag = this;

                if (_ParentWindow != null)
                {
                    DevExpress.Xpf.Core.ThemeManager.SetThemeName(propery, DevExpress.Xpf.Core.ThemeManager.GetThemeName(_ParentWindow));
                    propery.Icon = _ParentWindow.Icon;
                    propery.Owner = _ParentWindow;
                    // Centers the dialog over the parent using the dialog's XAML size, since the
                    // dialog has not been laid out yet.
                    propery.Left = _ParentWindow.Left + (_ParentWindow.Width - propery.Width) / 2;
                    propery.Top = _ParentWindow.Top + (_ParentWindow.Height - propery.Height) / 2;
                }

                // ShowDialog returns a nullable bool; only OK counts as true. The property changes
                // themselves are applied in BlockProperty.OnCloseDialog.
                if (propery.ShowDialog() == true)
                {
                    if(_ParentWindow != null)
                        _ParentWindow.UpdateExample();
                }
            }
        }

        /// <summary>
        /// Check if the format element has any properties
        /// </summary>
        /// <returns>True if it has, false otherwise</returns>
        private bool HasProperties()
        {
            return _Properties.Count > 0;
        }

        /// <summary>
        /// Update the property
        /// </summary>
        /// <param name="apply">If set to yes, all the changes to property will apply</param>
        /// <param name="removeUI">If set to yes, the property UI will be removed 
        /// so the changes will not be shown later</param>
        public void UpdateProperty(bool apply, bool removeUI)
        {
            // Every property is told to update, so the removeUI flag reaches all of them.
            foreach (BaseProperty property in _Properties)
            {
                property.UpdateData(removeUI);
            }

            if (apply && _ParentWindow != null)
                _ParentWindow.UpdateExample();
        }

        /// <summary>
        /// Define how to create the property UI
        /// </summary>
        /// <returns>The property window</returns>
        public BlockProperty CreatePropertyUI()
        {
            BlockProperty Properties = new BlockProperty();
            AddBlockName(Properties);

            // Builds one GroupBox per distinct group key in property order. The first property of
            // a group decides where its box sits in the dialog.
            Dictionary<object, GroupBox> groupBoxes = new Dictionary<object, GroupBox>();

            foreach (BaseProperty property in _Properties)
            {
                object group = GetGroup(property);
                if (group != null)
                {
                    GroupBox groupBox = null;
                    groupBoxes.TryGetValue(group, out groupBox);
                    if (groupBox == null)
                    {
                        groupBox = new GroupBox();
                        groupBox.Content = new DockPanel();
                        groupBoxes.Add(group, groupBox);
                        // Non-string keys (such as the int 0 used by blocks) give a box with no
                        // header and no extra top margin.
                        if (group is String)
                        {
                            groupBox.Header = group.ToString();
                            groupBox.Margin = new Thickness(0, 5, 0, 0);
                        }
                        Properties.AddPropertyGUI(groupBox);
                    }

                    FrameworkElement childElement = property.GetPropertyUI();
                    ((DockPanel)groupBox.Content).Children.Add(childElement);
                    DockPanel.SetDock(childElement, Dock.Top);

                }
                else
                {
                    Properties.AddPropertyGUI(property.GetPropertyUI());
                }
            }

            return Properties;
        }

        /// <summary>
        /// Add a property to the format element
        /// </summary>
        /// <param name="property">Property to be add</param>
        public virtual void AddProperty(BaseProperty property)
        {
            if (property != null)
                _Properties.Add(property);
        }


        /// <summary>
        /// Clone all the property of the element
        /// </summary>
        /// <param name="destination">Clone the properties to</param>
        protected void CloneProperties(BaseBlock destination)
        {
            // A clone shares the parent window of its source so its handlers reach the same
            // window.
            destination._ParentWindow = _ParentWindow;
            foreach (BaseProperty property in _Properties)
            {
                BaseProperty newProperty = property.Clone();
                // Goes through the virtual AddProperty so the subclass refills its typed fields
                // and groups on the clone.
                destination.AddProperty(newProperty);
            }
        }

        protected void AddToGroup(BaseProperty property, object group)
        {
            // A null group means no grouping. Dictionary.Add throws if the property is already
            // grouped.
            if(group != null)
                _Groups.Add(property, group);
        }

        protected void RemoveFromGroup(BaseProperty property)
        {
            _Groups.Remove(property);
        }

        protected object GetGroup(BaseProperty property)
        {
            object group = null;
            _Groups.TryGetValue(property, out group);
            return group;
        }

        /// <summary>
        /// Returns the first property with exactly this type and name, or null.
        /// </summary>
        protected BaseProperty GetPropertyByTypeAndName(Type type,String name)
        {
            foreach (BaseProperty property in _Properties)
            {
                if (property.GetType() == type && property.Name == name)
                    return property;
            }
            return null;
        }


        /// <summary>
        /// Set the reference of its parent window
        /// </summary>
        /// <param name="parentWindow">Its parent window</param>
        public void SetParentWindow(FormatDefinitionWindow parentWindow)
        {
            _ParentWindow = parentWindow;
        }

        /// <summary>
        /// Compare this element with another element based on their order numbers
        /// </summary>
        /// <param name="obj">The element to be compare</param>
        /// <returns>Order difference</returns>
        public int CompareTo(object obj)
        {
            // Only direct subclasses of BaseBlock are compared; any deeper subclass compares equal
            // to everything. A null obj throws.
            if (obj.GetType().BaseType != typeof(BaseBlock))
                return 0;
            // Order difference; subtraction can overflow if the values are near int limits.
            return this.Order - ((BaseBlock)obj).Order;
        }

        /// <summary>
        /// True when this block is the template a given format block came from: same name, code,
        /// type and property count, and each property has a matching one that passes
        /// ValidateProperty.
        /// </summary>
        public bool IsBaseForFormatBlock(BaseBlock block)
        {
            if (Name != block.Name ||
                Code != block.Code ||
                Type != block.Type)
                return false;

            if (_Properties.Count != block._Properties.Count)
                return false;

            foreach (BaseProperty property in _Properties)
            {
                BaseProperty p = block.GetPropertyByTypeAndName(property.GetType(), property.Name);
                if (p == null)
                    return false;
                if (!property.ValidateProperty(p))
                    return false;
            }
            return true;
        }

        public virtual string GetExampleString()
        {
            return Code;
        }

        internal abstract bool EvaluateBlock(IFormatDataProvider dataProvider, out string value);
    }
}
