// The tests and the example make the report's event data through its internal constructors, as the report does, and
// reach its internal script engine (linked from 476, whose tests reach it the same way).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Examples")]
