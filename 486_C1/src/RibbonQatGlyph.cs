/*
 * Marks the QAT holding the designer's selected item with a handle image, in two steps.
 * UpdateQatCandidate stores the QAT found from the selection and restarts the host's idle timer
 * when it differs. ApplyQatChange then shows that candidate, invalidating the old handle area,
 * fetching new bounds and invalidating them. Paint draws the image there unless the host is
 * paused.
 */
using C1.Win.Ribbon;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;
using System.Drawing;

internal class RibbonQatGlyph : Glyph
{
    #region Fields
	RibbonDesignSupport _host;
	RibbonQat _qat;
	RibbonQat _currentItem = null;
	Rectangle _bounds = Rectangle.Empty;
	#endregion

	#region Ctor
	public RibbonQatGlyph(RibbonDesignSupport host)
		: base(null)
	{
		this._host = host;
		this._host.QatGlyph = this;
	}
	#endregion

	#region Properties
	internal RibbonQat DisplayedQat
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
	/// Only the selected item's owner or its owner's owner is tried, and only with no design stage
	/// active; any other case gives null.
	/// </summary>
	internal void UpdateQatCandidate()
	{
		IRibbonItem selected = null;
		if (_host.SelectedItem != null && _host.DesignStage == DesignStageKind.None)
		{
			selected = _host.SelectedItem.Owner;
			if (selected != null && !(selected is RibbonQat))
			{
				selected = selected.Owner;
				if (!(selected is RibbonQat))
					selected = null;
			}
		}

		if (selected != _qat)
		{
			_qat = (RibbonQat)selected;
			_host.ResetIdleTimer();
		}
	}

	/// <summary>
	/// The old area is invalidated before the change so the former handle gets erased; with no QAT
	/// the bounds become empty.
	/// </summary>
	internal void ApplyQatChange()
	{
		if (_qat != _currentItem)
		{
			// Invalidate old bounds (if any)
			RibbonQat temp = _currentItem;
			_currentItem = _qat;
			if (temp != null)
				_host.InvalidateRect(_bounds);

			// Update new bounds and redraw
			if (_currentItem == null)
			{
				_bounds = Rectangle.Empty;
			}
			else
			{
				_bounds = _host.GetQatHandleBounds(_currentItem, true);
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

	public override Cursor GetHitTest(Point p)
	{
		return null;
	}
	#endregion
}
