using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Accessibility object for the <see cref="C1TopicLink"/>.
	/// </summary>
	internal class TopicLinkAccessibleObject : AccessibleObject
	{
		//========================================================================
		// ** Fields
		//========================================================================

		private C1TopicPage _topicPage;
		/// <summary>
		/// The index is resolved against the page's Links on every access, so this object never
		/// holds the link itself; a link removed after creation makes later calls index a shorter
		/// collection.
		/// </summary>
		private int _index = -1;

		//========================================================================
		// ** Constructor
		//========================================================================

        /// <summary>
        /// Creates a new instance of <see cref="TopicLinkAccessibleObject "/>.
        /// </summary>
        /// <param name="topicPage"><see cref="C1TopicPage"/> to make accessible.</param>
        /// <param name="index">The index of the link object in the collection.</param>
		public TopicLinkAccessibleObject(C1TopicPage topicPage, int index) 
		{
			_topicPage = topicPage;
			_index = index;
		}

		//========================================================================
		// ** object model
		//========================================================================

        /// <summary>
        /// The topic link.
        /// </summary>
		private C1TopicLink TopicLink
		{
            get
            { 
                // Throws if _index is no longer within Links, which can happen when links are
                // removed while a screen reader holds this object.
                return _topicPage.Links[_index]; 
            }
        }

        /// <summary>
        /// The topic link's text with ampersand removed.
        /// </summary>
		private string PureText
		{
            get
            {
                // Strips every ampersand, so a mnemonic marker such as "&Open" is read as "Open";
                // a doubled "&&" meant as a literal ampersand is also removed entirely.
                return TopicLink.Text.Replace("&", string.Empty);
            }
        }

		//========================================================================
		// ** AccessibleObject overrides
		//========================================================================

        /// <summary>
        /// Gets the location and size of the accessibility object.
        /// </summary>
		public override Rectangle Bounds
		{
			get
			{
				// get in local coordinates
				Rectangle rect = TopicLink.Bounds;

				// convert to screen coordinates
				return _topicPage.TopicBar.RectangleToScreen(rect);
			}
		}

        /// <summary>
        /// Gets the default action for the link.
        /// </summary>
		public override string DefaultAction
		{
            get
            {
                return "Click";
            }
        }

        /// <summary>
        /// Gets a string that describes the visual appearance of the specified
        /// object.
        /// </summary>
		public override string Description
		{
            get
            {
                return "Topic link";
            }
        }

        /// <summary>
        /// Gets a description of what the object does or how the object is used.
        /// </summary>
		public override string Help
		{
            get
            {
                return "Topic link";
            }
        }

        /// <summary>
        /// Gets the name of the accessible object.
        /// </summary>
		public override string Name
		{
			get
			{
				// The getter returns the text without ampersands but the setter stores the value
				// as given, so a name set with "&" reads back without it.
				return PureText;
			}
			set
			{
				TopicLink.Text = value;
			}
		}

        /// <summary>
        /// Gets the parent of an accessible object.
        /// </summary>
		public override AccessibleObject Parent
		{
			get
			{
				// A new parent wrapper is built on each call, so callers cannot compare parents by
				// reference.
				return new TopicPageAccessibleObject(_topicPage.TopicBar, _topicPage.Index);
			}
		}

        /// <summary>
        /// Gets the role of this accessible object.
        /// </summary>
		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.Link;
			}
        }

        /// <summary>
        /// Gets the state of this accessible object.
        /// </summary>
		public override AccessibleStates State
		{
			get
			{
				return base.State;
			}
		}

        /// <summary>
        /// Gets the value of the accessible object.
        /// </summary>
        /// <remarks>
        /// Intentionally left <code>null</code>.
        /// </remarks>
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

        /// <summary>
        /// Performs the default action associated with this accessible object.
        /// </summary>
		public override void DoDefaultAction()
		{
			// Raises the same click event as a mouse click on the link, passing both page and link
			// so handlers can tell which page it came from.
			_topicPage.TopicBar.RaiseLinkClick(_topicPage, TopicLink);
		}

        /// <summary>
        /// Retrieves the number of children; a link has none.
        /// </summary>
		public override int GetChildCount()
		{
            return 0;
		}

        /// <summary>
        /// Retrieves the specified child; a link has none.
        /// </summary>
		public override AccessibleObject GetChild(int index)
		{
			return null;
		}

        /// <summary>
        /// Retrieves the object that has the keyboard focus.
        /// </summary>
		public override AccessibleObject GetFocused()
		{
			return this;
        }

        /// <summary>
        /// Retrieves the child object at the specified screen coordinates.
        /// </summary>
        /// <param name="x"><see cref="int"/> that represents the screen x-coordinate.</param>
        /// <param name="y"><see cref="int"/> that represents the screen y-coordinate.</param>
		public override AccessibleObject HitTest(int x, int y)
		{
			return base.HitTest(x, y);
		}

        /// <summary>
        /// Navigates to another accessible object.
        /// </summary>
        /// <param name="navdir">One of the AccessibleNavigation values.</param>
		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			switch (navdir)
			{
                case AccessibleNavigation.Next:
                    // Next and Previous move only among links of the same page and return null at
                    // either end, without wrapping to another page.
                    if (_index < _topicPage.Links.Count - 1)
                        return new TopicLinkAccessibleObject(_topicPage, _index + 1);
                    break;
                case AccessibleNavigation.Previous:
                    if (_index > 0)
                        return new TopicLinkAccessibleObject(_topicPage, _index - 1);
                    break;
            }

            // Every other direction, including FirstChild and LastChild, returns null because a
            // link has no children.
            return null;
        }
	}
}
