/*
 * Data with an Id of type T and a modified flag that callers can query and reset.
 */
namespace PelvaVel
{
    public interface ISeeKeyData<T>
    {
        T Id { get; }
        bool IsModified();
        void ResetModifiedFlag();
    }
}
