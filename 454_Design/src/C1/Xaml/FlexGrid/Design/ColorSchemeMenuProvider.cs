/*
 * Adds a design-time context-menu drop-down of four color schemes to the primary selected control
 * and, when one is chosen, writes a fixed set of property values onto that control. The
 * constructor puts the four menu actions into one group and routes them all to a single handler,
 * which tells them apart by comparing the sender reference. The handler asks GetPalette for a map
 * of property names to values, then sets each property whose value is non-null and clears each one
 * whose value is null. GetPalette builds its brushes with the two GetBrush overloads: one makes
 * solid colors, the other makes two-stop vertical gradients.
 */
using System.Collections.Generic;
using Microsoft.Windows.Design.Extensibility;
using Microsoft.Windows.Design.Interaction;
using C1.Xaml;

namespace C1.Xaml.FlexGrid.Design
{
    /// <summary>
    /// Provides a command used to set the color scheme of a FlexGrid.
    /// </summary>
    internal class ColorSchemeMenuProvider : PrimarySelectionContextMenuProvider
    {
        /// <summary>
        /// The actions are kept as fields because the handler finds the chosen scheme by reference
        /// equality with them. A new action added to the group must also be matched in the handler,
        /// or it falls through to the Default scheme.
        /// </summary>
        MenuAction _mnuDefault = new MenuAction("Default");
        MenuAction _mnuBlue = new MenuAction("Blue");
        MenuAction _mnuSilver = new MenuAction("Silver");
        MenuAction _mnuBlack = new MenuAction("Black");

        public ColorSchemeMenuProvider() : base()
        {
            // All four actions share one handler, so the order of wiring has no effect; only the
            // sender passed at execution decides the scheme.
            _mnuDefault.Execute += _mnuColorScheme_Execute;
            _mnuBlue.Execute += _mnuColorScheme_Execute;
            _mnuSilver.Execute += _mnuColorScheme_Execute;
            _mnuBlack.Execute += _mnuColorScheme_Execute;

            MenuGroup mnuGroup = new MenuGroup("ColorScheme", "BrateTra Color Scheme");
            // With HasDropDown set, the four actions appear under the group's single entry instead
            // of as separate entries.
            mnuGroup.HasDropDown = true;
            mnuGroup.Items.Add(_mnuDefault);
            mnuGroup.Items.Add(_mnuBlue);
            mnuGroup.Items.Add(_mnuSilver);
            mnuGroup.Items.Add(_mnuBlack);

            this.Items.Add(mnuGroup);
        }

        void _mnuColorScheme_Execute(object sender, MenuActionEventArgs e)
        {
            // Default is the starting value, so any sender other than the Blue, Silver or Black
            // action yields Default. For example, executing _mnuSilver sets scheme to Silver, and
            // GetPalette then returns the Silver entries.
            ColorScheme scheme = ColorScheme.Default;
            if (sender == _mnuBlue)
            {
                scheme = ColorScheme.Blue;
            }
            else if (sender == _mnuSilver)
            {
                scheme = ColorScheme.Silver;
            }
            else if (sender == _mnuBlack)
            {
                scheme = ColorScheme.Black;
            }

            Dictionary<string, object> palette = GetPalette(scheme);

            // Only the primary selection is changed; any other selected items are left as they
            // are.
            var grid = e.Selection.PrimarySelection;
            foreach (var item in palette)
            {
                // Palette keys are used directly as property names on the selected item, so each
                // key must match a property name of the grid exactly.
                var prop = grid.Properties[(string)item.Key];
                if (item.Value != null)
                {
                    prop.SetValue(item.Value);
                }
                else
                {
                    // A null value means reset. Clearing removes the value set on the item, which
                    // is how the Default scheme undoes values that another scheme wrote.
                    prop.ClearValue();
                }
            }
        }

