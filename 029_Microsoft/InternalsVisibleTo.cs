// Lets the tests and the host stand-in call the internal marker helpers.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Microsoft.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("HostStandIn")]
