using System;

namespace SeeCommon.Impersonation
{
    /// <summary>
    /// An impersonation in force until it is disposed.
    /// </summary>
    public interface IImpersonationContext : IDisposable
    {
    }
}
