/*
 * PageGroupOverlay is a temporary control placed in the bar's parent over the sliding region. It
 * takes the moving page out of the bar and paints the titles between the source and target pages,
 * plus a scroll arrow. The constructor does all the reparenting and positioning under suspended
 * layout. OnPaint then draws the stored index range, one title row per visible page.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

#region PageGroupOverlay
/// <summary>
/// Temporary control that shows a page sliding together with the titles between two pages.
/// </summary>
internal sealed class PageGroupOverlay : Control
{
	#region ** fields
	private Rectangle _arrowRect;
	private readonly int _startY;
	private readonly int _firstIndex;
	private readonly int _lastIndex;
	private readonly C1OutBar _bar;
	private readonly bool _down;
	#endregion

	#region ** ctor
	/// <summary>
	/// Going down, the overlay starts at the top of the source page's body, the page sits at y 0,
	/// and the titles follow at the body height. Going up, the overlay starts at the first title
	/// after toIndex, the titles start at 0, and the page sits below them at y = height.
	/// </summary>
	public PageGroupOverlay(C1OutBar bar, int fromIndex, int toIndex)
	{
		SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		_bar = bar;
		C1OutPage page = _bar.Pages[fromIndex];
		// Layout is suspended on both the bar and its parent while the page moves. It is resumed
		// with false, so no immediate layout runs.
		_bar.SuspendLayout();
		_bar.Parent.SuspendLayout();
		_bar.Controls.Remove(page);
		_startY = 0;
		int top, height;
		if (toIndex > fromIndex)
		{
			_down = true;
			_firstIndex = _bar.ClampToVisiblePage(fromIndex + 1);
			_lastIndex = toIndex;
			top = _bar.Pages[fromIndex].PageRect.Top;
			// Spans from the first title's top to the target's title bottom. For example, 40 to
			// 100 gives a height of 60.
			height = _bar.Pages[toIndex].CaptionRect.Bottom - _bar.Pages[_firstIndex].CaptionRect.Top;
			_startY = page.PageRect.Bottom - page.PageRect.Top;
		}
		else
		{
			_firstIndex = _bar.ClampToVisiblePage(toIndex + 1);
			_lastIndex = fromIndex;
			top = _bar.Pages[_firstIndex].CaptionRect.Top;
			height = _bar.Pages[fromIndex].CaptionRect.Bottom - _bar.Pages[_firstIndex].CaptionRect.Top;
			_startY = 0;
		}

		if (_down)
		{
			_arrowRect = _bar.ScrollDownRect;
			_arrowRect.Y = _startY;
		}
		else
		{
			_arrowRect = _bar.ScrollUpRect;
			// Going up, the arrow sits on the last title row, one TitleHeight above the bottom of
			// the titles.
			_arrowRect.Y = height - _bar.Pages[_lastIndex].TitleHeight;
		}

		// The bounds are in the parent's coordinates: the bar's position shifted by top, with a
		// height equal to the title span plus the page body.
		Bounds = new Rectangle(_bar.Left, _bar.Top + top, _bar.Width, height + page.PageRect.Height);
		BackColor = _bar.BackColor;
		Controls.Add(page);
		page.Top = toIndex > fromIndex ? 0 : height;
		Parent = _bar.Parent;
		Visible = true;
		_bar.Parent.ResumeLayout(false);
		_bar.ResumeLayout(false);
	}
	#endregion

	#region ** overrides
	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		int y = _startY;
		for (int i = _firstIndex; i <= _lastIndex; i++)
		{
			C1OutPage page = _bar.Pages[i];
			if (page.EffectiveVisible)
			{
				Rectangle r = page.CaptionRect;
				r.Y = y;
				// The title on the arrow's row is narrowed by its own height, which leaves a
				// square for the arrow.
				if (r.Y == _arrowRect.Y)
					r.Width = Width - r.Height;
				else
					r.Width = Width;
				// y advances only for visible pages, so hidden pages take no row.
				y += page.TitleHeight;
				_bar.DrawPageTitle(page, e.Graphics, r);
			}
		}

		if (!_bar.ShowScrollButtons)
			return;

		// The arrow is always drawn neither pressed nor hot.
		if (_down)
			_bar.DrawDownArrow(e, _arrowRect, false, false);
		else
			_bar.DrawUpArrow(e, _arrowRect, false, false);
	}
	#endregion
}
#endregion
