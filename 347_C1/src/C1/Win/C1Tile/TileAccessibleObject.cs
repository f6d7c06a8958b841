/*
 * Exposes one tile to accessibility clients. Name, role, description and default action fall back
 * from the tile's accessible properties to built-in values. Bounds, offscreen state and hit
 * testing come from the tile's position inside its group, the control's scroll offset and the
 * padded client area in screen coordinates. Navigation asks the owning control for a neighbouring
 * tile and wraps each result in a new instance.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1Tile
{
	internal class TileAccessibleObject : AccessibleObject
	{
		protected Tile OwnerTile;

		public TileAccessibleObject(Tile tile)
		{
			OwnerTile = tile;
		}

		public override string Description
		{
			get
			{
				string text = OwnerTile.AccessibleDescription;
				if (text.Length == 0)
				{
					text = base.Description;
				}
				return text;
			}
		}

		public override string Name
		{
			get
			{
				string text = OwnerTile.AccessibleName;
				if (text.Length == 0)
				{
					text = OwnerTile.Name;
					if (string.IsNullOrEmpty(text))
					{
						text = OwnerTile.Text;
						if (text.Length == 0)
						{
							text = OwnerTile.ToolTipText;
						}
					}
				}
				return text;
			}
			set
			{
				OwnerTile.AccessibleName = value;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				AccessibleRole role = OwnerTile.AccessibleRole;
				if (role == AccessibleRole.Default)
				{
					role = AccessibleRole.PushButton;
				}
				return role;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				AccessibleStates states = AccessibleStates.Focusable;
				if (OwnerTile.Focused)
				{
					states |= AccessibleStates.Focused;
				}
				if (OwnerTile.Checked)
				{
					states |= AccessibleStates.Checked;
				}
				// The tile rectangle is relative to the padded viewport, so adding the viewport's
				// screen origin gives screen coordinates. A tile scrolled fully outside the
				// viewport intersects to an empty rectangle and is reported as offscreen.
				Rectangle tileRect = this.GetTileBounds();
				Rectangle viewport = this.GetViewportScreenBounds();
				tileRect.X += viewport.X;
				tileRect.Y += viewport.Y;
				tileRect.Intersect(viewport);
				if (tileRect.Width <= 0 || tileRect.Height <= 0)
				{
					states |= AccessibleStates.Offscreen;
				}
				return states;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				Rectangle tileRect = this.GetTileBounds();
				Rectangle viewport = this.GetViewportScreenBounds();
				tileRect.X += viewport.X;
				tileRect.Y += viewport.Y;
				return tileRect;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				return OwnerTile.TileControl.AccessibilityObject;
			}
		}

		public override string DefaultAction
		{
			get
			{
				string text = OwnerTile.AccessibleDefaultActionDescription;
				if (text.Length == 0)
				{
					text = "Click";
				}
				return text;
			}
		}

		public override void DoDefaultAction()
		{
			OwnerTile.PerformClick();
		}

		private Rectangle GetTileBounds()
		{
			Tile tile = OwnerTile;
			Group group = tile.Group;
			C1TileControl control = group.TileControl;

			// Group and tile positions are added, and the scroll offset is applied along the
			// scrolling axis only. Under Rtl, X is passed through control.b together with the
			// width.
			Rectangle rect = new Rectangle(group.X + tile.X, group.Y + tile.Y, tile.Width, tile.Height);
			if (control.Horizontal)
			{
				rect.X += control.ScrollOffset;
			}
			else
			{
				rect.Y += control.ScrollOffset;
			}
			if (control.Rtl)
			{
				rect.X = control.b(rect.X, rect.Width);
			}
			return rect;
		}

		private Rectangle GetViewportScreenBounds()
		{
			C1TileControl control = OwnerTile.TileControl;
			Rectangle rect = control.RectangleToScreen(control.ClientRectangle);
			// Padding is removed from all four sides, so the result is the viewport that State,
			// Bounds and HitTest clip against.
			Padding padding = TileHelpers.a(control.Padding, control.Rtl);
			rect.Width -= padding.Horizontal;
			rect.X += padding.Left;
			rect.Height -= padding.Vertical;
			rect.Y += padding.Top;
			return rect;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Rectangle tileRect = this.GetTileBounds();
			Rectangle viewport = this.GetViewportScreenBounds();
			tileRect.X += viewport.X;
			tileRect.Y += viewport.Y;
			tileRect.Intersect(viewport);
			// x and y are screen coordinates, and only the visible part of the tile counts, so a
			// point on a clipped-off portion returns null.
			if (tileRect.Width > 0 && tileRect.Height > 0 && tileRect.Contains(x, y))
			{
				return this;
			}
			return null;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			Tile target = null;
			C1TileControl control = OwnerTile.TileControl;
			bool passthrough = control.PassthroughNavigation;
			// Previous and Next reuse the directional lookups: Up or Down in a horizontal layout,
			// Left or Right otherwise. During those lookups PassthroughNavigation is forced on,
			// and the saved value is restored afterwards whichever branch ran.
			switch (TileHelpers.a(navdir, control.Rtl))
			{
			case AccessibleNavigation.Previous:
				control.PassthroughNavigation = true;
				target = control.Horizontal ? control.c(OwnerTile) : control.l(OwnerTile);
				break;
			case AccessibleNavigation.Next:
				control.PassthroughNavigation = true;
				target = control.Horizontal ? control.j(OwnerTile) : control.k(OwnerTile);
				break;
			case AccessibleNavigation.Down:
				target = control.j(OwnerTile);
				break;
			case AccessibleNavigation.Left:
				target = control.l(OwnerTile);
				break;
			case AccessibleNavigation.Right:
				target = control.k(OwnerTile);
				break;
			case AccessibleNavigation.Up:
				target = control.c(OwnerTile);
				break;
			}
			control.PassthroughNavigation = passthrough;
			if (target != null)
			{
				return new TileAccessibleObject(target);
			}
			return null;
		}

		public override void Select(AccessibleSelection flags)
		{
			if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
			{
				// TakeFocus makes this tile the control's FocusedTile and ignores any other flags
				// passed with it; all other requests go to the base implementation.
				OwnerTile.TileControl.FocusedTile = OwnerTile;
				return;
			}
			base.Select(flags);
		}
	}
}
