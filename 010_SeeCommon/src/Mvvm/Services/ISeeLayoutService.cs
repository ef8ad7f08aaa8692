namespace SeeCommon.Mvvm.Services
{
    /// <summary>
    /// Holds a child element's layout as a string.
    /// </summary>
    public interface ISeeLayoutService 
    {
        string ChildElementLayout { get; set; }
    }
}
