// Written for 012_C1MellaTro: the extension's classes are internal, so the shared example program and the tests
// reach them through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
