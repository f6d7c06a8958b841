// The tests and the example reach the report's internal script engine, as 476's (the same engine on UWP) do.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Examples")]
