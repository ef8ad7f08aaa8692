using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SeeDatabaseControls
{
    /// <summary>
    /// A list of text items with add, edit and remove buttons. Add and edit are handed to the
    /// owner through OnListBoxAddClick and OnListBoxEditClick; remove deletes the selected item.
    /// </summary>
    public class SeeEditListBox : DevExpress.XtraEditors.XtraUserControl
    {
        public delegate void OnListBoxAddEventHandler();
        public delegate string OnListBoxEditEventHandler(string item);

        public event OnListBoxAddEventHandler OnListBoxAddClick;
        public event OnListBoxEditEventHandler OnListBoxEditClick;

        private readonly DevExpress.XtraEditors.ListBoxControl listBox = new DevExpress.XtraEditors.ListBoxControl();
        private readonly DevExpress.XtraEditors.PanelControl buttons = new DevExpress.XtraEditors.PanelControl();
        private readonly DevExpress.XtraEditors.SimpleButton addCtrl = new DevExpress.XtraEditors.SimpleButton();
        private readonly DevExpress.XtraEditors.SimpleButton removeCtrl = new DevExpress.XtraEditors.SimpleButton();

        public SeeEditListBox()
        {
            listBox.Dock = DockStyle.Fill;
            listBox.Name = "listBox";
            buttons.Dock = DockStyle.Right;
            buttons.Width = 30;
            buttons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            addCtrl.Text = "+";
            addCtrl.Name = "addCtrl";
            addCtrl.Bounds = new Rectangle(3, 0, 24, 24);
            removeCtrl.Text = "-";
            removeCtrl.Name = "removeCtrl";
            removeCtrl.Bounds = new Rectangle(3, 28, 24, 24);
            buttons.Controls.Add(addCtrl);
            buttons.Controls.Add(removeCtrl);
            Controls.Add(listBox);
            Controls.Add(buttons);

            addCtrl.Click += (s, e) => OnListBoxAddClick?.Invoke();
            removeCtrl.Click += (s, e) => RemoveSelected();
            listBox.DoubleClick += (s, e) =>
            {
                // The owner edits the item and hands back its new text; an empty text removes it.
                if (listBox.SelectedItem == null || OnListBoxEditClick == null) return;
                int index = listBox.SelectedIndex;
                string value = OnListBoxEditClick(listBox.SelectedItem.ToString());
                if (string.IsNullOrEmpty(value)) listBox.Items.RemoveAt(index);
                else listBox.Items[index] = value;
            };
        }

        /// <summary>
        /// An item already in the list is not added twice.
        /// </summary>
        public void AddItem(string item)
        {
            if (!listBox.Items.Contains(item)) listBox.Items.Add(item);
        }

        public void RemoveSelected()
        {
            if (listBox.SelectedIndex >= 0) listBox.Items.RemoveAt(listBox.SelectedIndex);
        }

        public void Clear()
        {
            listBox.Items.Clear();
        }

        public List<string> GetListOfItems()
        {
            return listBox.Items.Cast<object>().Select(o => o.ToString()).ToList();
        }
    }
}
