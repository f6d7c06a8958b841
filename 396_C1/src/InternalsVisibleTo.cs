// Written for 396_C1: no sparkline can be created without a licence, so the tests and the example reach
// the engine, its renderers and its theme, which the control draws through, by this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
