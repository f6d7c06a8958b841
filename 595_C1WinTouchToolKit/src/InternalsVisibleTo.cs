// Written for 595_C1WinTouchToolKit: the zoom behind the components (ZoomSizeHelper, the policy storage,
// the pointer and tap processors) is internal, so the shared example program and the tests reach it
// through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
