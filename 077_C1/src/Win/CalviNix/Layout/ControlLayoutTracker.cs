/*
 * Remembers past arrangements of a container's visible child controls so that a control that
 * appears again can go back to a position it held before. Capture records the client bounds and
 * the bounds of each visible child as one snapshot and adds it to the history, first dropping
 * older snapshots with the same set of controls. PlaceNewControl picks a visible child missing
 * from the latest snapshot and looks for a stored snapshot that exactly covers the current visible
 * children and tiles the client area. When one is found, the control is moved to its recorded
 * location, and when the container has docking tabs all recorded bounds are restored as well.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix.Layout
{
    internal class ControlLayoutTracker
    {
        private readonly IDesignableContainer m_Engine;
        /// <summary>
        /// The most recent snapshot, against which PlaceNewControl decides which control is new.
        /// </summary>
        private LayoutItemSet m_layoutCollection = new LayoutItemSet();
        /// <summary>
        /// Snapshots kept oldest first, with at most one per set of controls, because Capture
        /// removes duplicates.
        /// </summary>
        private LayoutHistory m_layoutList = new LayoutHistory();

        internal ControlLayoutTracker(IDesignableContainer engine)
        {
            this.m_Engine = engine;
        }

        /// <summary>
        /// After a reset every visible child counts as new in PlaceNewControl.
        /// </summary>
        public void Reset()
        {
            this.m_layoutList.Clear();
            this.m_layoutCollection.Clear();
        }

        public Control PlaceNewControl()
        {
            Control controlMovedLast = null;

            // If several visible children are missing from the latest snapshot, the last one in
            // collection order is chosen.
            foreach (Control control in this.m_Engine.ChildControls)
            {
                if (control.Visible && !this.m_layoutCollection.ContainsControl(control))
                {
                    controlMovedLast = control;
                }
            }

            if (controlMovedLast != null)
            {
                Point ptReposition;
                // With docking tabs, the whole matching layout is reapplied; otherwise only the
                // new control moves.
                bool doRestoreLayout = this.m_Engine.HasDockingTabs;
                if (this.m_layoutList.TryGetLayout(controlMovedLast
                    , this.m_Engine.ChildControls
                    , doRestoreLayout
                    , out ptReposition))
                {
                    controlMovedLast.Location = ptReposition;
                }
            }

            return controlMovedLast;
        }

        /// <summary>
        /// Replaces the latest snapshot rather than changing it, so history entries added earlier
        /// are not altered.
        /// </summary>
        public void Capture()
        {
            this.m_layoutCollection = new LayoutItemSet();
            this.m_layoutCollection.bounds = this.m_Engine.ClientBounds;

            foreach (Control control in this.m_Engine.ChildControls)
            {
                if (control.Visible)
                {
                    this.m_layoutCollection.Add(new DockLayoutItem(control, control.Bounds, false));
                }
            }

            // Remove duplicated layout
            for (int i = 0; i < this.m_layoutList.Count; )
            {
                bool isEquals = false;
                // Two snapshots count as equal when they have the same number of entries and every
                // control in the new one is in the old one; bounds are not compared.
                if (this.m_layoutList[i].Count == this.m_layoutCollection.Count)
                {
                    isEquals = true;
                    foreach (DockLayoutItem layout in this.m_layoutCollection)
                    {
                        if (!this.m_layoutList[i].ContainsControl(layout.Control))
                        {
                            isEquals = false;
                        }
                    }
                }

                if (isEquals)
                {
                    this.m_layoutList.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            // Added after the removal pass, so the newest arrangement for a set of controls is the
            // one kept.
            this.m_layoutList.Add(this.m_layoutCollection);
        }

        private class LayoutItemSet : List<DockLayoutItem>
        {
            /// <summary>
            /// Client area of the container at capture time, used by IsTiled.
            /// </summary>
            public Rectangle bounds;

            public bool IsTiled
            {
                get
                {
                    // Tiled means every box lies inside bounds, no two boxes overlap, and their
                    // areas add up exactly to a non-zero client area; for a 100x50 client, two
                    // 50x50 boxes side by side give 2500+2500=5000 and qualify.
                    int areaClient = this.bounds.Height * this.bounds.Width;

                    bool isIntersect = false;
                    int dangling = 0;

                    for (int i = 0; i < this.Count; i++)
                    {
                        Rectangle box = this[i].Bounds;

                        isIntersect = isIntersect || !this.bounds.Contains(box);
                        dangling += (box.Width * box.Height);

                        for (int j = i + 1; j < this.Count; j++)
                        {
                            // IntersectsWith uses strict comparisons, so boxes that only share an
                            // edge do not count as overlapping.
                            isIntersect = isIntersect || box.IntersectsWith(this[j].Bounds);
                        }

                        if (isIntersect)
                        {
                            break;
                        }
                    }

                    return !isIntersect && dangling == areaClient && areaClient != 0;
                }
            }

            public bool ContainsControl(Control control)
            {
                foreach (DockLayoutItem layout in this)
                {
                    if (layout.Control == control)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Fails at the first visible control not in the snapshot; comparing the counts also
            /// rejects snapshots that hold controls now hidden.
            /// </summary>
            public bool MatchesVisibleControls(Control.ControlCollection controlCollection)
            {
                int MatchedCount = 0;
                foreach (Control control in controlCollection)
                {
                    if (control.Visible)
                    {
                        MatchedCount++;
                        if (!this.ContainsControl(control))
                        {
                            return false;
                        }
                    }
                }

                return MatchedCount == this.Count;
            }

            /// <summary>
            /// Falls back to the control's current location if the snapshot does not list it.
            /// </summary>
            public Point GetLocationOf(Control control)
            {
                foreach (DockLayoutItem layout in this)
                {
                    if (layout.Control == control)
                    {
                        return layout.Bounds.Location;
                    }
                }

                return control.Location;
            }

            public void ApplyBounds()
            {
                foreach (DockLayoutItem layout in this)
                {
                    layout.Control.Bounds = layout.Bounds;
                }
            }
        }

        private class LayoutHistory : List<LayoutItemSet>
        {
            /// <summary>
            /// Returns the first qualifying snapshot in history order; if none qualifies,
            /// ptReposition stays at the control's current location and the result is false.
            /// </summary>
            public bool TryGetLayout(Control controlMovedLast
                , Control.ControlCollection controlCollection
                , bool doRestoreLayout
                , out Point ptReposition)
            {
                ptReposition = controlMovedLast.Location;
                foreach (LayoutItemSet layoutCollection in this)
                {
                    if (layoutCollection.MatchesVisibleControls(controlCollection) && layoutCollection.IsTiled)
                    {
                        if (doRestoreLayout)
                        {
                            layoutCollection.ApplyBounds();
                        }

                        ptReposition = layoutCollection.GetLocationOf(controlMovedLast);
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
