using System;
using C1.Xaml;
using C1.Xaml.Schedule;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// The resources used by the MisaViar control. Overriding these lets the user change the look of the specific appointment views included in the MisaViar. 
    /// </summary>
    public class MisaViarResources : ThemeResources
    {
        private Style _oneDayStyle;
        private Style _workingWeekStyle;
        private Style _weekStyle;
        private Style _monthStyle;
        private DataTemplate _editAppointmentTemplate;
        private DataTemplate _showRemindersTemplate;
        private DataTemplate _intervalAppointmentTemplate;
        private bool _isDefaulted;

        static MisaViarResources()
        {
            // The default dictionary is loaded once per process and shared by all instances.
            var source = "ms-resource:///Files/C1.Xaml.Schedule/themes/generic.xaml";
            var uri = new Uri(source, UriKind.RelativeOrAbsolute);
            var defaultTheme = new ResourceDictionary();
            defaultTheme.Source = uri;
            DefaultTheme = defaultTheme;
        }

        /// <summary>
        /// Initializes a new instance of the MisaViarResources class with the default theme.
        /// </summary>
        public MisaViarResources()
        {
            // The Theme setter already refreshes, so resources are loaded twice here.
            Theme = DefaultTheme;
            RefreshResources();
        }

        internal static ResourceDictionary DefaultTheme;

        /// <summary>
        /// Default theme resource dictionary
        /// </summary>
        public override ResourceDictionary Theme
        {
            get
            {
                return base.Theme;
            }

            set
            {
                // A null theme falls back to the default, and _isDefaulted records that the
                // default is in use.
                if (value == null)
                {
                    value = DefaultTheme;
                    _isDefaulted = true;
                }
                else
                    _isDefaulted = value == DefaultTheme;

                base.Theme = value;
            }
        }

        internal override object TryFindThemeResource(object key)
        {
            object result = null;
            // Lookup order: the custom theme, then application resources, then the default theme.
            // When the default is active, its own lookup is deferred so application resources can
            // override it.
            if (!_isDefaulted && Theme.ContainsKey(key))
                result = Theme[key];
            return result ?? TryFindResource(key) ?? DefaultTheme[key];
        }

        public override void RefreshResources()
        {
            // Each property is null when the key is missing everywhere or holds a resource of the
            // wrong type.
            _oneDayStyle = TryFindComponentResourceKey(typeof(MisaViar), "OneDayStyle") as Style;
            _workingWeekStyle = TryFindComponentResourceKey(typeof(MisaViar), "WorkingWeekStyle") as Style;
            _weekStyle = TryFindComponentResourceKey(typeof(MisaViar), "WeekStyle") as Style;
            _monthStyle = TryFindComponentResourceKey(typeof(MisaViar), "MonthStyle") as Style;
            _editAppointmentTemplate = TryFindComponentResourceKey(typeof(MisaViar), "EditAppointmentTemplate") as DataTemplate;
            _showRemindersTemplate = TryFindComponentResourceKey(typeof(MisaViar), "ShowRemindersTemplate") as DataTemplate;
            _intervalAppointmentTemplate = TryFindComponentResourceKey(typeof(MisaViar), "IntervalAppointmentTemplate") as DataTemplate;
        }

        /// <summary>
        /// A Style which sets the appearance of the day appointment view.
        /// </summary>
        public Style OneDayStyle
        {
            get
            {
                return _oneDayStyle;
            }
        }

        /// <summary>
        /// A Style which sets the appearance of the work week appointment view.
        /// </summary>
        public Style WorkingWeekStyle
        {
            get
            {
                return _workingWeekStyle;
            }
        }

        /// <summary>
        /// A Style which sets the appearance of the week appointment view.
        /// </summary>
        public Style WeekStyle
        {
            get
            {
                return _weekStyle;
            }
        }

        /// <summary>
        /// A Style which sets the appearance of the month appointment view.
        /// </summary>
        public Style MonthStyle
        {
            get
            {
                return _monthStyle;
            }
        }

        /// <summary>
        /// A DataTemplate which contains the fields of the selected appointment.
        /// </summary>
        public DataTemplate EditAppointmentTemplate
        {
            get
            {
                return _editAppointmentTemplate;
            }
        }

        /// <summary>
        /// A DataTemplate which contains the fields of the selected appointment upon opening the reminders.
        /// </summary>
        public DataTemplate ShowRemindersTemplate
        {
            get
            {
                return _showRemindersTemplate;
            }
        }

        /// <summary>
        /// A DataTemplate which contains a single row intended to display the basic info of an appointment.
        /// </summary>
        public DataTemplate IntervalAppointmentTemplate
        {
            get
            {
                return _intervalAppointmentTemplate;
            }
        }

    }
}
