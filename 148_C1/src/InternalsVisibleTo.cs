// Written for 148_C1: no map control can be created without a licence, so the tests and the example reach
// the drawing device that the control paints its layers through by this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
