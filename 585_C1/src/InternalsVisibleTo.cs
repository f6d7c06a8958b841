// The tests reach the analysis behind the controller's licence check (Analysis and the data sources are internal).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Core.Tests")]
