/*
 * Exposes a grid to accessibility clients as a tree whose children are an optional group-by area
 * object followed by one view object per rx entry. The group-by child exists only in GroupBy data
 * view with the area visible, shifting child indices by one. Each call builds fresh wrapper
 * objects rather than caching them.
 */
namespace Grid.Editing
{
using System.Runtime.CompilerServices;
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
internal class GridAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
{
    public GridAccessibleObject(C1TrueDBGrid owner) : base(owner)
    {
    }
    internal C1TrueDBGrid GetOwnerGrid()
    {
        return base.Owner as C1TrueDBGrid;
    }
    internal bool HasGroupByArea()
    {
        if (GetOwnerGrid().DataView != C1.Win.C1TrueDBGrid.DataViewEnum.GroupBy)
            return false;
        if (!GetOwnerGrid().GroupByAreaVisible)
            return false;
        return true;
    }
    public override int GetChildCount()
    {
        return GetOwnerGrid().rx.Count + (HasGroupByArea() ? 1 : 0);
    }
    /// <summary>
    /// With the group-by area shown, index 0 is that area and index 2 maps to rx[1].
    /// </summary>
    public override AccessibleObject GetChild(int index)
    {
        if (index < 0)
            return null;
        if (HasGroupByArea())
            if (index == 0)
                return new GroupByAccessibleObject(this);
            else
                index--;
        C1.Win.C1TrueDBGrid.BaseGrid.View view = GetOwnerGrid().rx[index];
        return new ViewAccessibleObject(this, view);
    }
    public override AccessibleObject HitTest(int x, int y)
    {
        Point p = new Point(x, y);
        // Callers pass screen coordinates; the rectangle checks need client coordinates, but the
        // view's own HitTest still receives the original screen point.
        p = GetOwnerGrid().PointToClient(p);
        if (HasGroupByArea())
            if (GetOwnerGrid().GroupRect.Contains(p))
                return new GroupByAccessibleObject(this);
        var view = GetOwnerGrid().ru.a(p);
        if (view != null)
            return new ViewAccessibleObject(this, view).HitTest(x, y);
        // Points outside the group-by area and every view fall back to the control's default hit
        // test.
        return base.HitTest(x, y);
    }
    public override AccessibleObject GetFocused()
    {
        if (GetOwnerGrid().Focused)
        {
            var view = GetOwnerGrid().ru.s();
            if (view != null)
                return new ViewAccessibleObject(this, view);
        }
        return null;
    }
    /// <summary>
    /// Selection mirrors focus, so nothing is reported selected while the grid is unfocused.
    /// </summary>
    public override AccessibleObject GetSelected()
    {
        return this.GetFocused();
    }
    /// <summary>
    /// First and last child skip the group-by child and address only rx entries; other directions,
    /// or an empty rx, give null.
    /// </summary>
    public override AccessibleObject Navigate(AccessibleNavigation navDir)
    {
        if (GetOwnerGrid().rx.Count > 0)
            switch (navDir)
            {
                case AccessibleNavigation.FirstChild:
                    return new ViewAccessibleObject(this, GetOwnerGrid().rx[0]);
                case AccessibleNavigation.LastChild:
                    return new ViewAccessibleObject(this, GetOwnerGrid().rx[GetOwnerGrid().rx.Count - 1]);
            }
        return null;
    }
}
}
