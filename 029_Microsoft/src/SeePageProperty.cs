/// <summary>
/// Holds one property as id, description and value strings, all set by the constructor.
/// </summary>
class SeePageProperty
{
    public string Id;
    public string Description;
    public string Value;

    public SeePageProperty(string id, string description, string value)
    {
        Id = id;
        Description = description;
        Value = value;
    }
}
