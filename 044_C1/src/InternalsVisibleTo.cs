// Written for 044_C1: the bar code image renderer C1BarCode (C1.Win.BarCode) is internal to the Web API's
// assembly; the shared example program and the tests reach it through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
