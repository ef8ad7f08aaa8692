namespace SeeDatabaseControls
{
    /// <summary>
    /// A component id the host hands in (AddComponentId): the id, its description and the module it
    /// belongs to.
    /// </summary>
    public class SeeComponentId
    {
        public string Id { get; set; } = "";
        public string Description { get; set; } = "";
        public string Module { get; set; } = "";
    }
}
