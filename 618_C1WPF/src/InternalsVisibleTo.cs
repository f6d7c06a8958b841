using System.Runtime.CompilerServices;

// The older control assemblies built on C1.WPF.4 call its internal licence check (C1.Util.Licensing.LicenseHelper):
// one line an assembly that calls it.
[assembly: InternalsVisibleTo("C1.WPF.Toolbar")]
// the docking control hides a floating C1Window's header and sets its preview's state through VisualStateHelper
[assembly: InternalsVisibleTo("C1.WPF.Docking")]
[assembly: InternalsVisibleTo("C1.WPF.Extended.4")]
// the magnifier applies its template through ApplyTemplateHelper and VisualStateHelper
[assembly: InternalsVisibleTo("C1.Silverlight.Imaging")]
// the OLAP print options and format editors apply their templates through ApplyTemplateHelper
[assembly: InternalsVisibleTo("C1.Silverlight.Olap")]
