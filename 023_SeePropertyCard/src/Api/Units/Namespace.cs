/*
 * Exposes the namespace of the Time unit enum as a string.
 */
namespace SeePropertyCard.Api.Units
{
    internal static class Namespace
    {
        internal static string Name => typeof(Time).Namespace;
    }
}
