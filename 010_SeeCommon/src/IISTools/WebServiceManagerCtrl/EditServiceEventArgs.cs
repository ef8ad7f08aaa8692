using SeeCommon.IISTools.Service;

namespace SeeCommon.IISTools.WebServiceManagerCtrl
{
    /// <summary>
    /// Declares the handler signature for events that carry EditServiceEventArgs.
    /// </summary>
    public delegate void EditServiceEventHandler(object sender, EditServiceEventArgs args);
}
