/*
 * Handles the receiving side of automatic drag-and-drop on the grid: it decides the drop effect
 * while data is over the control, scrolls the grid when the pointer nears an edge of the
 * scrollable area, and pastes the dragged text at the drop cell. Drag enter sets an effect only
 * when text or a file list can be read, and drag over re-evaluates that effect and then runs
 * auto-scrolling, whose timer state lives in the fields between calls. On drop the pasted block is
 * selected and the data object is marked with "c1fg_dst" so a grid that started the drag can see
 * it was the target.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    internal class GridDropHandler
    {
        BrateTraBase _grid;
        DropModeEnum _dropMode;
        /// <summary>
        /// Delay in milliseconds before the first scroll step after the pointer enters an edge
        /// zone; later steps use the shorter DragNDropOtherDelay.
        /// </summary>
        long _scrollingDelay = DragNDropFirstDelay;
        const long DragNDropFirstDelay = 500;
        const long DragNDropOtherDelay = 50;
        /// <summary>
        /// Millisecond timestamp of the last scroll step; zero means no scroll sequence is running.
        /// </summary>
        long _timerStart;
        long _timerHelper = 500;
        /// <summary>
        /// Counts scroll steps; every 20th step makes the vertical step half a row larger.
        /// </summary>
        int _scroll;
        Point _scrollStep;

        internal GridDropHandler(BrateTraBase grid)
        {
            _grid = grid;
            _dropMode = DropModeEnum.None;
            _scrollStep = new Point(0, 0);
        }

        public DropModeEnum DropMode
        {
            get { return _dropMode; }
            // Also switches AllowDrop, so with None the control gets no drag events at all.
            set
            {
                _dropMode = value;
                _grid.AllowDrop = (_dropMode != DropModeEnum.None);
            }
        }

        public void HandleDragEnter(System.Windows.Forms.DragEventArgs e)
        {
            if (_dropMode != DropModeEnum.Automatic) return;
            // HandleDragOver only re-evaluates an effect that is not None, so data without
            // readable text stays refused.
            e.Effect = DragDropEffects.None;

            if (GetText(e.Data).Length > 0)
                e.Effect = EvaluateDrop(e);
        }

        public void HandleDragOver(System.Windows.Forms.DragEventArgs e)
        {
            if (_dropMode != DropModeEnum.Automatic) return;

            // Evaluate each time since grid may allow text drops only
            if (e.Effect != DragDropEffects.None) // if dragging something relevant
                e.Effect = EvaluateDrop(e);

            if (e.Effect != DragDropEffects.None) // if still dragging something relevant
                CheckAutoScrolling(e);
        }

        public void HandleDrop(System.Windows.Forms.DragEventArgs e)
        {
            if (_dropMode != DropModeEnum.Automatic || e.AllowedEffect == DragDropEffects.None)
                return;

            // paste data
            HitTestInfo hit = _grid.HitTest();
            CellRange rngPaste = _grid.GetCellRange(hit.Row, hit.Column);

            // don't paste on fixed cells
            if (rngPaste.r1 < _grid.Rows.Fixed || rngPaste.c1 < _grid.Cols.Fixed)
                return;

            // The range is opened to the last row and column so the paste is not clipped; it is
            // cut back to the real size afterwards.
            rngPaste.r2 = _grid.Rows.Count - 1;
            rngPaste.c2 = _grid.Cols.Count - 1;

            // rows dragged within the same list-box grid are pasted from the first scrollable column
            if (object.Equals(e.Data.GetData("c1fg_src"), _grid.al_) &&
                _grid.SelectionMode == SelectionModeEnum.ListBox)
                rngPaste.c1 = _grid.Cols.Fixed;

            string text = GetText(e.Data);
            if (text.Length == 0)
                return;

            // paste the text
            Size sz = _grid.bd(rngPaste, text, true, false, true, true);
            // Example: text of 2 columns by 4 rows dropped at row 3, column 2 gives c2 = 3 and r2
            // = 6.
            rngPaste.c2 = rngPaste.c1 + sz.Width - 1;
            rngPaste.r2 = rngPaste.r1 + sz.Height - 1;
            _grid.Select(rngPaste, false);

            // tell the source grid that it's OK to delete
            try
            {
                // Any exception from adding the marker is swallowed, so the paste still stands
                // even if the source never sees it.
                e.Data.SetData("c1fg_dst", _grid.al_);
            }
            catch { }
        }

        void CheckAutoScrolling(DragEventArgs e)
        {
            Keys direction = WhereToScroll(e);
            if (direction == Keys.None)
            {
                // Leaving the edge zones clears the Scroll flag and resets the timer, so
                // re-entering a zone waits the full first delay again.
                e.Effect &= ~DragDropEffects.Scroll;
                _timerStart = 0;
                return;
            }

            // indicate we might be scrolling
            e.Effect |= DragDropEffects.Scroll;

            // simple frame timer
            long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            // The first call in a zone only sets up the steps (a third of a default column, half a
            // default row) and starts the timer; nothing scrolls yet.
            if (_timerStart == 0)
            {
                _scroll = 0;
                _scrollStep.X = _grid.Cols.DefaultSizeDisplay / 3;
                _scrollStep.Y = _grid.Rows.DefaultSizeDisplay / 2;
                _timerStart = now;
                _timerHelper = _scrollingDelay;
                return;
            }
            // Example: entering a zone at t=1000 gives the first step at t>=1500, then one every
            // 50 ms.
            if (now - _timerStart < _timerHelper) return;
            _timerStart = now;
            _timerHelper = DragNDropOtherDelay;

            _scroll += 1;
            // With 20-pixel rows the vertical step starts at 10 and grows by 10 every 20 steps
            // until it reaches 200.
            if (_scroll % 20 == 0 && _scrollStep.Y < 10 * _grid.Rows.DefaultSizeDisplay)
                _scrollStep.Y += _grid.Rows.DefaultSizeDisplay / 2;

            // scroll the grid
            Point topLeft = _grid.ScrollPosition;
            switch (direction)
            {
                case Keys.Left:
                    topLeft.X += _scrollStep.X;
                    break;
                case Keys.Right:
                    topLeft.X -= _scrollStep.X;
                    break;
                case Keys.Up:
                    topLeft.Y += _scrollStep.Y;
                    break;
                case Keys.Down:
                    topLeft.Y -= _scrollStep.Y;
                    break;
            }
            _grid.ScrollPosition = topLeft;
        }

        Keys WhereToScroll(DragEventArgs e)
        {
            // The drag position comes in screen coordinates and is converted to client ones;
            // horizontal zones are tested first, so in a corner the grid scrolls sideways.
            int ScrollZone = 10;

            Rectangle r = _grid.ScrollableRectangle;
            r.Inflate(+1, +1);
            var p = new Point(e.X, e.Y);
            p = _grid.PointToClient(p);
            if (r.Contains(p))
            {
                if (p.X <= r.Left + ScrollZone) return Keys.Left;
                if (p.X >= r.Right - ScrollZone) return Keys.Right;
                if (p.Y <= r.Top + ScrollZone) return Keys.Up;
                if (p.Y >= r.Bottom - ScrollZone) return Keys.Down;
            }

            return Keys.None;
        }

        /// <summary>
        /// Ctrl (KeyState bit 8) asks for Copy, otherwise Move; Move falls back to Copy when the
        /// source does not allow it or the data is a file list.
        /// </summary>
        DragDropEffects EvaluateDrop(DragEventArgs e)
        {
            // check what the user is trying to do:
            // ctrl is copy...
            DragDropEffects effect = (e.KeyState & 8) != 0
                ? DragDropEffects.Copy
                : DragDropEffects.Move;

            // make sure that the grid accepts the drop effect.
            if (effect == DragDropEffects.Move && (effect & e.AllowedEffect) == 0)
                effect = DragDropEffects.Copy;

            // can't move files, copy them
            if (effect == DragDropEffects.Move && e.Data.GetDataPresent(DataFormats.FileDrop))
                effect = DragDropEffects.Copy;

            return effect;
        }

        /// <summary>
        /// Text is preferred; a file list becomes its paths joined one per line, and an empty
        /// string means there is nothing to drop.
        /// </summary>
        string GetText(IDataObject dataObject)
        {
            if (dataObject.GetDataPresent(DataFormats.Text))
                return (string)dataObject.GetData(DataFormats.Text) ?? string.Empty;

            if (dataObject.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])dataObject.GetData(DataFormats.FileDrop);
                string text = string.Empty;
                for (int i = 0; i < files.Length; i++)
                {
                    if (i > 0) text += "\r\n";
                    text += files[i];
                }
                return text;
            }

            return string.Empty;
        }
    }
}
