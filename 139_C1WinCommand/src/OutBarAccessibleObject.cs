/*
 * Presents a C1OutBar to accessibility clients as a page tab list whose page captions act as tabs.
 * OutBarAccessibleObject lists a caption object for each page, followed by each page's own
 * accessibility object, and returns caption objects from hit tests and first/last child
 * navigation. OutBarTabAccessibleObject refers to a caption only by bar and index, so one is built
 * on every request. Activating it selects that page, and its navigation leads to the page and to
 * neighbouring captions.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Command
{
    internal class OutBarAccessibleObject : Control.ControlAccessibleObject
    {
        private C1OutBar _outBar;

        public OutBarAccessibleObject(C1OutBar outBar)
            : base(outBar)
        {
            _outBar = outBar;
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
            // One caption plus one page per entry. Example: 4 pages give 8 children.
            return _outBar.Pages.Count * 2;
        }

        public override AccessibleObject GetChild(int index)
        {
            int pagesCount = _outBar.Pages.Count;
            // Indexes below the page count map to captions, and the rest map to pages. Example
            // with 4 pages: index 5 gives Pages[1].AccessibilityObject.
            if (index < pagesCount)
            {
                return new OutBarTabAccessibleObject(_outBar, index);
            }
            return _outBar.Pages[index - pagesCount].AccessibilityObject;
        }

        public override AccessibleObject GetFocused()
        {
            // Focus goes to the selected page's object, or to the bar itself when no page is
            // selected.
            if (_outBar.SelectedPage != null)
            {
                return _outBar.SelectedPage.AccessibilityObject;
            }
            return this;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // The screen point is turned into client coordinates because both CaptionBounds and
            // the child lookup use them. A visible child control wins over a caption, and
            // base.HitTest covers the rest.
            Point point = _outBar.PointToClient(new Point(x, y));
            Control control = _outBar.GetChildAtPoint(point, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
            if (control != null)
            {
                return control.AccessibilityObject;
            }
            else
            {
                for (int i = 0; i < _outBar.Pages.Count; i++)
                {
                    if (_outBar.Pages[i].CaptionBounds.Contains(point))
                    {
                        return new OutBarTabAccessibleObject(_outBar, i);
                    }
                }
            }
            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // FirstChild and LastChild land on caption objects when pages exist. Other directions,
            // or an empty bar, fall back to the base.
            int childIndex = -1;
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (_outBar.Pages.Count > 0)
                    {
                        childIndex = 0;
                    }
                    break;
                case AccessibleNavigation.LastChild:
                    if (_outBar.Pages.Count > 0)
                    {
                        childIndex = _outBar.Pages.Count - 1;
                    }
                    break;
            }
            if (childIndex != -1)
            {
                return new OutBarTabAccessibleObject(_outBar, childIndex);
            }
            return base.Navigate(navdir);
        }
    }
    /// <summary>
    /// Stands for one page caption and keeps only the bar and the index. A new instance is built on
    /// each request, so two instances for the same caption are separate objects.
    /// </summary>
    internal class OutBarTabAccessibleObject : AccessibleObject
    {
        private C1OutBar _outBar;
        private int _index = -1;

        public OutBarTabAccessibleObject(C1OutBar outBar, int index)
        {
            _outBar = outBar;
            _index = index;
        }

        // текущая страница.
        private C1OutPage OutPage
        {
            get
            {
                // Indexes the live Pages collection on every access, so the object follows
                // whatever page sits at that index now.
                return _outBar.Pages[_index];
            }
        }

        private string PureText
        {
            get
            {
                // Ampersands are stripped, so "&Mail" is reported as "Mail".
                return this.OutPage.Text.Replace("&", string.Empty);
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                // Caption bounds are in bar client coordinates and are converted to the screen
                // coordinates clients expect.
                Rectangle rect = OutPage.CaptionBounds;
                return _outBar.RectangleToScreen(rect);
            }
        }

        public override string DefaultAction
        {
            get
            {
                return "Press";
            }
        }

        public override string Description
        {
            get
            {
                return "Out page caption";
            }
        }

        public override string Help
        {
            get
            {
                return "Out page caption";
            }
        }

        public override string Name
        {
            set
            {
                // Writes the raw value into the page text, so a mnemonic ampersand is kept there
                // but dropped when the name is read back.
                OutPage.Text = value;
            }
            get
            {
                return PureText;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                return _outBar.AccessibilityObject;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.PageTab;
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

        public override void DoDefaultAction()
        {
            // Pressing the caption selects its page through the bar's SelectedIndex.
            _outBar.SelectedIndex = _index;
        }

        public override int GetChildCount()
        {
            return 0;
        }

        public override AccessibleObject GetChild(int index)
        {
            return null;
        }

        public override AccessibleObject GetFocused()
        {
            return this;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // The caption's own screen bounds are checked first; outside them, base.HitTest
            // decides.
            if (Bounds.Contains(x, y))
            {
                return this;
            }
            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // FirstChild and LastChild both lead to the single page behind the caption. Previous
            // and Next move to neighbouring captions. Example: with 3 pages, Next from index 2
            // fails the 2 < 2 test and falls to base.Navigate, as does Previous from index 0.
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                case AccessibleNavigation.LastChild:
                    return OutPage.AccessibilityObject;
                case AccessibleNavigation.Previous: // Left
                    if (_index > 0)
                    {
                        return new OutBarTabAccessibleObject(_outBar, _index - 1);
                    }
                    break;
                case AccessibleNavigation.Next: // Right
                    if (_index < _outBar.Pages.Count - 1)
                    {
                        return new OutBarTabAccessibleObject(_outBar, _index + 1);
                    }
                    break;
            }
            return base.Navigate(navdir);
        }
    }
}
