// The tests and the example reach the viewer's internal element toolkit and the strings' internal constructors.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Examples")]
