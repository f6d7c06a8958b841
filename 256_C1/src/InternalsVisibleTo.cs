// Written for 256_C1's gesture layer (built in 248_C1WinC1Tile): the recognizer, its detector and events are
// internal and no window drives them here, so the tests reach them by this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
