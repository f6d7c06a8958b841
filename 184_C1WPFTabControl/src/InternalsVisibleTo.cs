using System.Runtime.CompilerServices;

// The ribbon (C1.WPF.Ribbon, 177) derives its tab item from C1TabItem and asks it for its tab control (TabControlParent).
[assembly: InternalsVisibleTo("C1.WPF.Ribbon")]
// The docking control's tab control (C1.WPF.Docking's C1DockTabControl, C1DockTabItem) overrides the tab control's
// internal virtual members (tab strip placement, visual state, closing): the tab control lets it.
[assembly: InternalsVisibleTo("C1.WPF.Docking")]
