using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Provides theme resource information.
    /// </summary>
    public class C1ThemeInfo
    {
        /// <summary>
        /// Created on the first read of ApplicationTheme and then reused.
        /// </summary>
        private static C1ThemeInfo _applicationTheme;

        /// <summary>
        /// Private, so ApplicationTheme is the only way to obtain an instance.
        /// </summary>
        private C1ThemeInfo()
        {
            
        }

        /// <summary>
        /// Gets the current application <see cref="C1ThemeInfo"/> object.
        /// </summary>
        public static C1ThemeInfo ApplicationTheme 
        {
            get => _applicationTheme ?? (_applicationTheme = new C1ThemeInfo());
        }

        /// <summary>
        /// Gets a value indicating whether this info that represents a dark theme. 
        /// </summary>
        public bool IsDark
        {
            // Reads ThemeEx on every access, so the values follow the current theme rather than a
            // snapshot taken at creation.
            get => ThemeEx.IsDark;
        }

        /// <summary>
        /// Gets the <see cref="Color"/> that represents the theme background.
        /// </summary>
        public Color BackgroundColor 
        {
            get => ThemeEx.BackgroundColor;
        }

        /// <summary>
        /// Gets the <see cref="Color"/> that represents the theme text.
        /// </summary>
        public Color TextColor
        {
            // Text colour maps to ThemeEx.ForegroundColor, despite the different name.
            get => ThemeEx.ForegroundColor;
        }

        /// <summary>
        /// Gets the <see cref="Color"/> that represents the theme second background.
        /// </summary>
        public Color SecondBackgroundColor 
        {
            get => ThemeEx.SecondBackgroundColor;
        }
    }

}
