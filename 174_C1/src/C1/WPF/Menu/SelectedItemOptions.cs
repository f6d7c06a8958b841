/*
 * Flags choosing header, icon, both (All is Header | Icon) or neither.
 */
using System;

namespace C1.WPF.Menu
{
    [Flags]
    public enum SelectedItemOptions
    {
        None = 0,
        Header = 1,
        Icon = 2,
        All = 3
    }
}
