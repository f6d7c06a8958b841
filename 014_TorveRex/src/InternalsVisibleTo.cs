// Written for 014_TorveRex: the PDF document has no public side that any caller uses, so the tests write images and
// bookmarks through the document's writer classes through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
