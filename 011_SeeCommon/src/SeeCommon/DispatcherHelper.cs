using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Windows.Threading;

namespace SeeCommon
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// Runs all queued dispatcher work above Background priority on the current thread, then
        /// returns. Handlers for that work run inside this call, so callers must tolerate
        /// re-entrancy.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents() 
        {
            // Create new nested message pump.
            DispatcherFrame nestedFrame = new DispatcherFrame();

            // Dispatch a callback to the current message queue, when getting called,
            // this callback will end the nested message loop.
            // note that the priority of this callback should be lower than the that of UI event messages.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrameHandler), nestedFrame);
           
            // pump the nested message loop, the nested message loop will 
            // immediately process the messages left inside the message queue.
            try 
            {
                Dispatcher.PushFrame(nestedFrame);
            }
            catch (InvalidOperationException ex)
            {
                // PushFrame throws when dispatcher processing is disabled or the dispatcher has
                // shut down, and the pump is then skipped.
                Debug.WriteLine(ex.Message);
            }
            
            // If the "nestedFrame" is exited correctly, we could resume the janding dispatcher frame here.
            // otherwise the "nestedFrame" is aborted, we will get an exception thrown in the handler.
            Debug.WriteLine("We could enter here if the Dispatcher.PushFrame is exited correctly.");
        }

        private static object ExitFrameHandler(object frame)
        {
            // Exit the Dispatcher.PushFrame call.
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
