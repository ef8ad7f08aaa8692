/*
 * Declares Initialize, which takes connection properties, and LoadProperties for a connection UI
 * control.
 */
namespace See.Common.ConnectionUI
{
    public interface IDataConnectionUIControl
    {
        void Initialize(IDataConnectionProperties connectionProperties);

        void LoadProperties();
    }
}
