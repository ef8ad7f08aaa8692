using System.Runtime.CompilerServices;

// The job tests (tests/SeeCommon.Jobs.Tests) reach the internal version handler, format block reader/writer and
// report script preparer the jobs run through.
[assembly: InternalsVisibleTo("SeeCommon.Jobs.Tests")]
