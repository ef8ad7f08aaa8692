/*
 * Four ways to authenticate; SqlAdministrator is value zero and so the default.
 */
namespace SeeCommon.DatabaseCreation.ViewModels.Abstract
{
    public enum AuthenticationType
    {
        SqlAdministrator,
        CurrentUser,
        WinAuthentication,
        SqlAuthentication
    }
}
