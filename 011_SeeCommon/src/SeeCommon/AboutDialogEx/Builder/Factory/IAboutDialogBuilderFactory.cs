/*
 * Creates an extended about-dialog builder, either empty or seeded from an existing
 * AboutDialogData instance.
 */
using SeeCommon.AboutDialogEx.Data;

namespace SeeCommon.AboutDialogEx.Builder.Factory
{
    public interface IAboutDialogBuilderFactory
    {
        IAboutDialogBuilder CreateAboutDialogBuilder();
        IAboutDialogBuilder CreateAboutDialogBuilder(AboutDialogData aboutDialogData);
    }
}
