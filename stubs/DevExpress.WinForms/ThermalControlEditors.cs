// Stand-in members of DevExpress XtraEditors the thermal dissipation control (008) uses:
// PictureEdit.Properties (RepositoryItemPictureEdit) and its DevExpress border style,
// SimpleButton.ShowFocusRectangle, UserLookAndFeel.ParentLookAndFeel.
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private readonly PictureEdit _owner;
        private PictureSizeMode _sizeMode;

        internal RepositoryItemPictureEdit(PictureEdit owner) { _owner = owner; }

        public bool AllowFocused { get; set; } = true;

        public PictureSizeMode SizeMode
        {
            get => _sizeMode;
            set
            {
                _sizeMode = value;
                // Squeeze becomes Zoom, which also enlarges small pictures, and StretchHorizontal
                // and StretchVertical stretch both ways. In DevExpress, Squeeze only shrinks
                // pictures too big to fit, and those two modes stretch along one axis.
                _owner.SizeMode = value == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal
                    : value == PictureSizeMode.Zoom || value == PictureSizeMode.Squeeze ? PictureBoxSizeMode.Zoom
                    : PictureBoxSizeMode.StretchImage;
            }
        }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class PictureEdit
    {
        private RepositoryItemPictureEdit _properties;
        private BorderStyles _borderStyle;

        public RepositoryItemPictureEdit Properties => _properties ?? (_properties = new RepositoryItemPictureEdit(this));

        public new BorderStyles BorderStyle
        {
            get => _borderStyle;
            set
            {
                _borderStyle = value;
                base.BorderStyle = value == BorderStyles.Default || value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None
                    : value == BorderStyles.Style3D ? System.Windows.Forms.BorderStyle.Fixed3D
                    : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }
    }

    public partial class SimpleButton
    {
        public DefaultBoolean ShowFocusRectangle { get; set; } = DefaultBoolean.Default;
    }
}

namespace DevExpress.LookAndFeel
{
    public partial class UserLookAndFeel
    {
        public UserLookAndFeel ParentLookAndFeel { get; set; }
    }
}
