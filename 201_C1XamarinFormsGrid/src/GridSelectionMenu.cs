using System.Collections.Generic;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents a custom menu that will be shown for a selection.
    /// </summary>
    public class GridSelectionMenu
    {
        /// <summary>
        /// Internal: the grid creates the menu. Items starts empty, and callers can fill the list
        /// but not replace it.
        /// </summary>
        internal GridSelectionMenu()
        {
            Items = new List<GridMenuItem>();
        }

        /// <summary>
        /// Gets the collection of custom menu items.
        /// </summary>
        public List<GridMenuItem> Items { get; private set; }
    }
}
