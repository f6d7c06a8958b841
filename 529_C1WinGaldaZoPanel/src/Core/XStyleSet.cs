using System;
using System.Drawing;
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
        private static readonly string[] _coreNames = Enum.GetNames(typeof(XCoreStyles));
        private static readonly string[] _elementNames = Enum.GetNames(typeof(XElementStyles));
        private static readonly string[] _dropDownNames = Enum.GetNames(typeof(XDropDownStyles));
        private static readonly string[] _calendarNames = Enum.GetNames(typeof(XCalendarStyles));
        private static readonly string[] _menuNames = Enum.GetNames(typeof(XMenuStyles));

        private readonly GaldaZoPanel _inputPanel;
        private readonly Style[] _coreStyles;
        private readonly Style[] _elementStyles;
        private readonly Style[] _dropDownStyles;
        private readonly Style[] _calendarStyles;
        private readonly Style[] _menuStyles;

        internal XStyleSet(GaldaZoPanel inputPanel)
        {
            _inputPanel = inputPanel;
            _coreStyles = new Style[_coreNames.Length];
            _elementStyles = new Style[_elementNames.Length];
            _dropDownStyles = new Style[_dropDownNames.Length];
            _calendarStyles = new Style[_calendarNames.Length];
            _menuStyles = new Style[_menuNames.Length];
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

        internal Style this[XCoreStyles key]
        {
            get { return _coreStyles[(int)key]; }
        }

        internal Style this[XElementStyles key]
        {
            get { return _elementStyles[(int)key]; }
        }

        internal Style this[XDropDownStyles key]
        {
            get { return _dropDownStyles[(int)key]; }
        }

        internal Style this[XCalendarStyles key]
        {
            get { return _calendarStyles[(int)key]; }
        }

        internal Style this[XMenuStyles key]
        {
            get { return _menuStyles[(int)key]; }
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

        /// <summary>
        /// Builds every style again at the panel's current zoom (the panel asks for it after a zoom, font or
        /// style change). Text styles show the hotkey underline and do not wrap; contents are centred
        /// vertically; the boxes get a small padding.
        /// </summary>
        internal void UpdateStyles()
        {
            Build(_coreStyles, _coreNames);
            Build(_elementStyles, _elementNames);
            Build(_dropDownStyles, _dropDownNames);
            Build(_calendarStyles, _calendarNames);
            Build(_menuStyles, _menuNames);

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

        private void Build(Style[] styles, string[] names)
        {
            for (int i = 0; i < styles.Length; i++)
            {
                Style s = new Style(this);
                s.Name = names[i];
                s.VerticalAlignment = Alignment.Center;
                s.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                s.WordWrap = false;
                styles[i] = s;
            }
        }
    }
}
