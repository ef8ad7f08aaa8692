/*
 * A sealed ServiceRepository subclass adding no members; its constructor passes both dependencies
 * unchanged to the base.
 */
using SeeCommon.IISTools.Files;

namespace SeeCommon.IISTools.Service
{
  public sealed class AspNetServiceRepository : ServiceRepository
  {
    public AspNetServiceRepository(IFilesManager filesManager, IServiceItemFactory serviceItemFactory)
      : base(filesManager, serviceItemFactory)
    {
    }
  }
}
