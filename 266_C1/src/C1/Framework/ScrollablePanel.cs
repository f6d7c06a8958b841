using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Base class for all scroll-enabled panels.
	/// </summary>
	/// <remarks>
	/// The <see cref="ScrollablePanel"/> class has a single <see cref="Element"/>
	/// child that can be scrolled over the panel's <see cref="Element.ContentBounds"/>
	/// by changing the <see cref="ScrollPosition"/> property.
	/// </remarks>
	public class ScrollablePanel : BasePanel
	{
		/// <summary>
		/// _spt is the scroll offset (zero or negative); _min is the most negative offset allowed
		/// on each axis.
		/// </summary>
		private Point _spt, _min;
		private bool _inSP;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScrollablePanel"/> class.
		/// </summary>
		/// <param name="s">The element's <see cref="Style"/>.</param>
		public ScrollablePanel(Style s)
			: base(s)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScrollablePanel"/> class.
		/// </summary>
		public ScrollablePanel() : this((Style)null)
		{
		}

		#region ** overrides
		/// <summary>
		/// Performs panel layout.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> object used to measure text.</param>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				// measure children
				LayoutChildren(g);

				// resize to content
				if (AutoSize && ContentElement != null)
				{
					SizeToContent(g, true, ContentElement.Size); // use saved size to prevent scroller flicker
				}

				// get content size
				var min = Point.Empty;
				var rc = ContentBounds;
				var pt = rc.Location;
				var rtl = RightToLeft;
				// In right-to-left mode children are anchored to the right edge and scrolling
				// shifts that anchor.
				pt.X += rtl ? rc.Width - ScrollPosition.X : ScrollPosition.X;
				pt.Y += ScrollPosition.Y;
				foreach (Element e in Children)
				{
					e.Location = rtl ? new Point(pt.X - e.Width, pt.Y) : pt;
					// Content larger than the view gives a negative limit; smaller content leaves
					// it at 0, which disables scrolling on that axis.
					min.X = Math.Min(min.X, rc.Width - e.Width);
					min.Y = Math.Min(min.Y, rc.Height - e.Height);
				}
				_min = min;

				// update scrolling to accomodate changes in content size
				var sp = ScrollPosition;
				// Re-assigning clamps the old position into the new limits after the content size
				// changed.
				ScrollPosition = sp;
				// If clamping moved the position, one more layout pass runs with the new offset;
				// _inSP allows only one nested pass.
				if (!_inSP && ScrollPosition != sp)
				{
					_inSP = true;
					Layout(g);	// extra layout to add the appropriate scrollbars
					_inSP = false;
				}
				else
				{
					// done
					SetDirty(false);
				}
			}
		}
		/// <summary>
		/// Override this method to take care about mouse wheel.
		/// </summary>
		/// <remarks>
		/// The Shift key accelerates scrolling by a factor of 10;
		/// the Ctrl key scrolls horizontally instead of vertically.
		/// </remarks>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		/// <returns>True if the scroll took place, false otherwise</returns>
		public override bool OnMouseWheel(MouseEventArgs e)
		{
			// calculate delta
			var delta = (e.Delta / SystemInformation.MouseWheelScrollDelta) *
				SystemInformation.MouseWheelScrollLines;
			if ((Control.ModifierKeys & Keys.Shift) != 0)
			{
				delta *= 10;
			}
			// modify scroll position
			var sp = ScrollPosition;
			if ((Control.ModifierKeys & Keys.Control) != 0)
			{
				sp.X += delta * 10;
			}
			else
			{
				sp.Y += delta * 10;
			}
			// prevent overscroll, and verify that we can actually scroll
			if (sp != ScrollPosition)
			{
				ScrollPosition = sp;
				// Returns true only if the whole requested move was accepted; a move clamped at an
				// edge reports false.
				if (sp == ScrollPosition)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// This method is overridden to position the child element
		/// according to the panel's <see cref="ScrollPosition"/>.
		/// </summary>
		/// <param name="g"><see cref="Graphics"/> used to draw.</param>
		/// <param name="rect"><see cref="Rectangle"/> in which it should be drawn.</param>
		public override void Render(Graphics g, Rectangle rect)
		{
			// if we have scrolling offset, shift child rendering
			if (ContentElement != null && ScrollPosition != Point.Empty)
			{
				// The scroll origin marks frozen rows and columns that do not scroll; the content
				// is drawn up to four times, each clipped to one region.
				var sp = ContentElement.GetScrollOrigin();
				if (sp != Point.Empty)
				{
					// render the content element in slices around the scroll origin
					var scrollPos = ScrollPosition;
					// RTL
					if (RightToLeft)
					{
						// In right-to-left mode the horizontal offset is mirrored against the
						// scroll limit.
						scrollPos.X = _min.X - ScrollPosition.X;
					}
					var r = ContentElement.Bounds;
					r.Location = rect.Location;
					var oldClip = g.Clip;

					Point xy = new Point(0, 0);

					xy.Offset(sp);
					xy.Offset(rect.Location);

					// support RTL when the content is narrower than the panel
					if (RightToLeft && r.Width < rect.Width)
					{
						scrollPos.X += (rect.Width - r.Width);
						xy.X += scrollPos.X;
					}

					// Top-left corner is fixed on both axes.
					if (sp.X > 0 && sp.Y > 0)
					{
						// fixed top-left area
						Rectangle rc, r2 = rc = r;
						rc.Size = new Size(xy.X, xy.Y);
						g.IntersectClip(rc);
						ContentElement.Render(g, r2);
						g.Clip = oldClip;
					}

					// Frozen top rows scroll only horizontally.
					if (sp.Y > 0)
					{
						Rectangle rc, r2 = rc = r; // y before scroll position (top area)
						rc.X = xy.X;
						rc.Height = xy.Y;
						g.IntersectClip(rc);
						r2.Offset(scrollPos.X, 0);
						ContentElement.Render(g, r2);
						g.Clip = oldClip;
					}

					// Frozen left columns scroll only vertically.
					if (sp.X > 0)
					{
						Rectangle rc, r2 = rc = r; // x before scroll position (left area)
						rc.Y = xy.Y;
						rc.Width = xy.X;
						g.IntersectClip(rc);
						r2.Offset(0, scrollPos.Y);
						ContentElement.Render(g, r2);
						g.Clip = oldClip;
					}
					// draw y/x slice
					{
						var r2 = r;
						// Main region scrolls on both axes.
						var rc = new Rectangle(xy.X, xy.Y, rect.Width - sp.X, rect.Height - sp.Y);

						g.IntersectClip(rc);
						r2.Offset(scrollPos);
						ContentElement.Render(g, r2);
						g.Clip = oldClip;
					}
					// done
					return;
				}
			}

			// render as usual
			base.Render(g, rect);
		}
		/// <summary>
		/// Gets or sets the panel's scroll position in pixels.
		/// </summary>
		/// <remarks>
		/// Scroll position is indicated by how much the child's content is moved relative to
		/// the panel's boundaries. In other words, in a vertically scrolled panel with the content at
		/// the bottom, the scroll position is a negative number indicating how much the
		/// content is moved up.
		/// </remarks>
		public Point ScrollPosition
		{
			get { return _spt; }
			set
			{
				// prevent overscroll
				value.X = Math.Min(0, Math.Max(value.X, _min.X));
				value.Y = Math.Min(0, Math.Max(value.Y, _min.Y));

				// ignore no-changes
				if (value != _spt)
				{
					// update scroll position
					_spt = value;
					OnScrollPositionChanged(EventArgs.Empty);
					// Position changes mark layout dirty so children are moved on the next Layout.
					SetDirty(true,true);
				}
			}
		}
		#endregion

		#region ** content element
		/// <summary>
		/// Content displayed within the panel.
		/// </summary>
		/// <remarks>
		/// Assign a child element for containing other elements in whatever layout you like.
		/// </remarks>
		public Element ContentElement
		{
			get { return (Children.Count > 0) ? Children[0] : null; }
			set
			{
				// The panel keeps at most one child; setting replaces any existing one.
				Children.Clear();
				if (value != null)
				{
					Children.Add(value);
				}
			}
		}
		#endregion

		#region ** scroll/pan to element/rect
		/// <summary>
		/// Sets the panel's <see cref="ScrollPosition"/> to make the entire given
		/// element visible to the user.
		/// </summary>
		/// <param name="e">Element to bring to focus (must be a child of the panel).</param>
		public void ScrollIntoView(Element e)
		{
			if (e != null)
			{
				var rc = e.GetBounds(this);
				ScrollIntoView(rc);
			}
		}
		/// <summary>
		/// Sets the panel's <see cref="ScrollPosition"/> to make the given rectangle visible to the user.
		/// </summary>
		/// <param name="r">A rectangle in the panel's coordinate space.</param>
		public void ScrollIntoView(Rectangle r)
		{
			var ce = ContentElement;
			var sp = ce != null ? ce.GetScrollOrigin() : Point.Empty;
			var rc = ContentBounds;
			if (sp != Point.Empty)
			{
				// Frozen rows and columns cover part of the view, so only the area after the
				// scroll origin counts as visible.
				rc = new Rectangle(sp.X, sp.Y, rc.Width - sp.X, rc.Height - sp.Y);
			}
			var pt = Point.Empty;
			if (r.Bottom > rc.Bottom)
			{
				pt.Y = rc.Bottom - r.Bottom;
			}
			// The top edge wins over the bottom when the rectangle is taller than the view.
			if (r.Top + pt.Y < rc.Top)
			{
				pt.Y = rc.Top - r.Top;
			}

			if (!RightToLeft)
			{
				if (r.Right > rc.Right)
				{
					pt.X = rc.Right - r.Right;
				}
				if (r.Left + pt.X < rc.Left)
				{
					pt.X = rc.Left - r.Left;
				}
			}
			else
			{
				// Right-to-left measures the scroll offset the opposite way, so the signs are
				// reversed and the left edge is checked first.
				if (r.Left < rc.Left)
				{
					pt.X = r.Left - rc.Left;
				}
				if (r.Right - pt.X > rc.Right)
				{
					pt.X = r.Right - rc.Right;
				}
			}

			if (pt != Point.Empty)
			{
				// pt is a relative move; add it to the current offset, and the setter clamps the
				// result.
				pt.Offset(ScrollPosition);
				ScrollPosition = pt;
			}
		}
		/// <summary>
		/// Gets or sets whether scroll bars should use smooth scrolling.
		/// </summary>
		/// <remarks>
		/// The setting applies to the scroll bars of the parent <see cref="ScrollBarPanel"/>.
		/// If there is no such parent, no error is generated, the property value is simply
		/// ignored and smooth scrolling is disabled.
		/// </remarks>
		public bool SmoothScrolling
		{
			get
			{
				// Reads the vertical scrollbar only; the setter keeps both scrollbars equal.
				var scrollBarPanel = (ScrollBarPanel)GetParentOfType(typeof(ScrollBarPanel));
				if (scrollBarPanel != null)
					return scrollBarPanel.ScrollBarVertical.SmoothScrolling;
				return false;
			}
			set
			{
				var scrollBarPanel = (ScrollBarPanel)GetParentOfType(typeof(ScrollBarPanel));
				if (scrollBarPanel != null)
					scrollBarPanel.ScrollBarVertical.SmoothScrolling = scrollBarPanel.ScrollBarHorizontal.SmoothScrolling = value;
			}
		}
		/// <summary>
		/// Occurs when the ScrollPosition property changes
		/// </summary>
		public event EventHandler ScrollPositionChanged;
		/// <summary>
		/// Raises the <see cref="ScrollablePanel.ScrollPositionChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected void OnScrollPositionChanged(EventArgs e)
		{
			if (ScrollPositionChanged != null)
				ScrollPositionChanged(this, e);
		}
		#endregion
	}
}
