/*
 * Exposes a docking tab control as a page tab list. Its children are first one header object per
 * page and then each page's own accessible object. Hit testing and first or last child navigation
 * return header objects.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.CalviNix;

internal class DockingTabAccessibleObject : Control.ControlAccessibleObject
{
    private C1DockingTab _tab;
    public DockingTabAccessibleObject(C1DockingTab tab)
        : base(tab)
    {
        _tab = tab;
    }
    public override AccessibleRole Role
    {
        get
        {
            return AccessibleRole.PageTabList;
        }
    }
    public override AccessibleStates State
    {
        get
        {
            return base.State;
        }
    }
    public override string Value
    {
        get
        {
            return null;
        }
        set
        {
        }
    }
    public override int GetChildCount()
    {
        // Reports two entries per page. With 3 pages, indices 0-2 are tab headers and 3-5 are the
        // page controls.
        return _tab.TabPages.Count * 2;
    }
    public override AccessibleObject GetChild(int index)
    {
        int realPageCount = _tab.TabPages.Count;
        if (index < realPageCount)
        {
            // A new header object is created on each call, so repeated calls return different
            // instances.
            return new TabPageAccessible(_tab, index); 
        }
        return _tab.TabPages[index - realPageCount].AccessibilityObject;
    }
    public override AccessibleObject GetFocused()
    {
        // Focus is reported on the selected page's own object, or on the control itself when no
        // page is selected.
        if (_tab.SelectedTab != null)
        {
            return _tab.SelectedTab.AccessibilityObject;
        }
        return this;
    }

    public override AccessibleObject HitTest(int x, int y)
    {
        Point pt = _tab.PointToClient(new Point(x, y));
        // Child controls under the point, such as page contents, win over tab headers. Headers are
        // then matched by their TabBounds in client coordinates.
        Control hit = _tab.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
        if (hit != null)
        {
            return hit.AccessibilityObject;
        }
        for (int i = 0; i < _tab.TabPages.Count; i++)
        {
            if (_tab.TabPages[i].TabBounds.Contains(pt))
            {
                return new TabPageAccessible(_tab, i);
            }
        }
        return base.HitTest(x, y);
    }

    public override AccessibleObject Navigate(AccessibleNavigation navdir)
    {
        int index = -1;
        switch (navdir)
        {
            // Only FirstChild and LastChild are handled here, and both return header objects; all
            // other directions go to the base class.
            case AccessibleNavigation.FirstChild:
                if (_tab.TabPages.Count > 0)
                    index = 0;
                break;
            case AccessibleNavigation.LastChild:
                if (_tab.TabPages.Count > 0)
                    index = _tab.TabPages.Count - 1;
                break;
        }
        if (index != -1)
        {
            return new TabPageAccessible(_tab, index);
        }
        return base.Navigate(navdir);
    }
}
