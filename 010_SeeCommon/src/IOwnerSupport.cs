using System;

namespace SeeCommon
{
    /// <summary>
    /// Lets an object hold a window handle and respond to a source-initialized event.
    /// </summary>
    public interface IOwnerSupport
    {
        IntPtr Handle { get; set; }

        void SourceInitialisedEvent(object sender, EventArgs e);
    }
}
