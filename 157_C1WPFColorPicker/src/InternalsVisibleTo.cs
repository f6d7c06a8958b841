using System.Runtime.CompilerServices;

// The tests reach the recent-colour queue (FixedQueue), which only the basic part creates; it is internal.
[assembly: InternalsVisibleTo("NetFx.Tests")]
