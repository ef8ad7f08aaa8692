using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("SeeCommon.Tests")]
