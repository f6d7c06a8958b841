/*
 * Chooses the display Style for a calendar day from the provider's current theme, which is read
 * again on every call. Days outside the shown range, and days in the Ordinary, Bolded or Disabled
 * state, each start from a clone of their theme style. Selected, weekend and today styles are then
 * layered on, and the resulting Name records which case was taken.
 */
using System;
using System.Drawing;
using C1.Framework;
using C1.CalendarView;
using C1.Win.Calendar.Exceptions;

namespace C1.Win.Calendar.UI
{
    internal class DayViewModel
    {
        private ICalendarProperties _propModel;
        private ICalendarViewModel _viewModel;
        private CalendarThemeProvider _provider;

        public DayViewModel(ICalendarViewModel viewModel,
                           ICalendarProperties model,
                           CalendarThemeProvider provider)
        {
            _propModel = model;
            _viewModel = viewModel;
            _provider = provider;
        }

        public ICalendarViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public DayTheme Theme
        {
            get { return _provider.CurrentTheme.Day; }
        }

        /// <summary>
        /// Trailing days are checked before state. A bolded trail day keeps the trail style with
        /// the bold font, and a selected trail day only takes the selected back color. Disabled
        /// days ignore selection and today, and an unknown state throws.
        /// </summary>
        public Style GetDayStyle(IDay day)
        {
            Style ret;
            DayTheme theme = this.Theme;

            if (IsDayTrail(day))
            {
                ret = Theme.Clone(theme.Trail.Style);
                if (day.State == DayState.Bolded)
                {
                    ret.Font = theme.Bolded.Font;
                    ret.Name = "Bolded";
                }
                else
                    ret.Name = "Trail";

                if (day.Selected)
                    ret.BackColor = theme.Selected.Style.BackColor;

                return ret;
            }

            switch (day.State)
            {
                case DayState.Ordinary:
                    if(day.Selected)
                    {
                        ret = MergeStyleWithToday(day, theme.Selected);
                        ret.Name = "Selected";

                    }
                    else { ret = GetWeekendStyleOrDefault(day, theme.Ordinary); ret.Name = "Ordinary"; }
                    break;
                case DayState.Bolded:
                    // A selected bolded day uses the selected style but still gets the bold font
                    // below.
                    if (day.Selected)
                        ret = MergeStyleWithToday(day, theme.Selected);
                    else
                        ret = GetWeekendStyleOrDefault(day, theme.Bolded);
                    ret.Font = theme.Bolded.Font;
                    ret.Name = "Bolded";
                    break;
                case DayState.Disabled:
                    ret = theme.Clone(theme.Disabled.Style);
                    ret.Name = "Disabled";
                    return ret;
                default:
                    throw new UnsupportedValueException<DayState>(day.State, Localization.Strings.Errors.UnknownDayState);
            }
            return ret;
        }

        private bool IsDayTrail(IDay day)
        {
            DateTime date = day.Date;
            return date > _viewModel.LastDay.Date || date < _viewModel.FirstDay.Date;
        }

        private Style GetWeekendStyleOrDefault(IDay day, DayStyle defaultStyle)
        {
            WorkDays workDays = _propModel.WorkDays;
            DayTheme dayTheme = Theme;

            // Days missing from WorkDays use the Weekend style, unless it equals Ordinary, in
            // which case the given default applies.
            if (!workDays.IsSelected(day.Date.DayOfWeek))
            {
                if (!dayTheme.Weekend.Equals(dayTheme.Ordinary))
                {
                    return MergeStyleWithToday(day, dayTheme.Weekend);
                }
            }
            
            return MergeStyleWithToday(day, defaultStyle);
        }

        private Style MergeStyleWithToday(IDay day, DayStyle style)
        {
            DayTheme dayTheme = Theme;
            // Matches only when day.Date has no time part. When the base is Ordinary, Today's
            // style replaces it entirely; otherwise the base keeps its colors and takes only
            // Today's border and border color.
            if (day.Date == DateTime.Today)
            {
                if (style.Equals(dayTheme.Ordinary))
                    return dayTheme.Clone(dayTheme.Today.Style);

                Style newStyle = dayTheme.Clone(style.Style);
                newStyle.Border = dayTheme.Today.Border;
                newStyle.BorderColor = dayTheme.Today.BorderColor;
                
                return newStyle;
            }
            return dayTheme.Clone(style.Style); 
        }
    }
}
