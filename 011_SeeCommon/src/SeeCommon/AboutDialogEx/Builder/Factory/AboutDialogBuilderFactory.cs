/*
 * Creates builders. The overload that takes data wraps the given object without copying it, so the
 * builder's later calls modify that object.
 */
using SeeCommon.AboutDialogEx.Builder;
using SeeCommon.AboutDialogEx.Data;

namespace SeeCommon.AboutDialogEx.Builder.Factory
{
    public class AboutDialogBuilderFactory : IAboutDialogBuilderFactory
    {
        public IAboutDialogBuilder CreateAboutDialogBuilder()
        {
            return new AboutDialogBuilder();
        }

        public IAboutDialogBuilder CreateAboutDialogBuilder(AboutDialogData aboutDialogData)
        {
            return new AboutDialogBuilder(aboutDialogData);
        }
    }
}
