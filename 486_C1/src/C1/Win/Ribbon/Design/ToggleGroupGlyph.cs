/*
 * Shows a group icon over the toggle group that owns the hovered item, in two steps.
 * SelectionUpdated records a proposed group and calls UpdateStayMoment when the proposal changes.
 * UpdateCurrent later promotes the proposal and invalidates the old and new icon areas. Paint
 * draws the icon only for a current group whose area meets the clip, and never during a drag.
 */
using C1.Win.Ribbon;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Draws icon for toggle group that currently hovered.
	/// </summary>
	internal class ToggleGroupGlyph : Glyph
	{
		#region ** fields

		ServiceHolder		_sh;

        RibbonToggleGroup _proposed;
        RibbonToggleGroup _current;
		Rectangle			_rect = Rectangle.Empty;

		#endregion

		#region ** ctor

		public ToggleGroupGlyph(ServiceHolder sh) : base(null)
		{
			_sh = sh;
			_sh.ToggleGroupGlyph = this;
		}

		#endregion

		#region **

		internal RibbonToggleGroup Current
		{
			get { return _current; }
		}

		public override Rectangle Bounds
		{
			get { return _rect; }
		}

		/// <summary>
		/// Update proposed item to draw group glyph for.
		/// </summary>
		internal void SelectionUpdated()
		{
            RibbonToggleGroup newItem = null;
			if (_sh.Hovering != null &&
				_sh.SelectionHoverInfo == SelectionHoverInfo.None)
			{
                // Only the hovered item's direct owner counts. While the selection hover info is
                // anything other than None, the proposal is null.
                newItem = _sh.Hovering.Owner as RibbonToggleGroup;
			}

			if (newItem != _proposed)
			{
				_proposed = newItem;
				// Called only when the proposal changes, so moving between items of the same group
				// does not call it again.
				_sh.UpdateStayMoment();
			}
		}

		/// <summary>
		/// Update current item to draw group glyph for.
		/// </summary>
		internal void UpdateCurrent()
		{
			if (_proposed != _current)
			{
                RibbonToggleGroup cur = _current;

				_current = _proposed;

				if (cur != null)
				{
					// The old rectangle is invalidated before it is replaced, so its icon is
					// erased.
					_sh.Invalidate(_rect);
				}
				
				if (_current == null)
				{
					_rect = Rectangle.Empty;
					return;
				}

				// The new area is fetched and invalidated so the icon is drawn at its new place.
				_rect = _sh.GetToggleGroupGlyphRect(_current, true);
				_sh.Invalidate(_rect);
			}
		}

		public override void Paint(PaintEventArgs pe)
		{
			if (_sh.DragMode)
			{
				return;
			}

			Rectangle r = _rect;
			if (_current != null && r.IntersectsWith(pe.ClipRectangle))
			{
                pe.Graphics.DrawImage(ImageUtil.GroupGlyph, r);
			}
		}

		public override Cursor GetHitTest(Point p)
		{
			return null;
		}
		#endregion
	}
}
