using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The element styles of a panel whose look comes from its InputStyle (VisualStyle.Custom), the sibling of
    /// InputTheme.StyleSet (the built-in themes). Each style is owned by this set and named by its key, so the
    /// elements' UpdateStyle overrides resolve it by name and read its colours, brushes and glyphs from
    /// <see cref="InputStyle"/>; the set itself gives the styles their layout (alignment, spacing, padding) at the
    /// panel's zoom. Written from its callers (XInputPanel builds and refreshes it, the elements read it).
    /// </summary>
    internal class XStyleSet
    {
        // every style name of the five key groups; a name two groups share (ImageElement, the menu's group
        // header cells) names one style
        private static readonly string[] _names = GetNames(typeof(XCoreStyles), typeof(XElementStyles),
            typeof(XDropDownStyles), typeof(XCalendarStyles), typeof(XMenuStyles));

        private readonly GaldaZoPanel _inputPanel;
        private readonly Dictionary<string, Style> _styles = new Dictionary<string, Style>();

        internal XStyleSet(GaldaZoPanel inputPanel)
        {
            _inputPanel = inputPanel;
            UpdateStyles();
        }

        internal GaldaZoPanel InputPanel
        {
            get { return _inputPanel; }
        }

        /// <summary>The panel's look (its own style, or the shared one).</summary>
        internal InputStyle InputStyle
        {
            get { return _inputPanel.InputStyle; }
        }

        /// <summary>The style named <paramref name="key"/> (one of the X*Styles names).</summary>
        internal Style this[string key]
        {
            get { return _styles[key]; }
        }

        internal float FontZoomFactor
        {
            get { return _inputPanel.FontZoomFactor; }
        }

        internal int Zoom(int n)
        {
            return _inputPanel.Zoom(n);
        }

        internal Size ZoomSize(int width, int height)
        {
            return _inputPanel.ZoomSize(width, height);
        }

        internal Size ZoomSize(Size size)
        {
            return _inputPanel.ZoomSize(size);
        }

        internal Thickness ZoomThick(int width)
        {
            return _inputPanel.ZoomThick(width);
        }

        internal Thickness ZoomThick(int leftRight, int topBottom)
        {
            return _inputPanel.ZoomThick(leftRight, topBottom);
        }

        internal Thickness ZoomThick(Padding padding)
        {
            return _inputPanel.ZoomThick(padding.Left, padding.Top, padding.Right, padding.Bottom);
        }

        /// <summary>
        /// Builds every style again at the panel's current zoom (the panel asks for it after a zoom, font or
        /// style change). Text styles show the hotkey underline and do not wrap; contents are centred
        /// vertically; the boxes get a small padding.
        /// </summary>
        internal void UpdateStyles()
        {
            foreach (string name in _names)
            {
                Style s = new Style(this);
                s.Name = name;
                s.VerticalAlignment = Alignment.Center;
                s.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                s.WordWrap = false;
                _styles[name] = s;
            }

            this[XCoreStyles.TopAlignedContents].VerticalAlignment = Alignment.Near;
            this[XCoreStyles.SpreadContents].HorizontalAlignment = Alignment.Spread;
            this[XCoreStyles.BoxElement].Padding = ZoomThick(2, 1);
            this[XElementStyles.ButtonInner].Padding = ZoomThick(4, 2);
            this[XElementStyles.ButtonInner].HorizontalAlignment = Alignment.Center;
            this[XElementStyles.ButtonInner].ChildSpacing = ZoomSize(4, 4);
            this[XElementStyles.TextBoxElement].Padding = ZoomThick(2, 1);
            this[XMenuStyles.MenuItem].Padding = ZoomThick(2);
            this[XCalendarStyles.DayCell].HorizontalAlignment = Alignment.Center;
        }

        private static string[] GetNames(params Type[] groups)
        {
            List<string> names = new List<string>();
            foreach (Type t in groups)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                {
                    string name = (string)f.GetValue(null);
                    if (!names.Contains(name))
                        names.Add(name);
                }
            }
            return names.ToArray();
        }
    }
}
