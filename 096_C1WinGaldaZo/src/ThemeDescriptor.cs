/*
 * Reads a theme's settings for one control into an object tree, using key paths built by appending
 * fixed segments to a caller-supplied root. A ThemeDescriptor holds the font and corner value, two
 * ButtonStates sets (main and sub-buttons) and one RangeSliderStates set. Each set holds one
 * StateThemeDescriptor per visual state, and each of those reads colours and a background brush
 * under its own sub-path. The whole tree is built eagerly in the constructors, and missing keys
 * fall back to fixed defaults rather than failing.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
    internal class ThemeDescriptor
    {
        private Font _font;
        private int _corners;
        private ButtonStates _mainStates;
        private ButtonStates _subStates;
        private RangeSliderStates _RSStates;

        /// <summary>
        /// A null theme yields null for both outputs, so callers must check the descriptor before
        /// using it.
        /// </summary>
        public static void GetThemeProxyAndDescriptor(object theme, string path, out C1ThemeProxy themeProxy, out ThemeDescriptor themeDescriptor)
        {
            if (theme != null)
            {
                themeProxy = new C1ThemeProxy(theme);
                themeDescriptor = new ThemeDescriptor(themeProxy, path);
            }
            else
            {
                themeProxy = null;
                themeDescriptor = null;
            }
        }
        /// <summary>
        /// Builds two descriptors over a single shared proxy, one per root path, so both read from
        /// the same theme object.
        /// </summary>
        public static void GetThemeProxyAndDescriptor(object theme, string path, string path2, out C1ThemeProxy themeProxy, out ThemeDescriptor themeDescriptor, out ThemeDescriptor themeDescriptor2)
        {
            if (theme != null)
            {
                themeProxy = new C1ThemeProxy(theme);
                themeDescriptor = new ThemeDescriptor(themeProxy, path);
                themeDescriptor2 = new ThemeDescriptor(themeProxy, path2);
            }
            else
            {
                themeProxy = null;
                themeDescriptor = null;
                themeDescriptor2 = null;
            }
        }

        /// <summary>
        /// The root is concatenated directly with key names, so it must already end with the path
        /// separator; with root @"Slider\" the font key is @"Slider\Font".
        /// </summary>
        internal ThemeDescriptor(C1ThemeProxy themeProxy, string root)
        {
            //Font
            if (themeProxy.HasValue(root + "Font"))
            {
                this.Font = themeProxy.GetFont(root + "Font");
            }
            else
            {
                // Fallback when the theme has no font entry, so Font is never left null by this
                // constructor.
                this.Font = new Font("Segoe UI", 8f);
            }
            // Missing corner setting reads as 0.
            this.Corners = themeProxy.GetInt(root + "Corners", 0);

            this.MainStates = new ButtonStates(themeProxy, root);
            // Sub-button states live one level deeper, e.g. @"Slider\Buttons\Default\" for their
            // default state.
            this.SubStates = new ButtonStates(themeProxy, root + @"Buttons\");
            // Range-slider states are read from the same root as the main states, under the Bar
            // and Thumb sub-paths.
            this.RSStates = new RangeSliderStates(themeProxy, root);
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }
        public int Corners
        {
            get { return _corners; }
            set { _corners = value; }
        }
        public ButtonStates MainStates
        {
            get { return _mainStates; }
            set { _mainStates = value; }
        }
        public ButtonStates SubStates
        {
            get { return _subStates; }
            set { _subStates = value; }
        }
        public RangeSliderStates RSStates
        {
            get { return _RSStates; }
            set { _RSStates = value; }
        }

        /// <summary>
        /// Colours and an optional background brush for one visual state, all read from keys under
        /// the given root.
        /// </summary>
        internal class StateThemeDescriptor
        {
            private Color _backColor;
            private Color _foreColor;
            private Color _borderColor;
            private Color _arrowColor;
            private Color _arrowShadowColor;
            private ThemeBrushHelper _backgroundBrushHelper;

            public StateThemeDescriptor(C1ThemeProxy themeProxy, string root)
            {
                // Only a solid theme brush gives a usable single colour; any other brush kind or a
                // missing entry leaves BackColor white.
                ThemeSolidBrush tsb = ThemeBrushHelper.CreateThemeBrush(themeProxy, root + "Background", null) as ThemeSolidBrush;
                this.BackColor = tsb == null ? Color.White : tsb.Color;
                // Missing fore and border colours read as Color.Empty, which callers can test for
                // to apply their own colour.
                this.ForeColor = themeProxy.GetColor(root + "ForeColor", Color.Empty);
                this.BorderColor = themeProxy.GetColor(root + @"Border\Color", Color.Empty);

                this.ArrowColor = themeProxy.GetColor(root + "ArrowColor", Color.Gray);
                this.ArrowShadowColor = themeProxy.GetColor(root + "ArrowShadowColor", Color.White);

                // The brush helper is created only when a background entry exists, so
                // BackgroundBrushHelper stays null otherwise and must be null-checked before
                // drawing.
                if (themeProxy.HasValue(root + "Background"))
                {
                    this.BackgroundBrushHelper = new ThemeBrushHelper();
                    // The full brush, whatever its kind, is kept here even when BackColor fell
                    // back to white above.
                    this.BackgroundBrushHelper.ThemeBrush = ThemeBrushHelper.CreateThemeBrush(themeProxy, root + "Background");
                }
            }

            public Color BackColor
            {
                get { return _backColor; }
                set { _backColor = value; }
            }
            public Color ForeColor
            {
                get { return _foreColor; }
                set { _foreColor = value; }
            }
            public Color BorderColor
            {
                get { return _borderColor; }
                set { _borderColor = value; }
            }
            public Color ArrowColor
            {
                get { return _arrowColor; }
                set { _arrowColor = value; }
            }
            public Color ArrowShadowColor
            {
                get { return _arrowShadowColor; }
                set { _arrowShadowColor = value; }
            }
            public ThemeBrushHelper BackgroundBrushHelper
            {
                get { return _backgroundBrushHelper; }
                set { _backgroundBrushHelper = value; }
            }
        }

        /// <summary>
        /// Five states, each read from a sub-path named after the state under the same root, e.g.
        /// @"Slider\Hot\".
        /// </summary>
        internal class ButtonStates
        {
            private StateThemeDescriptor _default;
            private StateThemeDescriptor _hot;
            private StateThemeDescriptor _hotPressed;
            private StateThemeDescriptor _readonly;
            private StateThemeDescriptor _disabled;

            internal ButtonStates(C1ThemeProxy themeProxy, string root)
            {
                this.Default = new StateThemeDescriptor(themeProxy, root + @"Default\");
                this.Hot = new StateThemeDescriptor(themeProxy, root + @"Hot\");
                this.HotPressed = new StateThemeDescriptor(themeProxy, root + @"HotPressed\");
                this.Readonly = new StateThemeDescriptor(themeProxy, root + @"Readonly\");
                this.Disabled = new StateThemeDescriptor(themeProxy, root + @"Disabled\");
            }

            public StateThemeDescriptor Default
            {
                get { return _default; }
                set { _default = value; }
            }
            public StateThemeDescriptor Hot
            {
                get { return _hot; }
                set { _hot = value; }
            }
            public StateThemeDescriptor HotPressed
            {
                get { return _hotPressed; }
                set { _hotPressed = value; }
            }
            public StateThemeDescriptor Readonly
            {
                get { return _readonly; }
                set { _readonly = value; }
            }
            public StateThemeDescriptor Disabled
            {
                get { return _disabled; }
                set { _disabled = value; }
            }
        }

        /// <summary>
        /// Separate state sets for the slider bar (default and disabled only) and its thumb (four
        /// states).
        /// </summary>
        internal class RangeSliderStates
        {
            private StateThemeDescriptor _barDefault;
            private StateThemeDescriptor _barDisabled;
            private StateThemeDescriptor _thumbDefault;
            private StateThemeDescriptor _thumbHot;
            private StateThemeDescriptor _thumbPressed;
            private StateThemeDescriptor _thumbDisabled;

            public StateThemeDescriptor BarDefault
            {
                get { return _barDefault; }
                set { _barDefault = value; }
            }
            public StateThemeDescriptor BarDisabled
            {
                get { return _barDisabled; }
                set { _barDisabled = value; }
            }
            public StateThemeDescriptor ThumbDefault
            {
                get { return _thumbDefault; }
                set { _thumbDefault = value; }
            }
            public StateThemeDescriptor ThumbHot
            {
                get { return _thumbHot; }
                set { _thumbHot = value; }
            }
            public StateThemeDescriptor ThumbPressed
            {
                get { return _thumbPressed; }
                set { _thumbPressed = value; }
            }
            public StateThemeDescriptor ThumbDisabled
            {
                get { return _thumbDisabled; }
                set { _thumbDisabled = value; }
            }

            internal RangeSliderStates(C1ThemeProxy themeProxy, string root)
            {
                BarDefault = new StateThemeDescriptor(themeProxy, root + @"Bar\Default\");
                BarDisabled = new StateThemeDescriptor(themeProxy, root + @"Bar\Disabled\");

                ThumbDefault = new StateThemeDescriptor(themeProxy, root + @"Thumb\Default\");
                ThumbHot = new StateThemeDescriptor(themeProxy, root + @"Thumb\Hot\");
                // The pressed thumb state is read from the HotPressed key, matching the name
                // ButtonStates uses.
                ThumbPressed = new StateThemeDescriptor(themeProxy, root + @"Thumb\HotPressed\");
                ThumbDisabled = new StateThemeDescriptor(themeProxy, root + @"Thumb\Disabled\");
            }
        }
    }
}
