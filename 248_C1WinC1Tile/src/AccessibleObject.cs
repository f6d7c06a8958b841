/*
 * Exposes tiles to accessibility clients through two Windows Forms accessible objects.
 * TileControlAccessibleObject stands for the control. It lists the visible, enabled tiles of
 * visible groups as its children, answers hit tests and focus queries, and builds a new
 * TileAccessibleObject around a tile on every request instead of caching one. TileAccessibleObject
 * turns a tile's layout position into screen coordinates: it adds the group position and scroll
 * offset, mirrors for right-to-left, then shifts by the control's padded client area. State and
 * HitTest clip that rectangle to the padded area, and navigation defers to the control's
 * directional tile lookups.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Accessible wrapper around a single tile; its only field is the tile, so two wrappers of the
    /// same tile give the same answers.
    /// </summary>
    internal class TileAccessibleObject : AccessibleObject
    {
        protected Tile _tile;

        public TileAccessibleObject(Tile tile)
        {
            _tile = tile;
        }

        /// <summary>
        /// Gets a string that describes the object.
        /// </summary>
        public override string Description
        {
            get
            {
                // An empty AccessibleDescription on the tile falls back to the base
                // implementation.
                string s = _tile.AccessibleDescription;
                if (s.Length == 0)
                {
                    s = base.Description;
                }
                return s;
            }
        }

        /// <summary>
        /// Gets or sets the object name.
        /// </summary>
        public override string Name
        {
            get
            {
                // Falls back in order: AccessibleName, then the tile's Name, then its Text, then
                // its ToolTipText, taking the first non-empty one. For example, an unnamed tile
                // with Text "Mail" reports "Mail".
                string s = _tile.AccessibleName;
                if (s.Length == 0)
                {
                    s = _tile.Name;
                    if (string.IsNullOrEmpty(s))
                    {
                        s = _tile.Text;
                        if (s.Length == 0)
                        {
                            s = _tile.ToolTipText;
                        }
                    }
                }
                return s;
            }
            set
            {
                // Stored on the tile itself, so the getter returns it on the next read unless it
                // is empty.
                _tile.AccessibleName = value;
            }
        }

        /// <summary>
        /// Gets the role of this accessible object.
        /// </summary>
        public override AccessibleRole Role
        {
            get
            {
                AccessibleRole role = _tile.AccessibleRole;
                if (role == AccessibleRole.Default)
                {
                    // Without an explicit role the tile reports itself as a push button, which
                    // matches DoDefaultAction performing a click.
                    role = AccessibleRole.PushButton;
                }
                return role;
            }
        }

        /// <summary>
        /// Gets the state of this accessible object.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                // Every tile is reported as focusable; Focused and Checked are added from the
                // tile's own flags.
                AccessibleStates states = AccessibleStates.Focusable;
                if (_tile.Focused)
                {
                    states |= AccessibleStates.Focused;
                }
                if (_tile.Checked)
                {
                    states |= AccessibleStates.Checked;
                }
                Rectangle tileBounds = GetTileBounds();
                Rectangle surfaceBounds = GetSurfaceBounds();
                tileBounds.X += surfaceBounds.X;
                tileBounds.Y += surfaceBounds.Y;
                // Clips the tile's screen rectangle to the padded surface. Example: surface at X
                // 100 with width 300 ends at 400, and a tile at screen X 420 with width 80 does
                // not overlap it. The intersection is empty, so the tile is flagged Offscreen.
                tileBounds.Intersect(surfaceBounds);
                if (tileBounds.Width <= 0 || tileBounds.Height <= 0) 
                {
                    states |= AccessibleStates.Offscreen;
                }
                return states;
            }
        }

        /// <summary>
        /// Gets the location and size of the accessible object.
        /// </summary>
        public override Rectangle Bounds
        {
            get
            {
                // Unlike State and HitTest, this rectangle is not clipped, so a scrolled-away tile
                // can report bounds outside the control.
                Rectangle tileBounds = GetTileBounds();
                Rectangle surfaceBounds = GetSurfaceBounds();
                tileBounds.X += surfaceBounds.X;
                tileBounds.Y += surfaceBounds.Y;
                return tileBounds;
            }
        }

        /// <summary>
        /// Gets the parent of an accessible object.
        /// </summary>
        public override AccessibleObject Parent
        {
            get
            {
                // Tiles always report the owning control's accessible object as parent, not their
                // group.
                return _tile.TileControl.AccessibilityObject;
            }
        }

        /// <summary>
        /// Gets a string that describes the default action of the object. Not all objects have a default action.
        /// </summary>
        public override string DefaultAction
        {
            get
            {
                string action = _tile.AccessibleDefaultActionDescription;
                if (action.Length == 0)
                {
                    // Used when the tile has no default action description of its own.
                    action = "Click";
                }
                return action;
            }
        }

        /// <summary>
        /// Performs the object's default action.
        /// </summary>
        public override void DoDefaultAction()
        {
            _tile.PerformClick();
        }

        /// <summary>
        /// Returns the tile's rectangle relative to the padded surface, not to the screen. Example:
        /// group X 10 plus tile X 20 gives 30, and a ScrollOffset of -30 on a horizontal control
        /// moves it to 0. The scroll offset goes to X when Horizontal and to Y otherwise, and
        /// mirroring is applied last so it sees the scrolled position.
        /// </summary>
        private Rectangle GetTileBounds()
        {
            Tile tile = _tile;
            Group group = tile.Group;
            C1TileControl owner = group.TileControl;
            Rectangle r = new Rectangle(
                group.X + tile.X,
                group.Y + tile.Y,
                tile.Width,
                tile.Height);
            if (owner.Horizontal)
            {
                r.X += owner.ScrollOffset;
            }
            else
            {
                r.Y += owner.ScrollOffset;
            }
            if (owner.Rtl)
            {
                r.X = owner.MirrorViewportX(r.X, r.Width);
            }
            return r;
        }

        /// <summary>
        /// Returns the control's client area in screen coordinates, shrunk by its padding. Example:
        /// client (100,50,400,300) with padding left 10, right 20, top 5 and bottom 5 gives
        /// (110,55,370,290). The padding first passes through Util.AdjustRtl with the control's Rtl
        /// flag.
        /// </summary>
        private Rectangle GetSurfaceBounds()
        {
            C1TileControl tileControl = _tile.TileControl;
            Rectangle r = tileControl.RectangleToScreen(tileControl.ClientRectangle);
            Padding padding = Util.AdjustRtl(tileControl.Padding, tileControl.Rtl);
            r.Width -= padding.Horizontal;
            r.X += padding.Left;
            r.Height -= padding.Vertical;
            r.Y += padding.Top;
            return r;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            Rectangle tileBounds = GetTileBounds();
            Rectangle surfaceBounds = GetSurfaceBounds();
            tileBounds.X += surfaceBounds.X;
            tileBounds.Y += surfaceBounds.Y;
            tileBounds.Intersect(surfaceBounds);
            // Answers only for the visible, clipped part of the tile and returns null otherwise,
            // without consulting the parent.
            if (tileBounds.Width > 0 && tileBounds.Height > 0 &&
                tileBounds.Contains(x, y))
            {
                return this;
            }
            return null;
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            Tile target = null;
            C1TileControl tileControl = _tile.TileControl;
            // Next and Previous set PassthroughNavigation for the duration of the lookup; saving
            // the old value lets it be restored after the switch, so the setting is unchanged once
            // Navigate returns.
            bool oldPassthroughNavigation = tileControl.PassthroughNavigation;
            // The requested direction is passed through Util.AdjustRtl with the Rtl flag before it
            // is matched.
            switch (Util.AdjustRtl(navdir, tileControl.Rtl))
            {
                case AccessibleNavigation.Next:
                    tileControl.PassthroughNavigation = true;
                    // Sequential order follows the layout axis: Down in a horizontal control,
                    // Right otherwise.
                    if (tileControl.Horizontal)
                    {
                        goto case AccessibleNavigation.Down;
                    }
                    else
                    {
                        goto case AccessibleNavigation.Right;
                    }
                case AccessibleNavigation.Down:
                    target = tileControl.GetDownTile(_tile);
                    break;

                case AccessibleNavigation.Right:
                    target = tileControl.GetRightTile(_tile);
                    break;

                case AccessibleNavigation.Previous:
                    tileControl.PassthroughNavigation = true;
                    // Mirrors Next: Up in a horizontal control, Left otherwise.
                    if (tileControl.Horizontal)
                    {
                        goto case AccessibleNavigation.Up;
                    }
                    else
                    {
                        goto case AccessibleNavigation.Left;
                    }
                case AccessibleNavigation.Up:
                    target = tileControl.GetUpTile(_tile);
                    break;

                case AccessibleNavigation.Left:
                    target = tileControl.GetLeftTile(_tile);
                    break;
            }
            // Any direction not handled above, such as FirstChild, leaves target null, so the
            // method returns null.
            tileControl.PassthroughNavigation = oldPassthroughNavigation;
            if (target != null)
            {
                return new TileAccessibleObject(target);
            }
            return null;
        }

        public override void Select(AccessibleSelection flags)
        {
            // TakeFocus moves the control's focused tile to this one and skips the base handling;
            // every other flag combination goes to the base.
            if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
            {
                _tile.TileControl.FocusedTile = _tile;
                return;
            }

            base.Select(flags);
        }
    }

    /// <summary>
    /// Accessible object for the tile control; its children are TileAccessibleObject wrappers built
    /// on demand.
    /// </summary>
    internal class TileControlAccessibleObject : Control.ControlAccessibleObject
    {
        public TileControlAccessibleObject(C1TileControl tileControl) :
            base(tileControl)
        {
        }

        public override Rectangle Bounds
        {
            get
            {
                // Owner.Bounds is in the parent's client coordinates, so the parent converts it to
                // the screen; a control without a parent reports an empty rectangle.
                Control parent = Owner.Parent;
                if (parent != null)
                {
                    return parent.RectangleToScreen(Owner.Bounds);
                }
                return Rectangle.Empty;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                AccessibleRole role = Owner.AccessibleRole;
                if (role != AccessibleRole.Default)
                {
                    return role;
                }
                else
                {
                    // A control without an explicit role reports itself as a pane.
                    return AccessibleRole.Pane;
                }
            }
        }

        public override string Name
        {
            get
            {
                // Falls back from AccessibleName to the control's Name, then to the fixed text
                // "Tile Control" when both are null or empty.
                string name = Owner.AccessibleName;
                if (string.IsNullOrEmpty(name))
                {
                    name = ((C1TileControl)Owner).Name;
                }
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
                return "Tile Control";
            }
            set
            {
                Owner.AccessibleName = value;
            }
        }

        public override AccessibleObject GetFocused()
        {
            // Returns a new wrapper for the control's focused tile, or null when no tile has
            // focus.
            Tile focusedTile = ((C1TileControl)Owner).FocusedTile;
            if (focusedTile != null)
            {
                return new TileAccessibleObject(focusedTile);
            }
            return null;
        }

        public override AccessibleObject GetSelected()
        {
            // Always null; tile selection is not reported through this object.
            return null;
        }

        public override AccessibleObject GetChild(int index)
        {
            // The child list is rebuilt on every call, so an index stays meaningful only while the
            // set of visible, enabled tiles is unchanged. An index below zero or past the end
            // yields null.
            List<Tile> accChildren = EnumAccChildren();
            if (index >= 0 && index < accChildren.Count)
            {
                return new TileAccessibleObject(accChildren[index]);
            }
            return null;
        }

        public override int GetChildCount()
        {
            // Uses the same filter as GetChild, so counts and indexes agree.
            return EnumAccChildren().Count;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            C1TileControl tileControl = (C1TileControl)Owner;
            // Converts the screen point to client coordinates because GetTileAt works in client
            // space.
            Point p = tileControl.PointToClient(new Point(x, y));
            Tile tile = tileControl.GetTileAt(p);
            // A disabled tile is not returned; the point then falls through to the control's own
            // bounds check.
            if (tile != null && tile.Enabled)
            {
                return new TileAccessibleObject(tile);
            }
            if (Bounds.Contains(x, y))
            {
                return this;
            }
            return null;
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            if (navdir == AccessibleNavigation.FirstChild || 
                navdir == AccessibleNavigation.LastChild)
            {
                C1TileControl tileControl = (C1TileControl)Owner;
                // FirstChild and LastChild use the control's home and end tiles; every other
                // direction goes to the base implementation.
                Tile tile = navdir == AccessibleNavigation.FirstChild
                    ? tileControl.GetHomeTile() : tileControl.GetEndTile();
                if (tile != null)
                {
                    return new TileAccessibleObject(tile);
                }
                return null;
            }
            return base.Navigate(navdir);
        }

        private List<Tile> EnumAccChildren()
        {
            // Lists tiles group by group and in collection order within each group. Hidden groups,
            // and hidden or disabled tiles, are skipped. The capacity of 24 is only an initial
            // size.
            List<Tile> accChildren = new List<Tile>(24);
            GroupCollection groups = ((C1TileControl)Owner).Groups;
            for (int i = 0; i < groups.Count; i++)
            {
                Group group = groups[i];
                if (group.Visible)
                {
                    TileCollection tiles = group.Tiles;
                    for (int j = 0; j < tiles.Count; j++)
                    {
                        Tile tile = tiles[j];
                        if (tile.Visible && tile.Enabled)
                        {
                            accChildren.Add(tile);
                        }
                    }
                }
            }
            return accChildren;
        }
    }
}
