// Written for 331_C1Wizard: the wizard's view model and template helpers are internal, and the host that drives
// them (Visual Studio) and the WPF dialog do not run here, so the tests reach them by this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
