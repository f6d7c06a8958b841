/*
 * Lays out and draws a map legend as a caption docked to one side of a block of legend entries.
 * The constructor wraps the legend's title in a TitleItem and converts the legend into the form
 * that LegendRenderer draws. MeasureContent and RenderContent divide the area the same way by the
 * title's dock position: the title takes its preferred size along the docked edge, and the entries
 * get what is left, clamped at zero. Before drawing, OverrideBounds can move the entries block by
 * the style alignment, and it mirrors that position for right-to-left layout.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using C1.Win.Interop;
using C1.Win.Map;
using Size = C1.Win.Interop.Size;

[SuppressMessage("ReSharper", "ArrangeThisQualifier")]
internal class LegendRenderer2 : VisualItemRenderer
{
	private readonly MapLegend _obj;
	private readonly TitleItem _title;
	private readonly LegendRenderer _legend;

	public LegendRenderer2(MapLegend parent)
		: base (parent)
	{
		_obj = parent;
		_title = new TitleItem(_obj.Title);
		// The entries renderer is built once from the converted legend and is reused by every
		// later measure and draw.
		C1.FlexMap.MapLegend legend = new MapLegendConverter().ConvertLegend(_obj);
		_legend = new LegendRenderer(legend);
	}

	protected override SizeF MeasureContent(MapRenderContext args, SizeF proposedSize)
	{
		SizeF titleSize = _title.GetPreferredSize(args, proposedSize);

		// Space offered to the entries: a Top or Bottom title takes away its height, a Left or
		// Right title takes away its width, and any other position leaves the whole proposed size.
		// For example, a proposed size of 200x150 with a 20-high title docked Top gives the
		// entries 200x130.
		SizeF entriesProposedSize;
		switch (_obj.Title.Position)
		{
			case System.Windows.Forms.DockStyle.Top:
			case System.Windows.Forms.DockStyle.Bottom:
				entriesProposedSize = new SizeF(proposedSize.Width, Math.Max(0f, proposedSize.Height - titleSize.Height));
				break;
			case System.Windows.Forms.DockStyle.Right:
			case System.Windows.Forms.DockStyle.Left:
				entriesProposedSize = new SizeF(Math.Max(0f, proposedSize.Width - titleSize.Width), proposedSize.Height);
				break;
			default:
				entriesProposedSize = proposedSize;
				break;
		}

		Size entriesSize = _legend.Measure(args.Host, (Size)entriesProposedSize);

		float w;
		float h;
		// Stacked positions add the two sizes along the stacking axis and take the larger size
		// across it, while other positions take the larger size on both axes. The result is always
		// clamped to the proposed size. For example, Top with a title of 80x20, entries of 120x100
		// and a proposed size of 200x150 gives w = min(max(80, 120.5), 200) = 120.5 and h = min(20
		// + 100 + 0.5, 150) = 120.5.
		switch (_obj.Title.Position)
		{
			case System.Windows.Forms.DockStyle.Top:
			case System.Windows.Forms.DockStyle.Bottom:
				w = (float)Math.Min(Math.Max(titleSize.Width, entriesSize.Width + 0.5), proposedSize.Width);
				h = (float)Math.Min(titleSize.Height + entriesSize.Height + 0.5, proposedSize.Height);
				break;
			case System.Windows.Forms.DockStyle.Right:
			case System.Windows.Forms.DockStyle.Left:
				w = (float)Math.Min(titleSize.Width + entriesSize.Width + 0.5, proposedSize.Width);
				h = (float)Math.Min(Math.Max(titleSize.Height, entriesSize.Height + 0.5), proposedSize.Height);
				break;
			default:
				w = (float)Math.Min(Math.Max(titleSize.Width, entriesSize.Width + 0.5), proposedSize.Width);
				h = (float)Math.Min(Math.Max(titleSize.Height, entriesSize.Height + 0.5), proposedSize.Height);
				break;
		}

		return new SizeF(w, h);
	}

	protected override void RenderContent(MapRenderContext args, RectangleF bounds)
	{
		RectangleF b = bounds;

		SizeF titleSize = _title.GetPreferredSize(args, b.Size);

		// Cuts the title's strip out of the bounds at its docked edge. In right-to-left layout,
		// Left and Right swap sides, so a Left title sits at the right edge. With None, the title
		// is centred on each axis where it is smaller than the bounds. Other positions keep the
		// full bounds.
		switch (_obj.Title.Position)
		{
			case System.Windows.Forms.DockStyle.Top:
				b.Height = titleSize.Height;
				break;
			case System.Windows.Forms.DockStyle.Bottom:
				b.Y = b.Bottom - titleSize.Height;
				b.Height = titleSize.Height;
				break;
			case System.Windows.Forms.DockStyle.Left:
				if (args.RightToLeft)
					b.X = b.Right - titleSize.Width;
				b.Width = titleSize.Width;
				break;
			case System.Windows.Forms.DockStyle.Right:
				if (!args.RightToLeft)
					b.X = b.Right - titleSize.Width;
				b.Width = titleSize.Width;
				break;
			case System.Windows.Forms.DockStyle.None:
				if (titleSize.Width < b.Width)
				{
					b.X += (b.Width - titleSize.Width)/2;
					b.Width = titleSize.Width;
				}
				if (titleSize.Height < b.Height)
				{
					b.Y += (b.Height - titleSize.Height)/2;
					b.Height = titleSize.Height;
				}
				break;
		}

		// The cut rectangle is turned into the title's layout bounds according to its style and
		// the text direction before it is drawn.
		LayoutBounds rect = StyleHelper.GetRectangle(_obj.Title, b, args.RightToLeft);

		_title.Render(args, rect);

		// The entries get the full bounds minus the title's strip, which mirrors the measure
		// switch. A Left title moves the entries right only in left-to-right layout, because in
		// right-to-left layout the title already sits on the right.
		RectangleF rbounds = bounds;
		switch (_obj.Title.Position)
		{
			case System.Windows.Forms.DockStyle.Top:
				rbounds.Y += titleSize.Height;
				rbounds.Height = Math.Max(0f, rbounds.Height - titleSize.Height);
				break;
			case System.Windows.Forms.DockStyle.Bottom:
				rbounds.Height = Math.Max(0f, rbounds.Height - titleSize.Height);
				break;
			case System.Windows.Forms.DockStyle.Left:
				if (!args.RightToLeft)
					rbounds.X += titleSize.Width;
				rbounds.Width = Math.Max(0f, rbounds.Width - titleSize.Width);
				break;
			case System.Windows.Forms.DockStyle.Right:
				if (args.RightToLeft)
					rbounds.X += titleSize.Width;
				rbounds.Width = Math.Max(0f, rbounds.Width - titleSize.Width);
				break;
		}
		rbounds = OverrideBounds(args, rbounds);

		_legend.Invalidate();
		_legend.Draw(args.Host, (Rect)rbounds);
	}

	/// <summary>
	/// Returns the bounds unchanged for the Default layout or an empty legend Bounds. Otherwise it
	/// measures the entries inside the bounds and moves only the origin to match the alignment; the
	/// size is kept. TopLeft and any unlisted alignment leave the origin as it is. For example, X =
	/// 10, Width = 200 and a measured width of 120 with TopRight give X = 10 + 80 = 90.
	/// </summary>
	private RectangleF OverrideBounds(MapRenderContext args, RectangleF bounds)
	{
		if (_obj.Layout == MapLegendLayout.Default || _obj.Bounds.IsEmpty)
			return bounds;

		float right = bounds.Right;
		float left = bounds.Left;

		var s = _legend.Measure(args.Host, (Size)bounds.Size);
		var entryWidth = (float)s.Width;
		var entryHeight = (float)s.Height;

		switch (_obj.Style.Alignment)
		{
			case ContentAlignment.TopCenter:
				bounds.X += (bounds.Width - entryWidth) / 2;
				break;
			case ContentAlignment.TopRight:
				bounds.X += bounds.Width - entryWidth;
				break;
			case ContentAlignment.MiddleLeft:
				bounds.Y += (bounds.Height - entryHeight) / 2;
				break;
			case ContentAlignment.MiddleCenter:
				bounds.X += (bounds.Width - entryWidth) / 2;
				bounds.Y += (bounds.Height - entryHeight) / 2;
				break;
			case ContentAlignment.MiddleRight:
				bounds.X += bounds.Width - entryWidth;
				bounds.Y += (bounds.Height - entryHeight) / 2;
				break;
			case ContentAlignment.BottomLeft:
				bounds.Y += bounds.Height - entryHeight;
				break;
			case ContentAlignment.BottomCenter:
				bounds.X += (bounds.Width - entryWidth) / 2;
				bounds.Y += bounds.Height - entryHeight;
				break;
			case ContentAlignment.BottomRight:
				bounds.X += bounds.Width - entryWidth;
				bounds.Y += bounds.Height - entryHeight;
				break;
		}

		// Mirrors the aligned block across the original span as right - X + left - entryWidth.
		// Continuing the example, with left 10 and right 210, X = 90 becomes 210 - 90 + 10 - 120 =
		// 10, so a right-aligned block moves to the left edge.
		if (args.RightToLeft)
		{
			// #6603 due to legend's smart layout size may be enlarged so we should revert the translation effect.
			bounds.X = right - bounds.X + left - entryWidth;
		}
		return bounds;
	}
}
