/*
 * Exposes a C1TopicBar to accessibility clients as a page tab list whose children are its pages,
 * and each page as a page tab whose children are its links. Page objects are created on request
 * and hold only the topic bar and a page index, so their text, bounds and collapsed state are read
 * at each call. Hit testing converts the screen point to topic-bar client coordinates and tests
 * embedded child controls first, then page bounds, then link bounds. A page's default action
 * toggles it between collapsed and expanded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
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

        public override String Value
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
            return _topicBar.Pages.Count;
        }

        /// <summary>
        /// Returns a new wrapper on each call without checking the index here; the page is looked
        /// up only when a member of the wrapper is read.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            return new TopicPageAccessibleObject(_topicBar, index);
        }

        public override AccessibleObject GetFocused()
        {
            return this;
        }

        /// <summary>
        /// Embedded child controls take precedence over page captions, and invisible or transparent
        /// children are skipped. A point over neither a control nor a page falls through to the
        /// base hit test.
        /// </summary>
        public override AccessibleObject HitTest(int x, int y)
        {
            Point ptScreen = _topicBar.PointToClient(new Point(x, y));

            Control ctl = _topicBar.GetChildAtPoint(ptScreen, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
            if (ctl != null)
                return ctl.AccessibilityObject;
            
            for (int i = 0; i < _topicBar.Pages.Count; i++)
                if (_topicBar.Pages[i].Bounds.Contains(ptScreen))
                    return new TopicPageAccessibleObject(_topicBar, i);

            return base.HitTest(x, y);
        }

        /// <summary>
        /// Only FirstChild and LastChild are handled here, and they produce page wrappers. When
        /// there are no pages, and for every other direction, the base navigation answers.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            int i = -1;
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (_topicBar.Pages.Count > 0)
                        i = 0;
                    break;
                case AccessibleNavigation.LastChild:
                    if (_topicBar.Pages.Count > 0)
                        i = _topicBar.Pages.Count - 1;
                    break;
            }

            if (i != -1)
                return new TopicPageAccessibleObject(_topicBar, i);

            return base.Navigate(navdir);
        }
    }   

    internal class TopicPageAccessibleObject : AccessibleObject
    {
        private C1TopicBar _topicBar;
        /// <summary>
        /// Position of the wrapped page in the topic bar's Pages; every member reaches the page
        /// through this index.
        /// </summary>
        private int _index = -1;

        public TopicPageAccessibleObject(C1TopicBar topicBar, int index)
        {
            _topicBar = topicBar;
            _index = index;
        }

        /// <summary>
        /// Indexes Pages on each access, so the wrapper reflects whichever page currently sits at
        /// that position.
        /// </summary>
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
                return TopicPage.Text.Replace("&", String.Empty);
            }
        }

        /// <summary>
        /// Page bounds are taken as topic-bar client coordinates and converted to screen
        /// coordinates.
        /// </summary>
        public override Rectangle Bounds
        {
            get
            {
                Rectangle bounds = TopicPage.Bounds;
                return _topicBar.RectangleToScreen(bounds);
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

        /// <summary>
        /// As with command links, the getter strips '&amp;' while the setter writes the raw value
        /// to the page text.
        /// </summary>
        public override string Name
        {
            get
            {
                return PureText;
            }
            set
            {
                TopicPage.Text = value;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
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

        public override String Value
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Toggles the page: a collapsed page is expanded and any other page is collapsed.
        /// </summary>
        public override void DoDefaultAction()
        {
            if (TopicPage.Collapsed)
                TopicPage.Expand();
            else
                TopicPage.Collapse();
        }

        public override int GetChildCount()
        {
            return TopicPage.Links.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            return new TopicLinkAccessibleObject(TopicPage, index);
        }

        public override AccessibleObject GetFocused()
        {
            return this;
        }

        /// <summary>
        /// Converts the screen point to topic-bar client coordinates because link bounds are
        /// compared in that space. Returns the first link containing the point, or the base result
        /// if none does.
        /// </summary>
        public override AccessibleObject HitTest(int x, int y)
        {
            Point ptScreen = _topicBar.PointToClient(new Point(x, y));

            for (int i = 0; i < TopicPage.Links.Count; i++)
                if (TopicPage.Links[i].Bounds.Contains(ptScreen))
                    return new TopicLinkAccessibleObject(TopicPage, i);

            return base.HitTest(x, y);
        }

        /// <summary>
        /// FirstChild and LastChild move into this page's links, and Previous and Next move to the
        /// neighbouring page by index. Example: with three pages, Next from index 2 fails the 2
        /// &lt; 2 test and returns null. Unlike the topic bar, unhandled directions return null
        /// rather than using the base navigation.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (TopicPage.Links.Count > 0)
                        return new TopicLinkAccessibleObject(TopicPage, 0);
                    break;
                case AccessibleNavigation.LastChild:
                    if (TopicPage.Links.Count > 0)
                        return new TopicLinkAccessibleObject(TopicPage, TopicPage.Links.Count - 1);
                    break;
                case AccessibleNavigation.Previous:
                    if (_index > 0)
                        return new TopicPageAccessibleObject(_topicBar, _index - 1);
                    break;
                case AccessibleNavigation.Next:
                    if (_index < _topicBar.Pages.Count - 1)
                        return new TopicPageAccessibleObject(_topicBar, _index + 1);
                    break;
            }

            return null;
        }
    }
}
