using System;
using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Provides information for the <see cref="FlexGridDetailProvider.DetailCellCreating"/> event.
    /// </summary>
    public class GridDetailCellCreatingEventArgs : EventArgs
    {
        /// <summary>
        /// Content starts as the default view and may be replaced by handlers.
        /// </summary>
        internal GridDetailCellCreatingEventArgs(GridRow row, UIView view)
        {
            Row = row;
            Content = view;
        }

        /// <summary>
        /// Gets a <see cref="GridRow"/> to be loaded.
        /// </summary>
        public GridRow Row { get; private set; }

        /// <summary>
        /// Gets or sets a <see cref="UIView"/> which is a content of detail cell.
        /// </summary>
        public UIView Content { get; set; }
    }

    /// <summary>
    /// Provides information for the <see cref="FlexGridDetailProvider.RowHeaderLoading"/> event.
    /// </summary>
    public class GridRowHeaderLoadingEventArgs : EventArgs
    {
        /// <summary>
        /// ExpandButton is the row header toggle, which handlers can restyle.
        /// </summary>
        internal GridRowHeaderLoadingEventArgs(GridRow row, C1ToggleButton expandButton)
        {
            Row = row;
            ExpandButton = expandButton;
        }

        /// <summary>
        /// Gets a <see cref="GridRow"/> to be loaded.
        /// </summary>
        public GridRow Row { get; private set; }

        /// <summary>
        /// Gets a <see cref="C1ToggleButton"/> loaded as a row header.
        /// </summary>
        public C1ToggleButton ExpandButton { get; private set; }
    }
}
