// Stand-in for DevExpress XtraNavBar (NavBarControl, NavBarGroup, NavBarItem, links) as the thermal
// dissipation control (008) uses it: a panel listing each visible group's caption and its item
// links; clicking a link selects it and raises the item's LinkClicked.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraNavBar
{
    public enum NavBarDragDrop { None, AllowDrag, AllowDrop, Default }
    public enum LinkSelectionModeType { None, OneInGroup, OneInGroupAndAllowAutoSelect, OneInControl }
    public enum NavBarState { Normal, GroupPressed, LinkPressed, LinkDragging }

    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; }
    }

    public class NavBarItem : Component
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public event NavBarLinkEventHandler LinkClicked;
        internal void RaiseLinkClicked(NavBarItemLink link) => LinkClicked?.Invoke(this, new NavBarLinkEventArgs(link));
    }

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }
        public NavBarItem Item { get; }
        public NavBarGroup Group { get; internal set; }
        public string Caption => Item.Caption;

        /// <summary>Selects the link in its control and raises the item's LinkClicked.</summary>
        public void PerformClick()
        {
            NavBarControl control = Group?.NavBar;
            if (control != null)
                control.SelectLink(this);
            Item.RaiseLinkClicked(this);
        }
    }

    public class NavLinkCollection : List<NavBarItemLink>
    {
        private readonly NavBarGroup _group;
        internal NavLinkCollection(NavBarGroup group) { _group = group; }
        public new void AddRange(IEnumerable<NavBarItemLink> links)
        {
            foreach (NavBarItemLink link in links)
            {
                link.Group = _group;
                Add(link);
            }
            _group.NavBar?.Relayout();
        }
    }

    public class NavBarGroup : Component
    {
        private bool _visible = true;
        private bool _expanded;

        public NavBarGroup() { ItemLinks = new NavLinkCollection(this); }
        public string Name { get; set; }
        public string Caption { get; set; }
        public NavLinkCollection ItemLinks { get; }
        public NavBarControl NavBar { get; internal set; }
        public bool Visible { get => _visible; set { _visible = value; NavBar?.Relayout(); } }
        public bool Expanded { get => _expanded; set { _expanded = value; NavBar?.Relayout(); } }

        /// <summary>Index of the selected link in this group, -1 when none; setting it selects that link.</summary>
        public int SelectedLinkIndex
        {
            get => NavBar?.SelectedLink != null ? ItemLinks.IndexOf(NavBar.SelectedLink) : -1;
            set
            {
                if (NavBar != null && value >= 0 && value < ItemLinks.Count)
                    NavBar.SelectLink(ItemLinks[value]);
            }
        }
    }

    public class NavBarGroupCollection : List<NavBarGroup>
    {
        private readonly NavBarControl _control;
        internal NavBarGroupCollection(NavBarControl control) { _control = control; }
        public new void AddRange(IEnumerable<NavBarGroup> groups)
        {
            foreach (NavBarGroup group in groups)
            {
                group.NavBar = _control;
                Add(group);
            }
            _control.Relayout();
        }
    }

    public class NavBarItemCollection : List<NavBarItem> { }

    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
    }

    public class NavBarHitInfo
    {
        public bool InGroup { get; internal set; }
        public bool InGroupCaption { get; internal set; }
        public bool InGroupButton { get; internal set; }
        public bool InLink { get; internal set; }
        public NavBarGroup Group { get; internal set; }
        public NavBarItemLink Link { get; internal set; }
    }

    public class NavBarControl : Panel, ISupportInitialize
    {
        private NavBarItemLink _selectedLink;
        private bool _initializing;
        private readonly Dictionary<Control, object> _parts = new Dictionary<Control, object>();

        public NavBarControl()
        {
            Groups = new NavBarGroupCollection(this);
            AutoScroll = true;
        }

        public NavBarGroupCollection Groups { get; }
        public NavBarItemCollection Items { get; } = new NavBarItemCollection();
        public NavBarGroup ActiveGroup { get; set; }
        public NavBarDragDrop DragDropFlags { get; set; }
        public LinkSelectionModeType LinkSelectionMode { get; set; }
        public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
        public bool StoreDefaultPaintStyleName { get; set; }
        /// <summary>
        /// Always Normal here, whereas in XtraNavBar State reports a pressed group, a pressed link
        /// or a drag in progress.
        /// </summary>
        public NavBarState State => NavBarState.Normal;
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>Selecting a link (by code) raises nothing; PerformClick does.</summary>
        public NavBarItemLink SelectedLink
        {
            get => _selectedLink;
            set => SelectLink(value);
        }

        /// <summary>
        /// Ignores LinkSelectionMode and keeps one selected link for the whole control, marked by
        /// an underlined label. XtraNavBar follows the mode instead: no selection, one link per
        /// group, or one in the control.
        /// </summary>
        internal void SelectLink(NavBarItemLink link)
        {
            _selectedLink = link;
            foreach (KeyValuePair<Control, object> part in _parts)
                part.Key.Font = new Font(Font, part.Value == link ? FontStyle.Underline : FontStyle.Regular);
        }

        /// <summary>
        /// InGroupButton is never set because no expand buttons are drawn, whereas XtraNavBar sets
        /// it when the point is over a group's expand button.
        /// </summary>
        public NavBarHitInfo CalcHitInfo(Point point)
        {
            NavBarHitInfo info = new NavBarHitInfo();
            foreach (KeyValuePair<Control, object> part in _parts)
            {
                if (!part.Key.Bounds.Contains(point))
                    continue;
                info.Group = part.Value as NavBarGroup;
                info.InGroupCaption = info.Group != null;
                info.Link = part.Value as NavBarItemLink;
                info.InLink = info.Link != null;
                if (info.Link != null)
                    info.Group = info.Link.Group;
                info.InGroup = info.Group != null;
            }
            return info;
        }

        public void BeginInit() { _initializing = true; }

        public void EndInit()
        {
            _initializing = false;
            Relayout();
        }

        /// <summary>
        /// Draws each group and link as a plain label and leaves LookAndFeel, item appearances and
        /// OptionsNavPane unused, although XtraNavBar applies them when it paints.
        /// </summary>
        internal void Relayout()
        {
            if (_initializing)
                return;
            SuspendLayout();
            Controls.Clear();
            _parts.Clear();
            int y = 4;
            foreach (NavBarGroup group in Groups)
            {
                if (!group.Visible)
                    continue;
                Label caption = new Label { Text = group.Caption ?? group.Name, Location = new Point(4, y), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
                caption.MouseClick += (s, e) => { group.Expanded = !group.Expanded; };
                Controls.Add(caption);
                _parts[caption] = group;
                y += 22;
                if (!group.Expanded)
                    continue;
                foreach (NavBarItemLink link in group.ItemLinks)
                {
                    if (!link.Item.Visible)
                        continue;
                    LinkLabel label = new LinkLabel { Text = link.Caption ?? link.Item.Name, Location = new Point(16, y), AutoSize = true };
                    NavBarItemLink current = link;
                    label.LinkClicked += (s, e) => { if (Enabled) current.PerformClick(); };
                    Controls.Add(label);
                    _parts[label] = link;
                    y += 20;
                }
            }
            ResumeLayout();
            SelectLink(_selectedLink);
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    public class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
    }
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    using DevExpress.Utils.Drawing;

    public class NavGroupInfoArgs : ObjectInfoArgs
    {
        public Rectangle ButtonBounds { get; set; }
    }

    public class CustomDrawNavBarElementEventArgs : EventArgs
    {
        public CustomDrawNavBarElementEventArgs(ObjectInfoArgs objectInfo) { ObjectInfo = objectInfo; }
        public ObjectInfoArgs ObjectInfo { get; }
        public bool Handled { get; set; }
    }
}
