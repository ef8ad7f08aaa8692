/*
 * Starts impersonation by returning a new context; disposing that context ends the impersonation.
 */
namespace SeeCommon.Impersonation
{
    public class WindowsImpersonationHandler : IImpersonationHandler
    {
        public IImpersonationContext ImpersonateTo(IImpersonationCredentials impCredentials)
        {
            return new WindowsImpersonationContext(impCredentials);
        }
    }
}
