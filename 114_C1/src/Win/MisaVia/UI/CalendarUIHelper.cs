/*
 * Builds the display elements for group headers and day cells of the schedule control.
 * GroupHeaderPanel is a one-row, two-column grid: column 0 holds an HtmlElement with the group
 * caption, and column 1 an optional GroupTabElement that draws a slanted tab. Its layout sizes the
 * caption to its content plus a margin and gives the tab the remaining width. Both elements show
 * their hot style while the group item is selected, which UpdateHotState syncs on demand.
 * DayCellElement shows one date, either fully formatted for its culture or as the bare day number,
 * swaps between a normal and a selected style, and on click asks the host control to show that
 * date.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using C1.Framework.Html;

using C1.Framework;
using C1.Win.MisaVia;

namespace C1.Win.MisaVia.UI
{
    internal class GroupHeaderPanel : GridPanel
    {
        private MisaVia _scheduler;
        private ScheduleGroupItem _item;
        private GroupTabElement _colorSlider;
        private HtmlElement _element;

        #region Ctors
        /// <summary>
        /// Delegates with the color slider turned off.
        /// </summary>
        internal GroupHeaderPanel(string html, ScheduleGroupItem item, Style normStyle, Style activeStyle)
			: this(html, item, normStyle, activeStyle, false)
        {
        }

        internal GroupHeaderPanel(string html, ScheduleGroupItem item, Style normStyle, Style activeStyle, bool showColorSlider)
			: base(1, 2)
		{
			base.HitTestable = true;

            this._item = item;
            this._scheduler = this._item.Scheduler;

            // Mirrors the scheduler's right-to-left setting.
            base.RightToLeft = _scheduler.RightToLeft == System.Windows.Forms.RightToLeft.Yes;

            //panel decoration
            base.Style = new Style();
            base.Style.BackColor = activeStyle.BackColor;

            //element style
            Style itemStyle = normStyle.Clone();

            // With the slider, the caption style gets one rounded corner and borders on only two
            // sides. The Hot variant receives the same values, so selecting the group changes
            // colors but not shape.
            if (showColorSlider)
            {
                itemStyle.Corners = new Corners(3, 0, 0, 0);
                itemStyle.Border = new Thickness(1, 1, 0, 0);

                if (itemStyle.Hot != null)
                {
                    itemStyle.Hot.Corners = itemStyle.Corners;
                    itemStyle.Hot.Border = itemStyle.Border;
                }

                //color slider
                this._colorSlider = new GroupTabElement(normStyle.Clone(), this.RightToLeft);
                this[0, 1].Element = this._colorSlider;
                //html text
                this._element = new HtmlElement(itemStyle, this.RightToLeft);
            }
            else
            {
                // Without the slider, right-to-left is not passed on and column 1 is collapsed to
                // zero width, so the caption takes the whole row.
                this._element = new HtmlElement(itemStyle, false);
                this.Columns[1].Width = 0;
            }

            this._element.Connected = true;

            this._element.Html = html;
            base[0, 0].Element = this._element;

            // Sets the initial hot state from the item's selection.
            this.UpdateHotState();
        }
        #endregion

        /// <summary>
        /// Widths change only when the panel width is positive, and base.Layout runs in every case.
        /// With a slider, the caption is measured, widened by 12 but kept at least one pixel short
        /// of the panel, and the tab gets the rest. At Width 100, a caption of 60 becomes 72 and
        /// the tab gets 28; a caption of 95 is capped at 99, leaving 1.
        /// </summary>
        public override void Layout2(Graphics graphics)
        {
			if (base.Width > 0)
			{
                if (this._colorSlider == null)
                {
                    Columns[0].Width = base.Width;
                }
                else
                {
                    this.Rows[0].Width = -1;

                    this._element.Layout(graphics);
                    this._element.SetWidth(Math.Min(this._element.Width + 12, base.Width - 1));

                    this.Columns[1].Width = base.Width - this._element.Width;
                }
			}
			
			// In the timeline view the caption is stretched to the panel's full height.
			if (base.Height > 0 && _scheduler.ViewType == ScheduleViewEnum.TimeLineView)
			{
				this._element.Height = base.Height;
			}
			
			base.Layout(graphics);
		}

        #region Manually update

        /// <summary>
        /// Hot state follows the item's selection, not the mouse; call this after the selection
        /// changes so both elements take the matching style.
        /// </summary>
        internal void UpdateHotState()
        {
            if (_element != null)
            {
                _element.IsHot = _item.IsSelected;
            }
            if (_colorSlider != null)
            {
                _colorSlider.IsHot = _item.IsSelected;
            }
        }

        #endregion
    }

    internal class GroupTabElement : Element
    {
        bool _reversed;

        internal GroupTabElement(Style style, bool reversed) : base(style)
        {
            this._reversed = reversed;
            // Excluded from hit testing.
            SetFlags(ElementFlags.HitTestable, false);
        }

        /// <summary>
        /// Draws a triangle up to w pixels wide that runs from the top down to a baseline 3 pixels
        /// above the bottom, plus a 3-pixel strip below it. It then outlines the slope, the
        /// baseline and one side edge. w is Height - 3 clamped to 1..Width: Height 20 and Width 50
        /// give w = 17, starting at the left edge, or ending at the right edge when reversed. When
        /// w is 1, only a vertical line at the left edge is drawn.
        /// </summary>
        override public void RenderContent(Graphics graphics, System.Drawing.Rectangle bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            int left = bounds.Left;
            int top = bounds.Top;

            int w = Math.Max(1, Math.Min(Height - 3, Width));
            
            int s = this._reversed ? bounds.Right - w + 1 : left;
            
            using (Pen p = new Pen(RenderStyle.BorderBrush, 1f))
            {
                if (w > 1)
                {
                    int t = bounds.Bottom - 3;
                    int b = s + w - 1;

                    // When the style yields no back brush the fill is skipped, but the outline is
                    // still drawn.
                    Brush br = RenderStyle.BackBrushProvider.GetBrush(bounds);

                    if (br != null)
                    {
                        if (_reversed)
                        {
                            graphics.FillPolygon(br, new Point[]{
                                new Point(s, t), 
                                new Point(b, top), 
                                new Point(b, t)});
                        }
                        else
                        {
                            graphics.FillPolygon(br, new Point[]{
                                new Point(s, top), 
                                new Point(s, t), 
                                new Point(b, t)});
                        }

                        graphics.FillRectangle(br, left, t, base.Width, 3);
                    }

                    if (_reversed)
                    {
                        graphics.DrawLine(p, s - 1, t, b, top);
                        graphics.DrawLine(p, bounds.Left, t, s, t);
                        graphics.DrawLine(p, bounds.Left, t, bounds.Left, bounds.Bottom);
                    }
                    else
                    {
                        graphics.DrawLine(p, s - 1, top, b, t);
                        graphics.DrawLine(p, b, t, bounds.Right - 1, t);
                        graphics.DrawLine(p, bounds.Right - 1, t, bounds.Right - 1, bounds.Bottom);
                    }
                    
                }
                else
                {
                    graphics.DrawLine(p, left, top, left, bounds.Bottom);
                }
            }
        }
    }

    internal class DayCellElement : ValueElement
    {
        protected DateTime date;

        private Style _styleNormal;
        private Style _styleSelected;

        private CultureInfo _culture;
        /// <summary>
        /// When set, only the first day of each month shows the full date, with the year dropped
        /// except on the first of January; other days show the bare number.
        /// </summary>
        private bool _manualDayValue;

        internal DayCellElement(Style styleNormal, Style styleSelected, DateTime date, CultureInfo culture) : 
			this(styleNormal, styleSelected, date, culture, false)
        {
        }

		bool _showDate = true;

        /// <summary>
        /// The base value is first formatted with the normal style's Format and then replaced at
        /// once by UpdateText.
        /// </summary>
        internal DayCellElement(Style styleNormal, Style styleSelected, DateTime date, CultureInfo culture, bool manualDayValue) :
            base(styleNormal, date.ToString(styleNormal.Format, culture))
        {
            this.date = date;
            this._styleNormal = styleNormal;
            this._styleSelected = styleSelected;
            this._culture = culture;
            this._manualDayValue = manualDayValue;

            if (manualDayValue)
            {
				this.UpdateText(this.date.Day == 1);
            }
            else
            {
                this.UpdateText(true);
            }

            base.Focusable = true;
            base.HitTestable = true;
            base.ShowFocusRectangle = false;
        }

        #region Manual Properties

        public DateTime GetDate()
        {
            return this.date;
        }

        public bool IsHighlighted()
        {
            // Compares by reference with the selected style instance, so an equal but different
            // Style reads as not highlighted.
            return base.Style == this._styleSelected;
        }

        public void SetHighlighted(bool value)
        {
            if (value)
            {
                base.Style = this._styleSelected;
            }
            else
            {
                base.Style = this._styleNormal;
            }
        }

        public bool IsFullFormat()
        {
			return this._showDate;
        }

        public void UpdateText(bool value)
        {
			this._showDate = value;

            if (value)
            {
                // Uses the current style's Format, so a highlighted cell is formatted with the
                // selected style's Format.
                string format = Utils.ParseDateFormatIntoDatePattern(base.Style.Format, this._culture).Trim();

                if (_manualDayValue)
                {
                    // For manual cells other than the first of January, every y or Y is removed,
                    // then one leftover comma or date separator is trimmed at each end. "MMM d,
                    // yyyy" becomes "MMM d," and then "MMM d".
                    if (this.date.Day != 1 || this.date.Month != 1)
                    {
                        string dateSep = this._culture.DateTimeFormat.DateSeparator;
                        format = format.Replace("y", "").Trim();
                        format = format.Replace("Y", "").Trim();
                        if (format.EndsWith(",") || format.EndsWith(dateSep))
                        {
                            format = format.Remove(format.Length - 1, 1).Trim();
                        }
                        if (format.StartsWith(",") || format.StartsWith(dateSep))
                        {
                            format = format.Remove(0, 1).Trim();
                        }
                    }
                }

                base.Value = this.date.Date.ToString(format, this._culture);
            }
            else
            {
                // "%d" gives the bare day number, e.g. 7 renders as "7".
                base.Value = this.date.Date.ToString("%d", this._culture);
            }
        }
        #endregion

        /// <summary>
        /// Asks the host ScheduleControl to show just this date before the base click handling; a
        /// host of any other type makes the cast throw.
        /// </summary>
        public override void OnClick(EventArgs e)
        {
            ((ScheduleControl)HostControl).DatesState.ShowDates(new DateTime[] { this.date });
            base.OnClick(e);
        }
    }
}
