// The search panel's designer (the design assembly its Designer attribute names) calls its internals.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.BrateTra.SearchPanel.4.Design")]
