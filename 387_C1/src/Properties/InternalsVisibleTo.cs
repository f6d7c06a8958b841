// The designers, the report picker and the page settings' drop-down control are internal, as a design assembly's
// are; the tests and the example drive them as the designer host does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Examples")]
