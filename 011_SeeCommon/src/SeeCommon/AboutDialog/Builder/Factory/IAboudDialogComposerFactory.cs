/*
 * Creates an about-dialog composer, either from an already parsed XML configuration or from the
 * path of a configuration file.
 */
using System.Xml.Linq;

namespace SeeCommon.AboutDialog.Builder.Factory
{
    public interface IAboudDialogComposerFactory
    {
        IAboutDialogComposer CreateAboutDialogComposer(XDocument config);
        IAboutDialogComposer CreateAboutDialogComposer(string configFilePath);
    }
}
