/*
 * Holds a window handle and a source-initialized handler with the standard event signature.
 */
using System;

namespace SeeCommon
{
    public interface IOwnerSupport
    {
        IntPtr Handle { get; set; }
        void SourceInitialisedEvent(object sender, EventArgs e);
    }
}
