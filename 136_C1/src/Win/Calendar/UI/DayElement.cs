using System;
using System.Drawing;
using C1.Framework;
using C1.CalendarView;

namespace C1.Win.Calendar.UI {
    /// <summary>
    /// BaseDayElement - the base class for all displayable calendar elements.
    /// </summary>
    internal class BaseDayElement : TextElement {
        /// <summary>
        /// BaseDayElement initializer.
        /// </summary>
        public BaseDayElement() {
            // Each element owns its style instance, so SetStyle copies values into it rather than
            // sharing the caller's style.
            Style = new Style(this);
            HitTestable = true;
        }

        /// <summary>
        /// BaseDayElement initializer with style
        /// </summary>
        /// <param name="style">Style structure instance</param>
        public BaseDayElement(Style style)
            : this() {
            SetStyle(style);
        }

        /// <summary>
        /// Copies alignment, font, padding and margins, and always marks the element dirty. It
        /// returns true only when font or padding changed, because those affect measured size.
        /// </summary>
        public virtual bool SetStyle(Style style) {
            bool stateChanged = false;

            Style.HorizontalAlignment = style.HorizontalAlignment;
            Style.VerticalAlignment = style.VerticalAlignment;

            if (Style.Font != style.Font)
                stateChanged = true;
            Style.Font = style.Font;

            if (!Style.Padding.Equals(style.Padding))
                stateChanged = true;
            Style.Padding = style.Padding;

            Style.Margins = style.Margins;

            // Day text never wraps.
            Style.WordWrap = false;
            Style.FontPadding = true;

            SetDirty();
            
            return stateChanged;
        }
        
    }

    /// <summary>
    /// DayElement refers to the IDay object and keeps the style set for that day. 
    /// </summary>
    internal class DayElement : BaseDayElement, IToolTipElement {
        private IDay _day;
        private CalendarElement _owner;

        /// <summary>
        /// DayElement class initializer.
        /// </summary>
        /// <param name="style">Style</param>
        public DayElement(CalendarElement owner, Style style, IDay day) {
            // The name selects the "Day" branch of CalendarElement.UpdateStyle.
            Style.Name = "Day";
            _owner = owner;
            // Must be set before SetStyle, because the override reads Day.Date and _owner.
            Day = day;
            SetStyle(style);
        }

        public IDay Day {
            get {
                return _day;
            }
            set {
                _day = value;
                if (value != null)
                    Text = _day.Name;
            }
        }

        public override bool SetStyle(Style style) {
            // DayFormatting handlers work on a copy, so the style passed in is not the one they
            // receive.
            Style newStyle = new Style(style.Name);
            newStyle.Copy(style);

            var dayStyle = new DayStyle(newStyle);
            dayStyle.CalendarThemeProvider = _owner.ThemeProvider;
            var e = new DayFormattingEventArgs(Day.Date, dayStyle);
            _owner.RaiseDayFormatting(e);

            return base.SetStyle(newStyle);
        }

        public string ToolTipText {
            get {
                // A handler that cancels yields empty text. Otherwise its Text is returned as is.
                var e = new BeforeDayTooltipShowEventArgs(_day.Date);
                _owner.ViewModel.OnBeforeDayTooltipShow(e);
                if (e.Cancel) {
                    return string.Empty;
                }
                return e.Text;
            }
        }
    }

    /// <summary>
    /// DayNameElement refers to the names of the days of the week.
    /// </summary>
    internal class DayNameElement : BaseDayElement {

        /// <summary>
        /// DayNameElement class initializer.
        /// </summary>
        /// <param name="style">Style</param>
        public DayNameElement(Style style)
            : base(style) {
            Style.Name = "DayName";
        }
    }

    /// <summary>
    /// WeekNumberElement shows the week number.
    /// </summary>
    internal class WeekNumberElement : BaseDayElement {
        private IWeek _week;

        public WeekNumberElement(Style style)
            : base(style) {
            // Must match the "WeekNumber" branch of CalendarElement.UpdateStyle.
            Style.Name = "WeekNumber";
        }

        public IWeek Week {
            get {
                return _week;
            }
            set {
                _week = value;
                if (value != null)
                    Text = _week.Number.ToString();
            }
        }
    }
}
