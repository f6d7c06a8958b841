/*
 * Handles theme resources for the scheduler. ThemeResources holds a Theme dictionary and calls
 * RefreshResources on every assignment. MisaViarResources loads a default dictionary from the
 * package's generic.xbf. It resolves keys in a custom Theme first, then in application resources,
 * then in that default dictionary. RefreshResources caches seven styles and templates, which the
 * read-only properties return without a new lookup. The constructor assigns DefaultTheme before
 * Theme because the Theme setter compares against it.
 */
using System;
using Windows.ApplicationModel;
using Windows.UI.Xaml;


namespace C1.Xaml.Schedule
{
    /// <summary>
    /// This class realization used to access theme resources.
    /// </summary>
    public abstract class ThemeResources
    {
        private ResourceDictionary _theme;

        /// <summary>
        /// Reloads resources
        /// </summary>
        public abstract void RefreshResources();
        /// <summary>
        /// Find resource in theme resource
        /// </summary>
        /// <param name="key">The name/key of the resource being requested.</param>
        internal abstract object TryFindThemeResource(object key);

        /// <summary>
        /// Every set, even to the same dictionary, calls RefreshResources, so the cached resources
        /// in derived classes follow the new theme.
        /// </summary>
        public virtual ResourceDictionary Theme
        {
            get
            {
                return this._theme;
            }
            set
            {
                this._theme = value;
                this.RefreshResources();
            }
        }

        /// <summary>
        /// Try find resource from XAML resource dictionary.
        /// </summary>
        /// <param name="key">Resource identifier.</param>
        internal static object TryFindResource(object key)
        {
            // Returns null when there is no current Application or its resources lack the key.
            if (Application.Current != null &&
                Application.Current.Resources.ContainsKey(key))
                return Application.Current.Resources[key];
            return null;
        }

        /// <summary>
        /// Only resourceId is used as the key; type does not affect the lookup.
        /// </summary>
        internal object TryFindComponentResourceKey(Type type, string resourceId)
        {
            return this.TryFindThemeResource(resourceId);
        }
    }

    /// <summary>
    /// This class realization used to access to  XAML theme resources.
    /// Resource lookup is taken from the Theme property and then from a global resources.
    /// </summary>
    public class MisaViarResources : ThemeResources
    {
        /// <summary>
        /// Cached by RefreshResources; a field is null when the key is missing or its value is not
        /// of the field's type.
        /// </summary>
        Style _oneDayStyle;
        Style _workingWeekStyle;
        Style _weekStyle;
        Style _monthStyle;
        DataTemplate _editAppointmentTemplate;
        DataTemplate _showRemindersTemplate;
        DataTemplate _intervalAppointmentTemplate;
        /// <summary>
        /// True when Theme is DefaultTheme, which makes TryFindThemeResource skip Theme so
        /// application resources can override default entries.
        /// </summary>
        bool _isDefaulted;
        internal ResourceDictionary DefaultTheme;

        public MisaViarResources()
        {
            string packageQualifier = "ms-resource://{0}/Files/C1.UWP.Schedule/Themes/generic.xbf";
            ResourceDictionary dictionary = new ResourceDictionary();
            try
            {
                // If building this package-qualified URI or loading it throws, the catch retries
                // with the fixed name "C1.UWP.Schedule".
                Uri uri = new Uri(string.Format(packageQualifier, Package.Current.Id.Name),UriKind.Absolute);
                dictionary.Source = uri;
            }
            catch
            {
                // A failure here is swallowed, which leaves the dictionary without a source and
                // with no entries.
                Uri uri = new Uri(string.Format(packageQualifier, "C1.UWP.Schedule"), UriKind.Absolute);
                try
                {
                    dictionary.Source = uri;
                }
                catch { }
            }
           
            // Assigned before Theme so the setter's comparison sets _isDefaulted to true.
            DefaultTheme = dictionary;
            this.Theme = this.DefaultTheme;
            // RefreshResources already ran inside the Theme setter; this call repeats it.
            this.RefreshResources();
        }

        public override ResourceDictionary Theme
        {
            get
            {
                return base.Theme;
            }
            set
            {
                // A null theme falls back to DefaultTheme and marks the lookup as defaulted.
                if (value == null)
                {
                    value = this.DefaultTheme;
                    this._isDefaulted = true;
                }
                else
                    this._isDefaulted = value == this.DefaultTheme;
                base.Theme = value;
            }
        }

        /// <summary>
        /// Find resource in theme resource
        /// </summary>
        internal override object TryFindThemeResource(object key)
        {
            object value = (object)null;
            // Example: if "WeekStyle" exists in both the application resources and the default
            // theme, the application's value wins while defaulted. A custom Theme that contains
            // the key wins over both.
            if (!this._isDefaulted)
            {
                if (this.Theme.ContainsKey(key))
                    value = this.Theme[key];
            }


            return value ??
                   ThemeResources.TryFindResource(key) ?? GetDefaultResource(key);
        }

        /// <summary>
        /// Last step of the lookup chain; returns null when the default dictionary lacks the key.
        /// </summary>
        private object GetDefaultResource(object key)
        {
            if (this.DefaultTheme.Contains(key))
                return this.DefaultTheme[key];
            return null;

        }


        /// <summary>
        /// Reload resources
        /// </summary>
        public override void RefreshResources()
        {
            // Each lookup goes through TryFindThemeResource by string key, and the "as" cast turns
            // a value of the wrong type into null.
            this._oneDayStyle = this.TryFindComponentResourceKey(typeof(MisaViar), "OneDayStyle") as Style;
            this._workingWeekStyle = this.TryFindComponentResourceKey(typeof(MisaViar), "WorkingWeekStyle") as Style;
            this._weekStyle = this.TryFindComponentResourceKey(typeof(MisaViar), "WeekStyle") as Style;
            this._monthStyle = this.TryFindComponentResourceKey(typeof(MisaViar), "MonthStyle") as Style;
            this._editAppointmentTemplate = this.TryFindComponentResourceKey(typeof(MisaViar), "EditAppointmentTemplate") as DataTemplate;
            this._showRemindersTemplate = this.TryFindComponentResourceKey(typeof(MisaViar), "ShowRemindersTemplate") as DataTemplate;
            this._intervalAppointmentTemplate = this.TryFindComponentResourceKey(typeof(MisaViar), "IntervalAppointmentTemplate") as DataTemplate;
        }

        public Style OneDayStyle
        {
            get
            {
                return this._oneDayStyle;
            }
        }

        public Style WorkingWeekStyle
        {
            get
            {
                return this._workingWeekStyle;
            }
        }

        public Style WeekStyle
        {
            get
            {
                return this._weekStyle;
            }
        }

        public Style MonthStyle
        {
            get
            {
                return this._monthStyle;
            }
        }

        public DataTemplate EditAppointmentTemplate
        {
            get
            {
                return this._editAppointmentTemplate;
            }
        }

        public DataTemplate ShowRemindersTemplate
        {
            get
            {
                return this._showRemindersTemplate;
            }
        }

        public DataTemplate IntervalAppointmentTemplate
        {
            get
            {
                return this._intervalAppointmentTemplate;
            }
        }
    }
}
