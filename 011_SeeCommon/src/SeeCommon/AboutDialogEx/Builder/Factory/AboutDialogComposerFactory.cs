/*
 * Creates composers. Both constructors validate the XML configuration against the embedded schema,
 * so schema errors are thrown during creation.
 */
using System.Xml.Linq;

namespace SeeCommon.AboutDialogEx.Builder.Factory
{
    public class AboutDialogComposerFactory : IAboutDialogComposerFactory
    {
        public IAboutDialogComposer CreateAboutDialogComposer(string configFilePath)
        {
            return new AboutDialogComposer(configFilePath);
        }

        public IAboutDialogComposer CreateAboutDialogComposer(XDocument config)
        {
             return new AboutDialogComposer(config);
        }
    }
}
