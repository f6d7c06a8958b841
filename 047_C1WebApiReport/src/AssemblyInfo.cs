// Written: the tests reach the report model behind the service's licence check.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
