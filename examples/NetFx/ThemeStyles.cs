using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1ScrollBar;
using C1.Win.C1ScrollBar.Style;
using C1.Win.Themes;
using Thickness = C1.Framework.Thickness;

namespace Examples
{
    /// <summary>
    /// The style classes of the scroll bar (ScrollBarStyle with its constant, brush and color sets)
    /// take a theme handed in by the theme library (ThemeChanged) and the bar paints with them.
    /// The theme style classes (BaseThemeProvider holding a BaseC1FrameworkStyle) load the same
    /// theme, keep the values set in code and hand them on as a C1.Framework.Style.
    /// </summary>
    public static class ThemeStyles
    {
        // A theme as the theme library hands one in: values by key, read through its getters.
        public class Theme
        {
            readonly Dictionary<string, object> _values = new Dictionary<string, object>();
            public object this[string key] { set { _values[key] = value; } }
            public bool HasValue(string key) => _values.ContainsKey(key);
            public bool GetBool(string key) => (bool)_values[key];
            public int GetInt(string key) => (int)_values[key];
            public Color GetColor(string key) => (Color)_values[key];
            public Padding GetThickness(string key) => (Padding)_values[key];
        }

        // The scroll bar's theme style, as a control library writes one: values read from the theme under C1ScrollBar\.
        public class ScrollBarThemeStyle : BaseC1FrameworkStyle
        {
            public ScrollBarThemeStyle(BaseThemeProvider provider) : base(provider, "C1ScrollBar") { Root = "C1ScrollBar"; }
            public Color BackColor { get => (Color)GetProperty("BackColor"); set => SetProperty(value, "BackColor"); }
            public Color ForeColor { get => (Color)GetProperty("ForeColor"); set => SetProperty(value, "ForeColor"); }
            public Thickness Padding { get => (Thickness)GetProperty("Padding"); set => SetProperty(value, "Padding"); }
        }

        public class ScrollBarThemeProvider : BaseThemeProvider
        {
            public ScrollBarThemeProvider(Control control) : base(control) { }
            protected override BaseStyle CreateEmptyTheme() => new ScrollBarThemeStyle(this);
        }

        public static void Run(string[] args)
        {
            var theme = new Theme();
            theme["C1ScrollBar\\UseSystemStyle"] = false;
            theme["C1ScrollBar\\SmoothTransitions"] = false;
            theme["C1ScrollBar\\Common\\MarginOuter"] = 3;
            theme["C1ScrollBar\\Track\\Default\\BackgroundVert"] = Color.Red;
            theme["C1ScrollBar\\BackColor"] = Color.Navy;
            theme["C1ScrollBar\\ForeColor"] = Color.White;
            theme["C1ScrollBar\\Padding"] = new Padding(2);

            var form = new Form { Text = "Themed C1ScrollBar", ClientSize = new Size(100, 220) };
            var bar = new C1VScrollBar { Left = 10, Top = 10, Width = 20, Height = 200, Maximum = 100, LargeChange = 10 };
            bar.Style.StyleChanged += (s, e) => Console.WriteLine("style changed");
            form.Controls.Add(bar);
            form.Shown += (s, e) =>
            {
                bar.ThemeChanged(theme);
                Console.WriteLine("UseSystemStyle " + bar.UseSystemStyle + ", SmoothTransitions " + bar.SmoothTransitions);
                Console.WriteLine("style MarginOuter " + bar.Style.ConstSet[StyleConst.MarginOuter] + ", track color " + bar.Style.BrushSet.GetColor(StyleBrush.VTrackNormal));
                using (var bmp = new Bitmap(bar.Width, bar.Height))
                {
                    bar.DrawToBitmap(bmp, new Rectangle(Point.Empty, bar.Size));
                    Color c = bmp.GetPixel(bar.Width / 2, bar.Height - 40);
                    Console.WriteLine("painted track pixel " + c);
                }
                bar.ThemeChanged(null);
                Console.WriteLine("theme removed: track color " + bar.Style.BrushSet.GetColor(StyleBrush.VTrackNormal));

                // the theme style: held by its provider, handed on to the bar's background on each change
                var provider = new ScrollBarThemeProvider(bar);
                var style = (ScrollBarThemeStyle)provider.CurrentTheme;
                provider.PropertyChanged += (s2, e2) =>
                {
                    C1.Framework.Style st = style.GetStyle();
                    bar.Style.BrushSet.SetColor(StyleBrush.VBackground, st.BackColor);
                    Console.WriteLine("handed on: back " + st.BackColor.Name + ", fore " + st.ForeColor.Name + ", padding " + st.Padding.Left);
                };
                provider.ApplyTheme(theme);
                style.ForeColor = Color.Yellow;
                theme["C1ScrollBar\\ForeColor"] = Color.Black;
                provider.ApplyTheme(theme);
                Console.WriteLine("fore color set in code kept: " + style.ForeColor.Name + ", is default " + style.IsDefault);
                provider.ApplyTheme(null);
                Console.WriteLine("bar background " + bar.Style.BrushSet.GetColor(StyleBrush.VBackground));
                provider.Dispose();
                form.Close();
            };
            Application.Run(form);
        }
    }
}
