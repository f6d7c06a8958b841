/*
 * Draws a schedule group's title tab as a one-row, two-column grid panel holding an HTML label
 * and, for the Office2007 and Office2016 tab styles, a triangle decoration in the second column.
 * Refresh ties the label's and triangle's hot state to the owning group's selection. Layout sizes
 * the label to its content plus padding and gives the remaining width to the triangle; otherwise
 * the label takes the full width.
 */
using System;
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.MisaVia.UI;

namespace C1.Win.MisaVia.UI
{
	internal class CalendarTitle : GridPanel
	{
		MisaVia _scheduler;
		ScheduleGroupItem _ownerGroup;
		Triangle _triangle;
		C1.Framework.Html.HtmlElement _label;
		
		internal CalendarTitle(string html, ScheduleGroupItem ownerGroup, 
			C1.Framework.Style style, C1.Framework.Style rulerStyle)
			: this(html, ownerGroup, style, rulerStyle, GroupTabStyle.FullWidth)
		{ }

		internal CalendarTitle(string html, ScheduleGroupItem ownerGroup, 
			C1.Framework.Style style, C1.Framework.Style rulerStyle,
            GroupTabStyle tabStyle)
			: base(1, 2)
		{
			HitTestable = true;
			_ownerGroup = ownerGroup;
			_scheduler = _ownerGroup.Scheduler;
			RightToLeft = _scheduler.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
			Style = new Style();
			Style.BackColor = rulerStyle.BackColor;

            // The label and triangle each get their own clone of the passed style rather than
            // sharing the caller's instance.
            Style labelStyle = style.Clone();
			if (tabStyle == GroupTabStyle.Office2007
                || tabStyle == GroupTabStyle.Office2016)
			{
				_triangle = new Triangle(style.Clone(), RightToLeft);
				this[0, 1].Element = _triangle;
                _label = new C1.Framework.Html.HtmlElement(labelStyle, RightToLeft);
			}
			else
			{
            _label = new C1.Framework.Html.HtmlElement(labelStyle, false);
            // Without a triangle, the second column is collapsed to zero width.
            Columns[1].Width = 0;
			}
			_label.Connected = true;
			_label.Html = html;
            this[0, 0].Element = _label;
			Refresh();
		}

		public override void Layout(Graphics g)
		{
			if (Width > 0)
			{
				if (_triangle == null)
				{
					Columns[0].Width = Width;
				}
				else
				{
					Rows[0].Width = -1;
					_label.Layout(g);
					// Adds 12 pixels of padding, capped so at least one pixel is left for the
					// triangle. For example, an 80-wide label in a 200-wide title becomes 92 wide,
					// and the triangle gets 108.
					_label.SetWidth(Math.Min(_label.Width + 12, Width - 1));
					Columns[1].Width = Width - _label.Width;
				}
			}

			// In timeline view, the label is stretched to the panel's full height.
			if (Height > 0 && _scheduler.ViewType == ScheduleViewEnum.TimeLineView)
			{
				_label.Height = Height;
			}
			base.Layout(g);
		}

		/// <summary>
		/// Update look of the calendar type based on selection.
		/// </summary>
		internal void Refresh()
		{
			// Compares before assigning, so SetDirty runs only when the selection state actually
			// changed.
			bool refresh = _label.IsHot != _ownerGroup.IsSelected;
			_label.IsHot = _ownerGroup.IsSelected;
			if (_triangle != null)
			{
				_triangle.IsHot = _ownerGroup.IsSelected;
			}
			if (refresh)
			{
				SetDirty();
			}
		}
	}

	internal class Triangle : Element
	{
		bool _rightToLeft;

		internal Triangle(Style style, bool rightToLeft)
			: base(style)
		{
			_rightToLeft = rightToLeft;
			SetFlags(default(ElementFlags), false);
		}

		public override void RenderContent(Graphics g, Rectangle r)
		{
			if (r.Width > 0 && r.Height > 0)
			{
				int left = r.Left;
				int top = r.Top;
				// The triangle's side is the height minus the 3-pixel bottom strip, capped at the
				// width, with a minimum of 1. For example, height 20 and width 40 give 17.
				int sizeX = Math.Max(1, Math.Min(Height - 3, Width));				
				int pointX = _rightToLeft ? r.Right - sizeX + 1 : left;

				using (Pen pen = new Pen(RenderStyle.BorderBrush, 1.0f))
				{
					if (sizeX > 1)
					{
						int bottom = r.Bottom - 3;
                        int pointX2 = pointX + sizeX - 1;
						Brush br = RenderStyle.BackBrushProvider.GetBrush(r);
						if (br != null)
						{
							if (_rightToLeft)
							{
								g.FillPolygon(br, new Point[] {
										new Point(pointX, bottom),
										new Point(pointX2, top),
										new Point(pointX2, bottom)});
							}
							else
							{
								g.FillPolygon(br, new Point[] {
										new Point(pointX, top),
										new Point(pointX, bottom),
										new Point(pointX2, bottom)});
							}
							// Fills the 3-pixel strip below the triangle across the element's full
							// width.
							g.FillRectangle(br, left, bottom, base.Width, 3);
						}
						// draw border
						if (_rightToLeft)
						{
							// Draws the border along the slanted edge, then along the bottom
							// strip's top toward the outer edge, then a short vertical tick down
							// to the bottom.
							g.DrawLine(pen, pointX - 1, bottom, pointX2, top);
							g.DrawLine(pen, r.Left, bottom, pointX, bottom);
							g.DrawLine(pen, r.Left, bottom, r.Left, r.Bottom);
						}
						else
						{
							g.DrawLine(pen, pointX - 1, top, pointX2, bottom);
							g.DrawLine(pen, pointX2, bottom, r.Right - 1, bottom);
							g.DrawLine(pen, r.Right - 1, bottom, r.Right - 1, r.Bottom);
						}
					}
					else
					{
						// When there is no room for a triangle, only a vertical edge line is
						// drawn.
						g.DrawLine(pen, left, top, left, r.Bottom);
					}                    
				}
			}
		}
	}
}
