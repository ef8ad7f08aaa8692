/*
 * Extends the CAD project contract with a settable equipment database path.
 */
using PelvaVel;

namespace PelvaVel
{
    public interface ICADExProject2 : ICADExProject
    {
        string EquipmentDatabasePath { get; set; }
    }
}
