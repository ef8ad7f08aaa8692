namespace SeeCommon.Impersonation
{
    /// <summary>
    /// Impersonates the given credentials and returns the resulting impersonation context.
    /// </summary>
    public interface IImpersonationHandler 
    {
        IImpersonationContext ImpersonateTo(IImpersonationCredentials impCredentials);
    }
}