        /// <summary>
        /// Returns a palete with key-value pairs corresponding to the properties of the specified <see cref="BrateTra"/>
        /// with given color scheme.
        /// </summary>
        /// <param name="scheme">The color scheme.</param>
        /// <returns>Color scheme properties.</returns>
        static Dictionary<string, object> GetPalette(ColorScheme scheme)
        {
            // One transparent brush instance is shared by the four row, cursor and editor
            // background entries within one palette. A new instance is made on each call.
            var trans = new Windows.UI.Xaml.Media.SolidColorBrush(Windows.UI.Colors.Transparent);
            // Values are typed as object because the entries mix brushes, a bool for ShowMarquee,
            // and null reset markers.
            var palette = new Dictionary<string, object>();
            switch (scheme)
            {
                case ColorScheme.Default:
                    // Default maps its thirteen scheme-specific names to null, so the handler
                    // clears them instead of setting values.
                    palette["ShowMarquee"] = null;
                    palette["RowBackground"] = null;
                    palette["AlternatingRowBackground"] = null;
                    palette["CursorBackground"] = null;
                    palette["EditorBackground"] = null;
                    palette["TopLeftCellBackground"] = null;
                    palette["RowHeaderBackground"] = null;
                    palette["RowHeaderSelectedBackground"] = null;
                    palette["ColumnHeaderBackground"] = null;
                    palette["ColumnHeaderSelectedBackground"] = null;
                    palette["GridLinesBrush"] = null;
                    palette["HeaderGridLinesBrush"] = null;
                    palette["SelectionBackground"] = null;
                    break;
                case ColorScheme.Blue:
                    // Each non-Default scheme sets the same thirteen names as Default, so
                    // switching schemes overwrites every value the previous scheme wrote. Here
                    // ShowMarquee is turned on and the four row, cursor and editor backgrounds
                    // become transparent.
                    palette["ShowMarquee"] = true;
                    palette["RowBackground"] = trans;
                    palette["AlternatingRowBackground"] = trans;
                    palette["CursorBackground"] = trans;
                    palette["EditorBackground"] = trans;
                    palette["TopLeftCellBackground"] = GetBrush(0xFF, 0xA9, 0xC4, 0xE9);
                    palette["RowHeaderBackground"] = GetBrush(0xFF, 0xE4, 0xEC, 0xF7);
                    palette["RowHeaderSelectedBackground"] = GetBrush(0xFF, 0xFF, 0xD5, 0x8D);
                    // Eight bytes select the gradient overload: the first four give the top color
                    // and the last four give the bottom color.
                    palette["ColumnHeaderBackground"] = GetBrush(0xFF, 0xF6, 0xFA, 0xFB, 0xFF, 0xD5, 0xDD, 0xEA);
                    palette["ColumnHeaderSelectedBackground"] = GetBrush(0xFF, 0xF8, 0xD7, 0x9B, 0xFF, 0xF1, 0xC2, 0x63);
                    palette["GridLinesBrush"] = GetBrush(0xFF, 0xD0, 0xD7, 0xE5);
                    palette["HeaderGridLinesBrush"] = GetBrush(0xFF, 0x9E, 0xB6, 0xCE);
                    palette["SelectionBackground"] = GetBrush(0xFF, 0xEA, 0xEC, 0xF5);
                    break;
                case ColorScheme.Silver:
                    palette["ShowMarquee"] = true;
                    palette["RowBackground"] = trans;
                    palette["AlternatingRowBackground"] = trans;
                    palette["CursorBackground"] = trans;
                    palette["EditorBackground"] = trans;
                    palette["TopLeftCellBackground"] = GetBrush(0xFF, 0xC6, 0xC6, 0xC6);
                    palette["RowHeaderBackground"] = GetBrush(0xFF, 0xE7, 0xE7, 0xE7);
                    palette["RowHeaderSelectedBackground"] = GetBrush(0xFF, 0xF5, 0xC7, 0x95);
                    palette["ColumnHeaderBackground"] = GetBrush(0xFF, 0xF1, 0xF3, 0xF3, 0xFF, 0xC8, 0xC9, 0xCA);
                    palette["ColumnHeaderSelectedBackground"] = GetBrush(0xFF, 0xFF, 0xC9, 0x96, 0xFF, 0xFF, 0x9B, 0x68);
                    palette["GridLinesBrush"] = GetBrush(0xFF, 0xD0, 0xD7, 0xE5);
                    palette["HeaderGridLinesBrush"] = GetBrush(0xFF, 0x90, 0x91, 0x92);
                    palette["SelectionBackground"] = GetBrush(0xFF, 0xEA, 0xEC, 0xF5);
                    break;
                case ColorScheme.Black:
                    palette["ShowMarquee"] = true;
                    palette["RowBackground"] = trans;
                    palette["AlternatingRowBackground"] = trans;
                    palette["CursorBackground"] = trans;
                    palette["EditorBackground"] = trans;
                    palette["TopLeftCellBackground"] = GetBrush(0xFF, 0xC9, 0xC9, 0xC9);
                    palette["RowHeaderBackground"] = GetBrush(0xFF, 0xED, 0xED, 0xED);
                    palette["RowHeaderSelectedBackground"] = GetBrush(0xFF, 0xFF, 0xD5, 0x8D);
                    palette["ColumnHeaderBackground"] = GetBrush(0xFF, 0xF6, 0xF6, 0xF6, 0xFF, 0xDE, 0xDE, 0xDE);
                    palette["ColumnHeaderSelectedBackground"] = GetBrush(0xFF, 0xF8, 0xD7, 0x9B, 0xFF, 0xF1, 0xC1, 0x5F);
                    palette["GridLinesBrush"] = GetBrush(0xFF, 0xD0, 0xD7, 0xE5);
                    palette["HeaderGridLinesBrush"] = GetBrush(0xFF, 0xB6, 0xB6, 0xB6);
                    palette["SelectionBackground"] = GetBrush(0xFF, 0xEA, 0xEC, 0xF5);
                    break;
            }

            // These five entries are added after the switch for every scheme, Default included, so
            // Default also sets explicit colors here instead of clearing them. Any scheme
            // therefore yields thirteen plus five, eighteen entries.
            palette["Background"] = GetBrush(0xFF, 0xFF, 0xFF, 0xFF);
            palette["Foreground"] = GetBrush(0xFF, 0x00, 0x00, 0x00);
            palette["RowHeaderForeground"] = GetBrush(0xFF, 0x00, 0x00, 0x00);
            palette["ColumnHeaderForeground"] = GetBrush(0xFF, 0x00, 0x00, 0x00);
            palette["SelectionForeground"] = GetBrush(0xFF, 0x00, 0x00, 0x00);

            return palette;
        }

