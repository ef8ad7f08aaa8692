/*
 * Event argument types that the grid passes to its host. Every member is set in a constructor and
 * cannot be changed by a handler, except Valid on the validate args, which a handler sets to
 * reject a value. The args that carry a property use different property types: PropertyBase,
 * Property or StringProperty, depending on the event.
 */
using System;
using System.Windows;
using SeePropertyCard.Api;

namespace SeePropertyCard
{
    /// <summary>
    /// Tells the host how accepting the values ended.
    /// </summary>
    public class SeePropertyGridAcceptValuesFinishEventArgs : EventArgs
    {
        public SeePropertyGridAcceptValuesFinishEventArgs(bool success)
        {
            Success = success;
        }

        /// <summary>
        /// True when the values were accepted.
        /// </summary>
        public bool Success { get; private set; }
    }

    /// <summary>
    /// Carries no data; raising the event is the whole signal.
    /// </summary>
    public class SeePropertyGridDocumentValuesLoadedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Asks the host to show its own context menu for the clicked part of the grid.
    /// </summary>
    public class SeePropertyGridPopUpShowingEventArgs : EventArgs
    {
        /// <summary>
        /// Which part of the grid was clicked. None is 0, the enum's default value.
        /// </summary>
        public enum Column
        {
            None = 0,
            Name = 1,
            Value = 2,
            Outside = 3,
        }

        /// <summary>
        /// Property is null-checked nowhere here, so a click outside any row can pass whatever the
        /// caller gives.
        /// </summary>
        public SeePropertyGridPopUpShowingEventArgs(PropertyBase property, DependencyObject parent, Point position, Column clickedColumn)
        {
            Property = property;
            Parent = parent;
            Position = position;
            ClickedColumn = clickedColumn;
        }

        public PropertyBase Property { get; private set; }
        public DependencyObject Parent { get; private set; }
        public Point Position { get; private set; }
        public Column ClickedColumn { get; private set; }
    }

    public class SeePropertyLinkClickedEventArgs : EventArgs
    {
        public SeePropertyLinkClickedEventArgs(StringProperty property)
        {
            Property = property;
        }

        public StringProperty Property { get; private set; }
    }

    public class SeePropertyValueChangedEventArgs : EventArgs
    {
        public SeePropertyValueChangedEventArgs(Property property)
        {
            Property = property;
        }

        public Property Property { get; private set; }
    }

    /// <summary>
    /// Lets the host check a new value; setting Valid to false rejects it.
    /// </summary>
    public class SeePropertyValueValidateEventArgs : EventArgs
    {
        /// <summary>
        /// Valid starts as the verdict the caller passes in. It is the only member a handler can
        /// set, and a handler can also set it back to true.
        /// </summary>
        public SeePropertyValueValidateEventArgs(Property property, object newValue, bool valid)
        {
            Property = property;
            NewValue = newValue;
            Valid = valid;
        }

        public Property Property { get; private set; }
        public object NewValue { get; private set; }
        public bool Valid { get; set; }
    }

    public class SelectedPropertyChangedEventArgs : EventArgs
    {
        public SelectedPropertyChangedEventArgs(PropertyBase property)
        {
            Property = property;
        }

        public PropertyBase Property { get; private set; }
    }

    public class UserHiddenPropertiesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The count is whatever the raiser passes; it is not checked here.
        /// </summary>
        public UserHiddenPropertiesChangedEventArgs(int hiddenPropertiesCount)
        {
            HiddenPropertiesCount = hiddenPropertiesCount;
        }

        public int HiddenPropertiesCount { get; private set; }
    }
}
