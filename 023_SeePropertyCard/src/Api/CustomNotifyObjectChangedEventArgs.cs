/*
 * Groups the event-argument types for property visibility changes, document value loading,
 * property value changes and category events. Each type captures its data in the constructor and
 * exposes it read-only. The two loading classes carry no data, so only the event raised signals
 * the stage.
 */
using System;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Inherits its single Property accessor from NotifyObjectChangedEventArgsBase, which stores
    /// the PropertyBase passed to the constructor.
    /// </summary>
    public class PropertyVisibilityChangedEventArgs : NotifyObjectChangedEventArgsBase<PropertyBase>
    {
        #region Constructors
        public PropertyVisibilityChangedEventArgs(PropertyBase property) : base(property)
        { }

        #endregion Constructors
    }

    public class DocumentValuesLoadingEventArgs : EventArgs
    {
        #region Constructors
        public DocumentValuesLoadingEventArgs()
        {
        }
        #endregion Constructors
    }

    public class DocumentValuesLoadedEventArgs : EventArgs
    {
        #region Constructors
        public DocumentValuesLoadedEventArgs()
        { }
        #endregion Constructors
    }

    /// <summary>
    /// Pairs the changed Property with the BatchOperationType given by the raiser; neither can be
    /// changed after construction.
    /// </summary>
    public class PropertyValueChangedEventArgs : EventArgs
    {
        #region Declaration
        private Property _Property;
        private BatchOperationType _OperationType;

        public Property Property
        { get { return _Property; } }

        public BatchOperationType OperationType
        { get { return _OperationType; } }

        #endregion Declaration

        #region Constructors
        public PropertyValueChangedEventArgs(Property property, BatchOperationType operationType)
        {
            this._Property = property;
            this._OperationType = operationType;
        }

        #endregion Constructors
    }

    public class CategoryEventArgs : EventArgs
    {
        #region Declaration
        private Category _Category;

        public Category Category
        { get { return _Category; } }

        #endregion Declaration

        #region Constructors

        public CategoryEventArgs(Category category)
        {
            this._Category = category;
        }
        #endregion Constructors
    }
}
