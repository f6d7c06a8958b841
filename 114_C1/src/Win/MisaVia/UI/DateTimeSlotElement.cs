/*
 * Represents one day-long cell that holds all-day and multi-day appointments, drawn with either a
 * normal or a selected style. Create lets a BeforeTimeFormatEventArgs handler override the
 * background before the private constructor runs. Adding, removing or clearing appointments keeps
 * a got-focus handler on each appointment and recomputes a status-based background through
 * UpdateStatusStyle, which swaps the current style pair and reapplies it via SetHighlighted.
 * LayoutChildren hides appointments whose slot row would reach the more button, and AlignChildren
 * stretches the visible children to the content width.
 */
#region Using directives

using System;
using System.Drawing;
using C1.MisaVia;
using C1.Win.MisaVia.Localization;
using C1.Win.C1SuperTooltip;
using C1.Framework;
using Resource = C1.Win.MisaVia.Localization.Resources;

#endregion

namespace C1.Win.MisaVia.UI
{
	/// <summary>
    /// Represents a <see cref="TimeRangePanel"/> object that contains all-day appointments.
	/// </summary>
    internal class DateTimeSlotElement : TimeRangePanel
    {
        private ViewLayoutBase view;
        private bool highlighted;
        /// <summary>
        /// normalStyle and selectedStyle are the base styles given at creation; the current pair
        /// starts equal to them, is replaced by busy-status clones in UpdateStatusStyle, and
        /// SetHighlighted picks from the current pair.
        /// </summary>
        private Style normalStyle;
        private Style selectedStyle;
        private Style currentNormalStyle;
        private Style currentSelectedStyle;
        /// <summary>
        /// When false, busy-status backgrounds are never blended into the styles, though the status
        /// is still recorded.
        /// </summary>
        private bool showAltBackground = true;
        private bool showMoreIndicator = true;
        /// <summary>
        /// Created only when showMoreIndicator is true, so every use of it is behind that flag.
        /// </summary>
        private MoreAppointmentsButton moreButton;

        internal static DateTimeSlotElement Create(ViewLayoutBase popupView, ScheduleGroupItem group, Style styleNormal, Style styleSelected,
            DateTime date, bool altBackground, bool showIndicator)
        {
            // The event args span the whole day and carry whether the calendar info counts it as a
            // working day; a handler that sets Background changes this cell's color.
            BeforeTimeFormatEventArgs fma = new BeforeTimeFormatEventArgs(group, date, TimeSpan.FromDays(1.0), popupView.q().CalendarInfo.IsWorkingDay(date));
            popupView.q().a(fma);
            if (fma.Background != Color.Empty)
            {
                // Cloned so the new background applies only to this cell and the caller's style
                // object is left unchanged.
                styleNormal = styleNormal.Clone();
                styleNormal.BackColor = fma.Background;
            }

			return new DateTimeSlotElement(popupView, styleNormal, styleSelected, date, altBackground, showIndicator);
		}

        private DateTimeSlotElement(ViewLayoutBase popupView, Style styleNormal, Style styleSelected,
            DateTime date, bool altBackground, bool showIndicator)
            : base(date, TimeSpan.FromDays(1))
        {
            view = popupView;
            showAltBackground = altBackground;
            showMoreIndicator = showIndicator;

            normalStyle = currentNormalStyle = styleNormal;
            selectedStyle = currentSelectedStyle = styleSelected;
            Style = normalStyle;
            Style.HorizontalAlignment = Alignment.LeftCenter;

            if (showMoreIndicator)
            {
                moreButton = new MoreAppointmentsButton(popupView);
                Children.Add(moreButton);
                // Hidden at first; LayoutChildren shows it only when some appointment does not
                // fit.
                moreButton.Visible = false;
            }
        }

		internal override bool IsHighlighted()
        {
            return highlighted;
        }

        internal override void SetHighlighted(bool value)
        {
            // The flag is kept so that UpdateStatusStyle can reapply the matching style after it
            // swaps the current pair.
            highlighted = value;
            if (value)
            {
                Style = currentSelectedStyle;
            }
            else
            {
                Style = currentNormalStyle;
            }
        }

		internal override bool TryAddAppointment(AppointmentElement abs)
		{
			if (!base.TryAddAppointment(abs))
				return false;
			// The handler is attached only after the base accepted the appointment, so a rejected
			// appointment gets none.
			abs.AddGotFocusHandler(new EventHandler(this.OnAppointmentGotFocus));
            this.UpdateStatusStyle();
			return true;
		}

        internal override void RemoveAppointment(AppointmentElement abs)
        {
            base.RemoveAppointment(abs);
            // A new delegate for the same instance and method compares equal, so this removes the
            // handler added in TryAddAppointment.
            abs.RemoveGotFocusHandler(new EventHandler(this.OnAppointmentGotFocus));
            this.UpdateStatusStyle();
        }

        internal override void ClearAppointments()
        {
            // Handlers are detached while the items are still listed, before the base clears them.
            for (int i = AppointmentItems().Count - 1; i >= 0; i--)
            {
                AppointmentItems()[i].RemoveGotFocusHandler(new EventHandler(this.OnAppointmentGotFocus));
            }

            base.ClearAppointments();
			this.UpdateStatusStyle();
        }

