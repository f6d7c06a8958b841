/*
 * Draws a handle image over the bottom toolbar that holds the designer's selected item, in two
 * steps. UpdateBottomToolBarCandidate records the toolbar found from the selection and restarts
 * the host's idle timer when it changes. ApplyBottomToolBarChange then makes that candidate the
 * shown toolbar, fetches its handle bounds and invalidates the old and new areas. Paint draws the
 * image there while the host is not paused.
 */
using C1.Win.Ribbon;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;
using System.Drawing;

internal class RibbonBottomToolBarGlyph : Glyph
{
    #region Fields
	RibbonDesignSupport _host;
	RibbonBottomToolBar _toolBar;
	RibbonBottomToolBar _currentItem = null;
	Rectangle _bounds = Rectangle.Empty;
	#endregion

	#region Ctor
	public RibbonBottomToolBarGlyph(RibbonDesignSupport host)
		: base(null)
	{
		this._host = host;
		this._host.TopBarGlyph = this;
	}
	#endregion

	#region Properties
	internal RibbonBottomToolBar DisplayedBottomToolBar
	{
		get { return _currentItem; }
	}

	public override Rectangle Bounds
	{
		get { return _bounds; }
	}
	#endregion

	#region Methods

	/// <summary>
	/// Finds a toolbar only when no design stage is active and the selected item's owner, or that
	/// owner's owner, is a bottom toolbar; otherwise null, so the cast below sees only null or a
	/// toolbar.
	/// </summary>
	internal void UpdateBottomToolBarCandidate()
	{
		IRibbonItem selected = null;
		if (_host.SelectedItem != null && _host.DesignStage == DesignStageKind.None)
		{
			selected = _host.SelectedItem.Owner;
			if (selected != null && !(selected is RibbonBottomToolBar))
			{
				selected = selected.Owner;
				if (!(selected is RibbonBottomToolBar))
					selected = null;
			}
		}

		if (selected != _toolBar)
		{
			_toolBar = (RibbonBottomToolBar)selected;
			_host.ResetIdleTimer();
		}
	}

	internal void ApplyBottomToolBarChange()
	{
		if (_toolBar != _currentItem)
		{
			// Invalidate old bounds (if any)
			RibbonBottomToolBar temp = _currentItem;
			_currentItem = _toolBar;
			if (temp != null)
				_host.InvalidateRect(_bounds);

			// Update new bounds and redraw
			if (_currentItem == null)
			{
				_bounds = Rectangle.Empty;
			}
			else
			{
				_bounds = _host.GetBottomToolBarHandleBounds(_currentItem, true);
				_host.InvalidateRect(_bounds);
			}
		}
	}

	#endregion

	#region Behavior
	public override void Paint(PaintEventArgs pe)
	{
		if (!_host.IsPaused)
		{
			Rectangle r = _bounds;

			if (_currentItem != null && r.IntersectsWith(pe.ClipRectangle))
			{
				pe.Graphics.DrawImage(ImageUtil.GroupGlyph, r);
			}
		}
	}

	/// <summary>
	/// Returning null means the glyph never claims the pointer.
	/// </summary>
	public override Cursor GetHitTest(Point p)
	{
		return null;
	}
	#endregion
}
