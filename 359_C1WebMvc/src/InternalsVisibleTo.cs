using System.Runtime.CompilerServices;

// The controls built on these (MultiRow, Finance, Olap, FlexSheet) use its internal members: the assembly names that their
// own resource names carry (C1.AspNetCore.Mvc.MultiRow, .Finance, .Olap, .FlexSheet).
[assembly: InternalsVisibleTo("C1.AspNetCore.Mvc.MultiRow")]
[assembly: InternalsVisibleTo("C1.AspNetCore.Mvc.Finance")]
[assembly: InternalsVisibleTo("C1.AspNetCore.Mvc.Olap")]
[assembly: InternalsVisibleTo("C1.AspNetCore.Mvc.FlexSheet")]
