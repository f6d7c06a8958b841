/*
 * Design-time hot spot over the text area of a docking tab page. A click on a page that is not its
 * parent's selected tab makes it the selected tab and selects it in the designer. Any other click
 * goes to the base handler. The label follows the same test as the click.
 */
namespace C1.Win.CalviNix.Design
{
	internal class DockingTabPageHotSpot : p
	{
		private C1DockingTabPage tabPage;

		public DockingTabPageHotSpot(DesignHost host, GlyphContext context, object component, string text) : base(host, context, component, text)
		{
			tabPage = component as C1DockingTabPage;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public C1DockingTabPage GetTabPage()
		{
			return tabPage;
		}

		protected override System.Drawing.Rectangle[] ComputeRects()
		{
			System.Drawing.Rectangle textRect = System.Drawing.Rectangle.Empty;
			// When the component is not a C1DockingTabPage the field is null, and an empty
			// rectangle is mapped instead.
			if (tabPage != null) {
				textRect = tabPage.TxtRect;
			}
			// The text rectangle is in control coordinates and is converted to adorner coordinates
			// so the hot spot sits over the tab text.
			System.Drawing.Rectangle rect = this.ControlToAdorner(textRect);
			return new System.Drawing.Rectangle[] {rect};
		}

		public override bool OnMouseDown(System.Windows.Forms.MouseButtons button, System.Drawing.Point location)
		{
			try {
				// The cast assumes the parent is a C1DockingTab; any exception in this block makes
				// the method return false.
				if (tabPage != null && tabPage.Parent != null && tabPage != ((C1DockingTab)tabPage.Parent).SelectedTab) {
					((C1DockingTab)tabPage.Parent).SelectedTab = tabPage;
					object[] selection = new object[] {tabPage};
					this.GetHost().j().SetSelectedComponents(selection, System.ComponentModel.Design.SelectionTypes.Auto);
					this.GetContext().l();
					// Returning true reports the click as handled, and the base handler is
					// skipped.
					return true;
				}
				return base.OnMouseDown(button, location);
			} catch {
				return false;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override string GetLabel()
		{
			// Uses the same condition as OnMouseDown, so this label is shown exactly when a click
			// would switch pages.
			if (tabPage != null && tabPage.Parent != null && tabPage != ((C1DockingTab)tabPage.Parent).SelectedTab) {
				return CommandStrings.Design.ClickToSwitchPage;
			}
			return base.GetLabel();
		}
	}
}
