using System.Runtime.CompilerServices;

// The ribbon (C1.WPF.Ribbon, 177) derives its tab item from C1TabItem and asks it for its tab control (TabControlParent).
[assembly: InternalsVisibleTo("C1.WPF.Ribbon")]
