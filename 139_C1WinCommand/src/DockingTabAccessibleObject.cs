/*
 * Presents a C1DockingTab to accessibility clients as a page tab list. Its children come in two
 * runs: first a tab header object for each page, built fresh as a DockingTabTabAccessibleObject on
 * each request, then each page's own accessibility object. Hit testing and first/last child
 * navigation return header objects, while focus goes to the selected page.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Command
{
    internal class DockingTabAccessibleObject : Control.ControlAccessibleObject
    {
        private C1DockingTab _dockingTab;

        public DockingTabAccessibleObject(C1DockingTab dockingTab)
            : base(dockingTab)
        {
            _dockingTab = dockingTab;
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
            // Twice the page count, one header and one page per tab. Example: 3 pages give 6
            // children.
            return _dockingTab.TabPages.Count * 2;
        }

        public override AccessibleObject GetChild(int index)
        {
            int tabPagesCount = _dockingTab.TabPages.Count;
            // Example with 3 pages: index 1 gives a header for page 1, and index 4 gives
            // TabPages[1].AccessibilityObject.
            if (index < tabPagesCount)
            {
                return new DockingTabTabAccessibleObject(_dockingTab, index);
            }
            return _dockingTab.TabPages[index - tabPagesCount].AccessibilityObject;
        }

        public override AccessibleObject GetFocused()
        {
            if (_dockingTab.SelectedTab != null)
            {
                return _dockingTab.SelectedTab.AccessibilityObject;
            }
            return this;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // A child control under the point wins over tab headers. Header bounds are compared in
            // client coordinates, and base.HitTest handles what neither covers.
            Point point = _dockingTab.PointToClient(new Point(x, y));
            Control control = _dockingTab.GetChildAtPoint(point, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
            if (control != null)
            {
                return control.AccessibilityObject;
            }
            else
            {
                for (int i = 0; i < _dockingTab.TabPages.Count; i++)
                {
                    if (_dockingTab.TabPages[i].TabBounds.Contains(point))
                    {
                        return new DockingTabTabAccessibleObject(_dockingTab, i);
                    }
                }
            }
            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // Only FirstChild and LastChild are handled here, and only when pages exist. Both land
            // on header objects, so the page objects in the second half of the child list are not
            // reached this way; everything else goes to the base.
            int childIndex = -1;
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (_dockingTab.TabPages.Count > 0)
                    {
                        childIndex = 0;
                    }
                    break;
                case AccessibleNavigation.LastChild:
                    if (_dockingTab.TabPages.Count > 0)
                    {
                        childIndex = _dockingTab.TabPages.Count - 1;
                    }
                    break;
            }
            if (childIndex != -1)
            {
                return new DockingTabTabAccessibleObject(_dockingTab, childIndex);
            }
            return base.Navigate(navdir);
        }
    }
}
