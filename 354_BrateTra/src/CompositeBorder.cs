/*
 * Stacks two borders so they paint as one: Inner paints along the edges of the given bounds, Outer
 * paints inside the rectangle that Inner's margins leave, and the combined margins are the
 * per-side sums. PrependBorder and AppendBorder grow the stack by nesting new composites, and the
 * ownership flags decide which parts Dispose releases.
 */
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.BrateTra;

#region CompositeBorder
internal class CompositeBorder : BorderInfo
{
	internal BorderInfo Inner;
	internal BorderInfo Outer;
	bool _innerOwned;
	bool _outerOwned;
	bool _disposed = false;

	protected CompositeBorder()
	{
	}
	internal CompositeBorder(BorderInfo inner, BorderInfo outer)
	{
		this.Inner = inner;
		this.Outer = outer;
	}

	/// <summary>
	/// Keeps its own disposed flag, then lets BorderInfo release its brushes; a composite built
	/// through these constructors has no brushes of its own.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		// Check to see if Dispose has already been called.
		if (this._disposed)
		{
			return;
		}
		if (disposing)
		{
			// Dispose only the borders created by this instance.
			if (this.Inner != null && this._innerOwned)
			{
				this.Inner.Dispose();
			}
			if (this.Outer != null && this._outerOwned)
			{
				this.Outer.Dispose();
			}
		}
		this._disposed = true;
		base.Dispose(disposing);
	}

	protected bool InnerOwned
	{
		get { return this._innerOwned; }
		set { this._innerOwned = value; }
	}
	protected bool OuterOwned
	{
		get { return this._outerOwned; }
		set { this._outerOwned = value; }
	}

	/// <summary>
	/// The new border goes at the outer edge. An existing Inner is wrapped with it in a new
	/// composite, which this instance owns but which does not own either of its parts, so disposing
	/// releases only the wrapper.
	/// </summary>
	internal void PrependBorder(BorderInfo border)
	{
		if (this.Inner == null)
		{
			this.Inner = border;
			this._innerOwned = false;
		}
		else
		{
			this.Inner = new CompositeBorder(border, this.Inner);
			this._innerOwned = true;
		}
	}
	/// <summary>
	/// Mirrors PrependBorder: the new border ends up innermost.
	/// </summary>
	internal void AppendBorder(BorderInfo border)
	{
		if (this.Outer == null)
		{
			this.Outer = border;
			this._outerOwned = false;
		}
		else
		{
			this.Outer = new CompositeBorder(this.Outer, border);
			this._outerOwned = true;
		}
	}

	/// <summary>
	/// Both Inner and Outer must be set. Example: Inner (0,1,0,1) plus Outer (1,0,1,0) gives 1 on
	/// every side.
	/// </summary>
	public override Margins CloneMargins()
	{
		Margins innerMargins = this.Inner.CloneMargins();
		Margins outerMargins = this.Outer.CloneMargins();
		return new Margins(innerMargins.Left + outerMargins.Left, innerMargins.Right + outerMargins.Right,
			innerMargins.Top + outerMargins.Top, innerMargins.Bottom + outerMargins.Bottom);
	}

	/// <summary>
	/// swapSides is not passed on; both parts draw with it false.
	/// </summary>
	public override void Draw(Graphics dc, Rectangle bounds, bool right2left, bool swapColors, bool swapSides = false, DrawColorMode mode = DrawColorMode.Color)
	{
		// the outer border is drawn inside the area left by the inner one
		this.Inner.Draw(dc, bounds, right2left, swapColors, false, mode);
		bounds = this.Inner.GetInnerRect(bounds, right2left);
		this.Outer.Draw(dc, bounds, right2left, swapColors, false, mode);
	}
}
#endregion
