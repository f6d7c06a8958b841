// the tests reach the code processor, which is internal
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
