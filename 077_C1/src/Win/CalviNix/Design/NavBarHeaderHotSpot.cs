/*
 * Design-time hot spot over a nav bar's header. A click is handled only when the nav bar has a
 * selected button, which is passed to the base's a method before the base handler runs.
 */
namespace C1.Win.CalviNix.Design
{
	internal class NavBarHeaderHotSpot : p
	{
		private C1NavBar navBar;

		public NavBarHeaderHotSpot(DesignHost host, GlyphContext context, object component, string text) : base(host, context, component, text)
		{
			navBar = component as C1NavBar;
		}

		protected override System.Drawing.Rectangle[] ComputeRects()
		{
			System.Drawing.Rectangle headerRect = navBar.HeaderRect;
			// Shrinks the header by two pixels on every side: a 100x20 header at (0,0) becomes
			// 96x16 at (2,2).
			headerRect.Inflate(-2, -2);
			System.Drawing.Rectangle rect = this.ControlToAdorner(headerRect);
			return new System.Drawing.Rectangle[] {rect};
		}

		public override bool OnMouseDown(System.Windows.Forms.MouseButtons button, System.Drawing.Point location)
		{
			if (navBar.SelectedButton != null) {
				this.a(navBar.SelectedButton);
				return base.OnMouseDown(button, location);
			}
			// With no selected button the click is reported as unhandled.
			return false;
		}
	}
}
