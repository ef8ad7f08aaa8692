using System;
using System.Linq;

namespace ElvoTor.CommonTools
{
    /// <summary>
    /// Subclasses override the two Free hooks; Dispose runs them at most once per instance.
    /// </summary>
    public class DisposableBase : IDisposable
    {
        #region Disposable data members

        /// <summary>
        /// Data member used to indicate whether the current has been disposed yet.
        /// </summary>
        private bool disposed = false;

        #endregion

        #region Disposable constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DisposableBase()
        {
        }

        #endregion

        #region Disposable public methods

        /// <summary>
        /// Release allocated resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            //  Donchu the .NET runtime don't gotta call our destructor no more!
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Disposable non-public methods

        /// <summary>
        /// Release allocated resources.
        /// </summary>
        /// <param name="fCompletely">flag whether called from Dispose() or destructor.</param>
        private void Dispose(bool fCompletely)
        {
            //  Added so we don't try to free resources multiple times.
            if (!disposed)
            {
                //  If we're calling Dispose explicitly... 
                if (fCompletely)
                {
                    // Managed resources are released only on an explicit Dispose, because from the
                    // finalizer they may already have been finalized.
                    FreeManagedResource();
                }

                FreeUnmanagedResource();

                // The flag is set only after both hooks return, so if a hook throws, a later
                // Dispose runs the hooks again.
                disposed = true;
            }
        }

        /// <summary>
        /// Release managed resources.
        /// </summary>
        protected virtual void FreeManagedResource()
        {
        }

        /// <summary>
        /// Free unmanaged resources.
        /// </summary>
        protected virtual void FreeUnmanagedResource()
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DisposableBase()
        {
            // Coming from the finalizer, only FreeUnmanagedResource runs.
            Dispose(false);
        }

        #endregion
   }
}
