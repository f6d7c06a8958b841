/*
 * Splits a year-month format pattern into an ordered list of literal separators and year, month
 * and era fields, and supplies the name tables and year text for those fields. ParseString runs in
 * the constructor, when FormatString changes, and on Update. It strips single quotes, locates each
 * field with the Validate methods, sorts the fields by position and rebuilds Elements, recording
 * each field's position in _yearIndex, _monthIndex and _eraIndex. MonthNames, EraNames and
 * GetYearName read those indexes to find the field's display mode. An empty or null pattern falls
 * back to the culture's YearMonthPattern.
 */
using C1.Win.Calendar.Exceptions;
using C1.Win.Calendar.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using C1.CalendarView;

namespace C1.Win.Calendar.UI
{
    internal class CaptionProvider
    {
        #region fields

        /// <summary>
        /// Source of the calendar, the culture and the name tables; the constructor rejects null.
        /// </summary>
        private DateHelper _dateHelper;
        /// <summary>
        /// Parsed pieces in pattern order; ParseString clears and refills this same list instance,
        /// so the list returned by Elements is never replaced.
        /// </summary>
        private List<FormattedDateElement> _elements = new List<FormattedDateElement>();
        private string _formatString;

        /// <summary>
        /// Position in _elements of the year field, or -1 when the pattern has none; _monthIndex
        /// and _eraIndex follow the same rule.
        /// </summary>
        private int _yearIndex;
        private int _monthIndex;
        private int _eraIndex;

        #endregion

        #region ctor

        public CaptionProvider(DateHelper dateHelper, string formatString = "")
        {
            if (dateHelper == null)
                throw new ArgumentNullException("dateHelper");

            _dateHelper = dateHelper;
            // Parsing happens before the pattern is stored, so a CaptionValidationException from a
            // repeated field leaves _formatString unchanged; the FormatString setter uses the same
            // order.
            ParseString(formatString);
            _formatString = formatString;
        }

        #endregion

        #region public

        public Dictionary<int, AltName> EraNames
        {
            get
            {
                // Era-specific names are chosen only when the pattern has an era field and the
                // calendar supports eras; every other case falls through to GetEraNames(null).
                if (((_eraIndex >= 0) && _eraIndex < _elements.Count) && (_elements != null) && DateHelper.IsEraSupportedCalendar(_dateHelper.Calendar))
                {
                    var element = _elements[_eraIndex];
                    switch (element.Mode)
                    {
                        // FormattedDateElement stores the mode as an int, hence the casts to
                        // DisplayMode.
                        case (int)DisplayMode.EraSimbol:
                            return _dateHelper.GetEraNames((name) => name.Symbol);
                        case (int)DisplayMode.EraName:
                            return _dateHelper.GetEraNames((name) => name.Name);
                        case (int)DisplayMode.EraAbbreviated:
                            return _dateHelper.GetEraNames((name) => name.ShortName);
                    }
                }
                return _dateHelper.GetEraNames(null);
            }
        }

        public AltName[] MonthNames
        {
            get
            {
                // A numeric month field (M) maps to each name's Symbol, two or three Ms to
                // ShortName, and four or more to Name.
                if (((_monthIndex >= 0) && (_monthIndex < _elements.Count)) && (_elements != null))
                {
                    var element = _elements[_monthIndex];
                    switch (element.Mode)
                    {
                        case (int)DisplayMode.MonthNumber:
                            return _dateHelper.GetMonthNames((name) => name.Symbol);
                        case (int)DisplayMode.MonthName:
                            return _dateHelper.GetMonthNames((name) => name.Name);
                        case (int)DisplayMode.MonthAbbreviated:
                            return _dateHelper.GetMonthNames((name) => name.ShortName);
                    }
                }
                return _dateHelper.GetMonthNames(null);
            }
        }

        public string Error { get; private set; }

        public List<FormattedDateElement> Elements
        {
            get { return _elements; }
        }

