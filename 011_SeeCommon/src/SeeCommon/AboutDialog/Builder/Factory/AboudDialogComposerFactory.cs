/*
 * Creates a composer from either a config file path or an XDocument that is already loaded. Both
 * forward to the matching AboutDialogComposer constructor.
 */
namespace SeeCommon.AboutDialog.Builder.Factory {
    using System.Xml.Linq;

    public class AboudDialogComposerFactory : IAboudDialogComposerFactory {
        public IAboutDialogComposer CreateAboutDialogComposer(string configFilePath) {
            return new AboutDialogComposer(configFilePath);
        }

        public IAboutDialogComposer CreateAboutDialogComposer(XDocument config) {
            return new AboutDialogComposer(config);
        }
    }
}
