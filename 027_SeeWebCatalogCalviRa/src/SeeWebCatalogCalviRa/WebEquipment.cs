/*
 * Holds one downloaded row: its class name and a mutable dictionary of field values by name, which
 * Channel reads for the C{n}TYPE, SEE_EL_* and 3D view keys.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace SeeWebCatalogCalviRa
{
    [DebuggerStepThrough]
    internal class WebEquipment
    {
        private string _Class;
        private Dictionary<string, object> _EquipmentFields;
        public WebEquipment(string className)
        {
            _Class = className;
            _EquipmentFields = new Dictionary<string, object>();
        }
        public Dictionary<string, object> EquipmentFields => _EquipmentFields;
        public string Class => _Class;
    }
}