        public string FormatString
        {
            // A null pattern reads back as an empty string; ParseString treats the two the same
            // way.
            get { return _formatString ?? ""; }
            set
            {
                // Assigning the same value skips re-parsing; Update forces a re-parse of the
                // current pattern.
                if (_formatString != value)
                {
                    ParseString(value);
                    _formatString = value;
                }
            }
        }

        public void Update()
        {
            ParseString(FormatString);
        }

        /// <summary>
        /// Returns an empty string when the pattern has no year field or the mode is not a year
        /// mode.
        /// </summary>
        public string GetYearName(int year)
        {
            string value = "";
            if ((_yearIndex >= 0) && (_yearIndex < _elements.Count) && (_elements != null))
            {
                var element = _elements[_yearIndex];
                switch (element.Mode)
                {
                    case (int) DisplayMode.FullYear:
                        // For example, 2024 becomes "2024" and is then mapped to native digits.
                        value = (year.ToString("####"));
                        value = TranslateNumbersToNative(value);
                        break;

                    case (int) DisplayMode.ShortYear:
                        // The "00" format pads to two digits (5 becomes "05"), and longer results
                        // keep their last two digits (2024 becomes "24").
                        string val = year.ToString("00");
                        if (val.Length > 2)
                            val = val.Substring(val.Length - 2, 2);
                        value = (val);
                        value = TranslateNumbersToNative(value);
                        break;

                    case (int) DisplayMode.GunnemYear:
                        // Year 1 gets a fixed character. Other years are cut to two digits as in
                        // ShortYear, but they are not mapped to native digits.
                        if (year == 1)
                        {
                            value = "元";
                        }
                        else
                        {
                            string val2 = year.ToString("00");
                            if (val2.Length > 2)
                                val2 = val2.Substring(val2.Length - 2, 2);

                            value = (val2);
                        }
                        break;
                }
            }
            return value;
        }

        #endregion

        #region private

        private string TranslateNumbersToNative(string value)
        {
            // NativeDigits holds ten strings for 0 through 9. Each ASCII digit is replaced by the
            // string at its own index, using the current UI culture rather than the helper's
            // culture.
            var digits = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NativeDigits;

            for (int i = 0; i <= 9;  i++)
            {
                value = value.Replace(((int)i).ToString(), digits[i]);
            }
            return value;
        }

        private void ParseString(string formatString)
        {
            // Reset to -1 so that any field missing from the new pattern reads as absent.
            _yearIndex = -1;
            _eraIndex = -1;
            _monthIndex = -1;

            Error = null;

            string inFormat = null;
            string value;
            if (formatString != "" && formatString != null)
                value = inFormat = formatString;
            else
                value = inFormat = _dateHelper.Culture.DateTimeFormat.YearMonthPattern;
            // Quote marks are removed before searching, so quoted literals reach the separators
            // without their quotes.
            value = value.Replace("'", "");

            // Year is validated first because, for a Japanese calendar with 'E', it removes the
            // 'y' letters from value. Month and era positions must then be measured in that same
            // edited string.
            var year = ValidateYear(ref value);
            var month = ValidateMonth(value);
            var era = ValidateEra(value);

            _elements.Clear();

            var arr = new List<ValidatedElement>();
            arr.Add(month);
            arr.Add(year);
            arr.Add(era);

            // Absent fields have IndexInString -1, so they sort first and only set their index to
            // -1.
            arr.Sort(delegate(ValidatedElement pair1, ValidatedElement pair2)
            {
                return pair1.IndexInString.CompareTo(pair2.IndexInString);
            });

            // beginIndex marks the end of the previous field. For "MMMM, yyyy": month at 0 with
            // length 4, then the separator "," at 4, then year at 6. Elements become Month, Text
            // ",", Year, with _monthIndex 0 and _yearIndex 2. A separator made only of spaces
            // trims to empty and is skipped.
            int beginIndex = 0;
            int length = arr.Count;
            int elementCount = 0;
            for (int i = 0; i < length; ++i)
            {
                var element = arr[i];

                if (element.Mode != DisplayMode.Empty)
                {
                    int sep = element.IndexInString - beginIndex;
                    if (sep > 0)
                    {
                        string separator = value.Substring(beginIndex, sep).Trim(' ');
                        if (separator.Length > 0)
                        {
                            // The counter also advances for separators, so the recorded field
                            // indexes match positions in _elements.
                            elementCount++;
                            _elements.Add(new FormattedDateElement(FormattedDateElementType.Text, separator, -1));
                        }
                    }

                    SetIndex(element.Type, elementCount++);
                    _elements.Add(new FormattedDateElement(element.Type, "", (int)element.Mode));
                    beginIndex = element.IndexInString + element.LengthInString;

                    // Trailing text after the last field is appended once, on the final sorted
                    // entry. If no field is found, Elements stays empty whatever text the pattern
                    // holds.
                    if (i == length - 1 && beginIndex < value.Length)
                    {
                        string separator = value.Substring(beginIndex, value.Length - beginIndex).Trim(' ');
                        if (separator.Length > 0)
                            _elements.Add(new FormattedDateElement(FormattedDateElementType.Text, separator, -1));

                    }
                }
                else
                {
                    SetIndex(element.Type, -1);
                }
            }
        }

