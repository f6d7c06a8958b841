// The designers of the scheduler stand in their own assembly, C1.Win.MisaVia.4.Design (the name the storage's
// editor attributes give); they read this assembly's internal strings.
// The WPF schedule (182, C1.WPF.Schedule) names days and calendars through its internal CalendarInfo.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.MisaVia.4.Design")]
[assembly: InternalsVisibleTo("C1.WPF.Schedule")]
// The web schedule (318, C1.Web.UI.Controls.3) wraps the storages and follows their internal item events.
[assembly: InternalsVisibleTo("C1.Web.UI.Controls.3")]
