using System.Runtime.CompilerServices;

// The older control assemblies built on C1.WPF.4 call its internal licence check (C1.Util.Licensing.LicenseHelper):
// one line an assembly that calls it.
[assembly: InternalsVisibleTo("C1.WPF.Toolbar")]
[assembly: InternalsVisibleTo("C1.WPF.Extended.4")]
