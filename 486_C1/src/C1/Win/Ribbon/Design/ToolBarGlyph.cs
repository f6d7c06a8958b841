/*
 * Shows a group icon over the toolbar that contains the hovered item, in two steps.
 * SelectionUpdated looks up to two owner levels and records a proposed toolbar, calling
 * UpdateStayMoment when that changes. UpdateCurrent later promotes the proposal and invalidates
 * the old and new icon areas. Paint draws the icon only for a current toolbar whose area meets the
 * clip, and never during a drag.
 */
using C1.Win.Ribbon;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Draws icon for group that currently hovered.
	/// </summary>
	internal class ToolBarGlyph : Glyph
	{
		#region ** fields

		ServiceHolder		_sh;

		RibbonToolBar		_proposed;
		RibbonToolBar		_current;
		Rectangle			_rect = Rectangle.Empty;

		#endregion

		#region ** ctor

		public ToolBarGlyph(ServiceHolder sh) : base(null)
		{
			_sh = sh;
			_sh.ToolBarGlyph = this;
		}

		#endregion

		#region **

		internal RibbonToolBar Current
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
			IRibbonItem newItem = null;
			if (_sh.Hovering != null &&
				_sh.SelectionHoverInfo == SelectionHoverInfo.None)
			{
				newItem = _sh.Hovering.Owner;
				// The owner is checked first, then the owner's owner. An item directly in a
				// toolbar matches at the first level and one nested a level deeper matches at the
				// second. Anything deeper gives null.
				if (newItem != null && (!(newItem is RibbonToolBar)))
				{
					newItem = newItem.Owner;
					if (!(newItem is RibbonToolBar))
					{
						newItem = null;
					}
				}
			}

			if (newItem != _proposed)
			{
				// The cast holds because newItem is either null or a RibbonToolBar at this point.
				_proposed = (RibbonToolBar)newItem;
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
				RibbonToolBar cur = _current;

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

				// The new area is fetched and invalidated so the icon is drawn there.
				_rect = _sh.GetToolBarGlyphRect(_current, true);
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
                // Uses the same image as the toggle group glyph.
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
