/*
 * Carries a document and its acceptance status to handlers of a modification-acceptance event.
 * Handlers report back through two writable flags. Document and status are fixed at construction,
 * and Handled and IsValid are the only state a raiser can read back after handlers run.
 */
using System;

namespace SeePropertyCard.Api
{
    public class AcceptModificationsEventArgs : EventArgs
    {
        #region Declaration
        private bool _Handled;
        private ApiDocument _Document;
        private EAcceptModificationStatus _Status;
        /// <summary>
        /// IsValid starts true, so the args report valid unless some handler sets it to false.
        /// </summary>
        private bool _IsValid = true;

        #endregion Declaration

        #region Constructors

        public AcceptModificationsEventArgs(ApiDocument document, EAcceptModificationStatus status)
        {
            this._Status = status;
            this._Document = document;
        }

        #endregion Constructors

        #region Properties

        public bool Handled
        {
            get 
            { 
                return this._Handled; 
            }

            set
            {
                this._Handled = value;
            }
        }

        public bool IsValid
        {
            get
            {
                return this._IsValid;
            }

            set
            {
                this._IsValid = value;
            }
        }

        public EAcceptModificationStatus Status
        {
            get { return _Status; }
        }

        public ApiDocument Document
        {
            get { return _Document; }
        }

        #endregion Properties
    }
}