		protected override void LayoutChildren(Graphics g)
        {
            // Layout is skipped unless the view is a DayView3 or view.aa().a(this) returns true.
            if (!(view is DayView3) && !view.aa().a(this))
                return;

            int eight = view.aao;

            if (showMoreIndicator)
            {
                moreButton.Visible = false;

                int checkTop = Height - moreButton.Height;

                foreach (AppointmentElement abs in AppointmentItems())
                {
                    Point point = ContentBounds.Location;
                    point.Offset(0, eight * abs.GetSlotIndex());

                    // Worked example: with Height 100, a more button 16 high and view.aao 20,
                    // checkTop is 84; if ContentBounds starts at Y 0, slot index 3 ends at 80 and
                    // stays visible, while slot index 4 ends at 100, so it is hidden and the more
                    // button is shown.
                    if ((point.Y + eight) < checkTop)
                    {
                        abs.Visible = true;
                        continue;
                    }

                    abs.Visible = false;
                    moreButton.Visible = true;
                }

                if (moreButton.Visible)
                {
                    moreButton.Left = Width - 0x12;
                    moreButton.Top = Height - this.Children[Children.Count - 1].Height - 4;
                }
            }
        }

		///
		/// abstract RowHeight calculation
		/// 
		internal void ApplyAutoHeight()
		{				
			// Applies only without the more indicator; with it, the height is left as is and
			// overflow is handled by hiding appointments.
			if (!showMoreIndicator)
			{			
				// With no slots, two rows are assumed. Example: view.aao 20 and 3 slots give
				// (20+2)*3 = 66, raised to DayView3.DefaultAllDayHeight if smaller; Height is
				// written only when it differs.
				int rc = ((SlotCount()>0) ? (SlotCount()) : (2));
				int num = (view.aao + 2) * rc;
				if (num < DayView3.DefaultAllDayHeight)
					num = DayView3.DefaultAllDayHeight;
				if (Height != num)
					Height = num;
			}
		}

        protected override void AlignChildren(Graphics g)
        {
            if (!view.aa().a(this))
                return;

            Size shft = ContentBounds.Size;

            // Nothing is resized while the content area has no width or height.
            if (shft.Height > 0 && shft.Width > 0)
            {
                // Stops before the more button, when there is one, so it keeps its own width.
                for (int num = 0; num < Children.Count - (showMoreIndicator ? 1 : 0); num++)
                {
                    Element element = Children[num];
                    if (element.Visible)
                    {
                        Rectangle bounds = element.Bounds;
                        bounds.Width = shft.Width;
                        element.SetBounds(g, bounds);
                    }
                }
            }
        }

        private void OnAppointmentGotFocus(object obj, EventArgs eventargs)
        {
            if (!IsHighlighted())
            {
                // Focusing an appointment in an unhighlighted cell selects this cell's
                // start-to-end range in the enclosing ViewItem; when there is no such parent,
                // nothing happens.
                ViewItem viewItem = (ViewItem)GetParentOfType(typeof(ViewItem));
                if (viewItem != null)
                {
                    viewItem.SelectRange(Start(), End());
                }
            }
        }

        private void UpdateStatusStyle()
        {
            for (int i = 0, count = AppointmentItems().Count; i < count; i++)
            {
                AppointmentElement abs = AppointmentItems()[i];
                if (abs != null)
                {
                    Status busyStatus = abs.GetAppointment().BusyStatus;
                    // The first appointment that is all-day or longer than a day, with a non-free
                    // status and a non-empty brush, decides the background; later appointments are
                    // not checked.
                    if (abs.GetAppointment().AllDayEvent || abs.GetAppointment().Duration.TotalDays > 1)
                        if (busyStatus != null && busyStatus.StatusType != StatusTypeEnum.Free && busyStatus.Brush.Style != BrushStyle.Empty)
                        {
                            // When the status is already the applied one, the styles are already
                            // right, so no new clones are made.
                            if (this.status == busyStatus)
                                return;
                            this.status = busyStatus;
                            if (showAltBackground)
                            {
                                // Clones leave the base styles untouched, so they can be restored
                                // once no such appointment remains.
                                currentNormalStyle = normalStyle.Clone();
                                ScheduleTheme.CombineBackground(currentNormalStyle, busyStatus, false);
                                currentSelectedStyle = selectedStyle.Clone();
                                ScheduleTheme.CombineBackground(currentSelectedStyle, busyStatus, false);
                                SetHighlighted(IsHighlighted());
                            }
                            return;
                        }
                }
            }
            // Reached when no appointment qualifies, including an empty list; the base styles come
            // back and SetHighlighted(IsHighlighted()) reapplies the one matching the highlight
            // state.
            this.status = null;
            if (showAltBackground)
            {
                this.currentNormalStyle = this.normalStyle;
                this.currentSelectedStyle = this.selectedStyle;
                SetHighlighted(IsHighlighted());
            }
        }

		/// <summary>
		/// Create a specialized instance of <see cref="DateTimeSlotElement"/> for specified all-day appointment 
		/// </summary>
		/// <param name="popupView">The pop-up view for which to create the all-day appointment area.</param>
		/// <param name="group">The resource for which to create the all-day area.</param>
		/// <param name="styleNormal">Represents normal style.</param>
		/// <param name="styleSelected">Represents selected style.</param>
		/// <param name="date">Specified date.</param>
		/// <param name="altBackground">Represents daily background visibility.</param>
		/// <param name="showIndicator">Whether to show the indicator for hidden appointments.</param>
		/// <returns>An instance of <see cref="DateTimeSlotElement"/> that corresponds to the all-day appointment area for specified resource.</returns>
	}
}
