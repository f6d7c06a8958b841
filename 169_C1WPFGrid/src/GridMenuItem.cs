using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Grid
{
    /// <summary>
    /// An element of the context menu that appears after right clicking on the grid.
    /// </summary>
    public class GridMenuItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridMenuItem"/> class.
        /// </summary>
        /// <param name="text">The item text.</param>
        /// <param name="action">The action that will be performed when the item is clicked.</param>
        public GridMenuItem(string text, Func<object> action) : this(text, new Action(() => { action(); }))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridMenuItem"/> class.
        /// </summary>
        /// <param name="text">The item text.</param>
        /// <param name="action">The action that will be performed when the item is clicked.</param>
        public GridMenuItem(string text, Action action)
        {
            Text = text;
            // The Func overload arrives here wrapped in an Action, so its return value is dropped.
            // Nothing is checked at construction; a null delegate fails only when invoked.
            Clicking = action;
        }

        /// <summary>
        /// Gets or sets the item text.
        /// </summary>
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Internal, so only this assembly can run or replace the click handler.
        /// </summary>
        internal Action Clicking
        {
            get;
            set;
        }
    }
}