        /// <summary>
        /// Wraps the four ARGB bytes in a solid-color brush, and each call returns a new brush.
        /// </summary>
        static Windows.UI.Xaml.Media.Brush GetBrush(byte a, byte r, byte g, byte b)
        {
            return new Windows.UI.Xaml.Media.SolidColorBrush(Windows.UI.Color.FromArgb(a, r, g, b));
        }

        static Windows.UI.Xaml.Media.Brush GetBrush(byte a1, byte r1, byte g1, byte b1, byte a2, byte r2, byte g2, byte b2)
        {
            var result = new Windows.UI.Xaml.Media.LinearGradientBrush();

            result.GradientStops.Add(new Windows.UI.Xaml.Media.GradientStop()
            {
                Color = Windows.UI.Color.FromArgb(a1, r1, g1, b1),
                Offset = 0.0d
            });

            result.GradientStops.Add(new Windows.UI.Xaml.Media.GradientStop()
            {
                Color = Windows.UI.Color.FromArgb(a2, r2, g2, b2),
                Offset = 1.0d
            });

            // StartPoint keeps its default of (0,0), so with EndPoint at (0,1) the gradient runs
            // top to bottom, with the first color at the top edge and the second at the bottom.
            result.EndPoint = new Windows.Foundation.Point(0, 1);
            return result;
        }

        /// <summary>
        /// Default is the first member, so it is also the enum's zero value.
        /// </summary>
        private enum ColorScheme
        {
            Default,
            Blue,
            Silver,
            Black
        }
    }
}
