using System.Runtime.CompilerServices;

// C1.WPF.Input's multi-select item overrides the list view item's protected internal SetField.
[assembly: InternalsVisibleTo("C1.WPF.Input")]
// C1.WPF.4 (618_C1WPF) takes the ordered sets, ranges and interfaces from here; its sum aggregators implement the
// internal IAggregator.
[assembly: InternalsVisibleTo("C1.WPF.4")]
