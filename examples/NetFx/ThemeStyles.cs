using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1ScrollBar;
using C1.Win.C1ScrollBar.Style;

namespace Examples
{
    /// <summary>
    /// The style classes of the scroll bar (ScrollBarStyle with its constant, brush and color sets)
    /// take a theme handed in by the theme library (ThemeChanged) and the bar paints with them.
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
        }

        public static void Run(string[] args)
        {
            var theme = new Theme();
            theme["C1ScrollBar\\UseSystemStyle"] = false;
            theme["C1ScrollBar\\SmoothTransitions"] = false;
            theme["C1ScrollBar\\Common\\MarginOuter"] = 3;
            theme["C1ScrollBar\\Track\\Default\\BackgroundVert"] = Color.Red;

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
                form.Close();
            };
            Application.Run(form);
        }
    }
}
