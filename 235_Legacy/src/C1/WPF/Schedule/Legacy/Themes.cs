/*
 * Provides four theme resource dictionaries, each loaded from a XAML file in this assembly on
 * first property access and cached in a static field.
 */
using System;
using System.Windows;
using System.Reflection;

namespace C1.WPF.Schedule.Legacy
{
    public static class Themes
    {
        #region Fields

        private static ResourceDictionary _duskBlue;
        private static ResourceDictionary _duskGreen;
        private static ResourceDictionary _vista;
        private static ResourceDictionary _mediaPlayer;

        #endregion

        #region Public static properties

        public static ResourceDictionary DuskBlue
        {
            get
            {
                // Returns the cached dictionary; only while the field is null does it call
                // LoadTheme and store the result, as the other three properties also do.
                return _duskBlue ?? (_duskBlue = LoadTheme("DuskBlue"));
            }
        }

        public static ResourceDictionary DuskGreen
        {
            get
            {
                return _duskGreen ?? (_duskGreen = LoadTheme("DuskGreen"));
            }
        }

        public static ResourceDictionary Vista
        {
            get
            {
                return _vista ?? (_vista = LoadTheme("Vista"));
            }
        }

        public static ResourceDictionary MediaPlayer
        {
            get
            {
                return _mediaPlayer ?? (_mediaPlayer = LoadTheme("MediaPlayer"));
            }
        }

        #endregion

        #region Private static methods

        private static ResourceDictionary LoadTheme(string themeName)
        {
            // The relative component URI built from the executing assembly's full name maps
            // "Vista" to themes/Vista.xaml in this assembly; setting Source loads its contents.
            return new ResourceDictionary { Source = new Uri(Assembly.GetExecutingAssembly().FullName + ";component/themes/" + themeName + ".xaml", UriKind.RelativeOrAbsolute) };
        }
        #endregion
    }
}
