/*
 * Module contract: initModule returns SeeCommands, commands run by name with one parameter, and
 * the version comes back as a string.
 */
using PelvaVel;

namespace PelvaVel
{
    public interface ISEE3DExProject
    {
        SeeCommands initModule();
        void ExecuteCommand(string commandName, object commandParameter);
        string GetVersionNumber();
    }
}
