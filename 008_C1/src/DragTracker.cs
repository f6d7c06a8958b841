using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Implements mouse dragging of a control using uniform capturing of background.
/// </summary>
class DragTracker : SelectionOverlay
{
	private readonly Point clickPoint;
	private Rectangle initialRectangle;
	private Point initialLocation;
	private bool initial = true;
	
	public DragTracker(Control control, Point clickPoint) : base(control, null)
	{
		this.clickPoint = clickPoint;
	}
	
	/// <summary>
	/// Without immediate, this only moves the dashed outline. With immediate, it places the control
	/// and frees the captures: Anchor (5,3) and point (100,50) give Location (95,47).
	/// </summary>
	public void MoveTo(Point point, bool immediate)
	{
		// The field is cleared before branching, so only the first call starts from the host's
		// bounds.
		bool initial = this.initial;
		this.initial = false;
		if (!initial)
		{
			// restore background at the old place
			DrawEdges(InitialRectangle);
	
			// offset to the new location
			Point size = new Point(point.X - InitialLocation.X, point.Y - InitialLocation.Y);
			Rectangle ResizedBounds = InitialRectangle;
			ResizedBounds.Offset(size);
			
			// start rewriting to the new place
			InitialRectangle = ResizedBounds;
		}
		else
		{
			// start from the control's current place
			InitialRectangle = GetHost().Bounds;
		}
		// The next call offsets the outline by the distance from this point.
		InitialLocation = point;
		
		if (!immediate)
		{
			// we are preparing for the next repositioning.
			//	- save the background under the rubber band
			//	- draw the rubber band
			UpdateEdges(InitialRectangle);
			DrawBorder(InitialRectangle);
			return;
		}

		// do the update immediately
		GetHost().Location = new Point(
			point.X - Anchor.X,
			point.Y - Anchor.Y);

		// release drawing resources
		Release();
	}
	
	internal Point Anchor
	{
		get { return clickPoint; }
	}

	private Rectangle InitialRectangle
	{
		get { return initialRectangle; }
		set { initialRectangle = value; }
	}
	
	private Point InitialLocation
	{
		get { return initialLocation; }
		set { initialLocation = value; }
	}
}
