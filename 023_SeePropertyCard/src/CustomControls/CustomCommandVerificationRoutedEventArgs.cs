/*
 * Carries the property card and property being checked along with the verify-custom-command routed
 * event, so one handler sees both.
 */
using System.Windows;
using SeePropertyCard.Api;
using SeePropertyCard.Api.Internals;

namespace SeePropertyCard.CustomControls
{
    public class CustomCommandVerificationRoutedEventArgs : RoutedEventArgs
    {
        public readonly IPropertyCard PropertyCard;
        public readonly PropertyBase Property;
        /// <summary>
        /// Both fields are readonly and set only here.
        /// </summary>
        public CustomCommandVerificationRoutedEventArgs(RoutedEvent routedEvent, object source, IPropertyCard propertyCard, PropertyBase property)
            : base(routedEvent, source)
        {
            PropertyCard = propertyCard;
            Property = property;
        }
    }
}
