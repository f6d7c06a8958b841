using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Specify how each item inside the OutPages collection should appear.
	/// </summary>
	[ListBindable(false)]
	[Editor(typeof(C1OutPagesCollectionEditor), typeof(UITypeEditor))]
	public class C1OutPages : PagedControlsCollectionBase
	{
		internal C1OutPages(C1OutBar c1OutBar) : base(c1OutBar)
		{
		}

		internal C1OutBar Owner
		{
			get
			{
				return base.Owner as C1OutBar;
			}
		}

		protected internal override Control check_page(object o)
		{
			C1OutPage op = o as C1OutPage;
			if (!(o is C1OutPage))
			{
				throw new CalviNixException(CommandStrings.Strings.OnlyOutPagesInOutPages);
			}
			return op;
		}

		protected internal override void OnPageAdded(System.Windows.Forms.Control page)
		{
			C1OutBar ob = Owner as C1OutBar;
			// While the owner is initializing, no page is auto-selected and no refresh happens;
			// only the first page added afterwards becomes selected.
			if ((ob != null) && !ob.Initializing)
			{
				if (ob.SelectedPage == null)
				{
					ob.SelectedPage = page as C1OutPage;
				}
				ob.Refresh();
			}
		}

		protected internal override void OnPageRemoved(Control page, int pageIdx)
		{
			var outBar = Owner as C1OutBar;
			if (outBar != null && !outBar.IsDisposing)
			{
				// Shift the selection down when a page before it is removed, so the same page
				// stays selected. Example: selected 3, page 1 removed, selected becomes 2.
				if (outBar.SelectedIndex > pageIdx)
				{
					outBar.SelectedIndex--;
				}
				// Removing the last page while it is selected leaves the index past the end; clamp
				// to the new last page, which is -1 once the collection is empty.
				if (outBar.SelectedIndex >= Count)
				{
					outBar.SelectedIndex = Count - 1;
				}
				outBar.Refresh();
			}
		}

		#region Begin Update / End Update
		/// <summary>
		/// Begin update layout.
		/// Use it along with _pages.EndUpdate() to improve performance.
		/// Don't forget to call EndUpdate().
		/// </summary>
		protected internal override void BeginUpdate()
		{
			// Skipped during initialization; EndUpdate checks the same flag, so the calls stay
			// paired as long as the flag does not change in between.
			if (!Owner.Initializing)
				Owner.BeginUpdate();
		}

		/// <summary>
		/// Let the layout update itself.
		/// It does all that is needed to layout the controls is order
		/// that adjustments to the layout match the code end.
		/// </summary>
		protected internal override void EndUpdate()
		{
			if (!Owner.Initializing)
				Owner.EndUpdate();
		}
		#endregion

		/// <include file='CodeDoc/C1OutPages.xml' path='//Member[@name="P:C1.Win.CalviNix.C1OutPages.Item(System.Int32)"]/*'/>
		public new C1OutPage this[int index]
		{
			get
			{
				return get_page(index) as C1OutPage;
			}
			set
			{
				set_page(value, index);
			}
		}

		/// <include file='CodeDoc/C1OutPages.xml' path='//Member[@name="P:C1.Win.CalviNix.C1OutPages.Item(System.String)"]/*'/>
		public C1OutPage this[string key]
		{
			get
			{
				// A null or empty key always yields null, never the first unnamed page.
				if (!string.IsNullOrEmpty(key))
				{
					var index = IndexOfKey(key);
					if (index >= 0)
					{
						return this[index];
					}
				}
				return null;
			}
		}

		/// <include file='CodeDoc/C1OutPages.xml' path='//Member[@name="M:C1.Win.CalviNix.C1OutPages.IndexOfKey(System.String)"]/*'/>
		public int IndexOfKey(string key)
		{
			if (!string.IsNullOrEmpty(key))
			{
				for (int i = 0; i < Count; i++)
				{
					// Names match ignoring case, and the first match wins when names repeat.
					if (string.Compare(this[i].Name, key, System.StringComparison.OrdinalIgnoreCase) == 0)
						return i;
				}
			}
			return -1;
		}
	}
}
