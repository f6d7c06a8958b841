using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using C1.Util;

namespace C1.WPF.FlexGrid
{
    // main class
    public partial class BrateTra : Control
    {
        /// <summary>
        /// Handles the DoubleClick event.
        /// </summary>
        /// <param name="e">Provides data for the DoubleClick event.</param>
        protected internal virtual void OnDoubleClick(MouseButtonEventArgs e)
        {
            if(DoubleClick != null)
            {
                DoubleClick(this, e);
            }
        }

        /// <summary>
        /// Handles the KeyDown event.
        /// </summary>
        /// <param name="e">Provides data for the KeyDown event.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // The base handler runs before the grid's key handling, so KeyDown event subscribers
            // see the key first.
            _kbdHandler.HandleKeyDown(e);
        }
        /// <summary>
        /// Lets the grid's own components send keys through the same path as real key presses,
        /// including virtual overrides.
        /// </summary>
        internal void HandleKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// Occurs when property <see cref="BrateTra.ScrollPosition"/> is changing.
        /// </summary>
        public event EventHandler ScrollPositionChanging;

        /// <summary>
        /// Raises the <see cref="ScrollPositionChanging"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnScrollPositionChanging(EventArgs e)
        {
            if(ScrollPositionChanging != null)
            {
                ScrollPositionChanging(this, e);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="P:BrateTra.ScrollPosition"/> property has changed.
        /// </summary>
        public event EventHandler ScrollPositionChanged;

        /// <summary>
        /// Raises the <see cref="ScrollPositionChanged"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnScrollPositionChanged(EventArgs e)
        {
            if(ScrollPositionChanged != null)
            {
                ScrollPositionChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when scrolling has been deferred as a result of the value of the <see cref="P:BrateTra.DeferScrolling"/> property.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ScrollingDeferred;

        /// <summary>
        /// Raises the <see cref="ScrollingDeferred"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="CellRangeEventArgs"/> object that contains information about the event data.</param>
        protected virtual void OnScrollingDeferred(CellRangeEventArgs e)
        {
            if(ScrollingDeferred != null)
            {
                ScrollingDeferred(this, e);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Selection"/> range is changing.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SelectionChanging;

        /// <summary>
        /// Raises the <see cref="SelectionChanging"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanging(CellRangeEventArgs e)
        {
            if(SelectionChanging != null)
            {
                SelectionChanging(this, e);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Selection"/> range has changed.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SelectionChanged;

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(CellRangeEventArgs e)
        {
            if(SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when a column is about to be sorted.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SortingColumn;

        /// <summary>
        /// Raises the <see cref="SortingColumn"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSortingColumn(CellRangeEventArgs e)
        {
            if(SortingColumn != null)
            {
                SortingColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs when a column has been sorted.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SortedColumn;

        /// <summary>
        /// Raises the <see cref="SortedColumn"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSortedColumn(CellRangeEventArgs e)
        {
            if(SortedColumn != null)
            {
                SortedColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs when a cell is about to be resized.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizingColumn;

        /// <summary>
        /// Raises the <see cref="ResizingColumn"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizingColumn(CellRangeEventArgs e)
        {
            if(ResizingColumn != null)
            {
                ResizingColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs when a new row is about to be resized.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizingRow;

        /// <summary>
        /// Raises the <see cref="ResizingRow"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizingRow(CellRangeEventArgs e)
        {
            if(ResizingRow != null)
            {
                ResizingRow(this, e);
            }
        }

        /// <summary>
        /// Occurs when a cell has been resized.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizedColumn;

        /// <summary>
        /// Raises the <see cref="ResizedColumn"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizedColumn(CellRangeEventArgs e)
        {
            if(ResizedColumn != null)
            {
                ResizedColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs when a row has been resized.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizedRow;

        /// <summary>
        /// Raises the <see cref="ResizedRow"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizedRow(CellRangeEventArgs e)
        {
            if(ResizedRow != null)
            {
                ResizedRow(this, e);
            }
        }

        /// <summary>
        /// Occurs when a column has been dragged to a new position.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggedColumn;

        /// <summary>
        /// Raises the <see cref="DraggedColumn"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDraggedColumn(CellRangeEventArgs e)
        {
            if(DraggedColumn != null)
            {
                DraggedColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs when a row has been dragged to a new position.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggedRow;

        /// <summary>
        /// Raises the <see cref="DraggedRow"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDraggedRow(CellRangeEventArgs e)
        {
            if(DraggedRow != null)
            {
                DraggedRow(this, e);
            }
        }

        /// <summary>
        /// Occurs while a column is being dragged.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggingColumn;

        /// <summary>
        /// Raises the <see cref="DraggingColumn"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDraggingColumn(CellRangeEventArgs e)
        {
            if(DraggingColumn != null)
            {
                DraggingColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs when a new row is being dragged.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggingRow;

        /// <summary>
        /// Raises the <see cref="DraggingRow"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDraggingRow(CellRangeEventArgs e)
        {
            if(DraggingRow != null)
            {
                DraggingRow(this, e);
            }
        }

        /// <summary>
        /// Occurs just before the <see cref="Rows"/> collection is refreshed.
        /// </summary>
        public event EventHandler LoadingRows;

        /// <summary>
        /// Raises the <see cref="LoadingRows"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnLoadingRows(EventArgs e)
        {
            if(LoadingRows != null)
            {
                LoadingRows(this, e);
            }
        }

        /// <summary>
        /// Occurs just after the <see cref="Rows"/> collection has been refreshed.
        /// </summary>
        public event EventHandler LoadedRows;

        /// <summary>
        /// Raises the <see cref="LoadedRows"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnLoadedRows(EventArgs e)
        {
            if(LoadedRows != null)
            {
                LoadedRows(this, e);
            }
        }

        /// <summary>
        /// Occurs when the user is about to collapse or expand rows.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> GroupCollapsedChanging;

        /// <summary>
        /// Raises the <see cref="GroupCollapsedChanging"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGroupCollapsedChanging(CellRangeEventArgs e)
        {
            if(GroupCollapsedChanging != null)
            {
                GroupCollapsedChanging(this, e);
            }
        }

        /// <summary>
        /// Occurs when the user has collapsed or expanded rows.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> GroupCollapsedChanged;

        /// <summary>
        /// Raises the <see cref="GroupCollapsedChanged"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGroupCollapsedChanged(CellRangeEventArgs e)
        {
            // Collapse changes made while restoring saved state are not reported.
            if(GroupCollapsedChanged != null && !_restoringState)
            {
                GroupCollapsedChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the grid switches from display mode into edit mode.
        /// </summary>
        public event EventHandler<CellEditEventArgs> BeginningEdit;

        /// <summary>
        /// Raises the <see cref="BeginningEdit"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeginningEdit(CellEditEventArgs e)
        {
            if(BeginningEdit != null)
            {
                BeginningEdit(this, e);
            }
        }

        /// <summary>
        /// Occurs just before a cell editor becomes visible.
        /// </summary>
        public event EventHandler<CellEditEventArgs> PrepareCellForEdit;

        /// <summary>
        /// Raises the <see cref="PrepareCellForEdit"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnPrepareCellForEdit(CellEditEventArgs e)
        {
            if(PrepareCellForEdit != null)
            {
                PrepareCellForEdit(this, e);
            }
        }

        /// <summary>
        /// Occurs when the user is about to finish editing the current cell.
        /// </summary>
        public event EventHandler<CellEditEventArgs> CellEditEnding;

        /// <summary>
        /// Raises the <see cref="CellEditEnding"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCellEditEnding(CellEditEventArgs e)
        {
            if(CellEditEnding != null)
            {
                CellEditEnding(this, e);
            }
        }

        /// <summary>
        /// Occurs when the user is about to finish editing the current row.
        /// </summary>
        public event EventHandler<CellEditEventArgs> RowEditEnding;

        /// <summary>
        /// Raises the <see cref="RowEditEnding"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnRowEditEnding(CellEditEventArgs e)
        {
            if(RowEditEnding != null)
            {
                RowEditEnding(this, e);
            }
        }

        /// <summary>
        /// Occurs when the grid has switched from edit mode to display mode.
        /// </summary>
        public event EventHandler<CellEditEventArgs> CellEditEnded;

        /// <summary>
        /// Raises the <see cref="CellEditEnded"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCellEditEnded(CellEditEventArgs e)
        {
            if(CellEditEnded != null)
            {
                CellEditEnded(this, e);
            }
        }

        /// <summary>
        /// Occurs when the grid has switched from edit mode to display mode.
        /// </summary>
        public event EventHandler<CellEditEventArgs> RowEditEnded;

        /// <summary>
        /// Raises the <see cref="RowEditEnded"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnRowEditEnded(CellEditEventArgs e)
        {
            if(RowEditEnded != null)
            {
                RowEditEnded(this, e);
            }
        }
    }
}
