// Written for 008_C1: the expression builder and the evaluators are internal, and the classes that run them
// for a view (ViewRowFilter, ViewRowSet, TableExtenderTracker) are not yet in the build, so the tests and the
// example, which play their part, reach them by this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
