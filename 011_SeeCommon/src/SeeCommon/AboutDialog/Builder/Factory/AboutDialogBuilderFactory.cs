/*
 * Creates an About-dialog builder that is either empty or seeded with existing AboutDialogData,
 * passed straight to the matching constructor.
 */
namespace SeeCommon.AboutDialog.Builder.Factory {
    public class AboutDialogBuilderFactory : IAboutDialogBuilderFactory {
        public IAboutDialogBuilder CreateAboutDialogBuilder() {
            return new AboutDialogBuilder();
        }

        public IAboutDialogBuilder CreateAboutDialogBuilder(Data.AboutDialogData aboutDialogData) {
            return new AboutDialogBuilder(aboutDialogData);
        }
    }
}
