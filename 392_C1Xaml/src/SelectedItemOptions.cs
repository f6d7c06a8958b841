using System;

namespace C1.Xaml
{
    /// <summary>
    /// Defines combinable flags that are used by the <see cref="C1.Xaml.C1ListBox.SelectedItemOptions" /> property.
    /// </summary>
    [Flags]
    public enum SelectedItemOptions
    {
        /// <summary>
        /// The selected item remains unstyled.
        /// </summary>
        None = 0,
        /// <summary>
        /// The selected item header displays <see cref="C1.Xaml.C1ListBox.SelectedItemForeground"/> and <see cref="C1.Xaml.C1ListBox.SelectedItemBackground"/> styles.
        /// </summary>
        Header = 0x1,
        /// <summary>
        /// The selected item icon displays <see cref="C1.Xaml.C1ListBox.SelectedItemIconColor"/> color.
        /// </summary>
        Icon = 0x2,
        /// <summary>
        /// The selected item header and icon display all styles.
        /// </summary>
        All = 0x1 | 0x2
    }
}
