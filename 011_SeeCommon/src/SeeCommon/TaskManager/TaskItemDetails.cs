using System;
using System.ComponentModel;

namespace SeeCommon.TaskManager
{
    /// <summary>
    /// Task item details
    /// </summary>
    public class TaskItemDetails : INotifyPropertyChanged, IComparable
    {
        #region Public methods

        /// <summary>
        /// Comparer based on message and hyperlink text
        /// </summary>
        public int CompareTo(object that)
        {
            // Anything that is not a TaskItemDetails, including null, makes this instance compare
            // greater (returns 1).
            var other = that as TaskItemDetails;
            if (other == null)
            {
                return 1;
            }

            // Each side's key is Message followed by HyperLink, with null or empty parts as
            // nothing. Message "Ab" with HyperLink "c" and Message "A" with HyperLink "bc" both
            // give "Abc" and compare equal.
            string whatToCompare = string.Empty;
            string whereToCompare = string.Empty;

            if (!string.IsNullOrEmpty(this.Message))
            {
                whatToCompare = this.Message;
            }
            if (!string.IsNullOrEmpty(this.HyperLink))
            {
                whatToCompare += this.HyperLink;
            }

            if (!string.IsNullOrEmpty(other.Message))
            {
                whereToCompare = other.Message;
            }
            if (!string.IsNullOrEmpty(other.HyperLink))
            {
                whereToCompare += other.HyperLink;
            }

            // Culture-sensitive comparison under the current culture.
            return whatToCompare.CompareTo(whereToCompare);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Properties for binding
        /// </summary>
        public string Message
        {
            get
            {
                return this._message;
            }
            set
            {
                // PropertyChanged is raised only on an actual change, tested by ordinal string
                // equality.
                if (value != this._message)
                {
                    this._message = value;
                    NotifyPropertyChanged("Message");
                }
            }
        }
        /// <summary>
        /// Properties for binding
        /// </summary>
        public string HyperLink
        {
            get
            {
                return this._hyperLink;
            }
            set
            {
                // PropertyChanged is raised only on an actual change, so setting the same link
                // text twice notifies once.
                if (value != this._hyperLink)
                {
                    this._hyperLink = value;
                    NotifyPropertyChanged("HyperLink");
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event to notify interested parties that binary data changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Private methods

        /// <summary>
        /// Helper method for invoking property changed event
        /// </summary>
        /// <param name="propertyName">The name of the property whose change is to be announced</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Task status message.
        /// </summary>
        private string _message;

        /// <summary>
        /// Hyperlink
        /// </summary>
        private string _hyperLink;
        #endregion
    }
}
