using System;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents a custom menu item that will be shown in the GridSelectionMenu.
    /// </summary>
    public class GridMenuItem
    {
        /// <summary>
        /// Initializes a new instance of GridMenuItem().
        /// </summary>
        /// <param name="text">The text that will be used for display.</param>
        /// <param name="action">The function that will be called when the item is clicked.</param>
        public GridMenuItem(string text, Func<object> action) :
            this(text, () => { action(); })
        {
        }

        /// <summary>
        /// Initializes a new instance of GridMenuItem().
        /// </summary>
        /// <param name="text">The text that will be used for display.</param>
        /// <param name="action">The action that will be called when the item is clicked.</param>
        public GridMenuItem(string text, Action action)
        {
            Text = text;
            // The Func overload arrives here wrapped in a lambda that discards the function's
            // result. No null check is made, so a null action is stored as given.
            Clicking = action;
        }

        /// <summary>
        /// Gets or sets the text that is used as a caption of the item.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// For internal use only.
        /// </summary>
        internal GridMenuItemIcon Icon
        {
            // Left at GridMenuItemIcon.None for items built through the public constructors.
            get; set;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        internal Action Clicking
        {
            get; set;
        }
    }
}
