/*
 * Keeps a docking tab's page collection in step with the tab. Each page is type-checked before it
 * enters the base collection, and each added page copies the owner's caption, close, pin and
 * tab-list settings. Removing a page detaches it and moves the selection back. Outside
 * initialization or disposal, both notifications reset the scroll offset and usually refresh the
 * tab. The SetAll methods push one owner setting to every page, and batching is handed to the
 * owning tab.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters;
using System.Xml.Serialization;

using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a strongly typed collection of 
	/// <see cref="C1.Win.CalviNix.C1DockingTabPage"/> objects. 
	/// </summary>
	[Editor(typeof(C1DockingTabPagesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[ListBindable(false)]
	public class C1DockingTabPages : PagedControlsCollectionBase
	{
		internal C1DockingTabPages(C1DockingTab owner) : base(owner)
		{
		}

		protected internal override Control check_page(object o)
		{
			// The as cast turns a wrong type into the library's own exception instead of an
			// InvalidCastException.
			C1DockingTabPage page = o as C1DockingTabPage;
			if(page == null) 
				throw new CalviNixException(UiStrings.DockingTabPageContainerError);

			return page;
		}

		protected internal override void OnPageAdded(Control apage)
		{
			C1DockingTabPage page = apage as C1DockingTabPage;
			C1DockingTab tbl = this.Owner as C1DockingTab;

			page.OwnerTabs = this;
			page.HeaderVisible = tbl.ShowCaption;
			
			page.CloseButtonVisible = tbl.CanCloseTabs;
			// The pin button only hides conditionally when the tab can auto-hide and sits in a
			// command dock; otherwise it is always shown.
			if (tbl.CanAutoHide && tbl.IsDockedInCommandDock)
				page.PinStateValue = C1DockingTabPage.PinState.ShowButton;
			else
				page.PinStateValue = C1DockingTabPage.PinState.ShowButtonAlways;
			page.ListButtonVisible = tbl.ShowTabList;

			if (!tbl.IsInitializing)
			{
				tbl.ResetScrollOffset();
				// If the tab has no visible page after the add, it is hidden and the selection and
				// refresh steps are skipped.
				if (!tbl.HasVisibleTabPages)
				{
					tbl.Visible = false;
					return;
				}

				// A pinned tab with nothing selected adopts the new page.
				if (tbl.IsPinned && tbl.SelectedTab == null)
					tbl.SelectedTab = page;

				tbl.Refresh();
			}
		}

		protected internal override void OnPageRemoved(Control apage, int pageIdx)
		{
			C1DockingTabPage page = apage as C1DockingTabPage;
			C1DockingTab tbl = this.Owner as C1DockingTab;

			page.DetachFromTab();
			page.OwnerTabs = null;

			if (!tbl.IsDisposing)
			{
				tbl.ResetScrollOffset();
				// Keeps the same page selected: with page 3 selected, removing page 1 makes the
				// index 2. Removing the selected page itself leaves the index unchanged.
				if (tbl.SelectedIndex > pageIdx)
					tbl.SelectedIndex = tbl.SelectedIndex - 1;

				tbl.Refresh();
			}
		}

		///<summary> 
		///	Suspends painting until the <see cref="EndUpdate"/> method 
		///	is called. 
		///</summary>
		protected internal override void BeginUpdate()
		{
            this.OwnerTab.BeginUpdate();
		}

		///<summary> 
		///	Resumes painting after the <see cref="BeginUpdate"/> 
		///	method has been called. 
		///</summary>
		protected internal override void EndUpdate()
		{
			this.OwnerTab.EndUpdate();
		}

		internal C1DockingTab OwnerTab
		{
			get { return this.Owner as C1DockingTab; }
		}

		internal void SetPageIndex(C1DockingTabPage aPage, int index)
		{
			if (aPage==null) 
				return;
			// The index is used directly as a position in the owner's Controls, with no
			// suspended-page offset applied.
			OwnerTab.Controls.SetChildIndex(aPage, index); 
		}

		
        internal void SetAllPageModes(C1DockingTabPage.PinState views)
        {
            for (int i = 0; i < this.Count; i++)
                this[i].PinStateValue = views;
        }

		internal void SetAllShowCaptions(bool aFlag)
		{
			for (int i = 0; i < this.Count; i++)
				this[i].HeaderVisible = aFlag;
		}

		internal void SetAllCanCloseTabs(bool aFlag)
		{
			for (int i = 0; i < this.Count; i++)
				this[i].CloseButtonVisible = aFlag;
		}

		internal void SetAllShowTabLists(bool aFlag)
		{
			for (int i = 0; i < this.Count; i++)
				this[i].ListButtonVisible = aFlag;
		}

		/// <summary>
		/// Indexer that return C1DockingTabPage
		/// </summary>
        public C1DockingTabPage this[int index]
		{
			get { return this.get_page(index) as C1DockingTabPage; }
			set { this.set_page(value, index); }
		}
	}
}
