using System.Collections.Generic;

using devDept.Eyeshot.Entities;
using devDept.Geometry;

using SeeXControl;

namespace SeeSymbolSelector
{
  public partial class SeeComparePagesDialog
  {
    /// <summary>
    /// Keys the entity, or the entities of the block it references, by kind and world geometry
    /// (HelperFunctions.ParseEntity), so entities of both pages with the same key count as shared.
    /// </summary>
    private void ParseEntity(Entity _entity, Dictionary<string, Entity> _entities, SeeXCtrl _ctrl)
    {
      HelperFunctions.ParseEntity(_entity, _entities, _ctrl, new Identity());
    }
  }
}
