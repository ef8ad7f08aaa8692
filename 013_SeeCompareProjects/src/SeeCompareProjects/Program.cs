/*
 * Opens the project merge dialog, configured from the command line: two database paths, a version
 * whose registered project folder is used, or nothing.
 */
namespace SeeCompareProjects
{
    using DevExpress.LookAndFeel;
    using DevExpress.Skins;
    using System;
    using System.Windows.Forms;

    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Percent signs in each path become spaces, so My%Project.db opens My Project.db.
            if (args.Length == 2)
                Application.Run(new SeeMergeProjectsDialog { DbPathFirst = args[0].Replace("%", " "), DbPathSecond = args[1].Replace("%", " ") });
            else if (args.Length == 1)
            {
                // The lone argument fills the version slot of the registry key; its ProjectPath
                // value becomes the dialog's system path.
                string generalProjectPath = SeeDatabaseControls.SeeUtilities.GetRegistryKey(string.Format("SOFTWARE\\WelmeRen\\SEE Electrical\\Version {0}\\Folders", args[0]), "ProjectPath");
                Application.Run(new SeeMergeProjectsDialog { SystemPath = generalProjectPath });
            }
            else
                Application.Run(new SeeMergeProjectsDialog());
        }
    }
}
