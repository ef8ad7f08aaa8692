/*
 * Declares XML string conversion; Deserialize needs a class with a parameterless constructor and
 * takes an optional node name.
 */
namespace SeeCommon.Handlers
{
    public interface IXmlSerializer
    {
        T Deserialize<T>(string stringXml, string nodeName = "") where T : class, new();

        void Serialize<T>(T obj, out string stringXml) where T : class;
    }
}
