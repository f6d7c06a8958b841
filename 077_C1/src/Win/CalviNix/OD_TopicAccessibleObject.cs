/*
 * Builds the accessibility tree for a topic bar and the links on its pages. The bar lists one page
 * object per page, made anew on each request, and hit-tests child controls before page areas. A
 * link object keeps only its page and an index into that page's Links, and re-reads the link on
 * each query. It moves only to its previous or next sibling. Its parent is a new page object built
 * from the page's bar and index, and pressing it asks the topic bar to perform the link click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    internal class TopicBarAccessibleObject : Control.ControlAccessibleObject
    {
        private C1TopicBar m_olb;

        public TopicBarAccessibleObject(C1TopicBar item) : base(item)
        {
            this.m_olb = item;
        }

        #region Overridable Member Overrides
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
        #endregion

        #region Overrides
        public override int GetChildCount()
        {
            return m_olb.Pages.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            // A new page object is made on every call, so two calls never return the same
            // instance.
            return new TopicPageAccessibleObject(m_olb, index);
        }

        public override AccessibleObject GetFocused()
        {
            // The bar always reports itself as focused, whatever page or link is active.
            return this;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            Point pt = m_olb.PointToClient(new Point(x, y));
            // Visible, non-transparent child controls take precedence over page areas, and both
            // tests use the client point.
            Control targetControl = m_olb.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
            if (targetControl != null)
                return targetControl.AccessibilityObject;

            for (int i = 0; i < m_olb.Pages.Count; i++)
            {
                // The first page whose bounds contain the point wins.
                if (m_olb.Pages[i].Bounds.Contains(pt))
                {
                    return new TopicPageAccessibleObject(m_olb, i);
                }
            }
            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // -1 means no page was chosen. Only FirstChild and LastChild on a bar with pages pick
            // one.
            int index = -1;
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (m_olb.Pages.Count > 0)
                        index = 0;
                    break;
                case AccessibleNavigation.LastChild:
                    if (m_olb.Pages.Count > 0)
                        index = m_olb.Pages.Count - 1;
                    break;
            }

            if (index != -1)
                return new TopicPageAccessibleObject(m_olb, index);

            return base.Navigate(navdir);
        }
        #endregion
    }

    internal class TopicLinkAccessibleObject : AccessibleObject
    {
        private C1TopicPage m_page;
        /// <summary>
        /// Index into m_page.Links; the link at this position is fetched again on each access.
        /// </summary>
        private int m_index = -1;

        public TopicLinkAccessibleObject(C1TopicPage page, int index)
        {
            m_page = page;
            m_index = index;
        }

        private C1TopicLink Link
        {
            get
            {
                return m_page.Links[m_index];
            }
        }

        private string GetName()
        {
            return Link.Text.Replace("&", string.Empty);
        }

        #region Overridable Member Overrides
        public override Rectangle Bounds
        {
            get
            {
                Rectangle rc = Link.Bounds;
                // Link bounds are converted through the topic bar's client area, not the page's.
                return m_page.TopicBar.RectangleToScreen(rc);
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
            get
            {
                return GetName();
            }
            set
            {
                Link.Text = value;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                // A fresh page object is built each time, found through the page's bar and the
                // page's index there.
                return new TopicPageAccessibleObject(m_page.TopicBar, m_page.Index);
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
        #endregion

        #region Overrides
        public override void DoDefaultAction()
        {
            // The click runs through the topic bar's own handling, with the page and link passed
            // in.
            m_page.TopicBar.PerformLinkClick(m_page, Link);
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
            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // With four links, index 3 has no Next (3 is not less than 3) and index 0 has no
            // Previous.
            switch (navdir)
            {
                case AccessibleNavigation.Previous:
                    if (m_index > 0)
                        return new TopicLinkAccessibleObject(m_page, m_index - 1);
                    break;
                case AccessibleNavigation.Next:
                    if (m_index < m_page.Links.Count - 1)
                        return new TopicLinkAccessibleObject(m_page, m_index + 1);
                    break;
            }
            // Any other direction, or a step past either end, returns null instead of the base
            // result.
            return null;
        }
        #endregion
    }
}
