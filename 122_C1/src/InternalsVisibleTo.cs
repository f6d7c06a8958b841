// Written for 122_C1: the dictionary entries the spell checker reads and writes (UserDictionaryEntries)
// are internal, so the shared example program and the tests reach them through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
