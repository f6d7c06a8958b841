using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.BrateTra.Util;
using System.Drawing.Design;
using C1.Win.BrateTra.Util.VisualStyles;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// A <see cref="DetailRow"/> displays a nested grid, user control or other container associated with a parent row.     
	/// </summary>
	[Browsable(false)]
	[DesignTimeVisible(false)]
	public class DetailRow : Row , IDisposable
    {
        private bool _disposed;
        private RowWithDetails _parent;
        private Control _panel, _control;
        private object _previousTheme;

        ///<summary>
        /// Creates a new instance of the <see cref="DetailRow"/> class.
        ///</summary>
        ///<param name="owner">The <see cref="RowCollection"/> that will contain new row.</param>
		internal DetailRow(RowCollection owner)
			:base(owner)
		{
			// A new detail row starts hidden; it becomes visible only when its parent row expands.
			this.SetFlag(RowFlag.Hidden, true);
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ///<summary>
        /// Clean up any resources being used.
        ///</summary>
        ///<param name="disposing">Whether or not resources are being disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls are ignored once the row has been disposed.
            if (_disposed)
                return;

            if (disposing)
            {
                // The hosted control is disposed before the panel that contains it.
                if (_control != null)
                {
                    _control.Dispose();
                }
                if (_panel != null)
                {
                    _panel.Dispose();
                }
            }
            _disposed = true;
        }

        ///<summary>
        /// Gets <see cref="RowWithDetails"/>, for which owns <see cref="DetailRow"/> instance.
        ///</summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(null)]
        public RowWithDetails Parent
        {
            get
            {
                return _parent;
            }
            // Assigning a parent also links the parent back to this row; the equality check stops
            // the two setters from recursing forever.
            internal set
            {
                if (_parent == value)
                    return;

                _parent = value;

                if (_parent == null)
                    return;

                _parent.DetailRow = this;
            }
        }

        // the theme object last applied to the detail control;
        // a null value means that no theme has been applied yet
        internal object DetailContext
        {
            get 
            { 
                return _previousTheme; 
            }
            private set
            {
                _previousTheme = value;
            }
        }
        
        // creates a container (for proper positioning & hiding) and the detail control
        // supplied by the grid's RowDetailProvider;
        // when a detail control already exists it is only refreshed
        internal void ShowDetailControl()
        {
            RowCollection rows = Owner as RowCollection;

            if (rows == null)
                return;

            BrateTra grid = rows.Grid as BrateTra;
            if (grid == null)
                return;

            object theme = grid.Theme;

            // An existing live detail control is only re-themed and repositioned, not recreated.
            if (RefreshExistingDetail(theme))
                return;

            int index1 = Index;

            // check index
            if (rows.Fixed > index1 || index1 >= rows.Count)
                return;

            RowDetailProvider provider = grid.RowDetailProvider;
            if (provider == null)
                return;

            IBrateTraRowDetail _newControl = provider(grid, index1);
            if (_newControl == null)
                return;

            _control = _newControl as Control;
            if (_control == null || _control.IsDisposed)
                return;

            // Both controls stay hidden until sizing and theming are done, so the user never sees
            // an unpositioned control.
            _control.Visible = false;

            _panel = new Control();
            _panel.Visible = false;

            _panel.Controls.Add(_control);
            grid.Controls.Add(_panel);

            // Setup runs after the control is parented into the grid, so it can rely on the grid
            // hierarchy.
            _newControl.Setup(grid, index1);
            ApplyTheme(theme);

            RefreshDetail();

            _control.Visible = true;
            _panel.Visible = true;

        }

        // this is where magic happens :)
        // figures out size of control and its position
        // when control is partialy scrolled here it is dispositioned beyond grid client rectangle
        // and content is cuted(because grid itself does not draw anything beyond FlexGrid.ClientRectangle)
        private void RefreshDetail()
        {
            // check index to know if to continue
            RowCollection rows = Owner as RowCollection;
            if (rows == null)
                return;

            int index1 = Index;
            if (rows.Fixed > index1 || index1 >= rows.Count)
                return;


            // check grid to know if to continue
            BrateTra grid = rows.Grid as BrateTra;
            if (grid == null)
                return;

            if (_control == null || _control.IsDisposed)
                return;

            IBrateTraRowDetail detail = _control as IBrateTraRowDetail;
            if (detail == null)
                return;

            int fixcols = grid.Cols.Fixed;
            int frozencols = grid.Cols.Frozen;
            int ffcol = fixcols + frozencols;

            // Without a scrollable column after the fixed and frozen ones there is no area to
            // place the detail in.
            if (ffcol >= grid.Cols.Count)
                return;

            // sizes
            Size negativeSize = Size.Empty;

            // get detail control location
            // right (for LTR), left (for RTL), bottom

            Rectangle zeroengineCellInitialRect = grid.GetCellRectDisplay(index1, grid.Cols.Fixed);
            Point elementPosition = zeroengineCellInitialRect.Location;

            Rectangle bottomFixedLocation = Rectangle.Empty;
            int ffrow = grid.Rows.Fixed + grid.Rows.Frozen;
            if (ffrow > 0 && grid.Cols.Count > 0)
                bottomFixedLocation = grid.GetCellRectDisplay(ffrow - 1, 0);

            // When the row is scrolled partly under fixed or frozen rows, the overlap goes into
            // negativeSize.Height and the panel starts below them; e.g. with fixed rows ending at
            // Y=40 and the row at Y=25, the control shifts up by 15.
            if (bottomFixedLocation.Bottom > elementPosition.Y)
            {
                negativeSize.Height = bottomFixedLocation.Bottom - elementPosition.Y;
                elementPosition.Y = bottomFixedLocation.Bottom;
            }   

            // negative size
            // horizontal fixed when not frozen to not go, when frozen to go, when details are frozen not to go
            // otherwise go as well on the same row as FFCel
            Rectangle tmprect = Rectangle.Empty;
            if (fixcols > 0 && grid.Rows.Count > 0)
                 tmprect = grid.GetCellRectDisplay(0, fixcols - 1);
            // In left-to-right layout with details not frozen, the part under fixed columns is
            // clipped off the same way horizontally.
            if (!grid.AreRowDetailsFrozen && !grid.IsRightToLeft && tmprect.Right > elementPosition.X)
            {
                negativeSize.Width = tmprect.Right - elementPosition.X;
                elementPosition.X = tmprect.Right;
            }
            else if (!grid.AreRowDetailsFrozen && grid.IsRightToLeft && zeroengineCellInitialRect.Right > tmprect.X)
            {
                negativeSize.Width = zeroengineCellInitialRect.Right - tmprect.X;
                elementPosition.X = grid.GetCellRectDisplay(index1, grid.Cols.Count - 1).X;
            }
            else
            {
                elementPosition.X = grid.IsRightToLeft ? tmprect.X - _control.Width : tmprect.Right;
            }

            // reposition element
            _control.Location = grid.IsRightToLeft ? Point.Empty : new Point(-negativeSize.Width, -negativeSize.Height);

            // get control width
            // based on frozen and on columns count
            int width = 0;

            // when first frozen column is not first
            // width = end X of last frozen column - first visible (not fixed first) column
            if (frozencols > 0 && grid.Cols.Count > 0)
            {
                int start = fixcols;
                int end = ffcol - 1;
                // Adding ScrollPosition.X cancels the horizontal scroll offset of the frozen
                // columns' Left and Right values.
                width = grid.Cols[end].Right - grid.Cols[start].Left + grid.ScrollPosition.X;
            }

            // adding rest width => end X of last column - start X of the first column after frozen    
            width += grid.Cols[grid.Cols.Count - 1].Right - grid.Cols[ffcol].Left - 1;

            if (grid.IsRightToLeft)
                elementPosition.X += _control.Width - width;

            // update size
            detail.UpdateSize(grid, index1, new Size(width, _control.Height));

            // lower everything that is behind negative size(if fixed rows/cols exist)
            _panel.Size = new Size(_control.Width - negativeSize.Width, _control.Height - negativeSize.Height);
            _panel.Location = elementPosition;

            // set row height 
            Height = _control.Height + 1;
        }

        internal bool HasControlFocus()
        {
            return _control != null && !_control.IsDisposed && _control.ContainsFocus;
        }

        internal void DisposeDetailControl()
        {
            // check index to know if to continue
            RowCollection rows = Owner as RowCollection;
            if (rows == null)
                return;

            int index1 = Index;
            if (rows.Fixed > index1 || index1 >= rows.Count)
                return;

            // check grid to know if to continue
            BrateTra grid = rows.Grid as BrateTra;
            if (grid == null)
                return;

            if (_control == null)
                return;

            IBrateTraRowDetail detail = _control as IBrateTraRowDetail;
            if (detail == null)
                return;

            // The control is told it is leaving before it is disposed, so it can still reach the
            // grid and row index.
            detail.Removing(grid, index1);
            _control.Dispose();
            _panel.Controls.Remove(_control);
            _control = null;

            // Both references are cleared, so a later ShowDetailControl builds a fresh control and
            // panel.
            _panel.Dispose();
            grid.Controls.Remove(_panel);
            _panel = null;

        }

        private void ApplyTheme(object tag)
        {
            if (tag != null)
            {
                ThemeApplier app = new ThemeApplier(tag);
                app.ApplyThemeToControlTree(_control);
            }
        }

        private bool RefreshExistingDetail(object tag)
        {

            if (_control != null && !_control.IsDisposed)
            {
                ApplyTheme(tag);
                // A non-null theme, or no theme recorded yet, keeps the control and refreshes it;
                // a theme going from set to null disposes the control so it is rebuilt without the
                // old theme.
                if (DetailContext == null || tag != null)
                {
                    DetailContext = tag;
                    RefreshDetail();
                    return true;
                }
                else
                {
                    DetailContext = null;
                    DisposeDetailControl();
                }
            }
            // false tells ShowDetailControl to build a new control.
            return false;
        }
    }
}