        private void SetIndex(FormattedDateElementType type, int index)
        {
            switch (type)
            {
                case FormattedDateElementType.Year:
                    _yearIndex = index;
                    break;
                case FormattedDateElementType.Month:
                    _monthIndex = index;
                    break;
                case FormattedDateElementType.Era:
                    _eraIndex = index;
                    break;
            }
        }

        private bool IsJapaneeseCalendar
        {
            get
            {
                return _dateHelper.Calendar is System.Globalization.JapaneseCalendar || _dateHelper.Calendar is C1.Globalization.JapaneseCalendarEx;
            }
        }

        #region validation functions

        /// <summary>
        /// The length of the first run of 'M' picks the mode: 1 gives MonthNumber, 2 or 3 give
        /// MonthAbbreviated, 4 or more give MonthName. A later second run of 'M' throws
        /// CaptionValidationException.
        /// </summary>
        private ValidatedElement ValidateMonth(string pattern)
        {
            int index = -1, length = pattern.Length;
            var el = new ValidatedElement(FormattedDateElementType.Month);

            el.IndexInString = index = pattern.IndexOf('M');

            if (index >= 0)
            {
                el.LengthInString = 1;

                ++index;
                while (index < length && pattern[index] == 'M')
                {
                    ++el.LengthInString;
                    ++index;
                }

                if (index < length && pattern.IndexOf('M', index) > 0)
                    throw new CaptionValidationException(Strings.Errors.DuplicateMonthFormat);
                el.Mode = el.LengthInString > 3 ? DisplayMode.MonthName :
                      el.LengthInString > 1 ? DisplayMode.MonthAbbreviated : DisplayMode.MonthNumber;
            }
            return el;
        }

