/*
 * Builds a three-level accessibility tree for a C1TopicBar: the bar as a page tab list, each topic
 * page as a tab, and each link on a page as a link. The page and link objects keep only a parent
 * and an index. They are created anew whenever a child, hit test or navigation asks for them, and
 * they read the live Pages and Links collections on every access. Pressing a page toggles it
 * between collapsed and expanded, and pressing a link raises the bar's link click for it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Command
{
    internal class TopicBarAccessibleObject : Control.ControlAccessibleObject
    {
        private C1TopicBar _topicBar;

        public TopicBarAccessibleObject(C1TopicBar topicBar)
            : base(topicBar)
        {
            _topicBar = topicBar;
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
            // One child per page. Unlike the out bar and docking tab objects, which list each page
            // twice, this bar lists page contents as children of each page object instead.
            return _topicBar.Pages.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            // Each call builds a new page object, so repeated calls return distinct objects for
            // the same page.
            return new TopicPageAccessibleObject(_topicBar, index);
        }

        public override AccessibleObject GetFocused()
        {
            // Focus always reports the bar itself, not a page or a link.
            return this;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // Coordinates are converted to client space for the child-control lookup and the page
            // bounds. Child controls win, then page bounds in page order, then base.HitTest;
            // link-level detail is left to the page object's own HitTest.
            Point point = _topicBar.PointToClient(new Point(x, y));
            Control control = _topicBar.GetChildAtPoint(point, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
            if (control != null)
            {
                return control.AccessibilityObject;
            }
            else
            {
                for (int i = 0; i < _topicBar.Pages.Count; i++)
                {
                    if (_topicBar.Pages[i].Bounds.Contains(point))
                    {
                        return new TopicPageAccessibleObject(_topicBar, i);
                    }
                }
            }
            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // FirstChild and LastChild give the first or last page when any exist; other
            // directions fall back to the base.
            int childIndex = -1;
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (_topicBar.Pages.Count > 0)
                    {
                        childIndex = 0;
                    }
                    break;
                case AccessibleNavigation.LastChild:
                    if (_topicBar.Pages.Count > 0)
                    {
                        childIndex = _topicBar.Pages.Count - 1;
                    }
                    break;
            }
            if (childIndex != -1)
            {
                return new TopicPageAccessibleObject(_topicBar, childIndex);
            }
            return base.Navigate(navdir);
        }
    }

    /// <summary>
    /// One topic page, held by bar and index; its children are that page's links.
    /// </summary>
    internal class TopicPageAccessibleObject : AccessibleObject
    {
        private C1TopicBar _topicBar;
        private int _index = -1;

        public TopicPageAccessibleObject(C1TopicBar topicBar, int index)
        {
            _topicBar = topicBar;
            _index = index;
        }

        // текущая страница.
        private C1TopicPage TopicPage
        {
            get
            {
                return _topicBar.Pages[_index];
            }
        }

        private string PureText
        {
            get
            {
                // Ampersands are stripped from the page text, so "&Tasks" reads as "Tasks".
                return this.TopicPage.Text.Replace("&", string.Empty);
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                // Page bounds are in topic bar client coordinates and are converted to the screen
                // coordinates clients expect.
                Rectangle rect = TopicPage.Bounds;
                return _topicBar.RectangleToScreen(rect);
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
                return "Topic page caption";
            }
        }

        public override string Help
        {
            get
            {
                return "Topic page caption";
            }
        }

        public override string Name
        {
            set
            {
                // Sets the page text as given, ampersands included.
                TopicPage.Text = value;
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
                // Always the topic bar's own accessible object, since pages sit directly under the
                // bar.
                return _topicBar.AccessibilityObject;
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
            // The default action toggles: a collapsed page is expanded and an expanded one
            // collapsed. Calling it twice returns the page to where it started.
            if (TopicPage.Collapsed)
            {
                TopicPage.Expand();
            }
            else
            {
                TopicPage.Collapse();
            }
        }

        public override int GetChildCount()
        {
            return TopicPage.Links.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            // Link objects are tied to the page, not the bar, so their bounds and parent are
            // resolved through the page's TopicBar.
            return new TopicLinkAccessibleObject(TopicPage, index);
        }

        public override AccessibleObject GetFocused()
        {
            return this;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // Link bounds are compared in topic bar client coordinates, the same space page bounds
            // use. No own-bounds check is made, so a point that is on no link goes to
            // base.HitTest.
            Point point = _topicBar.PointToClient(new Point(x, y));

            for (int i = 0; i < TopicPage.Links.Count; i++)
            {
                if (TopicPage.Links[i].Bounds.Contains(point))
                {
                    return new TopicLinkAccessibleObject(TopicPage, i);
                }
            }
            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // Unlike the bar and caption objects, directions not handled here return null rather
            // than deferring to the base. Previous and Next move among pages and stop at the ends;
            // for example, with 3 pages, Next from index 2 gives null.
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (TopicPage.Links.Count > 0)
                    {
                        return new TopicLinkAccessibleObject(TopicPage, 0);
                    }
                    break;
                case AccessibleNavigation.LastChild:
                    if (TopicPage.Links.Count > 0)
                    {
                        return new TopicLinkAccessibleObject(TopicPage, TopicPage.Links.Count - 1);
                    }
                    break;
                case AccessibleNavigation.Previous: // Left
                    if (_index > 0)
                    {
                        return new TopicPageAccessibleObject(_topicBar, _index - 1);
                    }
                    break;
                case AccessibleNavigation.Next: // Right
                    if (_index < _topicBar.Pages.Count - 1)
                    {
                        return new TopicPageAccessibleObject(_topicBar, _index + 1);
                    }
                    break;
            }
            return null;
        }

    }


    /// <summary>
    /// One link on a topic page, addressed by its index in the page's Links.
    /// </summary>
    internal class TopicLinkAccessibleObject : AccessibleObject
    {
        private C1TopicPage _topicPage;
        private int _index = -1;

        public TopicLinkAccessibleObject(C1TopicPage topicPage, int index)
        {
            _topicPage = topicPage;
            _index = index;
        }

        private C1TopicLink TopicLink
        {
            get
            {
                return _topicPage.Links[_index];
            }
        }

        private string PureText
        {
            get
            {
                return this.TopicLink.Text.Replace("&", string.Empty);
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                var rect = TopicLink.Bounds;
                // Link bounds are converted through the page's topic bar, whose client space they
                // use.
                return _topicPage.TopicBar.RectangleToScreen(rect);
            }
        }

        public override string DefaultAction
        {
            get
            {
                return "Click";
            }
        }

        public override string Description
        {
            get
            {
                return "Topic link";
            }
        }

        public override string Help
        {
            get
            {
                return "Topic link";
            }
        }

        public override string Name
        {
            set
            {
                TopicLink.Text = value;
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
                // Builds a fresh page object from the page's own Index. The parent matches the
                // object that created this link in meaning, but not in identity.
                return new TopicPageAccessibleObject(_topicPage.TopicBar, _topicPage.Index);
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Link;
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
            // Activating the link raises the bar's link click for this page and link.
            _topicPage.TopicBar.RaiseLinkClick(_topicPage, TopicLink);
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
            // Defers fully to the base, since links have no children to test.
            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // Only sibling moves are supported. Next and Previous walk the page's Links and stop
            // at its ends, and every other direction, including moves to the parent page, returns
            // null. Example: with 2 links, Previous from index 0 gives null.
            switch (navdir)
            {
                case AccessibleNavigation.Next: // Right
                    if (_index < _topicPage.Links.Count - 1)
                    {
                        return new TopicLinkAccessibleObject(_topicPage, _index + 1);
                    }
                    break;
                case AccessibleNavigation.Previous: // Left
                    if (_index > 0)
                    {
                        return new TopicLinkAccessibleObject(_topicPage, _index - 1);
                    }
                    break;
            }
            return null;
        }
    }
}
