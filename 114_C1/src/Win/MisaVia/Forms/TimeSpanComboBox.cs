/*
 * A duration picker combo box whose entries are TimeSpanItem objects built from fixed minute
 * counts, while its DropDown style also lets the user type free text such as a number and a
 * localized unit. Typed text is first normalized by TimeUnitCheck, which puts a space between a
 * number and a unit name written together. It is then parsed by the string constructor of
 * TimeSpanItem. Going the other way, Duration's setter and the preset items turn a TimeSpan into
 * display text through TimeSpanItem.ToString. Every unit name is looked up per CultureInfo from
 * the keys in s_TimeUnit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Forms
{
    //////////////////////////////////////////////////////////////////////////
    #region ** TimeSpanComboBox

    internal class TimeSpanComboBox : ScheduleControl
    {
        #region ** fields

        /// <summary>
        /// Localization keys in singular/plural pairs; TimeSpanItem reads them by index (0-1
        /// minutes, 2-3 hours, 4-5 days, 6-7 weeks), so the order must not change.
        /// </summary>
        static List<string> s_TimeUnit;

        #endregion

        #region ** ctor

        static TimeSpanComboBox()
        {
            s_TimeUnit = new List<string>();

            s_TimeUnit.Add("Minute");
            s_TimeUnit.Add("Minutes");
            s_TimeUnit.Add("Hour");
            s_TimeUnit.Add("Hours");
            s_TimeUnit.Add("Day");
            s_TimeUnit.Add("Days");
            s_TimeUnit.Add("Week");
            s_TimeUnit.Add("Weeks");
        }

        /// <summary>
        /// Initializes a new instance of <see cref="TimeSpanComboBox"/> class.
        /// </summary>
        public TimeSpanComboBox()
        {
            this._format = "";
            // An editable style, so Text can hold values that match no preset item and must be
            // parsed.
            this.DropDownStyle = ComboBoxStyle.DropDown;
        }

        public override void PopulateItems()
        {
            this.AddPresetItems(true);
        }

        /// <summary>
        /// The zero flag decides whether a 0-minute entry leads the list; the rest run from 5
        /// minutes up to 20160 (two weeks), added after the base population.
        /// </summary>
        internal void AddPresetItems(bool zero)
        {
            base.PopulateItems();

            int[] sourceData;
            if (zero)
                sourceData = new int[] { 0, 5, 10, 15, 30, 60, 120, 180, 240, 300, 360, 420, 480, 540, 600, 660, 720, 1080, 1440, 2880, 4320, 5760, 10080, 20160 };
            else
                sourceData = new int[] { 5, 10, 15, 30, 60, 120, 180, 240, 300, 360, 420, 480, 540, 600, 660, 720, 1080, 1440, 2880, 4320, 5760, 10080, 20160 };

            foreach (int mins in sourceData)
                this.Items.Add(new TimeSpanItem(TimeSpan.FromMinutes(mins), this.CultureInfo));
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Gets or sets the value of the selected time interval expressed as a <see cref="TimeSpan"/> object.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                // In the designer a fixed 5 minutes is returned without touching Text.
                if (this.DesignMode) return TimeSpan.FromMinutes(5);

                // Normalization can rewrite Text before parsing; text that cannot be parsed makes
                // TimeSpanItem throw ArgumentException out of this getter.
                this.TimeUnitCheck();
                TimeSpanItem item = new TimeSpanItem(this.Text, this.CultureInfo);
                return item.Span;
            }
            set
            {
                // An exact Span match selects the preset item; otherwise only Text is set to the
                // formatted value.
                foreach (TimeSpanItem item in this.Items)
                {
                    if (item.Span == value)
                    {
                        this.SelectedItem = item;
                        this.Text = item.ToString();
                        return;
                    }
                }
                this.Text = new TimeSpanItem(value, this.CultureInfo).ToString();
            }
        }

        /// <summary>
        /// Any parse failure yields false; with zero false a zero span is also rejected, and empty
        /// text counts as zero.
        /// </summary>
        internal bool IsValidDuration(bool zero)
        {
            try
            {
                TimeUnitCheck();
                TimeSpanItem item = new TimeSpanItem(this.Text, this.CultureInfo);
                if (!zero && item.Span.Ticks == 0)
                    return false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        internal bool IsValid()
        {
            return this.IsValidDuration(true);
        }

        /// <summary>
        /// Only acts when Text has no space: if it ends with a localized unit name U, "30U" becomes
        /// "30 U". Checking stops at the first matching name.
        /// </summary>
        void TimeUnitCheck()
        {
            string _value = this.Text;
            if (_value.Split(' ').Length < 2)
                foreach (string timeUnit in s_TimeUnit)
                {
                    string timeUnitName = Localization.Strings.TimeSpanStrings.Item(timeUnit, this.CultureInfo);
                    if (_value.EndsWith(timeUnitName))
                    {
                        _value = _value.Substring(0, _value.IndexOf(timeUnitName));
                        _value = _value.Trim();
                        _value = _value + ' ' + timeUnitName;
                        this.Text = _value;
                        return;
                    }
                }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Normalizes typed text before the base handles the focus loss.
            TimeUnitCheck();
            base.OnLostFocus(e);
        }

        #region ** helper

        private class TimeSpanItem
        {
            public TimeSpan Span;
            CultureInfo _cultureInfo;

            public TimeSpanItem(TimeSpan c1ts, CultureInfo cultureInfo)
            {
                this.Span = c1ts;
                this._cultureInfo = cultureInfo;
            }

            public TimeSpanItem(string value, CultureInfo cultureInfo)
            {
                this._cultureInfo = cultureInfo;

                // '+' becomes a space and leading blanks go, so "+5 U" parses like "5 U"; empty
                // input means zero.
                value = value.Replace('+', ' ').TrimStart();
                if (string.IsNullOrEmpty(value))
                {
                    Span = TimeSpan.Zero;
                    return;
                }
                // The first character must be a digit, which also rules out negative numbers.
                if (!char.IsDigit(value[0]))
                    throw new ArgumentException();

                int res;
                string[] parts = value.Split(' ');
                // A bare number means minutes. Otherwise the whole string is searched for unit
                // names in the order minutes, hours, days, weeks, and the first hit wins, e.g. "2
                // U" with U the hours name gives 2 hours and weeks give res*7 days.
                if (Int32.TryParse(parts[0], NumberStyles.Integer, this._cultureInfo, out res))
                {
                    if (parts.Length > 1)
                    {
                        if (value.Contains(Localization.Strings.TimeSpanStrings.Item(s_TimeUnit[0], _cultureInfo)) ||
                            value.Contains(Localization.Strings.TimeSpanStrings.Item(s_TimeUnit[1], _cultureInfo)))
                            Span = TimeSpan.FromMinutes(res);
                        else if (value.Contains(Localization.Strings.TimeSpanStrings.Item(s_TimeUnit[2], _cultureInfo)) ||
                            value.Contains(Localization.Strings.TimeSpanStrings.Item(s_TimeUnit[3], _cultureInfo)))
                            Span = TimeSpan.FromHours(res);
                        else if (value.Contains(Localization.Strings.TimeSpanStrings.Item(s_TimeUnit[4], _cultureInfo)) ||
                            value.Contains(Localization.Strings.TimeSpanStrings.Item(s_TimeUnit[5], _cultureInfo)))
                            Span = TimeSpan.FromDays(res);
                        else if (value.Contains(Localization.Strings.TimeSpanStrings.Item(s_TimeUnit[6], _cultureInfo)) ||
                            value.Contains(Localization.Strings.TimeSpanStrings.Item(s_TimeUnit[7], _cultureInfo)))
                            Span = TimeSpan.FromDays(res * 7);
                        else
                            throw new ArgumentException();
                    }
                    else
                        Span = TimeSpan.FromMinutes(res);
                }
                else
                    throw new ArgumentException();
            }

            /// <summary>
            /// The format is picked in this order: zero, then whole days (1, 7 and 14 days get
            /// day/week wording, other counts use NDays), then whole hours, then truncated total
            /// minutes. For example, 1500 minutes is 1 day but not a whole day, so it shows as 25
            /// hours, and 90 minutes is not whole hours, so it shows as 90 minutes.
            /// </summary>
            public override string ToString()
            {
                string res = "";
                int time;
                int days = (int)this.Span.TotalDays;
                if (this.Span.Ticks == 0)
                    res = string.Format(Localization.Strings.TimeSpanStrings.Item("NMinutes", _cultureInfo), 0);
                else if (days > 0 && (int)this.Span.TotalMinutes % 1440 == 0)
                    switch (days)
                    {
                        case 1:
                            res = Localization.Strings.TimeSpanStrings.Item("OneDay", _cultureInfo);
                            break;
                        case 7:
                            res = Localization.Strings.TimeSpanStrings.Item("OneWeek", _cultureInfo);
                            break;
                        case 14:
                            res = string.Format(Localization.Strings.TimeSpanStrings.Item("NWeeks", _cultureInfo), 2);
                            break;
                        default:
                            res = string.Format(Localization.Strings.TimeSpanStrings.Item("NDays", _cultureInfo), days);
                            break;
                    }
                else if ((time = (int)this.Span.TotalHours) > 0 && this.Span.Minutes == 0)
                    res = time == 1 ? Localization.Strings.TimeSpanStrings.Item("OneHour", _cultureInfo) : string.Format(Localization.Strings.TimeSpanStrings.Item("NHours", _cultureInfo), time);
                else if ((time = (int)this.Span.TotalMinutes) > 0)
                    res = time == 1 ? Localization.Strings.TimeSpanStrings.Item("OneMinute", _cultureInfo) : string.Format(Localization.Strings.TimeSpanStrings.Item("NMinutes", _cultureInfo), time);
                // A nonzero span under one minute, or a negative span, matches no branch and
                // returns an empty string.
                return res;
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
