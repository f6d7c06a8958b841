// Written for 028_App: the designer's jobs (open a schema file, verify a schema) are internal members of its main
// form and checker; the tests run them through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
// The data library's design-time assembly (027_Data) works on the library's internals.
[assembly: InternalsVisibleTo("C1.Data.Design.2")]
// The print preview's history options (107_C1) show their saved actions through the internal FlagsConverter.
[assembly: InternalsVisibleTo("C1.Win.C1PrintPreview")]
