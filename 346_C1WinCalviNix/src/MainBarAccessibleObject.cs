using System;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Base class for accessibility object for the bars.
	/// </summary>
	internal abstract class MainBarAccessibleObject : Control.ControlAccessibleObject
	{
		//========================================================================
		// ** Fields
		//========================================================================

		IBarInternal _bar;

		//========================================================================
		// ** Constructor
		//========================================================================

        /// <summary>
        /// Creates a new instance of <see cref="MainBarAccessibleObject"/>.
        /// </summary>
        /// <param name="bar">Control to make accessible.</param>
        /// <param name="name">The name of the accessible object.</param>
        public MainBarAccessibleObject(Control bar, string name) : base(bar) 
		{
			// Name is set before _bar is assigned; it is a fixed label given by each subclass.
			Name = name;
			// This constructor requires the control itself to implement IBarInternal; otherwise
			// the cast throws. The second overload takes the interface separately.
			_bar = (IBarInternal)bar;
		}

        /// <summary>
        /// Creates a new instance of <see cref="MainBarAccessibleObject"/>.
        /// </summary>
        /// <param name="ctrl">Control to make accessible.</param>
        /// <param name="bar"><see cref="IBarInternal"/> interface.</param>
        /// <param name="name">The name of the accessible object.</param>
        public MainBarAccessibleObject(Control ctrl, IBarInternal bar, string name) : base(ctrl) 
		{
			Name = name;
			_bar = bar;
		}

        /// <summary>
        /// Gets the role of this accessible object.
        /// </summary>
        public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.MenuBar;
			}
        }

        /// <summary>
        /// Gets the state of this accessible object.
        /// </summary>
		public override AccessibleStates State
		{
			get
			{
				AccessibleStates state = base.State;

				// A bar counts as focused and hot-tracked only while it is on top of the current
				// command stack.
				if (CalviNixStack.CurrentStack.Top == Owner)
					state |= AccessibleStates.Focused | AccessibleStates.HotTracked;

				return state;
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
            // Children are the visible links only, while Navigate uses the full CommandLinks
            // collection, so the two index spaces can differ when links are hidden.
            return _bar.VisibleLinks.Count;
		}

        /// <summary>
        /// Retrieves the specified child object of the accessible object.
        /// </summary>
        /// <param name="index">Child to retrieve.</param>
		public override AccessibleObject GetChild(int index)
		{
			return _bar.VisibleLinks[index].AccessibilityObject;
		}

        /// <summary>
        /// Retrieves the object that has the keyboard focus.
        /// </summary>
		public override AccessibleObject GetFocused()
		{
            // A bar not on the current command stack reports no focus at all.
            if (!CalviNixStack.CurrentStack.Contains(Owner))
                return null;

			if (CalviNixStack.CurrentStack.Top == Owner)
                return this;

            // When the bar is on the stack but not on top, focus is reported on its current link,
            // if any.
            CalviNixLink cl = _bar.BarAddIn.CurrentCL;

            if (cl != null)
            {
                return cl.AccessibilityObject;
            }

            return null;
        }

        /// <summary>
        /// Retrieves the child object at the specified screen coordinates.
        /// </summary>
        /// <param name="x"><see cref="int"/> that represents the screen x-coordinate.</param>
        /// <param name="y"><see cref="int"/> that represents the screen y-coordinate.</param>
        public override AccessibleObject HitTest(int x, int y)
		{
            // Hit testing is done against command links in screen coordinates before falling back
            // to the control's own test.
            CalviNixLink cl = _bar.BarAddIn.CommandLinkAtScreenPoint(x, y);
            
            if (cl != null)
			{
				return cl.AccessibilityObject;
			}

			return base.HitTest(x, y);
		}

        /// <summary>
        /// Navigates to another accessible object.
        /// </summary>
        /// <param name="navdir">One of the AccessibleNavigation values.</param>
        public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
            CalviNixLink cl = null;

			switch (navdir)
			{
				case AccessibleNavigation.FirstChild:
                    // FirstChild and LastChild come from CommandLinks, including hidden links; an
                    // empty bar falls through to the base class.
                    if (_bar.CommandLinks.Count > 0) 
						cl = _bar.CommandLinks[0];
                    break;
				case AccessibleNavigation.LastChild:
                    if (_bar.CommandLinks.Count > 0) 
						cl = _bar.CommandLinks[_bar.CommandLinks.Count - 1];
                    break;
			}

			if (cl != null) 
			{
				return cl.AccessibilityObject;
			}
			
			return base.Navigate(navdir);
		}
	}
}
