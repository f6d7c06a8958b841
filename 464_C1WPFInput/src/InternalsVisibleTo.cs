using System.Runtime.CompilerServices;

// The tests reach the stops slider's stop collection, which only the slider creates.
[assembly: InternalsVisibleTo("NetFx.Tests")]
