using System.Windows;

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// All fields of this class can either be Null or not.
    /// If a field is null; it simply means the field is not set!
    /// i.e. Don't care. Unless specified in documentation.
    /// </summary>
    public class FormatWindowSetting
    {
        /// <summary>
        /// Nullable fields: null means leave that window aspect unchanged.
        /// </summary>
        public Size? DialogSize;
        public Point? DialogPosition;
        public WindowState? DialogState;
        
        public FormatWindowSetting()
        {
            DialogState = null;
            DialogSize = null;
            DialogPosition = null;
        }
    }
}
