// Stand-in for DevExpress XtraLayout (WinForms): LayoutControl places each item's control at the
// item's designer bounds, with the item's text as a label to its left.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}

namespace DevExpress.XtraLayout
{
    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize }
    public enum TextAlignModeGroup { UseParentOptions, AlignLocal, AlignWithChildren, AutoSize, CustomSize }
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }
    public enum Locations { Default, Top, Left, Bottom, Right }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class BaseLayoutItem : Component, ISupportInitialize
    {
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public bool TextVisible { get; set; } = true;
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public Locations TextLocation { get; set; }
        public DevExpress.XtraLayout.Utils.Padding Padding { get; set; }
        public DevExpress.XtraLayout.Utils.Padding Spacing { get; set; }
        public DevExpress.XtraLayout.Utils.LayoutVisibility Visibility { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public string CustomizationFormText { get; set; } = "";
        public bool AllowHotTrack { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem, ISupportInitialize
    {
        public Control Control { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem, ISupportInitialize { }

    public class LayoutItemCollection : IEnumerable<BaseLayoutItem>
    {
        readonly List<BaseLayoutItem> list = new List<BaseLayoutItem>();
        public int Count => list.Count;
        public BaseLayoutItem this[int i] => list[i];
        public void Add(BaseLayoutItem item) => list.Add(item);
        public void AddRange(BaseLayoutItem[] items) => list.AddRange(items);
        public IEnumerator<BaseLayoutItem> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    public class LayoutControlGroup : LayoutControlItem
    {
        public LayoutItemCollection Items { get; } = new LayoutItemCollection();
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public TextAlignModeGroup TextAlignModeGroup { get; set; }
        public LayoutControlItem AddItem(string text, Control control) { var i = new LayoutControlItem { Text = text, Control = control }; Items.Add(i); return i; }
    }

    public class LayoutControl : Panel, ISupportInitialize
    {
        readonly Dictionary<LayoutControlItem, Label> labels = new Dictionary<LayoutControlItem, Label>();
        public LayoutControlGroup Root { get; set; }
        public bool AllowCustomization { get; set; } = true;
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public void BeginInit() { }
        public void EndInit() { PerformLayout(); }
        public void BeginUpdate() { }
        public void EndUpdate() { PerformLayout(); }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (Root != null) Place(Root, Point.Empty);
        }

        void Place(LayoutControlGroup group, Point origin)
        {
            foreach (BaseLayoutItem item in group.Items)
            {
                var at = new Point(origin.X + item.Location.X, origin.Y + item.Location.Y);
                if (item is LayoutControlGroup g) { Place(g, at); continue; }
                // Only LayoutControlItems with a control get placed; Visibility, TextLocation,
                // Padding and Spacing are never read, so an item set to Never is still shown and
                // its caption always sits on the left, whereas DevExpress hides Never items and
                // places captions by TextLocation.
                if (!(item is LayoutControlItem li) || li.Control == null) continue;
                int width = Math.Max(li.Size.Width, 10);
                // Items directly in Root grow or shrink by the gap between the client width and
                // Root's designer width (Root 400, client 500, item 200 gives 300), while items in
                // nested groups keep their designer width; DevExpress instead sizes every item
                // through its own layout engine.
                if (group == Root && Root.Size.Width > 0 && ClientSize.Width > 0) width = Math.Max(10, width + ClientSize.Width - Root.Size.Width);
                int textWidth = 0;
                if (li.TextVisible && !string.IsNullOrEmpty(li.Text))
                {
                    if (!labels.TryGetValue(li, out Label label))
                    {
                        label = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
                        labels[li] = label;
                        Controls.Add(label);
                    }
                    label.Text = li.Text;
                    textWidth = (li.TextSize.Width > 0 ? li.TextSize.Width : TextRenderer.MeasureText(li.Text, Font).Width) + li.TextToControlDistance;
                    label.Bounds = new Rectangle(at.X + 2, at.Y + 2, textWidth - li.TextToControlDistance + 4, Math.Max(li.Size.Height - 4, 16));
                }
                li.Control.Bounds = new Rectangle(at.X + 2 + textWidth, at.Y + 2, Math.Max(10, width - textWidth - 4), Math.Max(li.Size.Height - 4, li.Control.Height));
            }
        }
    }
}
