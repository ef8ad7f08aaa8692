/*
 * Creates an extended about-dialog composer, either from a parsed XML configuration or from the
 * path of a configuration file.
 */
using System.Xml.Linq;

namespace SeeCommon.AboutDialogEx.Builder.Factory
{
    public interface IAboutDialogComposerFactory
    {
        IAboutDialogComposer CreateAboutDialogComposer(XDocument config);
        IAboutDialogComposer CreateAboutDialogComposer(string configFilePath);
    }
}
