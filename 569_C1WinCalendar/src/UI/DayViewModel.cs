/*
 * Chooses the visual style of a single calendar day from the current day theme. GetDayStyle first
 * checks the range, because days outside the view's first and last day are trail days, and then
 * checks the day's state. It relies on GetWeekendStyleOrDefault and MergeStyleWithToday for
 * weekend colors and today's border. The theme is read from the provider on every call, so a theme
 * change applies to the next request.
 */
using System;
using C1.CalendarView;
using C1.Framework;
using C1.Win.Calendar.Exceptions;
using C1.Win.Calendar.Helpers;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
    internal class DayViewModel
    {
        #region Fields

        private ICalendarProperties _propModel;
        private ICalendarViewModel _viewModel;
        private CalendarThemeProvider _provider;

        #endregion

        #region Properties

        public DayViewModel(ICalendarViewModel viewModel, ICalendarProperties model, CalendarThemeProvider provider)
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

        #endregion

        #region Methods

        /// <summary>
        /// Gets the style from day which is belong to current theme.
        /// </summary>
        /// <param name="day">Day.</param>
        /// <returns>Style.</returns>
        public Style GetDayStyle(IDay day)
        {
            Style style = new Style();
            DayTheme dayStyle = this.Theme;

            // Trail days return early, so a Disabled state or today's date never changes their
            // look. A bolded trail day only gets the bolded font on top of the Trail style.
            if (IsDayTrail(day))
            {
                dayStyle.Trail.ApplyToStyle(style);

                if (day.State == DayState.Bolded)
                {
                    style.Font = dayStyle.Bolded.Font;
                    style.Name = "Bolded";
                }
                else
                {
                    style.Name = "Trail";
                }

                // On a trail day, selection replaces only the background color.
                if (day.Selected)
                    style.BackColor = dayStyle.Selected.BackColor;

                return style;
            }

            switch (day.State)
            {
                case DayState.Ordinary:
                    if (day.Selected)
                    {
                        style = this.MergeStyleWithToday(day, dayStyle.Selected);
                        style.Name = "Selected";
                    }
                    else
                    {
                        style = GetWeekendStyleOrDefault(day, dayStyle.Ordinary);
                        style.Name = "Ordinary";
                    }
                    break;

                case DayState.Bolded:
                    if (day.Selected)
                    {
                        style = this.MergeStyleWithToday(day, dayStyle.Selected);
                    }
                    else
                    {
                        // A bolded weekend day takes the Weekend colors, and its font is then
                        // replaced by the bolded font below.
                        style = GetWeekendStyleOrDefault(day, dayStyle.Bolded);
                    }

                    style.Font = dayStyle.Bolded.Font;
                    style.Name = "Bolded";

                    break;

                // Disabled days skip both weekend and today handling.
                case DayState.Disabled:

                    dayStyle.Disabled.ApplyToStyle(style);
                    style.Name = "Disabled";
                    return style;

                default:
                    throw new UnsupportedValueException<DayState>(day.State, Strings.Errors.UnknownDayState);
            }

            return style;
        }

        private bool IsDayTrail(IDay day)
        {
            var d = day.Date;
            // Compares date parts only, so a day one before FirstDay, or one after LastDay, is a
            // trail day whatever its time of day.
            return d > _viewModel.LastDay.Date || d < _viewModel.FirstDay.Date;
        }

        private Style GetWeekendStyleOrDefault(IDay day, DayStyle defaultStyle)
        {
            var workdays = _propModel.WorkDays;
            var theme = this.Theme;

            if (!workdays.IsSelected(day.Date.DayOfWeek))
            {
                // The Weekend style is used only when it differs from Ordinary. Otherwise the
                // given default is kept, so a bolded weekend day keeps the Bolded colors.
                if (!theme.Weekend.Equals(theme.Ordinary))
                    return MergeStyleWithToday(day, theme.Weekend);
            }

            return MergeStyleWithToday(day, defaultStyle);
        }

        private Style MergeStyleWithToday(IDay day, DayStyle style)
        {
            Style tmpStyle = new Style();
            DayTheme dtTheme = this.Theme;

            if (day.Date == DateTime.Today)
            {
                // If the base style equals Ordinary, the whole Today style replaces it. Otherwise
                // only Today's border and border color are laid over, so a selected today shows
                // Selected colors with Today's border.
                if (style.Equals(dtTheme.Ordinary))
                    dtTheme.Today.ApplyToStyle(tmpStyle);
                else
                {
                    style.ApplyToStyle(tmpStyle);
                    tmpStyle.Border = dtTheme.Today.Border;
                    tmpStyle.BorderColor = dtTheme.Today.BorderColor;
                }
            }
            else
            {
                style.ApplyToStyle(tmpStyle);
            }

            return tmpStyle;
        }

        #endregion
    }
}
