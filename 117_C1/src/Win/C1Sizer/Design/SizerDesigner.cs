/*
 * A design-time designer for the sizer control. It adds verbs for the about box, the grid editor,
 * grid auto-generation and clearing, plus two context-menu verbs that toggle a splitter's flags.
 * It paints the grid as adornments, passes design-surface drags and cursor checks to the grid so
 * bands can be resized, and hides the designer's snap-grid properties. Each edit first passes
 * `ChangesAllowed`, which raises a component-changing notification, and ends with
 * `RaiseComponentChanged`. `OnContextMenu` stores the splitter under the mouse in `_splitter`, and
 * `ToggleSplitter` uses and then clears it.
 */
namespace C1.Win.C1Sizer.Design
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using C1.Util.Localization;

    internal class SizerDesigner : ParentControlDesigner
    {
        DesignerVerb _dvSplitter;
        DesignerVerb _dvFixedSize;
        /// <summary>
        /// The splitter found when the context menu opened; null when the mouse was not over one.
        /// </summary>
        DragState _splitter;

        #region My stuff
        public override void Initialize(IComponent component)
        {
            // let inner designer work
            base.Initialize(component);

            // turn off guide lines
            this.DrawGrid = false;

            // convenient localizable text objects
            string textAbout = C1Localizer.GetString("About C1Sizer...");
            string textEdit = C1Localizer.GetString("Edit Grid...");
            string textAuto = C1Localizer.GetString("Auto Grid");
            string textClear = C1Localizer.GetString("Clear Grid");

            // dream up some verbs
            this.Verbs.Add(new DesignerVerb(textAbout, new EventHandler(AboutC1Sizer)));
            this.Verbs.Add(new DesignerVerb(textEdit, new EventHandler(EditGrid)));
            this.Verbs.Add(new DesignerVerb(textAuto, new EventHandler(AutoGrid)));
            this.Verbs.Add(new DesignerVerb(textClear, new EventHandler(ClearGrid)));

            // create specific verbs for splitters
            _dvSplitter = new DesignerVerb(C1Localizer.GetString("Splitter"), new EventHandler(ToggleSplitter));
            // Both verbs share one handler, which tells them apart by the sender.
            _dvFixedSize = new DesignerVerb(C1Localizer.GetString("Fixed Size"), new EventHandler(ToggleSplitter));
            // Hidden until `OnContextMenu` finds a splitter under the mouse.
            _dvSplitter.Visible = false;
            _dvFixedSize.Visible = false;
            Verbs.Add(_dvSplitter);
            Verbs.Add(_dvFixedSize);
        }
        protected override void PreFilterProperties(IDictionary properties)
        {
            // let the designer do its thing first
            base.PreFilterProperties(properties);

            // hide inappropriate properties
            string[] names = new string[] { "DrawGrid", "SnapToGrid", "GridSize", "CurrentGridSize" };
            foreach(string name in names)
                if (properties.Contains(name)) properties.Remove(name);
        }
        protected override void OnPaintAdornments(PaintEventArgs e)
        {
            Grid grid = GetGrid();
            // The grid is drawn before the base adornments, so the designer's own glyphs paint
            // over it.
            if (grid != null) grid.DrawGrid(e);
            base.OnPaintAdornments(e);
        }
        protected override void OnSetCursor()
        {
            // let the designer do its thing first
            base.OnSetCursor();

            // check for other designer stuff
            if (Cursor.Current != Cursors.Default) return;

            // check for our own resize cursors
            Grid grid = GetGrid();
            if (grid != null)
            {
                // `MousePosition` is in screen coordinates, and the grid expects client
                // coordinates.
                Point pt = Control.PointToClient(Control.MousePosition);
                MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0);
                grid.HandleMouseMove(e);
            }
        }
        #endregion

        #region resizing
        protected override void OnMouseDragBegin(int x, int y)
        {
            // let the designer do its thing
            base.OnMouseDragBegin(x, y);

            // process the event in the grid
            Grid grid = GetGrid();
            // Quiet mode, so a refused change shows no error dialog during mouse handling.
            if (grid != null && ChangesAllowed(true))
            {
                Point pt = Control.PointToClient(new Point(x, y));
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0);
                grid.HandleMouseDown(e);
            }
        }

        protected override void OnMouseDragMove(int x, int y)
        {
            // if we are resizing, the designer should do nothing
            Grid grid = GetGrid();
            if (grid != null && ChangesAllowed(true))
            {
                // The base designer's drag runs only when the grid has not started a band drag;
                // the grid still receives every move.
                if (grid.ActiveDrag == null) base.OnMouseDragMove(x, y);
                Point pt = Control.PointToClient(new Point(x, y));
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0);
                grid.HandleMouseMove(e);
            }
            else
                base.OnMouseDragMove(x, y);
        }

        protected override void OnMouseDragEnd(bool cancel)
        {
            // let the designer do its thing
            base.OnMouseDragEnd(cancel);

            // process the event in the grid
            Grid grid = GetGrid();
            if (grid != null && ChangesAllowed(true))
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
                grid.EndDrag(e);
                // Reports a change with no member or values, so the host treats the whole
                // component as changed.
                RaiseComponentChanged(null, null, null);
            }
        }

        protected override void OnContextMenu(int x, int y)
        {
            _splitter = GetSplitter();
            if (_splitter != null && ChangesAllowed(true))
            {
                _dvSplitter.Visible = true;
                _dvFixedSize.Visible = true;
                // The check marks mirror the splitter target's `IsSplit` and `IsFixed` states.
                _dvSplitter.Checked = _splitter.Target.IsSplit;
                _dvFixedSize.Checked = _splitter.Target.IsFixed;
            }
            else
            {
                _dvSplitter.Visible = false;
                _dvFixedSize.Visible = false;
            }
            base.OnContextMenu(x, y);
        }
        #endregion

        #region verbs
        void AboutC1Sizer(object sender, EventArgs e)
        {
            ProviderInfo.ShowAboutBox(Control);
        }
        void EditGrid(object sender, EventArgs e)
        {
            Grid grid = GetGrid();
            // Not quiet: a refused change is shown to the user.
            if (grid != null && ChangesAllowed(false))
            {
                GridEditorForm dlg = new GridEditorForm(grid);
                // The dialog edits the grid directly, so the change is reported whatever result it
                // returns.
                dlg.ShowDialog();
                RaiseComponentChanged(null, null, null);
            }
        }
        void AutoGrid(object sender, EventArgs e)
        {
            Grid grid = GetGrid();
            if (grid != null && ChangesAllowed(false))
            {
                grid.AutoGenerate();
                RaiseComponentChanged(null, null, null);
            }
        }
        void ClearGrid(object sender, EventArgs e)
        {
            Grid grid = GetGrid();
            if (grid != null && ChangesAllowed(false))
            {
                // With at most one row and one column, there is nothing to clear and no
                // confirmation is asked.
                if (grid.Rows.Count <= 1 && grid.Columns.Count <= 1) return;
                if (grid.ConfirmClear() != DialogResult.Yes) return;
                grid.Clear();
                RaiseComponentChanged(null, null, null);
            }
        }

        void ToggleSplitter(object sender, EventArgs e)
        {
            if (_splitter != null)
            {
                if (sender.Equals(_dvSplitter))
                {
                    _splitter.Target.IsSplitter = !_splitter.Target.IsSplitter;
                    RaiseComponentChanged(null, null, null);
                }
                if (sender.Equals(_dvFixedSize))
                {
                    _splitter.Target.IsFixedSize = !_splitter.Target.IsFixedSize;
                    RaiseComponentChanged(null, null, null);
                }
                // Cleared so that a later verb call, without a new context menu, does nothing.
                _splitter = null;
            }
        }
        #endregion

        #region helpers
        bool ChangesAllowed(bool quiet)
        {
            // no changes to inherited controls
            if (this.InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
                return false;

            // ask for permission to make changes
            try
            {
                // An exception from the changing notification means the change was refused.
                RaiseComponentChanging(null);
                return true;
            }
            catch(Exception x)
            {
                if (!quiet) DisplayError(x);
                return false;
            }
        }
        Grid GetGrid()
        {
            C1Sizer ctl = Control as C1Sizer;
            // Null when the designed control is not a `C1Sizer`.
            return (ctl != null) ? ctl.Grid : null;
        }
        DragState GetSplitter()
        {
            // get splitter where the mouse is
            DragState splitter = null;
            Grid grid = GetGrid();
            if (grid != null)
            {
                Point pt = Control.PointToClient(Control.MousePosition);
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 0, pt.X, pt.Y, 0);
                // Simulates a mouse-down at the cursor so the grid finds the splitter there, reads
                // it from `ActiveDrag`, then ends the drag at once so nothing stays in progress.
                grid.HandleMouseDown(e);
                splitter = grid.ActiveDrag;
                grid.EndDrag(e);
            }
            return splitter;
        }
        #endregion
    }
}
