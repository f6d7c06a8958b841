/*
 * Builds the accessibility tree for an OutBar, with twice as many children as pages. The first
 * half are caption objects made fresh per request, and the second half are the pages' own
 * accessible objects. Focus goes to the selected page, and hit testing checks child controls
 * before page captions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class OutBarAccessibleObject : Control.ControlAccessibleObject
	{
		private C1OutBar m_olb;

		public OutBarAccessibleObject(C1OutBar item) : base(item)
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
			return m_olb.Pages.Count * 2;
		}

		public override AccessibleObject GetChild(int index)
		{
			int count = m_olb.Pages.Count;
			// With 2 pages, index 1 is the caption of page 1 and index 3 is Pages[1]'s accessible
			// object (3 - 2 = 1).
			if (index < count)
				return new OutBarCaption(m_olb, index);
			else
				return m_olb.Pages[index - count].AccessibilityObject;
		}

		public override AccessibleObject GetFocused()
		{
			if (m_olb.SelectedPage != null)
				return m_olb.SelectedPage.AccessibilityObject;
			else
				return this;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Point pt = m_olb.PointToClient(new Point(x, y));

			Control targetControl = m_olb.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
			if (targetControl != null)
				return targetControl.AccessibilityObject;

			for (int i = 0; i < m_olb.Pages.Count; i++)
			{
				// CaptionBounds is compared in client coordinates, and the first caption
				// containing the point wins.
				if (m_olb.Pages[i].CaptionBounds.Contains(pt))
					return new OutBarCaption(m_olb, i);
			}
			return base.HitTest(x, y);
		}

		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			// Only FirstChild and LastChild on a bar with pages pick a caption; every other case
			// goes to base.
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
			{
				return new OutBarCaption(m_olb, index);
			}

			return base.Navigate(navdir);
		}
		#endregion
	}
}
