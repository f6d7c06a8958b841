/*
 * A time picker built from three template ComboBoxes (hours, minutes, AM/PM) that are kept in step
 * with the SelectedTime dependency property. When the template is applied, OnAfterApplyTemplate
 * fetches the parts and fills their items from the expanded time pattern in _timeFormat. It then
 * lays the parts out in grid columns in pattern order and selects the items that match
 * SelectedTime. A user selection in any list rebuilds SelectedTime from the selected indices, and
 * a new SelectedTime writes the indices back, with _updatingSelection stopping that write-back
 * from feeding into itself. No list selection work happens until OnApplyTemplate sets _isLoaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Automation.Peers;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace C1.Xaml
{
    /// <summary>
	/// Represents a control that allows the user to select a time, which is represented as TimeSpan object, 
    /// and be displayed as the user defined time format, such as a single short letter of "t", "T".
	/// </summary>
	/// <example>
	/// The following code creates a default <see cref="C1TimeSelector"/>.
	/// <code language="cs">
	/// C1TimeSelector timeInput = new C1TimeSelector();
	/// </code>
	/// </example>
    public partial class C1TimeSelector : Control
    {
        /// <summary>
        /// Culture seen at the last rebuild, compared by UpdateCulture; it starts null, so the
        /// first loaded, visible call always counts as a change.
        /// </summary>
        private CultureInfo _lastCulture;
        #region for hours combobox
        /// <summary>
        /// Hours part, filled so that each item's index equals its hour value (0–23, or 0–11 on a
        /// 12-hour clock).
        /// </summary>
        internal ComboBox _elementHoursList;
        internal const string HoursListElementName = "HoursList";
        #endregion
        #region for minutes combobox
        internal ComboBox _elementMinutesList;
        internal const string MinutesListElementName = "MinutesList";
        #endregion
        #region for AM and PM combobox
        /// <summary>
        /// AM/PM part; index 0 is AM and 1 is PM, and UpdateSelectedTime multiplies that index by
        /// 12 to get the hour offset.
        /// </summary>
        internal ComboBox _elementAMPMList;
        internal const string AMPMListElementName = "AMPMList";
        #endregion
        /// <summary>
        /// Expanded pattern produced by the Format setter, e.g. "h:mm tt" rather than "t"; the hour
        /// and minute lists and the column order are all derived from it.
        /// </summary>
        private string _timeFormat;
        /// <summary>
        /// Set while code writes the list indices, so the resulting SelectionChanged events do not
        /// rebuild SelectedTime from a half-updated set of lists.
        /// </summary>
        private bool _updatingSelection;
        /// <summary>
        /// Set in OnApplyTemplate; until then UpdateSelectionInLists and UpdateSelectedTime do
        /// nothing, because the list fields may not exist yet.
        /// </summary>
        internal bool _isLoaded;
        #region culture changed handling
        /// <summary>
        /// The element argument is ignored; the result is always the current thread culture.
        /// </summary>
        internal static CultureInfo GetCulture(FrameworkElement element)
        {
            return CultureInfo.CurrentCulture;
        }

        internal void UpdateCulture()
        {
            // Rebuilds only when the template is applied, the control is visible and the culture
            // differs from the one last used, so repeated calls with an unchanged culture cost
            // nothing.
            if (_isLoaded && !Culture.Equals(_lastCulture) && Visibility == Visibility.Visible)
            {
                _lastCulture = Culture;
                OnAfterApplyTemplate();
            }
        }
        private CultureInfo Culture { get { return GetCulture(this); } }
        #endregion

        #region hour format
        /// <summary>
        /// Finds the first run of one or two h/H letters, e.g. "h" in "h:mm tt" or "HH" in "HH:mm",
        /// which becomes the hour item format.
        /// </summary>
        private static readonly Regex HourFormatRegex = new Regex("[hH]{1,2}");

  
        /// <summary>
        /// Strings longer than one character are treated as custom patterns and returned unchanged;
        /// empty and the listed standard letters map to the culture's patterns (e.g. "D" gives
        /// LongDatePattern), and any other single letter is returned as given.
        /// </summary>
        internal static string ParseDateFormatIntoDatePattern(string sDateFormat, CultureInfo culture)
        {
            var dateTimeFormat = culture.DateTimeFormat;
            string pattern = sDateFormat;
            if (sDateFormat.Length > 1)
            {
                return pattern;
            }
            switch (sDateFormat)
            {
                case "":
                case "d":
                case "g":
                case "G":
                    pattern = dateTimeFormat.ShortDatePattern;
                    break;
                case "D":
                case "f":
                case "F":
                case "U":
                    pattern = dateTimeFormat.LongDatePattern;
                    break;
                case "Y":
                case "y":
                    pattern = dateTimeFormat.YearMonthPattern;
                    break;
                case "M":
                case "m":
                    pattern = dateTimeFormat.MonthDayPattern;
                    break;
            }
            return pattern;
        }

        /// <summary>
        /// Same scheme for times: "" or "t" becomes ShortTimePattern and "T" becomes
        /// LongTimePattern, so with en-US "t" yields "h:mm tt"; longer strings pass through as
        /// custom patterns.
        /// </summary>
        internal static string ParseTimeFormatIntoTimePattern(string sTimeFormat, CultureInfo culture)
        {
            var dateTimeFormat = culture.DateTimeFormat;
            string pattern = sTimeFormat;
            if (sTimeFormat.Length > 1)
            {
                return pattern;
            }
            switch (sTimeFormat)
            {
                case "":
                case "t":
                    pattern = dateTimeFormat.ShortTimePattern;
                    break;
                case "T":
                    pattern = dateTimeFormat.LongTimePattern;
                    break;
            }
            return pattern;
        }
        #endregion

        #region childProperty
        /// <summary>
        /// Looks up a named template part and hands it with the shared errors string to
        /// ApplyTemplateHelper.VerifyTemplateChild; the result is null when the part is absent or
        /// is not a T.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject templateChild = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
            return templateChild as T;
        }
        /// <summary>
        /// Same check for an entry in root's resource dictionary instead of a named template part.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object templateChildResource = (root.Resources)[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, templateChildResource, required, ref errors);
            return templateChildResource as T;
        }
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion

        #region DependencyProperty and CLR properties
        /// <summary>
        /// The getter returns the expanded pattern, not the string that was assigned.
        /// </summary>
        internal string Format
        {
            get
            {
                return _timeFormat;
            }
            set
            {
                // The expansion uses the culture current at assignment time, so a later culture
                // change does not re-expand a stored standard specifier.
                var sTimeFormat = ParseTimeFormatIntoTimePattern(value, Culture);
             
                // Rebuilds only when the expanded pattern actually changes; assigning "t" when the
                // short pattern is already stored does nothing.
                if (_timeFormat != sTimeFormat)
                {
                    _timeFormat = sTimeFormat;
                    // The lists are refilled before UpdateSelectionInLists so the indices it sets
                    // refer to the new item sets, e.g. 24 hours after switching to an "H" pattern.
                    UpdateHours();
                    UpdateMinutes();
                    UpdateEditMode();
                    UpdateSelectionInLists();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1TimeSelector"/> can receive focus.
        /// This is a dependency property.
        /// </summary>
        public new bool IsTabStop
        {
            get
            {
                return (bool)GetValue(IsTabStopProperty);
            }
            set
            {
                SetValue(IsTabStopProperty, value);
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // Raise the PropertyChanged event, passing the name of the property whose value has changed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
		/// Occurs when <see cref="SelectedTime"/> as dependent property has been changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region nonstatic property
        /// <summary>
        /// Case-sensitive test for an uppercase H anywhere in the pattern: "HH:mm" is 24-hour,
        /// "h:mm tt" is 12-hour.
        /// </summary>
        private bool UsesTwentyFourHourClock
        {
            get { return _timeFormat.Contains("H"); }
        }
        #endregion

        #region initialization
        private void UpdateEditMode()
        {
            if (_elementAMPMList != null)
            {
                // The AM/PM list is hidden on a 24-hour clock or when the culture has no AM
                // designator.
                _elementAMPMList.Visibility = (UsesTwentyFourHourClock || string.IsNullOrEmpty(Culture.DateTimeFormat.AMDesignator)) ? Visibility.Collapsed : Visibility.Visible;
            }
            // Reordering comes after the visibility change because column widths depend on whether
            // a part is collapsed.
            UpdateListsOrder();
        }

        /// <summary>
        /// Called when the template has been applied to the control.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            string errors = string.Empty;
            // Each part is looked up independently; a missing one leaves its field null and its
            // initialization is skipped.
            _elementHoursList = GetTemplateChild<ComboBox>(HoursListElementName, true, ref errors);
            if (_elementHoursList != null) InitializeHoursListPart();
            _elementMinutesList = GetTemplateChild<ComboBox>(MinutesListElementName, true, ref errors);
            if (_elementMinutesList != null) InitializeMinutesListPart();
            _elementAMPMList = GetTemplateChild<ComboBox>(AMPMListElementName, true, ref errors);
            if (_elementAMPMList != null) InitializeAMPMListPart();
            // Runs after all three parts are fetched, because it sets AM/PM visibility and
            // repositions all three lists.
            UpdateEditMode();
            UpdateSelectionInLists();
        }

        private void UpdateListsOrder()
        {   
            if(_elementHoursList == null)
            {
                return;
            }
            // Column widths are adjusted only when the hours list sits directly in a Grid;
            // Grid.Column and TabIndex are still set on every part either way.
            Grid parent = VisualTreeHelper.GetParent(_elementHoursList) as Grid;
            int columnIndex = 0;
            //reorder components according to current culture pattern
            IEnumerable<FrameworkElement> orderedSelectors =
                 C1DateSelector.GetSelectorsOrderedByCulturePattern(_timeFormat.ToUpperInvariant(), new char[] { 'H', 'M', 'T' },
                     //original component order
                     new FrameworkElement[] { _elementHoursList, _elementMinutesList, _elementAMPMList });
            foreach (FrameworkElement element in orderedSelectors)
            {
                if (parent != null && parent.ColumnDefinitions != null && parent.ColumnDefinitions.Count > columnIndex)
                {
                    ColumnDefinition colDef = parent.ColumnDefinitions[columnIndex];
                    // The AM/PM column and any collapsed column size to their content, while
                    // visible number columns share the remaining width equally.
                    if (element == _elementAMPMList || element.Visibility == Visibility.Collapsed)
                    {
                        colDef.Width = new GridLength(1, GridUnitType.Auto);
                    }
                    else
                    {
                        colDef.Width = new GridLength(1, GridUnitType.Star);
                    }
                }
                ((Control)element).TabIndex = columnIndex;
                Grid.SetColumn(element, columnIndex++);
            }
        }

        private void InitializeAMPMListPart()
        {
            ManageInput(_elementAMPMList);
            // Changing the AM/PM selection also rebuilds SelectedTime, because the period
            // contributes 12 hours.
            _elementAMPMList.SelectionChanged += OnDaysListSelectionChanged;
            UpdateAMPM();
             // The part's IsTabStop follows this control's IsTabStop through a binding.
             _elementAMPMList.SetBinding(Control.IsTabStopProperty, new Binding().From<C1TimeSelector>(this, x => x.IsTabStop));
        }

        private void InitializeMinutesListPart()
        {
            ManageInput(_elementMinutesList);
            UpdateMinutes();
            _elementMinutesList.SelectionChanged += OnMinutesListSelectionChanged;
            _elementMinutesList.SetBinding(Control.IsTabStopProperty, new Binding().From<C1TimeSelector>(this, x => x.IsTabStop));
        }

        private void InitializeHoursListPart()
        {
            ManageInput(_elementHoursList);
            UpdateHours();
            _elementHoursList.SelectionChanged += OnHoursListSelectionChanged;
            _elementHoursList.SetBinding(Control.IsTabStopProperty, new Binding().From<C1TimeSelector>(this, x => x.IsTabStop));
        }
        #endregion

        #region event handling
        private void OnHoursListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // if list availability changes -> update SelectedTime
            if (_updatingSelection)
                return;
            // Called only for user-driven changes; changes made by UpdateSelectionInLists return
            // early above.
            UpdateSelectedTime();
        }

        private void OnMinutesListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // if list availability changes -> update SelectedTime
            if (_updatingSelection)
                return;
            UpdateSelectedTime();
        }

        private void OnDaysListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // if list availability changes -> update SelectedTime
            if (_updatingSelection)
                return;
            UpdateSelectedTime();
        }

        private void OnSelectedTimeChanged(TimeSpan oldValue)
        {
            // The culture is checked first so that, if it changed, the lists are rebuilt before
            // the new indices are selected.
            UpdateCulture();
            UpdateSelectionInLists();
            RaisePropertyChanged("SelectedTime");
        }

        private void UpdateSelectionInLists()
        {
            if (_isLoaded)
            {
                _updatingSelection = true;
                // On a 12-hour clock 15:40 selects hour index 3, minute 40 and AM/PM index 1;
                // 00:xx selects index 0, whose item reads "12" under an "h" format.
                _elementHoursList.SelectedIndex = UsesTwentyFourHourClock ? SelectedTime.Hours : SelectedTime.Hours % 12;
                _elementMinutesList.SelectedIndex = SelectedTime.Minutes;
                if (!UsesTwentyFourHourClock)
                    _elementAMPMList.SelectedIndex = SelectedTime.Hours < 12 ? 0 : 1;
                _updatingSelection = false;
            }
        }

        private void UpdateSelectedTime()
        {
            // This is the inverse of UpdateSelectionInLists, and it needs a selection in every
            // list in use, so a cleared list leaves SelectedTime unchanged.
            if (_isLoaded)
            {
                if (_elementHoursList.SelectedIndex >= 0 && _elementMinutesList.SelectedIndex >= 0)
                {
                    if (UsesTwentyFourHourClock || _elementAMPMList.SelectedIndex >= 0)
                    {
                        // Example: hour index 3 with PM index 1 gives 3 + 12 = 15, and minute
                        // index 40 gives 15:40:00; seconds are always set to zero.
                        SelectedTime = new TimeSpan(_elementHoursList.SelectedIndex + (UsesTwentyFourHourClock ? 0 : _elementAMPMList.SelectedIndex * 12),
                                                    _elementMinutesList.SelectedIndex, 0);
                    }
                }
            }
        }
        #endregion

        #region initial item used for template
        private void UpdateHours()
        {
            if (_elementHoursList != null)
            {
                // For "h:mm tt" this yields "h" and for "HH:mm" it yields "HH"; each hour item
                // then renders DateTime.Today plus its hour with this format.
                string hourNumberFormat = HourFormatRegex.Match(_timeFormat).Value;
                if (hourNumberFormat.Length == 1)
                {
                    // A lone letter such as "h" would be read as a standard format string, so "%"
                    // forces custom parsing; "%h" renders hour 13 as "1" and hour 0 as "12".
                    hourNumberFormat = "%" + hourNumberFormat; // for single letter format standard numeric format specifier
                }
                // Generates 24 or 12 items starting at 0, keeping each item's index equal to its
                // hour value, which both selection methods rely on.
                _elementHoursList.ItemsSource = Enumerable.Range(0, UsesTwentyFourHourClock ? 24 : 12).Select(i => new HourItem(i, hourNumberFormat));
            }
        }

        private void UpdateMinutes()
        {
            if (_elementMinutesList != null)
            {
                // A pattern containing "mm" gives two-digit minutes ("05"); otherwise "N0" gives
                // "5".
                string minuteNumberFormat = (_timeFormat.ToUpperInvariant().Contains("MM")) ? "D2" : "N0";
                // Always 60 items, so minute index equals minute value.
                _elementMinutesList.ItemsSource = Enumerable.Range(0, 60).Select(i => new MinuteItem(i, minuteNumberFormat));
            }
        }
        // dependent on AM designator
        private void UpdateAMPM()
        {
            if (_elementAMPMList != null)
            {
                // The list is hidden, but its items are still set so that indices 0 and 1 exist
                // for the selection methods.
                if (string.IsNullOrEmpty(Culture.DateTimeFormat.AMDesignator))
                {
                    _elementAMPMList.Visibility = Visibility.Collapsed;
                }
                // AM comes first and PM second, matching the index-times-12 arithmetic in
                // UpdateSelectedTime.
                _elementAMPMList.ItemsSource = new AMPMItem[]{ new AMPMItem(Culture.DateTimeFormat.AMDesignator), new AMPMItem(Culture.DateTimeFormat.PMDesignator) };
            }
        }
        #endregion

        private void ManageInput(ComboBox list)
        {
        }

        public override string ToString()
        {
            // Uses TimeSpan's default text, e.g. "15:40:00".
            return SelectedTime.ToString();
        }

        /// <summary>
        /// Gets or sets value for specifying the time value the <see cref="C1TimeSelector"/> control displays.
		/// This is a dependency property.
		/// </summary>
		/// <value>
		/// A <see cref="TimeSpan"/> value that specifies the time that the control displays.
		/// </value>
        public TimeSpan SelectedTime
        {
            get {  return (TimeSpan)GetValue(SelectedTimeProperty); }
            set  { SetValue(SelectedTimeProperty, value); }
        }

        /// <summary>
        /// Static dependency-property callback that forwards the old value to the instance handler.
        /// </summary>
        private static void OnSelectedTimePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TimeSelector control = d as C1TimeSelector;
            TimeSpan oldTime = (TimeSpan)e.OldValue;
            control.OnSelectedTimeChanged(oldTime);
        }
        /// <summary>
        /// Is closely related to list items.
        /// </summary>
        public Style ItemStyle
        {
            get { return (Style)GetValue(ItemStyleProperty); }
            set { SetValue(ItemStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsTabStop"/> dependency property.
        /// </summary>
        public static new readonly DependencyProperty IsTabStopProperty =
            DependencyProperty.Register("IsTabStop", typeof(bool), typeof(C1TimeSelector), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="SelectedTime"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeProperty =
            DependencyProperty.Register("SelectedTime", typeof(TimeSpan), typeof(C1TimeSelector), new PropertyMetadata(TimeSpan.Zero, OnSelectedTimePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ItemStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemStyleProperty =
            DependencyProperty.Register("ItemStyle", typeof(Style), typeof(C1TimeSelector), null);

        public C1TimeSelector()
        {

            // DefaultStyleKey makes the framework look up this control's default template by its
            // type.
            DefaultStyleKey = typeof(C1TimeSelector);
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="!:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is
        /// called just before a UI element displays in an application. For more information, see Remarks and
        /// "Customizing the Appearance of an Existing Control by Using a ControlTemplate" in the UI Customization topic.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();
            // Set before OnAfterApplyTemplate runs so that the selection sync inside it is not
            // skipped.
            this._isLoaded = true;
            if (!string.IsNullOrEmpty(errors))
            {
                this._isLoaded = false;
                if (Template == null)
                {
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TimeSelector.\nDetails: {0}", errors));
                }
            }
            else
            {
                // Fetches and fills the parts, orders them, and selects the current SelectedTime.
                this.OnAfterApplyTemplate();
            }
        }
        private void OnCultureUpdateRequested(object sender, RoutedEventArgs e)
        {
            // Rebuilds the parts if the culture has changed since the last rebuild.
            this.UpdateCulture();
        }
    }
}
