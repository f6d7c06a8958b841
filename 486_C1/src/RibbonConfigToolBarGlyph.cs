/*
 * Draws a handle image over the config toolbar that owns the designer's selected item.
 * UpdateConfigToolBarCandidate only records the toolbar taken from the selection and restarts the
 * host's idle timer on a change. ApplyConfigToolBarChange moves that candidate into the shown
 * toolbar, recomputes the handle bounds and invalidates both the former and the new areas, which
 * Paint then fills unless the host is paused.
 */
using C1.Win.Ribbon;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;
using System.Drawing;

internal class RibbonConfigToolBarGlyph : Glyph
{
    #region Fields
	RibbonDesignSupport _host;
	RibbonConfigToolBar _toolBar;
	RibbonConfigToolBar _currentItem = null;
	Rectangle _bounds = Rectangle.Empty;
	#endregion

	#region Ctor
	public RibbonConfigToolBarGlyph(RibbonDesignSupport host)
		: base(null)
	{
		this._host = host;
		this._host.ContextGlyph = this;
	}
	#endregion

	#region Properties
	internal RibbonConfigToolBar DisplayedConfigToolBar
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
	/// The owner chain is checked two levels up; a deeper item, a different owner or an active
	/// design stage gives null, so the cast below receives null or a config toolbar.
	/// </summary>
	internal void UpdateConfigToolBarCandidate()
	{
		IRibbonItem selected = null;
		if (_host.SelectedItem != null && _host.DesignStage == DesignStageKind.None)
		{
			selected = _host.SelectedItem.Owner;
			if (selected != null && !(selected is RibbonConfigToolBar))
			{
				selected = selected.Owner;
				if (!(selected is RibbonConfigToolBar))
					selected = null;
			}
		}

		if (selected != _toolBar)
		{
			_toolBar = (RibbonConfigToolBar)selected;
			_host.ResetIdleTimer();
		}
	}

	internal void ApplyConfigToolBarChange()
	{
		if (_toolBar != _currentItem)
		{
			// Invalidate old bounds (if any)
			RibbonConfigToolBar temp = _currentItem;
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
				_bounds = _host.GetConfigToolBarHandleBounds(_currentItem, true);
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
	/// A null cursor means the glyph takes no hits.
	/// </summary>
	public override Cursor GetHitTest(Point p)
	{
		return null;
	}
	#endregion
}
