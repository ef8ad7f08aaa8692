/*
 * A sealed ServiceRepository that adds no behaviour and passes both of its dependencies unchanged
 * to the base constructor.
 */
namespace SeeCommon.IISTools.Service
{
    using Files;

    public sealed class AspNetServiceRepository : ServiceRepository
    {
        public AspNetServiceRepository(IFilesManager filesManager, IServiceItemFactory serviceItemFactory)
            : base(filesManager, serviceItemFactory)
        {
        }
    }
}
