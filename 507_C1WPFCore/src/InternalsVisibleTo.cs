using System.Runtime.CompilerServices;

// The control assemblies built on C1.WPF.Core call its internal helpers (DependencyPropertyEx, ThemeEx,
// ViewEx, the licence check LicenseHelper...): the core lets them, one line an assembly that calls them.
[assembly: InternalsVisibleTo("C1.WPF.Accordion")]
[assembly: InternalsVisibleTo("C1.WPF.ListView")]
[assembly: InternalsVisibleTo("C1.WPF.Ribbon")]
[assembly: InternalsVisibleTo("C1.WPF.RichTextBox")]
[assembly: InternalsVisibleTo("C1.WPF.RichTextBox.Ribbon")]
[assembly: InternalsVisibleTo("C1.WPF.Input")]
[assembly: InternalsVisibleTo("C1.WPF.Menu")]
[assembly: InternalsVisibleTo("C1.WPF.TabControl")]
[assembly: InternalsVisibleTo("C1.WPF.TreeView")]
[assembly: InternalsVisibleTo("C1.WPF.Docking")]
[assembly: InternalsVisibleTo("C1.WPF.ColorPicker")]
[assembly: InternalsVisibleTo("C1.WPF.PropertyGrid")]
[assembly: InternalsVisibleTo("C1.WPF.Grid")]
[assembly: InternalsVisibleTo("C1.WPF.DataFilter")]
