/*
 * Builds the accessibility tree for a docking tab control and its tab headers. The control reports
 * twice as many children as it has pages. The first half are header objects built fresh on each
 * request, and the second half are the page controls' own accessible objects. A header holds only
 * the control and a page index and re-reads the page at that index on each access. Headers step
 * among each other by index and send first and last child to the page they label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class DockingTabAccessibleObject : Control.ControlAccessibleObject
	{
		private C1DockingTab m_dkg;

		public DockingTabAccessibleObject(C1DockingTab item)
			: base(item)
		{
			this.m_dkg = item;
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
			return m_dkg.TabPages.Count * 2;
		}

		public override AccessibleObject GetChild(int index)
		{
			int count = m_dkg.TabPages.Count;
			// Example: 3 pages give 6 children. Index 1 yields the header of page 1, and index 4
			// yields TabPages[1]'s own accessible object (4 - 3 = 1).
			if (index < count)
				return new DockingTabPageAccessibleObject(m_dkg, index);
			else
				return m_dkg.TabPages[index - count].AccessibilityObject;
		}

		public override AccessibleObject GetFocused()
		{
			// The selected page's control holds focus; with no selection the tab control answers
			// for itself.
			if (m_dkg.SelectedTab != null)
				return m_dkg.SelectedTab.AccessibilityObject;
			else
				return this;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Point pt = m_dkg.PointToClient(new Point(x, y));

			// Page contents are tested before tab headers, skipping invisible and transparent
			// children. Both tests use the client point converted above.
			Control targetControl = m_dkg.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
			if (targetControl != null)
				return targetControl.AccessibilityObject;

			for (int i = 0; i < m_dkg.TabPages.Count; i++)
			{
				if (m_dkg.TabPages[i].TabBounds.Contains(pt))
					return new DockingTabPageAccessibleObject(m_dkg, i);
			}
			return base.HitTest(x, y);
		}

		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			// -1 means no header was chosen. Only FirstChild and LastChild on a control with pages
			// pick one; every other case goes to base.
			int index = -1;
			switch (navdir)
			{
				case AccessibleNavigation.FirstChild:
					if (m_dkg.TabPages.Count > 0)
						index = 0;
					break;
				case AccessibleNavigation.LastChild:
					if (m_dkg.TabPages.Count > 0)
						index = m_dkg.TabPages.Count - 1;
					break;
			}

			if (index != -1)
			{
				return new DockingTabPageAccessibleObject(m_dkg, index);
			}
			return base.Navigate(navdir);
		}
		#endregion
	}

	internal class DockingTabPageAccessibleObject : AccessibleObject
	{
		private C1DockingTab m_olb;
		/// <summary>
		/// Position in TabPages; the page at this position is looked up again on each access.
		/// </summary>
		private int m_index = -1;

		public DockingTabPageAccessibleObject(C1DockingTab item, int index)
		{
			m_olb = item;
			m_index = index;
		}

		private C1DockingTabPage Item
		{
			get
			{
				return m_olb.TabPages[m_index];
			}
		}

		private string GetName()
		{
			return Item.Text.Replace("&", string.Empty);
		}

		#region Overridable Member Overrides

		public override Rectangle Bounds
		{
			get
			{
				// TabBounds is in the tab control's client coordinates.
				Rectangle rc = Item.TabBounds;
				return m_olb.RectangleToScreen(rc);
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
				return "Page tab";
			}
		}

		public override string Help
		{
			get
			{
				return "Page tab";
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
				Item.Text = value;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				return m_olb.AccessibilityObject;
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
				// Every header is focusable and selectable, and the selected page's header adds
				// Selected and Focused.
				AccessibleStates states = AccessibleStates.Focusable | AccessibleStates.Selectable;
				if (Item.IsSelected)
				{
					states |= AccessibleStates.Selected | AccessibleStates.Focused;
				}
				return states;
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
			// Pressing a header selects its page by index.
			m_olb.SelectedIndex = m_index;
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
			if (this.Bounds.Contains(x, y))
				return this;

			return base.HitTest(x, y);
		}

		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			// FirstChild and LastChild both lead to the page control the header labels. With 3
			// tabs, index 2 has no Next (2 is not less than 2) and index 0 has no Previous, so
			// those cases fall to base.
			switch (navdir)
			{
				case AccessibleNavigation.FirstChild:
				case AccessibleNavigation.LastChild:
					return Item.AccessibilityObject;
				case AccessibleNavigation.Previous:
					if (m_index > 0)
						return new DockingTabPageAccessibleObject(m_olb, m_index - 1);
					break;
				case AccessibleNavigation.Next:
					if (m_index < m_olb.TabPages.Count - 1)
						return new DockingTabPageAccessibleObject(m_olb, m_index + 1);
					break;
			}
			return base.Navigate(navdir);
		}
		#endregion
	}
}
