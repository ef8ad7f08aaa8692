namespace SeePropertyCard.Api.Internals
{
    /// <summary>
    /// A property card placed in a CategoryEditor; the editor sets itself on the card.
    /// </summary>
    public interface IPropertyCard
    {
        SeePropertyCard.CustomControls.CategoryEditor CategoryEditor { get; set; }
    }
}
