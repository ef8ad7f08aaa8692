using HostStandIn;

namespace SeePropertyCard.Tests
{
    /// <summary>
    /// Installs the WPF type shim before a test method that touches the document is compiled.
    /// </summary>
    public abstract class PropertyCardTestBase
    {
        protected PropertyCardTestBase()
        {
            WpfTypeShim.Install();
        }
    }
}
