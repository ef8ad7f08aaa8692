// Stand-in for DevExpress.Utils (WinForms side): appearances, menus, image collections, tool tips,
// the image cache, look-and-feel and skins.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseBorderColor { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    public class AppearanceObject
    {
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
        public Color BackColor2 { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color GetForeColor() => ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor;
        public Color GetBackColor() => BackColor.IsEmpty ? SystemColors.Window : BackColor;
        public Font GetFont() => Font ?? Control.DefaultFont;
        public void Reset() { ForeColor = BackColor = BackColor2 = BorderColor = Color.Empty; Font = null; }
    }

    /// <summary>Images by index and key; SetKeyName names an image.</summary>
    public class ImageCollectionImages : IEnumerable
    {
        internal readonly List<Image> images = new List<Image>();
        internal readonly List<string> keys = new List<string>();
        public int Count => images.Count;
        public Image this[int index] => images[index];
        public Image this[string key] { get { int i = keys.IndexOf(key); return i < 0 ? null : images[i]; } }
        public void Add(Image image) { images.Add(image); keys.Add(""); }
        public void Add(Image image, string key) { images.Add(image); keys.Add(key); }
        public void Insert(int index, Image image, string key) { images.Insert(index, image); keys.Insert(index, key); }
        public void SetKeyName(int index, string name)
        {
            while (images.Count <= index) { images.Add(new Bitmap(16, 16)); keys.Add(""); }
            keys[index] = name;
        }
        public int IndexOf(string key) => keys.IndexOf(key);
        public void Clear() { images.Clear(); keys.Clear(); }
        public IEnumerator GetEnumerator() => images.GetEnumerator();
    }

    /// <summary>The designer's image stream; the first commit's streams did not survive, so it holds no images.</summary>
    [Serializable]
    public class ImageCollectionStreamer { }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageCollectionImages Images { get; } = new ImageCollectionImages();
        public Size ImageSize { get; set; } = new Size(16, 16);
        public ImageCollectionStreamer ImageStream { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
        public void AddImage(Image image) => Images.Add(image);
        public void AddImage(Image image, string key) => Images.Add(image, key);
        public void InsertGalleryImage(string imageName, string galleryImagePath, Image image, int index)
            => Images.Insert(Math.Min(index, Images.Count), image, imageName);
        /// <summary>The images as a WinForms ImageList (for the controls that show them).</summary>
        public ImageList ToImageList()
        {
            var list = new ImageList { ImageSize = ImageSize };
            for (int i = 0; i < Images.Count; i++) list.Images.Add(Images.keys[i] ?? "", Images[i]);
            return list;
        }
    }

    public class ToolTipControlInfo
    {
        public ToolTipControlInfo() { }
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public ToolTipControlInfo(object obj, string text, string title) : this(obj, text) { Title = title; }
        public object Object { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, object obj, ToolTipControlInfo info, Point pt)
        { SelectedControl = control; SelectedObject = obj; Info = info; ControlMousePosition = pt; }
        public Control SelectedControl { get; }
        public object SelectedObject { get; }
        public ToolTipControlInfo Info { get; set; }
        public Point ControlMousePosition { get; }
    }
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Asks GetActiveObjectInfo for the text under the mouse of the controls it serves and shows it.</summary>
    public class ToolTipController : Component
    {
        readonly ToolTip tip = new ToolTip();
        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }
        /// <summary>
        /// Only stored, so tips keep the standard WinForms shape, whereas DevExpress draws rounded
        /// tips when this is set.
        /// </summary>
        public bool Rounded { get; set; }
        public int InitialDelay { get => tip.InitialDelay; set => tip.InitialDelay = value; }
        public int AutoPopDelay { get => tip.AutoPopDelay; set => tip.AutoPopDelay = value; }
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        public void SetToolTip(Control control, string text) => tip.SetToolTip(control, text);
        /// <summary>Called by the controls this controller serves when the mouse rests.</summary>
        public void ShowFor(Control control, Point pt)
        {
            var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, null, null, pt);
            GetActiveObjectInfo?.Invoke(this, e);
            tip.SetToolTip(control, e.Info?.Text ?? "");
        }
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }
        public string Caption { get; set; } = "";
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public Image Image { get; set; }
        public object Tag { get; set; }
        public event EventHandler Click;
        public void GenerateClickEvent() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class DXMenuItemCollection : List<DXMenuItem> { }

    public class DXPopupMenu : DXMenuItem
    {
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        /// <summary>The menu as a WinForms context menu.</summary>
        public ContextMenuStrip ToContextMenuStrip()
        {
            var strip = new ContextMenuStrip();
            foreach (DXMenuItem item in Items)
            {
                if (!item.Visible) continue;
                if (item.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                DXMenuItem it = item;
                var mi = new ToolStripMenuItem(item.Caption, item.Image, (s, a) => it.GenerateClickEvent()) { Enabled = item.Enabled };
                strip.Items.Add(mi);
            }
            return strip;
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    public class GraphicsCache
    {
        public GraphicsCache(Graphics g) { Graphics = g; Paint = new ObjectPainterHelper(); }
        public Graphics Graphics { get; }
        public ObjectPainterHelper Paint { get; }
    }

    public class ObjectPainterHelper
    {
        public void DrawFocusRectangle(Graphics g, Rectangle r, Color fore, Color back) => ControlPaint.DrawFocusRectangle(g, r, fore, back);
    }
}

namespace DevExpress.Images
{
    /// <summary>The image cache names images of the image library; the library's images can't be had, so
    /// each one is a tiny blank placeholder.</summary>
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();
        public Image GetImage(string name) => new Bitmap(16, 16);
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    public partial class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public string SkinName { get; set; } = "DevExpress Style";
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
        /// <summary>
        /// Only stores the name and repaints nothing, whereas DevExpress applies the named skin to
        /// the controls that use this look and feel.
        /// </summary>
        public void SetSkinStyle(string skinName) => SkinName = skinName;
        public UserLookAndFeel ActiveLookAndFeel => UseDefaultLookAndFeel && this != Default ? Default : this;
        public string ActiveSkinName => UseDefaultLookAndFeel && this != Default ? Default.SkinName : SkinName;
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
        /// <summary>The application-wide look and feel.</summary>
        public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        /// <summary>
        /// Only records the call and skins no forms, whereas in DevExpress this lets skinned forms
        /// paint their title bars and borders with the skin.
        /// </summary>
        public static void EnableFormSkins() { FormSkinsEnabled = true; }
        /// <summary>
        /// Does nothing, whereas DevExpress turns on skinning for MDI child forms.
        /// </summary>
        public static void EnableMdiFormSkins() { }
        public static bool FormSkinsEnabled { get; private set; }
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        public static bool Registered { get; private set; }
        /// <summary>
        /// Only sets the flag and makes no further skins available, whereas DevExpress registers
        /// the bonus skins so their names can be chosen.
        /// </summary>
        public static void Register() { Registered = true; }
    }
}

namespace DevExpress.Skins
{
    public class SkinColor
    {
        public System.Drawing.Color BackColor { get; set; } = System.Drawing.SystemColors.ControlLight;
        public System.Drawing.Color ForeColor { get; set; } = System.Drawing.SystemColors.ControlText;
    }

    public class SkinElement
    {
        public SkinElement(string name) { ElementName = name; }
        public string ElementName { get; }
        public SkinColor Color { get; } = new SkinColor();
    }

    /// <summary>A skin's elements by name; the stand-in's skin paints with the system colours.</summary>
    public class Skin
    {
        /// <summary>
        /// Builds a new element on each lookup, so colours set on it are lost, whereas DevExpress
        /// returns the element stored in the skin.
        /// </summary>
        public SkinElement this[string name] => new SkinElement(name);
    }

    public static class GridSkins
    {
        public const string SkinGridLine = "GridLine";
        public const string SkinGridRow = "GridRow";
        public const string SkinGroupRow = "GroupRow";
        public static Skin GetSkin(object provider) => new Skin();
    }
}
