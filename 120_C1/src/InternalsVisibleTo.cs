// Written for 120_C1: the spelling engine behind LandeRo (Speller, MainDictionary, FileNameFormatter)
// is internal, so the shared example program and the tests reach it through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
