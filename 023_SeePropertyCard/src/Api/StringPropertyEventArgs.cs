/*
 * Provides a generic base that stores one object of type T and exposes it as Property. Two
 * string-property click argument types are built on it, and the button variant also records which
 * button was clicked.
 */
using System;

namespace SeePropertyCard.Api
{
    public abstract class NotifyObjectChangedEventArgsBase<T> : EventArgs
    {
        private T _Node;
        /// <summary>
        /// The accessor is named Property whatever T is; the field is set only by the constructor.
        /// </summary>
        public T Property { get { return _Node; } }

        public NotifyObjectChangedEventArgsBase(T node)
        { _Node = node; }
    }

    public class StringPropertyLinkClickedEventArgs : NotifyObjectChangedEventArgsBase<StringProperty>
    {
        #region Constructors
        public StringPropertyLinkClickedEventArgs(StringProperty property) : base(property)
        { }

        #endregion Constructors
    }

    public class StringPropertyButtonClickedEventArgs : NotifyObjectChangedEventArgsBase<StringWithButtonsProperty>
    {
        #region Declaration

        private int _ButtonIndex;

        public int ButtonIndex
        { get { return _ButtonIndex; } }

        #endregion Declaration

        #region Constructors
        public StringPropertyButtonClickedEventArgs(StringWithButtonsProperty property, int buttonIndex) : base(property)
        { _ButtonIndex = buttonIndex; }

        #endregion Constructors
    }
}