        /// <summary>
        /// With a Japanese calendar and an 'E' in the pattern, every 'y' is removed and the run of
        /// 'E' becomes a GunnemYear field. The shortened string is returned through ref. Otherwise
        /// the first run of 'y' gives FullYear for four or more letters and ShortYear for fewer.
        /// </summary>
        private ValidatedElement ValidateYear(ref string pattern)
        {
            int index = 0, length = pattern.Length;
            var el = new ValidatedElement(FormattedDateElementType.Year);

            if (IsJapaneeseCalendar && pattern.Contains('E'))
            {
                pattern = pattern.Replace("y", (""));

                length = pattern.Length;
                index = pattern.IndexOf('E');
                el.IndexInString = index;

                el.Mode = DisplayMode.GunnemYear;
                el.LengthInString = 1;
                ++index;
                while (index < length && pattern[index] == 'E')
                {
                    ++el.LengthInString;
                    ++index;
                }

                ++index;
                if (index < length && pattern.IndexOf('E', index) > 0)
                    throw new CaptionValidationException(Strings.Errors.DuplicateGunnemFormat);
            }
            else
            {
                el.IndexInString = index = pattern.IndexOf('y');
                if (index >= 0)
                {
                    el.LengthInString = 1;

                    ++index;
                    while (index < length && pattern[index] == 'y')
                    {
                        ++el.LengthInString;
                        ++index;
                    }

                    if (index < length && pattern.IndexOf('y', index) > 0)
                        throw new CaptionValidationException(Strings.Errors.DuplicateYearFormat);
                    el.Mode = el.LengthInString > 3 ? DisplayMode.FullYear : DisplayMode.ShortYear;
                }
            }

            return el;
        }

        /// <summary>
        /// A run of 'g' followed directly by one or more dots becomes EraSimbol, with the dots
        /// counted in its length; for example, "gg." has length 3. Without dots, two or more g's
        /// give EraName and a single g gives EraAbbreviated.
        /// </summary>
        private ValidatedElement ValidateEra(string pattern)
        {
            int index = -1, length = pattern.Length;
            var el = new ValidatedElement(FormattedDateElementType.Era);

            el.IndexInString = index = pattern.IndexOf('g');

            if (index >= 0)
            {
                el.LengthInString = 1;

                ++index;
                while (index < length && pattern[index] == 'g')
                {
                    ++el.LengthInString;
                    ++index;
                }

                if (index < length && pattern[index] == '.')
                {
                    ++el.LengthInString;
                    el.Mode = DisplayMode.EraSimbol;

                    ++index;
                    while (index < length && pattern[index] == '.')
                    {
                        ++el.LengthInString;
                        ++index;
                    }
                }
                else
                {
                    el.Mode = el.LengthInString > 1 ? DisplayMode.EraName : DisplayMode.EraAbbreviated;
                }

                if (index < length && pattern.IndexOf('g', index) > 0)
                    throw new CaptionValidationException(Strings.Errors.DuplicateEraFormat);
            }

            return el;
        }

        /// <summary>
        /// Where one field was found in the pattern; IndexInString -1 with Mode Empty means the
        /// field is absent.
        /// </summary>
        private struct ValidatedElement
        {
            public string Error;

            public FormattedDateElementType Type;

            public int IndexInString;

            public int LengthInString;

            public DisplayMode Mode;

            public ValidatedElement(FormattedDateElementType type)
            {
                Error = null;
                Type = type;
                IndexInString = -1;
                LengthInString = 0;
                Mode = DisplayMode.Empty;
            }

            public bool IsValid { get { return Error == null; } }
        }

        #endregion

        #endregion

        /// <summary>
        /// Stored as int in FormattedDateElement.Mode; Empty marks a field that is not in the
        /// pattern.
        /// </summary>
        enum DisplayMode
        {
            Empty,
            FullYear,
            ShortYear,
            GunnemYear,
            MonthName,
            MonthAbbreviated,
            MonthNumber,
            EraName,
            EraAbbreviated,
            EraSimbol
        }
    }

    /// <summary>
    /// One caption piece. Either a field, with its type, an empty Value and a DisplayMode cast to
    /// int, or a Text separator, whose Value is the literal and whose mode is -1.
    /// </summary>
    internal struct FormattedDateElement
    {
        private string _value;
        private FormattedDateElementType _type;
        private int _mode;

        public FormattedDateElement(FormattedDateElementType type, string value, int mode)
        {
            _type = type;
            _value = value;
            _mode = mode;
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public FormattedDateElementType Type
        {
            get { return _type; }
        }

        public int Mode
        {
            get { return _mode; }
        }
    }
}
