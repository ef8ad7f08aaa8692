/*
 * Creates an about-dialog builder, either empty or seeded from an existing AboutDialogData
 * instance.
 */
using SeeCommon.AboutDialog.Data;

namespace SeeCommon.AboutDialog.Builder.Factory
{
    public interface IAboutDialogBuilderFactory
    {
        IAboutDialogBuilder CreateAboutDialogBuilder();
        IAboutDialogBuilder CreateAboutDialogBuilder(AboutDialogData aboutDialogData);
    }
}
