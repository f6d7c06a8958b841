using System;
using System.Collections.Generic;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents the context menu to which custom items can be added.
    /// </summary>
    public class GridSelectionMenu
    {
        /// <summary>
        /// Only the grid creates this. The list starts empty, and apps add items to it.
        /// </summary>
        internal GridSelectionMenu()
        {
            Items = new List<GridMenuItem>();
        }

        /// <summary>
        /// A list of custom <see cref="GridMenuItem"/> elements which will be added to the context menu.
        /// </summary>
        public List<GridMenuItem> Items { get; private set; }
    }

    /// <summary>
    /// Represents a menu item to be added to the context menu.
    /// </summary>
    public class GridMenuItem
    {
        /// <summary>
        /// Initializes a new <see cref="GridMenuItem"/> instance.
        /// </summary>
        /// <param name="text">The text of the menu item.</param>
        /// <param name="action">The action to be performed when item is clicked.</param>
        public GridMenuItem(string text, Func<object> action) : this(text, new Action(() => { action(); }))
        {
        }

        /// <summary>
        /// Initializes a new <see cref="GridMenuItem"/> instance.
        /// </summary>
        /// <param name="text">The text of the menu item.</param>
        /// <param name="action">The action to be performed when item is clicked.</param>
        public GridMenuItem(string text, Action action)
        {
            // The Func overload wraps its delegate and discards the result. A null delegate passed
            // there throws only when the item is clicked.
            Text = text;
            // Clicking is internal, so apps set the action only through a constructor.
            Clicking = action;
        }

        /// <summary>
        /// The text of the menu item.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The action executed when item is clicked.
        /// </summary>
        internal Action Clicking { get; set; }
    }
}
