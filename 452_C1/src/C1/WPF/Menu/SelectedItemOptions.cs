using System;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Specifies options that determine how to apply partial indenting when the <see cref="C1ContextMenu.SelectedItemOptions"/> is set.
    /// </summary>
    [Flags]
    public enum SelectedItemOptions
    {
        /// <summary>
        /// No option is applied.
        /// </summary>
        None = 0,
        /// <summary>
        /// The headers of all items are indented.
        /// </summary>
        Header = 1,
        /// <summary>
        /// The icons to the left of all items are indented.
        /// </summary>
        Icon = 2,
        /// <summary>
        /// All items are indented.
        /// </summary>
        All = Header | Icon
    }
}
