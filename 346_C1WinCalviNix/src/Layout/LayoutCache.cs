/*
 * Remembers where the visible child controls of a docking container sat, so that a control which
 * reappears can be put back in its old place. SaveLayout snapshots each visible control's bounds
 * and the container's client rectangle into _lastLayout and appends the snapshot to a list.
 * GetMovedControl finds a visible control absent from _lastLayout and takes its position from a
 * well-formed saved snapshot of the current control set. SaveLayout must run first, since until
 * then every visible control counts as new.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix.Layout
{
    // caches all recent layout.
    internal class LayoutCache
    {
        // well-formed layout (no overlaps, no empty spaces inside)
        // used to restore controllers which were never visible (so that they couldn't be modified by user):
        private class Layouts : List<Layout>
        {
            /// <summary>
            /// Scans snapshots oldest first, because SaveLayout appends them, and uses the first
            /// one that holds exactly the visible controls and tiles its bounds; on failure point
            /// keeps the control's own location.
            /// </summary>
            public bool TryFindOldLocation(Control c, Control.ControlCollection controls, bool restoreWidths, out Point point)
            {
                point = c.Location;
                foreach (Layout layout in this)
                {
                    if (layout.ControlsMatch(controls) && layout.Well)
                    {
                        // With restoreWidths every control in the matched snapshot gets its full
                        // saved bounds back, not only the one being moved.
                        if (restoreWidths)
                            layout.RestoreWidths();
                        point = layout.GetControlLocation(c);
                        return true;
                    }
                }
                return false;
            }
        }

        private class Layout : List<CtrlRect>
        {
            public Rectangle Bounds;
            // returns true of layout is well-formed (no interseption, no holes)
            public bool Well
            {
                get
                {
                    // Every control must lie inside Bounds, no two may overlap, and their areas
                    // must add up to Bounds' area. For example, 100x50 bounds (5000) tiled by two
                    // 50x50 controls gives 2500+2500 = 5000 and passes; an empty rectangle never
                    // does.
                    int bArea = Bounds.Height * Bounds.Width;
                    bool intersect = false;
                    int cArea = 0;
                    for (int i = 0; i < Count; i++)
                    {
                        Rectangle rect = this[i].Bounds;
                        intersect |= !Bounds.Contains(rect);
                        cArea += rect.Width * rect.Height;
                        for (int j = i + 1; j < Count; j++)
                        {
                            intersect |= rect.IntersectsWith(this[j].Bounds);
                            if (intersect)
                                break;
                        }
                        if (intersect)
                            break;
                    }
                    return !intersect && (cArea == bArea) && (bArea != 0);
                }
            }

            public bool ContainsControl(Control control)
            {
                foreach (CtrlRect rect in this)
                    if (rect.Control == control)
                        return true;
                return false;
            }

            /// <summary>
            /// Hidden controls are ignored, and the count check rejects a snapshot that holds extra
            /// controls.
            /// </summary>
            public bool ControlsMatch(Control.ControlCollection controls)
            {
                int count = 0;
                foreach (Control c in controls)
                {
                    if (c.Visible)
                    {
                        count++;
                        if (!ContainsControl(c))
                            return false;
                    }
                }
                return count == Count;
            }

            public Point GetControlLocation(Control control)
            {
                foreach (CtrlRect rect in this)
                    if (rect.Control == control)
                        return rect.Bounds.Location;
                return control.Location;
            }

            public void RestoreWidths()
            {
                foreach (CtrlRect rect in this)
                    rect.Control.Bounds = rect.Bounds;
            }
        }

        private Layouts _layouts = new Layouts();
        private ILayoutable _commandDock;
        private Layout _lastLayout = new Layout();

        internal LayoutCache(ILayoutable commandDock)
        {
            _commandDock = commandDock;
        }

        public void Clear()
        {
            _layouts.Clear();
            _lastLayout.Clear();
        }

        public Control GetMovedControl()
        {
            Control ctrl = null;
            // If several visible controls are missing from the last snapshot, the last one in
            // collection order wins; null means none appeared.
            foreach (Control c in _commandDock.Controls)
            {
                if (c.Visible && !_lastLayout.ContainsControl(c))
                {
                    ctrl = c;
                }
            }
            if (ctrl != null)
            {
                Point pt;
                bool tab = _commandDock.IsDockingTabDock;
                if (_layouts.TryFindOldLocation(ctrl, _commandDock.Controls, tab, out pt))
                    ctrl.Location = pt;
            }
            return ctrl;
        }

        // saves current layout to the list of all recent ones.
        public void SaveLayout()
        {
            _lastLayout = new Layout();
            _lastLayout.Bounds = _commandDock.ClientRectangle;

            foreach (Control ctrl in _commandDock.Controls)
            {
                if (ctrl.Visible)
                {
                    _lastLayout.Add(new CtrlRect(ctrl, ctrl.Bounds, false));
                }
            }
            // i advances only when nothing is removed, since RemoveAt shifts the next snapshot
            // into slot i. An older snapshot of the same size holding every control just captured
            // is dropped, so the newest arrangement replaces it.
            for (int i = 0; i < _layouts.Count; )
            {
                bool removeOld = false;
                if (_layouts[i].Count == _lastLayout.Count)
                {
                    removeOld = true;
                    foreach (CtrlRect rect in _lastLayout)
                    {
                        if (!_layouts[i].ContainsControl(rect.Control))
                            removeOld = false;
                    }
                }
                if (removeOld)
                    _layouts.RemoveAt(i);
                else
                    i++;
            }
            _layouts.Add(_lastLayout);
        }
    }
}
