using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Accessibility object for the <see cref="C1OutBar"/>.
	/// </summary>
	internal class OutBarAccessibleObject : Control.ControlAccessibleObject
	{
		//========================================================================
		// ** Fields
		//========================================================================

		private C1OutBar _outBar;

		//========================================================================
		// ** Constructor
		//========================================================================

        /// <summary>
        /// Creates a new instance of <see cref="OutBarAccessibleObject"/>.
        /// </summary>
        /// <param name="outBar"><see cref="C1OutBar"/> to make accessible.</param>
		public OutBarAccessibleObject(C1OutBar outBar) : base(outBar) 
		{
			_outBar = outBar;
		}

        //========================================================================
		// ** AccessibleObject overrides
		//========================================================================

        /// <summary>
        /// Gets the role of this accessible object.
        /// </summary>
		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.PageTabList;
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

		//========================================================================
		// ** AccessibleObject overrides
		//========================================================================

        /// <summary>
        /// Gets or sets the value of an accessible object.
        /// </summary>
        /// <remarks>
        /// Intentionally left <code>null</code>.
        /// </remarks>
		public override string Value		
		{
			get { return null; }
			set {}
		}

        /// <summary>
        /// Retrieves the number of children belonging to an accessible object.
        /// </summary>
		public override int GetChildCount()
		{
            // Children are laid out as all caption tabs first, then all page controls, so the
            // count is twice the page count; with 3 pages, 0 to 2 are tabs and 3 to 5 are pages.
            return _outBar.Pages.Count * 2;
		}

        /// <summary>
        /// Retrieves the specified child object of the accessible object.
        /// </summary>
        /// <param name="index">Child to retrieve.</param>
		public override AccessibleObject GetChild(int index)
		{
            int nPages = _outBar.Pages.Count;
            
            if (index < nPages)
            {
                return new OutBarTabAccessibleObject(_outBar, index);
            }

            // Indexes at or above the page count map back to a page by subtracting it; for 3
            // pages, index 4 yields page 1. An index of 6 or more is out of range.
            return _outBar.Pages[index - nPages].AccessibilityObject;
		}

        /// <summary>
        /// Retrieves the object that has the keyboard focus.
        /// </summary>
		public override AccessibleObject GetFocused()
		{
            // Focus is reported on the selected page rather than its caption tab.
            if (_outBar.SelectedPage != null)
            {
                return _outBar.SelectedPage.AccessibilityObject;
            }

            return this;
        }

        /// <summary>
        /// Retrieves the child object at the specified screen coordinates.
        /// </summary>
        /// <param name="x"><see cref="int"/> that represents the screen x-coordinate.</param>
        /// <param name="y"><see cref="int"/> that represents the screen y-coordinate.</param>
		public override AccessibleObject HitTest(int x, int y)
		{
			Point pt = _outBar.PointToClient(new Point(x, y));

            // Child controls are checked first; invisible and transparent ones are skipped so a
            // hidden page does not swallow the hit.
            Control ctrl = _outBar.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);

            if (ctrl != null)
            {
                return ctrl.AccessibilityObject;
            }

            // none of the controls -- user might have hit the caption rectangle
            for (int i = 0; i < _outBar.Pages.Count; i++)
            {
                // Captions are not controls, so a point not over any page control is tested
                // against each caption rectangle in client coordinates.
                if (_outBar.Pages[i].CaptionBounds.Contains(pt))
                {
                    return new OutBarTabAccessibleObject(_outBar, i);
                }
            }

			return base.HitTest(x, y);
		}
		
        /// <summary>
        /// Navigates to another accessible object.
        /// </summary>
        /// <param name="navdir">One of the AccessibleNavigation values.</param>
		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
            int index = -1;

            switch (navdir)
            {
				case AccessibleNavigation.FirstChild:
                    // FirstChild and LastChild land on caption tabs, never on page controls; with
                    // no pages the request falls through to the base class.
                    if (_outBar.Pages.Count > 0)
                        index = 0;
                    break;
				case AccessibleNavigation.LastChild:
                    if (_outBar.Pages.Count > 0)
                        index = _outBar.Pages.Count - 1;
                    break;
            }

            if (index != -1)
                return new OutBarTabAccessibleObject(_outBar, index);

            return base.Navigate(navdir);
		}
	}

	/// <summary>
	/// The accessible object for page captions (tabs).
	/// </summary>
	internal class OutBarTabAccessibleObject : AccessibleObject
	{
		//========================================================================
		// ** Fields
		//========================================================================

		private C1OutBar _outBar;
		/// <summary>
		/// The tab is identified only by its index into Pages, looked up on each access.
		/// </summary>
		private int _index = -1;

		//========================================================================
		// ** Constructor
		//========================================================================

        /// <summary>
        /// Creates a new instance of <see cref="OutBarTabAccessibleObject"/>.
        /// </summary>
        /// <param name="outBar"><see cref="C1OutBar"/> page belongs to.</param>
        /// <param name="index">The index of the tab in the parent's collection.</param>
		public OutBarTabAccessibleObject(C1OutBar outBar, int index) 
		{
			_outBar = outBar;
			_index = index;
		}

		//========================================================================
		// ** object model
		//========================================================================

        /// <summary>
        /// The out page itself.
        /// </summary>
		private C1OutPage OutPage
		{
            get
            {
                return _outBar.Pages[_index];
            }
        }

        /// <summary>
        /// The out page's text with ampersand removed.
        /// </summary>
		private string PureText
		{
            get
            {
                // Same rule as the other wrappers: all ampersands removed, including doubled ones.
                return OutPage.Text.Replace("&", string.Empty);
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
				Rectangle rect = OutPage.CaptionBounds;

				// convert to screen coordinates
				return _outBar.RectangleToScreen(rect);
			}
		}

        /// <summary>
        /// Gets the default action for the tab.
        /// </summary>
		public override string DefaultAction
		{
            get
            {
                return "Press";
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
                return "Out page caption";
            }
        }

        /// <summary>
        /// Gets a description of what the object does or how the object is used.
        /// </summary>
		public override string Help
		{
            get
            {
                return "Out page caption";
            }
        }

        /// <summary>
        /// Gets the name of the accessible object.
        /// </summary>
		public override string Name
		{
			get
			{
				return PureText;
			}
			set
			{
				OutPage.Text = value;
			}
		}

        /// <summary>
        /// Gets the parent of an accessible object.
        /// </summary>
		public override AccessibleObject Parent
		{
			get
			{
                return _outBar.AccessibilityObject;
			}
		}

        /// <summary>
        /// Gets the role of this accessible object.
        /// </summary>
		public override AccessibleRole Role
		{
			get
			{
                return AccessibleRole.PageTab;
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
            // Pressing a caption selects its page through SelectedIndex, as clicking the caption
            // would.
            _outBar.SelectedIndex = _index;
		}

        /// <summary>
        /// Retrieves the number of children; a caption has none.
        /// </summary>
		public override int GetChildCount()
		{
            return 0;
		}

        /// <summary>
        /// Retrieves the specified child; a caption has none.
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
            // Bounds is already in screen coordinates, so it is tested directly against the screen
            // point passed in.
            if (Bounds.Contains(x, y))
            {
                return this;
            }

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
                case AccessibleNavigation.FirstChild:
				case AccessibleNavigation.LastChild:
                    // Both FirstChild and LastChild lead to the page the caption belongs to,
                    // treating the page as the caption's only child even though GetChildCount
                    // reports none.
                    return OutPage.AccessibilityObject;
				case AccessibleNavigation.Previous:
                    // Previous and Next move between caption tabs only; at either end the request
                    // goes to the base class.
                    if (_index > 0)
                        return new OutBarTabAccessibleObject(_outBar, _index - 1);
                    break;
                case AccessibleNavigation.Next:
                    if (_index < _outBar.Pages.Count - 1)
                        return new OutBarTabAccessibleObject(_outBar, _index + 1);
                    break;
            }

            return base.Navigate(navdir);
		}
	}
}
