using System;
using System.Collections.Generic;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Base class for derived classes to manage resource resolution
    /// </summary>
    public abstract class ThemeResources
    {
        /// <summary>
        /// The platform specific method to refresh the resources owned by derived classes.
        /// </summary>
        public abstract void RefreshResources();

        internal abstract object TryFindThemeResource(object key);

        /// <summary>
        /// Base Resource Dictionary for custom themes
        /// </summary>
        public virtual ResourceDictionary Theme
        {
            get
            {
                return _theme;
            }

            set
            {
                // Setting Theme always reloads every cached resource.
                _theme = value;
                RefreshResources();
            }
        }

        private ResourceDictionary _theme;

        internal static object TryFindResource(object key)
        {
            // Reads the application's resources; returns null when there is no Application or the
            // key is absent.
            if (Application.Current != null && Application.Current.Resources.ContainsKey(key))
                return Application.Current.Resources[key];
            return null;
        }

        /// <summary>
        /// Lookup uses resourceId alone; type is not used.
        /// </summary>
        internal object TryFindComponentResourceKey(Type type, string resourceId)
        {
            return TryFindThemeResource(resourceId);
        }

    }
}
