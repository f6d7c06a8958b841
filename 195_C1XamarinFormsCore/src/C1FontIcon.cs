/*
 * An icon drawn from a font glyph and described by text, font family and font size bindable
 * properties. A change to any of the three calls UpdateText. InitializeUI, which overrides the
 * base icon's UI hook, calls it too, so the glyph is refreshed both at UI setup and on later
 * edits.
 */
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    public class C1FontIcon : C1Icon
    {
        public static readonly BindableProperty TextProperty =
            BindablePropertyEx.Register<C1FontIcon, string>(nameof(Text), string.Empty,
                (s, o, n) => s.UpdateText());

        public static readonly BindableProperty FontFamilyProperty =
            BindablePropertyEx.Register<C1FontIcon, string>(nameof(FontFamily), string.Empty,
                (s, o, n) => s.UpdateText());

        /// <summary>
        /// The default is double.NaN, not zero, and any comparison with NaN is false, so a test
        /// such as FontSize &gt; 0 fails when the default is in place.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindablePropertyEx.Register<C1FontIcon, double>(nameof(FontSize), double.NaN,
                (s, o, n) => s.UpdateText());

        public C1FontIcon()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        protected override void InitializeUI()
        {
            UpdateText();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        void UpdateText()
        {
        }
    }
}
