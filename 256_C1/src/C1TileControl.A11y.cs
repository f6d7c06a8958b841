/*
 * Exposes a tile control and its tiles to accessibility clients. TileControlAccessibleObject
 * presents the visible, enabled tiles as children and creates a new TileAccessibleObject for each
 * child, focus, hit-test or navigation request. TileAccessibleObject works out screen bounds from
 * the group and tile position, the scroll offset and right-to-left mirroring, then places them
 * inside the control's padded screen area. The same clipping decides the Offscreen state and hit
 * testing. Keyboard-style navigation asks the control for the visually neighbouring tile and turns
 * PassthroughNavigation on only for the duration of Previous and Next moves.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Tile;

internal class TileAccessibleObject : AccessibleObject
{
    /// <summary>
    /// This reference to the wrapped tile is the only state kept, and callers create new wrappers
    /// freely.
    /// </summary>
    protected Tile tile;

    public TileAccessibleObject(Tile tile)
    {
        this.tile = tile;
    }

    public override string Description
    {
        get
        {
            string s = tile.AccessibleDescription;
            return s.Length > 0 ? s : base.Description;
        }
    }

    public override string Name
    {
        get
        {
            // Fallback order is AccessibleName, then the tile's Name, then Text, then ToolTipText,
            // each used only when the one before it is empty. For example, a tile with no
            // accessible or design name and Text "Mail" reports "Mail".
            string s = tile.AccessibleName;
            if (s.Length == 0)
            {
                s = tile.Name;
                if (string.IsNullOrEmpty(s))
                {
                    s = tile.Text;
                    if (s.Length == 0)
                        s = tile.ToolTipText;
                }

            }
            return s;
        }
        set
        {
            tile.AccessibleName = value;
        }
    }

    public override AccessibleRole Role
    {
        get
        {
            AccessibleRole role = tile.AccessibleRole;

            // A tile left at the Default role is exposed as a push button.
            if (role == AccessibleRole.Default)
                role = AccessibleRole.PushButton;

            return role;
        }
    }

    public override AccessibleStates State
    {
        get
        {
            // Every tile is reported as focusable, and the Focused and Checked flags come from the
            // tile itself.
            AccessibleStates states = AccessibleStates.Focusable;

            if (tile.IsFocused)
                states |= AccessibleStates.Focused;

            if (tile.Checked)
                states |= AccessibleStates.Checked;

            // The tile rectangle is shifted to screen coordinates and clipped to the control's
            // padded area, and an empty overlap marks the tile Offscreen. For example, with the
            // content area at screen X 50 to 300, a tile at relative X 300 and width 100 lands at
            // 350 to 450, which does not overlap, so the tile is Offscreen.
            Rectangle outerRect = GetTileRectangle();
            Rectangle tileControlRect = GetTileControlRectangle();

            outerRect.X += tileControlRect.X;
            outerRect.Y += tileControlRect.Y;

            outerRect.Intersect(tileControlRect);
            if (outerRect.Width <= 0 || outerRect.Height <= 0)
                states |= AccessibleStates.Offscreen;
            return states;
        }
    }

    public override Rectangle Bounds
    {
        get
        {

            // Unlike State and HitTest, these bounds are not clipped, so they can extend past the
            // control when the tile is scrolled partly out of view.
            Rectangle bounds = GetTileRectangle();
            Rectangle tileControlRect = GetTileControlRectangle();

            bounds.X += tileControlRect.X;
            bounds.Y += tileControlRect.Y;

            return bounds;
        }
    }

    public override AccessibleObject Parent
    {
        // The parent is always the owning control's accessible object, never a group.
        get { return tile.TileControl.AccessibilityObject; }
    }

    public override string DefaultAction
    {
        get
        {
            string s = tile.AccessibleDefaultActionDescription;

            // An empty description falls back to "Click", which DoDefaultAction carries out
            // through PerformClick.
            if (s.Length == 0)
                s = "Click";

            return s;
        }
    }

    public override void DoDefaultAction()
    {
        tile.PerformClick();
    }

    /// <summary>
    /// Returns the tile rectangle relative to the control's padded content area: the group origin
    /// plus the tile offset, shifted by ScrollOffset along the scrolling axis and mirrored in
    /// right-to-left mode. Callers add the origin from GetTileControlRectangle to get screen
    /// coordinates. For example, group.X 20, tile.X 10 and ScrollOffset -40 in horizontal
    /// orientation give X = -10.
    /// </summary>
    private Rectangle GetTileRectangle()
    {
        Tile tile = this.tile;
        Group group = tile.Group;
        C1TileControl tc = group.TileControl;
        Rectangle outerRect = new Rectangle(group.X + tile.X, group.Y + tile.Y, tile.Width, tile.Height);

        if (tc.IsHorizontalOrientation)
            outerRect.X += tc.ScrollOffset;
        else
            outerRect.Y += tc.ScrollOffset;

        // Mirroring happens after the scroll shift, so the scrolled position is what gets
        // mirrored.
        if (tc.IsRightToLeft)
            outerRect.X = tc._invertXPosition(outerRect.X, outerRect.Width);

        return outerRect;
    }

    /// <summary>
    /// Takes the screen rectangle of the client area and shrinks it by the Padding that
    /// MirrorPadding returns for the current direction. For example, a client area at (100,100)
    /// sized 400x300 with padding left 10, right 5, top 8 and bottom 2 gives (110,108) sized
    /// 385x290.
    /// </summary>
    private Rectangle GetTileControlRectangle()
    {
        C1TileControl tc = tile.TileControl;
        Rectangle tileControlRect = tc.RectangleToScreen(tc.ClientRectangle);
        Padding padding = TileHelpers.MirrorPadding(tc.Padding, tc.IsRightToLeft);
        tileControlRect.Width -= padding.Horizontal;
        tileControlRect.X += padding.Left;
        tileControlRect.Height -= padding.Vertical;
        tileControlRect.Y += padding.Top;

        return tileControlRect;
    }

    /// <summary>
    /// Uses the same clipping as State, so only the visible part of the tile answers. A point
    /// outside that part, or a tile scrolled fully out of view, gives null.
    /// </summary>
    public override AccessibleObject HitTest(int x, int y)
    {
        Rectangle outerRect = GetTileRectangle();
        Rectangle tileControlRect = GetTileControlRectangle();

        outerRect.X += tileControlRect.X;
        outerRect.Y += tileControlRect.Y;

        outerRect.Intersect(tileControlRect);

        if (outerRect.Width > 0 && outerRect.Height > 0 && outerRect.Contains(x, y))
            return this;

        return null;
    }

    public override AccessibleObject Navigate(AccessibleNavigation navDir)
    {
        Tile toTile = null;
        C1TileControl tc = tile.TileControl;
        bool prevPassthroughNavigation = tc.PassthroughNavigation;

        // Directions are mirrored first for right-to-left layouts. Previous and Next move up and
        // down in horizontal orientation and left and right in vertical orientation, and only
        // these two turn PassthroughNavigation on.
        switch (TileHelpers.MirrorNavigation(navDir, tc.IsRightToLeft))
        {
            case AccessibleNavigation.Previous:
                tc.PassthroughNavigation = true;
                if (tc.IsHorizontalOrientation)
                    toTile = tc._getTileAboveVisually(tile);
                else
                    toTile = tc._getTileLeftVisually(tile);
                break;
            case AccessibleNavigation.Next:
                tc.PassthroughNavigation = true;
                if (tc.IsHorizontalOrientation)
                    toTile = tc._getTileBelowVisually(tile);
                else
                    toTile = tc._getTileRightVisually(tile);
                break;
            case AccessibleNavigation.Down:
                toTile = tc._getTileBelowVisually(tile);
                break;
            case AccessibleNavigation.Left:
                toTile = tc._getTileLeftVisually(tile);
                break;
            case AccessibleNavigation.Right:
                toTile = tc._getTileRightVisually(tile);
                break;
            case AccessibleNavigation.Up:
                toTile = tc._getTileAboveVisually(tile);
                break;
        }
        // Restoring the earlier value limits the PassthroughNavigation change to this call.
        tc.PassthroughNavigation = prevPassthroughNavigation;

        // A direction with no case here, such as FirstChild, or a lookup that finds no neighbour,
        // leaves toTile null and returns null.
        if (toTile != null)
            return new TileAccessibleObject(toTile);
        return null;
    }

    public override void Select(AccessibleSelection flags)
    {
        // When TakeFocus is present the tile becomes the control's focused tile and the other
        // flags in the same call are ignored. Flags without TakeFocus go to the base
        // implementation.
        if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
        {
            tile.TileControl.FocusedTile = this.tile;
        }
        else
        {
            base.Select(flags);
        }
    }
}

internal class TileControlAccessibleObject : Control.ControlAccessibleObject
{
    public TileControlAccessibleObject(C1TileControl ownerControl) : base(ownerControl)
    {
    }

    public override Rectangle Bounds
    {
        get
        {
            // Owner.Bounds is in the parent's client coordinates, so the parent converts it to
            // screen coordinates. A control with no parent reports Rectangle.Empty.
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
            // An explicitly set role is used as is, and otherwise the control reports Pane.
            AccessibleRole role = Owner.AccessibleRole;
            if (role != AccessibleRole.Default)
            {
                return role;
            }

            return AccessibleRole.Pane;
        }

    }

    public override string Name
    {
        get
        {
            // Fallback order is AccessibleName, then the control's Name, then the fixed text "Tile
            // Control".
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
        // Returns a new wrapper for the focused tile, or null when no tile has focus.
        Tile focusedTile = ((C1TileControl)Owner).FocusedTile;
        if (focusedTile != null)
        {
            return new TileAccessibleObject(focusedTile);
        }
        return null;
    }

    public override AccessibleObject GetSelected()
    {
        return null;
    }

    public override AccessibleObject GetChild(int index)
    {
        // The list is rebuilt on every call, so an index is meaningful only against a
        // GetChildCount taken while groups and tiles are unchanged. An index out of range returns
        // null.
        List<Tile> list = GetTiles();
        if (index >= 0 && index < list.Count)
        {
            return new TileAccessibleObject(list[index]);
        }
        return null;
    }

    public override int GetChildCount()
    {
        return GetTiles().Count;
    }

    public override AccessibleObject HitTest(int x, int y)
    {
        C1TileControl tc = ((C1TileControl)Owner);
        // The screen point is converted to client coordinates for GetTileAt. A disabled tile is
        // skipped, and the point then maps to the control itself when it lies inside Bounds, or to
        // null otherwise.
        Point pt = tc.PointToClient(new Point(x, y));
        Tile tileAt = tc.GetTileAt(pt);
        if (tileAt != null && tileAt.Enabled)
        {
            return new TileAccessibleObject(tileAt);
        }
        if (Bounds.Contains(x, y))
            return this;
        return null;
    }

    public override AccessibleObject Navigate(AccessibleNavigation navDir)
    {
        if (navDir == AccessibleNavigation.FirstChild || navDir == AccessibleNavigation.LastChild)
        {
            C1TileControl tc = ((C1TileControl)Owner);

            // FirstChild and LastChild come from the control's own helpers, and every other
            // direction is handled by the base class.
            Tile child = navDir == AccessibleNavigation.FirstChild ? tc._getFirstAccessibilityChild() : tc._getLastAccessibilityChild();
            if (child != null)
            {
                return new TileAccessibleObject(child);
            }

            return null;
        }
        return base.Navigate(navDir);
    }
    /// <summary>
    /// Collects tiles in group order and then tile order, skipping hidden groups and hidden or
    /// disabled tiles, and this order defines the child indexes. The capacity of 24 is only the
    /// starting size.
    /// </summary>
    private List<Tile> GetTiles()
    {
        List<Tile> list = new List<Tile>(24);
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
                        list.Add(tile);
                    }
                }
            }
        }
        return list;
    }
}
