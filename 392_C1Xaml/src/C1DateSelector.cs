/*
 * Builds a date picker out of three template combo boxes for year, month and day, and keeps them
 * in step with the SelectedDate dependency property. A change to SelectedDate copies its year and
 * month into _year and _month, resizes the day list for that month, then selects the matching
 * items while _updatingSelection is set, so the selection handlers do not write back. A user
 * choice in a list updates _year or _month, resizes the days, then rebuilds SelectedDate from the
 * three selected indices. The date pattern in _dateFormat decides which lists are visible, their
 * column order and how numbers are padded. The width level in _format decides whether month and
 * day names are full or abbreviated. YearItem, MonthItem and DayItem are the list items, and the
 * last two raise PropertyChanged when their text changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
    /// <summary>
    /// Draws a date picker.
    /// </summary>
    [TemplatePart(Name = YearsListElementName, Type = typeof(ComboBox))]
    [TemplatePart(Name = MonthsListElementName, Type = typeof(ComboBox))]
    [TemplatePart(Name = DaysListElementName, Type = typeof(ComboBox))]
    [StyleTypedProperty(Property = "ItemStyle", StyleTargetType = typeof(ComboBoxItem))]
    public partial class C1DateSelector : Control
    {
        /// <summary>
        /// Year combo box taken from the template. It stays null until OnAfterApplyTemplate finds
        /// it, which is why most helpers check it first.
        /// </summary>
        internal ComboBox _elementYearsList;
        internal const string YearsListElementName = "YearsList";

        internal ComboBox _elementMonthsList;
        internal const string MonthsListElementName = "MonthsList";

        internal ComboBox _elementDaysList;
        internal const string DaysListElementName = "DaysList";

        /// <summary>
        /// The three collections serve as the lists' ItemsSource. Position maps to value: a year
        /// index plus FirstYear, a month index plus 1, a day index plus 1.
        /// </summary>
        private ObservableCollection<DayItem> _daysSource = new ObservableCollection<DayItem>();
        private ObservableCollection<MonthItem> _monthSource = new ObservableCollection<MonthItem>();
        private ObservableCollection<YearItem> _yearSource = new ObservableCollection<YearItem>();

        /// <summary>
        /// Culture used for the last name rebuild. UpdateCulture compares against it to skip work
        /// when the culture has not changed.
        /// </summary>
        private CultureInfo _lastCulture;

        //Edit mode
        private int _month = 1;
        /// <summary>
        /// Together with _month, holds the year and month the day list is sized for. Both start at
        /// 1 so DateTime.DaysInMonth(1, 1) = 31 is valid before any date is set.
        /// </summary>
        private int _year = 1;
        /// <summary>
        /// Normalized date pattern. The default "d" contains only 'd', so until Format is set only
        /// the day list counts as shown by UpdateEditMode.
        /// </summary>
        private string _dateFormat = "d";

        /// <summary>
        /// Width level set in OnDateSelectorSizeChanged: 0 at 350 or wider, 1 from 300 up to 350, 2
        /// below 300. Level 2 abbreviates month names, and any nonzero level abbreviates day names
        /// unless the pattern has "dddd".
        /// </summary>
        private int _format;

        /// <summary>
        /// Set while UpdateSelectionInLists writes SelectedIndex values, so the three
        /// SelectionChanged handlers return early instead of rebuilding SelectedDate from a
        /// half-updated selection.
        /// </summary>
        private bool _updatingSelection;

        /// <summary>
        /// Set in OnApplyTemplate. UpdateCulture, UpdateSelectionInLists and UpdateSelectedDate do
        /// nothing while it is false, because they touch the list parts.
        /// </summary>
        internal bool _isLoaded;

        /// <summary>
        /// Looks up a named template part and lets ApplyTemplateHelper.VerifyTemplateChild report a
        /// missing or mistyped part into errors. Returns the part cast to T, or null if it is
        /// absent or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Resource counterpart of GetTemplateChild: reads resourceName from the root's resource
        /// dictionary, verifies it the same way, and returns it as T or null.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Shortcut that fetches a Storyboard resource through the generic overload.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #region Public properties
        /// <summary>
        /// Gets or sets the date selected in the date picker.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Identifies the SelectedDate dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty =
            DependencyProperty.Register("SelectedDate", typeof(DateTime), typeof(C1DateSelector), new PropertyMetadata(DateTime.Today, OnSelectedDatePropertyChanged));

        /// <summary>
        /// Dependency-property callback that forwards each SelectedDate change, with its old value,
        /// to the instance handler OnSelectedDateChanged.
        /// </summary>
        private static void OnSelectedDatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1DateSelector;
            var oldValue = (DateTime)e.OldValue;
            o.OnSelectedDateChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets whether the lists are tab stops.
        /// </summary>
        public new bool IsTabStop
        {
            // Hides Control.IsTabStop. Each of the three lists binds its own IsTabStop to this
            // property during its Initialize...ListPart step.
            get { return (bool)GetValue(IsTabStopProperty); }
            set { SetValue(IsTabStopProperty, value); }
        }

        /// <summary>
        /// Identifies the IsTabStop dependency property.
        /// </summary>
        public static new readonly DependencyProperty IsTabStopProperty =
            DependencyProperty.Register("IsTabStop", typeof(bool), typeof(C1DateSelector), new PropertyMetadata(true));
        #endregion Public properties

        #region Culture

        /// <summary>
        /// Resolved anew on every read through C1TimeSelector.GetCulture, so a culture change is
        /// seen the next time UpdateCulture compares it.
        /// </summary>
        private CultureInfo Culture
        {
            get
            {
                return C1TimeSelector.GetCulture(this);
            }
        }

        #endregion

        internal string Format
        {
            get
            {
                return _dateFormat;
            }
            set
            {
                // The value is first normalized with the current culture. Visibility and order are
                // recomputed only when the normalized pattern differs, so setting an equivalent
                // format does no work.
                string format = C1TimeSelector.ParseDateFormatIntoDatePattern(value, Culture);
                if (_dateFormat != format)
                {
                    _dateFormat = format;
                    UpdateEditMode();
                }
            }
        }

        #region INPC

        /// <summary>
        /// Occurs when the value of any property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event for the
        /// specified property.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Initialization

        internal void UpdateCulture()
        {
            // Rebuilds only when the template is loaded, the culture differs from the last one
            // applied and the control is Visible. A collapsed control picks up the change on a
            // later call, because _lastCulture is left unchanged.
            if (_isLoaded && !Culture.Equals(_lastCulture) && Visibility == Visibility.Visible)
            {
                _lastCulture = Culture;
                // Re-runs the whole template setup, which refills the month items, reapplies
                // visibility and order, and reselects the current date.
                OnAfterApplyTemplate();

                //Update comboboxes
                UpdateMonthNames();
                UpdateDays();
            }
        }

        /// <summary>
        /// Picks each list's visibility from pattern letters. Days need a lowercase 'd', years 'y'
        /// in either case, months an uppercase 'M', since lowercase 'm' means minutes in .NET
        /// patterns. For example, "MMMM yyyy" hides only the days.
        /// </summary>
        private void UpdateEditMode()
        {
            //Days
            if (_elementDaysList != null)
            {
                _elementDaysList.Visibility = _dateFormat.Contains("d") ? Visibility.Visible : Visibility.Collapsed;
            }
            //Years
            if (_elementYearsList != null)
            {
                _elementYearsList.Visibility = _dateFormat.ToLowerInvariant().Contains("y") ? Visibility.Visible : Visibility.Collapsed;
            }
            //Months
            if (_elementMonthsList != null)
            {
                _elementMonthsList.Visibility = _dateFormat.Contains("M") ? Visibility.Visible : Visibility.Collapsed;
            }

            // Runs after visibility is set, because UpdateListsOrder gives collapsed lists Auto
            // column widths.
            UpdateListsOrder();
        }

        /// <summary>
        /// Fetches all three parts as required and initializes each one found, then applies
        /// visibility and order. Selection is set last, after every list has its items, since it
        /// indexes into all three.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            string errors = string.Empty;

            _elementYearsList = GetTemplateChild<ComboBox>(YearsListElementName, true, ref errors);
            if (_elementYearsList != null)
            {
                InitializeYearsListPart();
            }

            _elementMonthsList = GetTemplateChild<ComboBox>(MonthsListElementName, true, ref errors);
            if (_elementMonthsList != null)
            {
                InitializeMonthsListPart();
            }

            _elementDaysList = GetTemplateChild<ComboBox>(DaysListElementName, true, ref errors);
            if (_elementDaysList != null)
            {
                InitializeDaysListPart();
            }

            UpdateEditMode();

            UpdateSelectionInLists();
        }

        /// <summary>
        /// Orders the lists by where 'Y', 'M' and 'D' first appear in the uppercased pattern. For
        /// "dd.MM.yyyy" the days go to column 0, months to 1 and years to 2. A list whose letter is
        /// absent is skipped, so its column and TabIndex stay as they were.
        /// </summary>
        private void UpdateListsOrder()
        {
            if (_elementYearsList == null)
            {
                return;
            }

            // The column layout applies only when the years list sits directly in a Grid.
            // Otherwise only TabIndex and the Grid.Column attached value are set.
            var grid = VisualTreeHelper.GetParent(_elementYearsList) as Grid;

            int index = 0;
            foreach (FrameworkElement selector in GetSelectorsOrderedByCulturePattern(_dateFormat.ToUpperInvariant(), new char[] { 'Y', 'M', 'D' },
                new FrameworkElement[] { _elementYearsList, _elementMonthsList, _elementDaysList }))
            {
                if (grid != null && grid.ColumnDefinitions != null && grid.ColumnDefinitions.Count > index)
                {
                    var cd = grid.ColumnDefinitions[index];

                    // Visible month and day lists share the free width as Star columns, while the
                    // year list and any collapsed list size to content. The collapsed check
                    // matters because the uppercased pattern can contain a letter, such as
                    // lowercase m, whose list UpdateEditMode hid.
                    if ((selector == _elementYearsList || selector.Visibility == Visibility.Collapsed) == false)
                    {
                        cd.Width = new GridLength(1, GridUnitType.Star);
                    }
                    else
                    {
                        cd.Width = new GridLength(1, GridUnitType.Auto);
                    }
                }

                ((Control)selector).TabIndex = index;
                // The index advances only for listed selectors, so the columns are packed from 0
                // with no gaps.
                Grid.SetColumn(selector, index++);
            }
        }

        /// <summary>
        /// Sets the items source before subscribing, then sizes the days for the current _year and
        /// _month.
        /// </summary>
        private void InitializeDaysListPart()
        {
            ManageInput(_elementDaysList);
            _elementDaysList.ItemsSource = _daysSource;
            _elementDaysList.SelectionChanged += OnDaysListSelectionChanged;
            UpdateDays();

            // Binds the list's IsTabStop to this control's IsTabStop.
            _elementDaysList.SetBinding(Control.IsTabStopProperty, new Binding().From(this, o => o.IsTabStop));
        }

        private void InitializeMonthsListPart()
        {
            ManageInput(_elementMonthsList);
            _elementMonthsList.ItemsSource = _monthSource;

            // A pattern with "MM" pads month numbers to two digits (3 becomes "03"). Otherwise
            // "N0" gives "3".
            string format = _dateFormat.ToUpperInvariant().Contains("MM") ? "D2" : "N0";
            // Cleared first because OnAfterApplyTemplate can run again from UpdateCulture, and the
            // twelve items would otherwise be added twice.
            _monthSource.Clear();
            // Always exactly months 1 to 12 in order, which is what lets month index + 1 stand for
            // the month number elsewhere.
            for (int number = 1; number < 13; number++)
            {
                _monthSource.Add(new MonthItem(number, format));
            }
            // Names can only be filled once the items exist in the list.
            UpdateMonthNames();

            _elementMonthsList.SelectionChanged += OnMonthsListSelectionChanged;

            _elementMonthsList.SetBinding(Control.IsTabStopProperty, new Binding().From(this, o => o.IsTabStop));
        }

        private void InitializeYearsListPart()
        {
            ManageInput(_elementYearsList);
            _elementYearsList.ItemsSource = _yearSource;
            // Fills the years from FirstYear to LastYear before the handler is attached.
            UpdateYears();

            _elementYearsList.SelectionChanged += OnYearsListSelectionChanged;

            _elementYearsList.SetBinding(Control.IsTabStopProperty, new Binding().From(this, o => o.IsTabStop));
        }

        /// <summary>
        /// Records the chosen year for UpdateDays, resizes the days for it, then rebuilds
        /// SelectedDate from the list indices.
        /// </summary>
        private void OnYearsListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_updatingSelection)
            {
                return;
            }

            if (_elementYearsList.SelectedItem != null)
                _year = (_elementYearsList.SelectedItem as YearItem).YearNumber;

            // Must run before UpdateSelectedDate. For example, going from 29 February 2024 to the
            // year 2023 shrinks the days to 28 and clamps day index 28 to 27, so the rebuilt date
            // is 28 February rather than an invalid one.
            UpdateDays();
            UpdateSelectedDate();
        }

        /// <summary>
        /// Same flow as the year handler, but records the chosen month before resizing the days.
        /// </summary>
        private void OnMonthsListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_updatingSelection)
            {
                return;
            }

            if (_elementMonthsList.SelectedItem != null)
                _month = (_elementMonthsList.SelectedItem as MonthItem).Month;

            UpdateDays();
            UpdateSelectedDate();
        }

        /// <summary>
        /// A day change cannot alter the day count, so it only rebuilds SelectedDate.
        /// </summary>
        private void OnDaysListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_updatingSelection)
            {
                return;
            }

            UpdateSelectedDate();
        }

        #endregion

        #region Behavior

        /// <summary>
        /// The year index is an offset from FirstYear, so the items and the selection both need
        /// rebuilding.
        /// </summary>
        private void OnFirstYearChanged(int oldValue)
        {
            UpdateYears();
            UpdateSelectionInLists();
        }

        /// <summary>
        /// Changing the last year changes how many year items exist, so the items and the selection
        /// are rebuilt.
        /// </summary>
        private void OnLastYearChanged(int oldValue)
        {
            UpdateYears();
            UpdateSelectionInLists();
        }

        /// <summary>
        /// Copies the year and month before UpdateDays, which sizes the day list from them. The day
        /// list must fit the month before UpdateSelectionInLists selects day - 1.
        /// </summary>
        private void OnSelectedDateChanged(DateTime oldValue)
        {
            _year = SelectedDate.Year;
            _month = SelectedDate.Month;
            UpdateCulture();
            UpdateDays();
            UpdateSelectionInLists();
            // Lets INotifyPropertyChanged listeners follow the dependency property.
            RaisePropertyChanged("SelectedDate");
        }

        private void UpdateSelectionInLists()
        {
            if (_isLoaded)
            {
                _updatingSelection = true;

                // Clamps the year into FirstYear..LastYear before offsetting. With a range of 1900
                // to 2100, a year of 1850 selects index 0 (1900) and a year of 2020 selects index
                // 120.
                _elementYearsList.SelectedIndex = Math.Max(FirstYear, Math.Min(LastYear, SelectedDate.Year)) - FirstYear;
                _elementMonthsList.SelectedIndex = SelectedDate.Month - 1;
                _elementDaysList.SelectedIndex = SelectedDate.Day - 1;

                _updatingSelection = false;
            }
        }

        private void UpdateSelectedDate()
        {
            // Acts only when all three lists have a selection. With FirstYear 1900, indices 120, 1
            // and 28 give 29 February 2020.
            if (_isLoaded && _elementYearsList.SelectedIndex >= 0 && _elementMonthsList.SelectedIndex >= 0 && _elementDaysList.SelectedIndex >= 0)
            {
                SelectedDate = new DateTime(_elementYearsList.SelectedIndex + FirstYear, _elementMonthsList.SelectedIndex + 1, _elementDaysList.SelectedIndex + 1);
            }
        }

        /// <summary>
        /// Pairs each pattern character's first position with its selector, drops characters not
        /// found (-1), sorts by position and drops null selectors. The argument checks and position
        /// lookups run at call time, while the filtering and sorting run when the result is
        /// enumerated.
        /// </summary>
        internal static IEnumerable<FrameworkElement> GetSelectorsOrderedByCulturePattern(string pattern, char[] patternCharacters, FrameworkElement[] selectors)
        {
            if (pattern == null)
            {
                throw new ArgumentNullException("pattern");
            }
            if (patternCharacters == null)
            {
                throw new ArgumentNullException("patternCharacters");
            }

            if (selectors == null)
            {
                throw new ArgumentNullException("selectors");
            }
            // The characters and selectors are matched by position, so both arrays must have the
            // same length.
            if (patternCharacters.Length != selectors.Length)
            {
                throw new ArgumentException("Arrays must contain the same number of elements.");
            }

            var characterIndexSelectorPairs = new List<KeyValuePair<int, FrameworkElement>>(patternCharacters.Length);
            for (var index = 0; index < patternCharacters.Length; index++)
            {
                characterIndexSelectorPairs.Add(new KeyValuePair<int, FrameworkElement>(pattern.IndexOf(
                    patternCharacters[index]), selectors[index]));
            }

            return characterIndexSelectorPairs.Where(p =>
                {
                    return !(-1 == p.Key);
                }).OrderBy(p =>
                    {
                        return p.Key;
                    }).Select(p =>
                        {
                            return p.Value;
                        }).Where(s =>
                            {
                                return s != null;
                            });
        }

        /// <summary>
        /// Rebuilds the year items from scratch. A FirstYear above LastYear leaves the list empty.
        /// </summary>
        private void UpdateYears()
        {
            if (_elementYearsList != null)
            {
                _yearSource.Clear();
                for (int yearNumber = FirstYear; yearNumber <= LastYear; yearNumber++)
                {
                    _yearSource.Add(new YearItem(yearNumber));
                }
            }
        }

        /// <summary>
        /// Also records the culture used, so UpdateCulture treats it as current. Abbreviated names
        /// are used only at width level 2 without "MMMM" in the pattern. Otherwise each item takes
        /// the genitive month name.
        /// </summary>
        private void UpdateMonthNames()
        {
            if (_elementMonthsList != null)
            {
                _lastCulture = Culture;
                var dtfi = _lastCulture.DateTimeFormat;
                foreach (MonthItem item in _elementMonthsList.Items)
                {
                    item.UpdateMonthName(dtfi, (_format == 2 && !_dateFormat.Contains("MMMM")));
                }
            }
        }

        /// <summary>
        /// Resizes _daysSource in place to DateTime.DaysInMonth(_year, _month), keeping existing
        /// DayItem objects. Going from 31 days to April's 30 removes only the last item. It then
        /// refreshes every item's number format and weekday name.
        /// </summary>
        private void UpdateDays()
        {
            // The pattern is uppercased first, so "dd" and also "dddd" select two-digit day
            // numbers.
            string format = _dateFormat.ToUpperInvariant().Contains("DD") ? "D2" : "N0";
            int newDays = DateTime.DaysInMonth(_year, _month);

            if (_daysSource.Count < newDays)
            {
                for (int day = _daysSource.Count; day < newDays; day++)
                {
                    _daysSource.Add(new DayItem(day + 1, format));
                }
            }
            else if (newDays < _daysSource.Count)
            {
                // Clamps the selection before items are removed, so a selected 31st becomes index
                // 29 (the 30th) instead of pointing past the end.
                if (_elementDaysList != null)
                    _elementDaysList.SelectedIndex = Math.Min(_elementDaysList.SelectedIndex, newDays - 1);

                // Removes from the end back to newDays, so earlier indices stay valid during the
                // loop.
                for (int day = _daysSource.Count; day > newDays; day--)
                {
                    _daysSource.RemoveAt(day - 1);
                }
            }

            DateTimeFormatInfo dtfi = Culture.DateTimeFormat;
            foreach (DayItem day in _daysSource)
            {
                // Any failure building a date for an item leaves that item with an empty weekday
                // name instead of throwing.
                try
                {
                    var date = new DateTime(_year, _month, day.Day);
                    day.Format = format;
                    // Uses the full weekday name at width level 0 or when the pattern has "dddd".
                    // Otherwise it uses the culture's abbreviated name.
                    day.DayName = (_format == 0 || _dateFormat.Contains("dddd")) ? dtfi.GetDayName(date.DayOfWeek) : dtfi.GetAbbreviatedDayName(date.DayOfWeek);
                }
                catch
                {
                    day.DayName = "";
                }
            }
        }

        private void ManageInput(ComboBox list)
        {
        }

        #endregion

        /// <summary>
        /// Dependency-property callback that forwards FirstYear changes to OnFirstYearChanged.
        /// </summary>
        private static void OnFirstYearPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1DateSelector;
            var oldValue = (int)e.OldValue;
            o.OnFirstYearChanged(oldValue);
        }

        /// <summary>
        /// Dependency-property callback that forwards LastYear changes to OnLastYearChanged.
        /// </summary>
        private static void OnLastYearPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1DateSelector;
            var oldValue = (int)e.OldValue;
            o.OnLastYearChanged(oldValue);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the style that is used when displaying items in the control.
        /// </summary>
        public Style ItemStyle
        {
            get { return (Style)GetValue(ItemStyleProperty); }
            set { SetValue(ItemStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the ItemStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemStyleProperty =
            DependencyProperty.Register("ItemStyle", typeof(Style), typeof(C1DateSelector), null);

        /// <summary>
        /// Gets or sets the first year in which dates are valid.
        /// </summary>
        public int FirstYear
        {
            // Defaults to 1. Year list index i stands for year FirstYear + i.
            get { return (int)GetValue(FirstYearProperty); }
            set { SetValue(FirstYearProperty, value); }
        }

        /// <summary>
        /// Identifies the FirstYear dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstYearProperty =
            DependencyProperty.Register("FirstYear", typeof(int), typeof(C1DateSelector), new PropertyMetadata(1, OnFirstYearPropertyChanged));

        /// <summary>
        /// Gets or sets the last year in which dates are valid.
        /// </summary>
        public int LastYear
        {
            // Defaults to 4000. Inclusive upper end of the year list, and selected years above it
            // are shown clamped to it.
            get { return (int)GetValue(LastYearProperty); }
            set { SetValue(LastYearProperty, value); }
        }

        /// <summary>
        /// Identifies the LastYear dependency property.
        /// </summary>
        public static readonly DependencyProperty LastYearProperty =
            DependencyProperty.Register("LastYear", typeof(int), typeof(C1DateSelector), new PropertyMetadata(4000, OnLastYearPropertyChanged));

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DateSelector"/> class.
        /// </summary>
        public C1DateSelector()
        {
            // Tells the framework to look up the default template keyed by this type.
            DefaultStyleKey = typeof(C1DateSelector);
            SetCustomDefaultValues();
        }


        #endregion
        #region Overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application
        /// code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="Control.ApplyTemplate" />. In
        /// simplest terms, this means the method is called just before a UI
        /// element displays in an application. For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;

            base.OnApplyTemplate();

            // Set before OnAfterApplyTemplate because the selection update inside it does nothing
            // while the flag is false.
            _isLoaded = true;

            // On a reported template error the control stays unloaded. It returns quietly when
            // there is no template or in design mode, and throws InvalidOperationException with
            // the details otherwise.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;

                if (Template == null)
                {
                    //It's called in constructor setting DefaultStyleKey
                    return;
                }

                if (PlatformIndependent.IsInDesignMode(this))
                {
                    //Don't throw exception if in design mode
                    return;
                }

                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Template cannot be applied to C1DateSelector.\nDetails: {0}",
                    errors));
            }

            OnAfterApplyTemplate();
        }

        #endregion Overrides
        #region Other event handlers

        /// <summary>
        /// Runs the culture check once the control is loaded, when _isLoaded and Visibility can let
        /// it act.
        /// </summary>
        private void OnDateSelectorLoaded(object sender, RoutedEventArgs e)
        {
            UpdateCulture();
        }
        /// <summary>
        /// Maps width to a naming level. For example, 320 gives level 1. A width of 0 or less is
        /// ignored, so the level holds while the control has no size, and names are rebuilt only
        /// when the level actually changes.
        /// </summary>
        private void OnDateSelectorSizeChanged(object s, SizeChangedEventArgs e)
        {
            double width = e.NewSize.Width;
            if (width > 0)
            {
                int oldFormat = _format;
                if (width < 300)
                {
                    _format = 2;
                }
                else if (width < 350)
                {
                    _format = 1;
                }
                else
                {
                    _format = 0;
                }

                if (_format != oldFormat)
                {
                    UpdateMonthNames();
                    UpdateDays();
                }
            }
        }
        #endregion
        #region Others
        /// <summary>
        /// Gets a string representation of the current C1DateSelector control value,
        /// using the current culture.
        /// </summary>
        /// <returns>
        /// Returns a string representation of the current C1DateSelector control value, using the current culture.
        /// </returns>
        public override string ToString()
        {
            // Formats with the stored pattern and resolved culture. With the default "d" this
            // gives the culture's short date.
            return SelectedDate.ToString(Format, Culture);
        }

        #endregion
    }

    /// <summary>
    /// Immutable year entry. ToString gives the plain year text, which a ComboBox shows when its
    /// items have no template.
    /// </summary>
    internal class YearItem
    {
        public YearItem(int yearNumber)
        {
            YearNumber = yearNumber;
        }

        public int YearNumber { get; private set; }

        public override string ToString()
        {
            return YearNumber.ToString();
        }
    }

    /// <summary>
    /// Month entry whose Month number is what the selection handler reads. MonthNumber is fixed at
    /// construction, while MonthName can change with culture or width and raises PropertyChanged so
    /// bound views update without rebuilding the list.
    /// </summary>
    internal class MonthItem : INotifyPropertyChanged
    {
        private string _monthName = "";

        public MonthItem(int monthNumber, string format)
        {
            Month = monthNumber;
            MonthNumber = monthNumber.ToString(format);
        }

        public int Month { get; private set; }

        public string MonthNumber { get; private set; }

        public string MonthName
        {
            get { return _monthName; }
            private set
            {
                if (_monthName != value)
                {
                    _monthName = value;
                    RaisePropertyChanged("MonthName");
                }
            }
        }
        public override string ToString()
        {
            return MonthName;
        }

        public void UpdateMonthName(DateTimeFormatInfo dtfi, bool abbreviated)
        {
            // GetAbbreviatedMonthName takes a 1-based month, while MonthGenitiveNames is a
            // zero-based array, hence Month - 1.
            MonthName = abbreviated ? dtfi.GetAbbreviatedMonthName(Month) : dtfi.MonthGenitiveNames[Month - 1];
        }

        #region INPC

        /// <summary>
        /// Occurs when the value of any property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event for the
        /// specified property.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    /// <summary>
    /// Day entry whose displayed number is computed from Day and the current format, so changing
    /// Format raises a change for "DayNumber" rather than "Format".
    /// </summary>
    internal class DayItem : INotifyPropertyChanged
    {
        private string _format;
        private string _dayName = "";

        public DayItem(int dayNumber, string format)
        {
            _format = format;
            Day = dayNumber;
        }

        public int Day { get; private set; }

        public string DayNumber
        {
            get { return Day.ToString(_format); }
        }

        public override string ToString()
        {
            return DayNumber;
        }

        public string Format
        {
            get { return _format; }
            set
            {
                if (_format != value)
                {
                    _format = value;
                    // DayNumber depends on _format, so bindings must refresh it when the format
                    // changes.
                    RaisePropertyChanged("DayNumber");
                }
            }
        }

        public string DayName
        {
            get { return _dayName; }
            set
            {
                if (_dayName != value)
                {
                    _dayName = value;
                    RaisePropertyChanged("DayName");
                }
            }
        }

        #region INPC

        /// <summary>
        /// Occurs when the value of any property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event for the
        /// specified property.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
