/*
 * Declares what a CAD project provider supplies: a file dialog filter, a CADInterface for a
 * project path, validation given an XSD directory, a project path change and a symbols directory.
 */
using PelvaVel;

namespace PelvaVel
{
    public interface ICADExProject
    {
        void GetProjectDialogInfo(out string _filter);
        CADInterface GetCADInterface(string _projectPath);
        bool ValidateProject(string _xsdDirectory, string _projectPath);
        bool ChangeProjectPath(out string _newProjectPath);
        string SymbolsDirectory { get; set; }
    }
}
