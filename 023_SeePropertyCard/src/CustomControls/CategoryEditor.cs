/*
 * Links editors to property cards: CategoryEditor hands itself to any IPropertyCard set as its
 * content, and EditorEventProxy raises a routed event asking that a property's custom command be
 * verified.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SeePropertyCard.Api;
using SeePropertyCard.Api.Internals;

namespace SeePropertyCard.CustomControls
{
    public class CategoryEditor : ContentControl
    {
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);

            IPropertyCard propertyCard = Content as IPropertyCard;
            if (propertyCard != null)
            {
                propertyCard.CategoryEditor = this;
            }
        }
    }

    public static class EditorEventProxy
    {
        /// <summary>
        /// Direct routing means only handlers attached to the raising element itself receive the
        /// event; it neither bubbles nor tunnels.
        /// </summary>
        public static readonly RoutedEvent VerifyCustomCommandEvent = EventManager.RegisterRoutedEvent
        (
            "VerifyCustomCommand",
            RoutingStrategy.Direct,
            typeof(EventHandler),
            typeof(EditorEventProxy)
        );

        public static void EnsureCustomCommandVerified(UIElement editorElement, IPropertyCard card, PropertyBase property)
        {
            // Raises nothing once the property reports itself verified, so repeated calls stay
            // quiet.
            if (!property.IsCustomCommandVerified)
            {
                editorElement.RaiseEvent(new CustomCommandVerificationRoutedEventArgs
                (
                    VerifyCustomCommandEvent,
                    editorElement,
                    card,
                    property
                ));
            }
        }
    }
}
