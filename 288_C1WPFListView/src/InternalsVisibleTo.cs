using System.Runtime.CompilerServices;

// C1.WPF.Input's multi-select item overrides the list view item's protected internal SetField.
[assembly: InternalsVisibleTo("C1.WPF.Input")]
