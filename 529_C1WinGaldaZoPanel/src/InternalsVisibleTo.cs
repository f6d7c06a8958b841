// Written for 529_C1WinGaldaZoPanel: the panel itself refuses without a licence, so the tests and the example reach
// the components, their XML layout and their binding (the pieces the panel joins) through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
