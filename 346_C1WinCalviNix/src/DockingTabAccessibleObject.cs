using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Accessibility object for the <see cref="C1DockingTab"/>.
	/// </summary>
	internal class DockingTabAccessibleObject : Control.ControlAccessibleObject
	{
		//========================================================================
		// ** Fields
		//========================================================================

		private C1DockingTab _dockingTab;

		//========================================================================
		// ** Constructor
		//========================================================================

        /// <summary>
        /// Creates a new instance of <see cref="DockingTabAccessibleObject"/>.
        /// </summary>
        /// <param name="dockingTab"><see cref="C1DockingTab"/> to make accessible.</param>
        public DockingTabAccessibleObject(C1DockingTab dockingTab) : base(dockingTab) 
		{
			_dockingTab = dockingTab;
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
            // Same layout as the outlook bar: all tabs first, then all tab pages, so the count is
            // twice the page count.
            return _dockingTab.TabPages.Count * 2;
		}

        /// <summary>
        /// Retrieves the specified child object of the accessible object.
        /// </summary>
        /// <param name="index">Child to retrieve.</param>
        public override AccessibleObject GetChild(int index)
		{
            int nPages = _dockingTab.TabPages.Count;
            
            if (index < nPages)
            {
                return new DockingTabTabAccessibleObject(_dockingTab, index);
            }

            // For 4 pages, index 5 returns the accessibility object of TabPages[1]; indexes of 8
            // or more are out of range.
            return _dockingTab.TabPages[index - nPages].AccessibilityObject;
		}

        /// <summary>
        /// Retrieves the object that has the keyboard focus.
        /// </summary>
        public override AccessibleObject GetFocused()
		{
            // Focus is reported on the selected tab page itself rather than its tab.
            if (_dockingTab.SelectedTab != null)
            {
                return _dockingTab.SelectedTab.AccessibilityObject;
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
			Point pt = _dockingTab.PointToClient(new Point(x, y));

            // Page controls are tested before tab headers; invisible and transparent children are
            // skipped.
            Control ctrl = _dockingTab.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);

            if (ctrl != null)
            {
                return ctrl.AccessibilityObject;
            }

            for (int i = 0; i < _dockingTab.TabPages.Count; i++)
            {
                // Tab headers are not controls, so their bounds are checked in client coordinates
                // after the control test finds nothing.
                if (_dockingTab.TabPages[i].TabBounds.Contains(pt))
                {
                    return new DockingTabTabAccessibleObject(_dockingTab, i);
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
                    // With no pages, FirstChild and LastChild fall through to the base class.
                    if (_dockingTab.TabPages.Count > 0)
                        index = 0;
                    break;
				case AccessibleNavigation.LastChild:
                    if (_dockingTab.TabPages.Count > 0)
                        index = _dockingTab.TabPages.Count - 1;
                    break;
            }

            if (index != -1)
                return new DockingTabTabAccessibleObject(_dockingTab, index);

            return base.Navigate(navdir);
		}
	}

	/// <summary>
	/// The accessible object for page tabs.
	/// </summary>
	internal class DockingTabTabAccessibleObject : AccessibleObject
	{
		//========================================================================
		// ** Fields
		//========================================================================

		private C1DockingTab _dockingTab;
		/// <summary>
		/// Identifies the tab by index only; removing pages can shift which page this refers to or
		/// put it out of range.
		/// </summary>
		private int _index = -1;

		//========================================================================
		// ** Constructor
		//========================================================================

        /// <summary>
        /// Creates a new instance of <see cref="DockingTabTabAccessibleObject"/>.
        /// </summary>
        /// <param name="dockingTab"><see cref="C1DockingTab"/> page belongs to.</param>
        /// <param name="index">The index of the tab in the parent's collection.</param>
        public DockingTabTabAccessibleObject(C1DockingTab dockingTab, int index) 
		{
			_dockingTab = dockingTab;
			_index = index;
		}

		//========================================================================
		// ** object model
		//========================================================================

        /// <summary>
        /// The tab page itself.
        /// </summary>
        private C1DockingTabPage TabPage
		{
            get
            {
                return _dockingTab.TabPages[_index];
            }
        }

        /// <summary>
        /// The tab's text with ampersand removed.
        /// </summary>
		private string PureText
		{
			get
			{
				// All ampersands are dropped, so a doubled "&&" meant as a literal ampersand is
				// also lost.
				return TabPage.Text.Replace("&", string.Empty);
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
				Rectangle rect = TabPage.TabBounds;

				// convert to screen coordinates
				return _dockingTab.RectangleToScreen(rect);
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
                return "Page tab";
            }
        }

		/// <summary>
		/// Gets a description of what the object does or how the object is used.
		/// </summary>
		public override string Help
		{
            get
            {
                return "Page tab";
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
				TabPage.Text = value;
			}
		}

        /// <summary>
        /// Gets the parent of an accessible object.
        /// </summary>
		public override AccessibleObject Parent
		{
			get
			{
                return _dockingTab.AccessibilityObject;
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
                // Unlike the other wrappers this state does not start from base.State; every tab
                // is focusable and selectable, and only the selected one adds Selected and
                // Focused.
                AccessibleStates state = AccessibleStates.Focusable | AccessibleStates.Selectable;

                if (TabPage.IsSelected)
                {
                    state |= AccessibleStates.Selected | AccessibleStates.Focused;
                }

                return state;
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
            // Pressing the tab selects its page by index.
            _dockingTab.SelectedIndex = _index;
		}

        /// <summary>
        /// Retrieves the number of children; a tab has none.
        /// </summary>
		public override int GetChildCount()
		{
            return 0;
		}

        /// <summary>
        /// Retrieves the specified child; a tab has none.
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
                    // FirstChild and LastChild both lead to the tab's own page.
                    return TabPage.AccessibilityObject;
				case AccessibleNavigation.Previous:
                    if (_index > 0)
                        return new DockingTabTabAccessibleObject(_dockingTab, _index - 1);
                    break;
                case AccessibleNavigation.Next:
                    if (_index < _dockingTab.TabPages.Count - 1)
                        return new DockingTabTabAccessibleObject(_dockingTab, _index + 1);
                    break;
            }

            return base.Navigate(navdir);
		}
	}
}
