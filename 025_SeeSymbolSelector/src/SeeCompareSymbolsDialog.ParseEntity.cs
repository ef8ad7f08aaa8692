using System;
using System.Collections.Generic;

using devDept.Eyeshot.Entities;
using devDept.Geometry;

using SeeXControl;

namespace SeeSymbolSelector
{
    public partial class SeeCompareSymbolsDialog
    {
        /// <summary>
        /// Keys the entity, or the entities of the block it references, by kind and world geometry
        /// (HelperFunctions.ParseEntity), so entities of both symbols with the same key count as
        /// shared.
        /// </summary>
        private void ParseEntity(Entity _entity, Dictionary<String, Entity> _entities, SeeXCtrl _ctrl)
        {
            HelperFunctions.ParseEntity(_entity, _entities, _ctrl, new Identity());
        }
    }
}
