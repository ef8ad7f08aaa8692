namespace SeeCommon.Mvvm.Services
{
    /// <summary>
    /// Holds a child element's layout as a string, in the same shape as ISeeLayoutService.
    /// </summary>
    public interface IViewLayout
    {
        string ChildElementLayout { get; set; }
    }
}
