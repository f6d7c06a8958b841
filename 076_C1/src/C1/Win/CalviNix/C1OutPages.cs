/*
 * Holds the pages of a C1OutBar and keeps its selection in step with changes. check_page lets only
 * C1OutPage objects in, so an added page becomes the selection when none is set. Removing a page
 * shifts or clamps SelectedIndex. Each change repaints the bar unless its fxk or fxl flag is set.
 */
namespace C1.Win.CalviNix {
	using System.ComponentModel;
	using System.Windows.Forms;

	[ListBindable(false)]
	public class C1OutPages: PagedControlsCollectionBase {
		internal C1OutPages(C1OutBar owner):base(owner) {
		}

		internal C1OutBar OwnerBar {
			get {
				return Owner as C1OutBar;
			}
		}
		/// <summary>
		/// Any object that is not a C1OutPage, null included, throws CalviNixException.
		/// </summary>
		protected internal override Control check_page(object o) {
			C1OutPage p = o as C1OutPage;
			if ( p == null ) {
				throw new CalviNixException(UiStrings.OutPageContainerError);
			}
			return p;
		}

		protected internal override void OnPageAdded(Control page) {
			C1OutBar parent = Owner as C1OutBar;

			if ( !parent.fxk ) {
				if ( parent.SelectedPage == null ) {
					parent.SelectedPage = page as C1OutPage;
				}
				parent.Refresh();
			}
		}
		protected internal override void OnPageRemoved(Control page, int pageIdx) {
			C1OutBar parent = Owner as C1OutBar;

			if ( !parent.fxl ) {
				// Keeps the same page selected: if index 3 is selected and page 1 is removed, the
				// selection becomes 2.
				if ( parent.SelectedIndex > pageIdx ) {
					parent.SelectedIndex = parent.SelectedIndex - 1;
				}
				// Clamps to the last index; with an empty collection this sets -1.
				if ( parent.SelectedIndex >= Count ) {
					parent.SelectedIndex = Count - 1;
				}
				parent.Refresh();
			}
		}
		
		protected internal override void EndUpdate() {
			C1OutBar parent = Owner as C1OutBar;

			if ( !parent.fxk ) {
				parent.Refresh();
			}
		}
		public C1OutPage this[int index] {
			get {
				return get_page(index) as C1OutPage;
			}
			set {
				set_page(value, index);      
			}
		}
	}
}
