// The document library's side of the UWP FlexViewer (422_C1Xaml, C1.UWP.FlexViewer): what the viewer calls in
// C1.Xaml.Document and the built library lacks, written from the viewer's callers.
using System.Runtime.CompilerServices;

// The viewer's pane searches a document through the library's internal text search manager (C1TextSearchManager).
[assembly: InternalsVisibleTo("C1.UWP.FlexViewer")]
