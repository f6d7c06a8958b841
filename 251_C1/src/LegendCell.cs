/*
 * A legend cell wraps one legend content item plus a margin. Measure asks the item for its size
 * inside the margin and records the padded result as DesiredSize. SetBounds only stores the
 * rectangle the layout assigns. ArrangeItem shrinks that rectangle by the margin and hands it to
 * the item, so it depends on SetBounds having run first.
 */
using System;
using C1.FlexMap;
using C1.Win.Interop;

internal sealed class LegendCell
{
	/// <summary>
	/// Uses an all-zero margin.
	/// </summary>
	public LegendCell(ILegendContent item) : this(item, default(Thickness))
	{
	}

	public LegendCell(ILegendContent item, Thickness margin)
	{
		if (item == null)
		{
			throw new ArgumentNullException("item");
		}
		this.Item = item;
		this.Margin = margin;
	}

	public ILegendContent Item
	{
		get
		{
			return this.item;
		}
		private set
		{
			this.item = value;
		}
	}

	public Thickness Margin
	{
		get
		{
			return this.margin;
		}
		private set
		{
			this.margin = value;
		}
	}

	public Size DesiredSize
	{
		get
		{
			return this.desiredSize;
		}
		private set
		{
			this.desiredSize = value;
		}
	}

	public Rect Bounds
	{
		get
		{
			return this.bounds;
		}
		private set
		{
			this.bounds = value;
		}
	}

	/// <summary>
	/// The item gets the available size minus the margin, floored at zero. The margin is added back
	/// and each side clamped to the available size. Example: margin 2 on every side, available
	/// 100x20, item prefers 50x30: result 54x20.
	/// </summary>
	public Size Measure(IMapDevice device, Size availableSize)
	{
		double horizontal = this.Margin.Left + this.Margin.Right;
		double vertical = this.Margin.Top + this.Margin.Bottom;
		Size itemSize = this.Item.GetPreferredSize(device, new Size(Math.Max(availableSize.Width - horizontal, 0.0), Math.Max(availableSize.Height - vertical, 0.0)));
		Size result = new Size(Math.Min(itemSize.Width + horizontal, availableSize.Width), Math.Min(itemSize.Height + vertical, availableSize.Height));
		this.DesiredSize = result;
		return result;
	}

	public void SetBounds(IMapDevice device, Rect bounds)
	{
		this.Bounds = bounds;
	}

	public void ArrangeItem(IMapDevice device)
	{
		// Insets Bounds by the margin on each side, with width and height floored at zero when the
		// margin is larger than the cell.
		Rect fullRect = new Rect(this.Bounds.Left + this.Margin.Left, this.Bounds.Top + this.Margin.Top, Math.Max(this.Bounds.Width - this.Margin.Left - this.Margin.Right, 0.0), Math.Max(this.Bounds.Height - this.Margin.Top - this.Margin.Bottom, 0.0));
		this.Item.ArrangeBounds(device, fullRect);
	}

	private ILegendContent item;

	private Thickness margin;

	private Size desiredSize;

	private Rect bounds;
}
