/// <summary>
/// Builds the on-screen bounds of a design-time adorner for a list view: the constructor stores the
/// view and computes bounds once, and the UpdateBounds override recomputes them by enlarging,
/// clipping and converting the view's rectangle.
/// </summary>
internal class ListAdorner : DesignAdornerBase
{
	private C1.Win.C1List.ListBase.View view;
	public ListAdorner(C1.Win.C1List.ListBase.View view, System.Windows.Forms.Design.Behavior.BehaviorService behaviorService, System.ComponentModel.Design.IComponentChangeService changeService, System.ComponentModel.Design.ISelectionService selectionService, System.ComponentModel.Design.IDesigner designer, System.Windows.Forms.Design.Behavior.Adorner adorner) : base(behaviorService, changeService, selectionService, designer, adorner, new ListDesignBehavior(designer))
	{
		this.view = view;
		// Runs after the view is assigned, because UpdateBounds reads it.
		this.UpdateBounds();
	}
	protected override void UpdateBounds()
	{
		System.Drawing.Rectangle rect = this.view.auh;
		// Adds two item heights, so an ItemHeight of 16 adds 32 pixels before clipping to the
		// client rectangle.
		rect.Height += this.j.ItemHeight * 2;
		rect.Intersect(this.j.ClientRectangle);
		rect = this.j.RectangleToScreen(rect);
		// The rectangle goes to screen coordinates first so it can be mapped into the adorner
		// window.
		System.Drawing.Point location = this.e.ScreenToAdornerWindow(rect.Location);
		System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(location, rect.Size);
		this.c = bounds;
	}
}
