// Written for 008_C1: the expression builder is internal and abstract, and the classes that implement it
// (ViewModelColumnResolver, ViewRowFilter) are not yet in the build, so the tests reach it by this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
