/*
 * Adds a drop-down colour-scheme group to the designer context menu shown for the primary
 * selection, and writes the chosen scheme's values onto that selected item. All four menu actions
 * share one handler. It works out which scheme was picked by comparing the sender with the stored
 * action fields. It then gets a map of property names to values from GetPalette and applies each
 * entry to the selected model item. A null value clears the property, and any other value sets it,
 * so the map's keys must match the item's property names.
 */
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Model;
using System.Collections.Generic;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexGrid.Design
{
    /// <summary>
    /// Provides a menu for selecting the color scheme of BrateTra.
    /// </summary>
	class ColorSchemeMenuProvider : PrimarySelectionContextMenuProvider
    {
        /// <summary>
        /// The actions are kept in fields so that the shared handler can recognise the clicked one
        /// by reference. Their order in the group below is the order shown in the menu.
        /// </summary>
        MenuAction _mnuDefault = new MenuAction(StringResources.DEFAULT);
        MenuAction _mnuBlue = new MenuAction(StringResources.BLUE);
        MenuAction _mnuSilver = new MenuAction(StringResources.SILVER);
        MenuAction _mnuBlack = new MenuAction(StringResources.BLACK);

        public ColorSchemeMenuProvider()
        {
            // Every action uses the same handler. An action with no subscription would still show
            // in the menu but would do nothing when clicked.
            _mnuDefault.Execute += _mnuColorScheme_Execute;
            _mnuBlue.Execute += _mnuColorScheme_Execute;
            _mnuSilver.Execute += _mnuColorScheme_Execute;
            _mnuBlack.Execute += _mnuColorScheme_Execute;

            // The first argument is the group's identifier and the second its display text.
            // HasDropDown shows the actions as a submenu under that text instead of inline.
            var group = new MenuGroup("ColorScheme", StringResources.COLORSCHEME);
            group.HasDropDown = true;
            group.Items.Add(_mnuDefault);
            group.Items.Add(_mnuBlue);
            group.Items.Add(_mnuSilver);
            group.Items.Add(_mnuBlack);

            Items.Add(group);
        }

        private void _mnuColorScheme_Execute(object sender, MenuActionEventArgs e)
        {
            // Default is the fallback, so both _mnuDefault and any sender that matches none of the
            // other three fields give the Default scheme.
            ColorScheme colorScheme = ColorScheme.Default;

            if (sender == _mnuBlue)
            {
                colorScheme = ColorScheme.Blue;
            }
            else if (sender == _mnuSilver)
            {
                colorScheme = ColorScheme.Silver;
            }
            else if (sender == _mnuBlack)
            {
                colorScheme = ColorScheme.Black;
            }

            var palette = GetPalette(colorScheme);
            // Only the primary selection is changed; any other selected items keep their values.
            var item = e.Selection.PrimarySelection;
            foreach (var kvp in palette)
            {
                // The property is looked up by its name, so each palette key must exist on the
                // selected item.
                var prop = item.Properties[kvp.Key];
                // ClearValue removes the local value so the property falls back to its default.
                // For example, choosing Default clears all 13 scheme-specific keys but still sets
                // the five shared brushes.
                if (kvp.Value != null)
                {
                    prop.SetValue(kvp.Value);
                }
                else
                {
                    prop.ClearValue();
                }
            }
        }

        /// <summary>
        /// Builds the property-to-value map for one scheme. Default gives 13 null entries plus 5
        /// shared entries, 18 in all. Blue, Silver and Black each set the same 13 keys to real
        /// values, and differ only in the brush colours.
        /// </summary>
        private static Dictionary<string, object> GetPalette(ColorScheme scheme)
        {
            // A single transparent brush is built on each call and shared by the four row, cursor
            // and editor background entries of that scheme.
            var transparentBrush = new SolidColorBrush(Windows.UI.Colors.Transparent);
            var result = new Dictionary<string, object>();

            switch (scheme)
            {
                case ColorScheme.Default:
                    result["ShowMarquee"] = null;
                    result["RowBackground"] = null;
                    result["AlternatingRowBackground"] = null;
                    result["CursorBackground"] = null;
                    result["EditorBackground"] = null;
                    result["TopLeftCellBackground"] = null;
                    result["RowHeaderBackground"] = null;
                    result["RowHeaderSelectedBackground"] = null;
                    result["ColumnHeaderBackground"] = null;
                    result["ColumnHeaderSelectedBackground"] = null;
                    result["GridLinesBrush"] = null;
                    result["HeaderGridLinesBrush"] = null;
                    result["SelectionBackground"] = null;
                    break;

                case ColorScheme.Blue:
                    // Every non-default scheme turns the marquee on and makes the four row, cursor
                    // and editor backgrounds transparent, so only the header, grid-line and
                    // selection brushes carry the scheme's colours.
                    result["ShowMarquee"] = true;
                    result["RowBackground"] = transparentBrush;
                    result["AlternatingRowBackground"] = transparentBrush;
                    result["CursorBackground"] = transparentBrush;
                    result["EditorBackground"] = transparentBrush;
                    result["TopLeftCellBackground"] = GetBrush(255, 169, 196, 233);
                    result["RowHeaderBackground"] = GetBrush(255, 228, 236, 247);
                    result["RowHeaderSelectedBackground"] = GetBrush(255, 255, 213, 141);
                    // Passing eight bytes selects the gradient overload: the first four give the
                    // top colour and the last four the bottom colour.
                    result["ColumnHeaderBackground"] = GetBrush(255, 246, 250, 251, 255, 213, 221, 234);
                    result["ColumnHeaderSelectedBackground"] = GetBrush(255, 248, 215, 155, 255, 241, 194, 99);
                    result["GridLinesBrush"] = GetBrush(255, 208, 215, 229);
                    result["HeaderGridLinesBrush"] = GetBrush(255, 158, 182, 206);
                    result["SelectionBackground"] = GetBrush(255, 234, 236, 245);
                    break;

                case ColorScheme.Silver:
                    result["ShowMarquee"] = true;
                    result["RowBackground"] = transparentBrush;
                    result["AlternatingRowBackground"] = transparentBrush;
                    result["CursorBackground"] = transparentBrush;
                    result["EditorBackground"] = transparentBrush;
                    result["TopLeftCellBackground"] = GetBrush(255, 198, 198, 198);
                    result["RowHeaderBackground"] = GetBrush(255, 231, 231, 231);
                    result["RowHeaderSelectedBackground"] = GetBrush(255, 245, 199, 149);
                    result["ColumnHeaderBackground"] = GetBrush(255, 241, 243, 243, 255, 200, 201, 202);
                    result["ColumnHeaderSelectedBackground"] = GetBrush(255, 255, 201, 150, 255, 255, 155, 104);
                    result["GridLinesBrush"] = GetBrush(255, 208, 215, 229);
                    result["HeaderGridLinesBrush"] = GetBrush(255, 144, 145, 146);
                    result["SelectionBackground"] = GetBrush(255, 234, 236, 245);
                    break;

                case ColorScheme.Black:
                    result["ShowMarquee"] = true;
                    result["RowBackground"] = transparentBrush;
                    result["AlternatingRowBackground"] = transparentBrush;
                    result["CursorBackground"] = transparentBrush;
                    result["EditorBackground"] = transparentBrush;
                    result["TopLeftCellBackground"] = GetBrush(255, 201, 201, 201);
                    result["RowHeaderBackground"] = GetBrush(255, 237, 237, 237);
                    result["RowHeaderSelectedBackground"] = GetBrush(255, 255, 213, 141);
                    result["ColumnHeaderBackground"] = GetBrush(255, 246, 246, 246, 255, 222, 222, 222);
                    result["ColumnHeaderSelectedBackground"] = GetBrush(255, 248, 215, 155, 255, 241, 193, 95);
                    result["GridLinesBrush"] = GetBrush(255, 208, 215, 229);
                    result["HeaderGridLinesBrush"] = GetBrush(255, 182, 182, 182);
                    result["SelectionBackground"] = GetBrush(255, 234, 236, 245);
                    break;
            }

            // These five entries are added after the switch, so every scheme, Default included,
            // sets them explicitly instead of clearing them: an opaque white background and opaque
            // black text.
            result["Background"] = GetBrush(255, 255, 255, 255);
            result["Foreground"] = GetBrush(255, 0, 0, 0);
            result["RowHeaderForeground"] = GetBrush(255, 0, 0, 0);
            result["ColumnHeaderForeground"] = GetBrush(255, 0, 0, 0);
            result["SelectionForeground"] = GetBrush(255, 0, 0, 0);
            return result;
        }

        /// <summary>
        /// Arguments are alpha, red, green and blue in that order. Alpha 255 makes the colour fully
        /// opaque.
        /// </summary>
        private static Windows.UI.Xaml.Media.Brush GetBrush(byte a, byte r, byte g, byte b)
        {
            return new SolidColorBrush(Windows.UI.Color.FromArgb(a, r, g, b));
        }

        /// <summary>
        /// Two stops, at offsets 0 and 1, blend the first colour into the second. EndPoint (0,1),
        /// with the default StartPoint of (0,0), makes the gradient run vertically from top to
        /// bottom of the painted area.
        /// </summary>
        private static Windows.UI.Xaml.Media.Brush GetBrush(byte a1, byte r1, byte g1, byte b1, byte a2, byte r2, byte g2, byte b2)
        {
            var result = new LinearGradientBrush();
            result.GradientStops.Add(new GradientStop { Color = Windows.UI.Color.FromArgb(a1, r1, g1, b1), Offset = 0 });
            result.GradientStops.Add(new GradientStop { Color = Windows.UI.Color.FromArgb(a2, r2, g2, b2), Offset = 1 });
            result.EndPoint = new Windows.Foundation.Point(0, 1);
            return result;
        }

        /// <summary>
        /// Used only inside this class. The handler maps each menu action to one of these values,
        /// and GetPalette switches on it.
        /// </summary>
        private enum ColorScheme
        {
            Default,
            Blue,
            Silver,
            Black,
        }
    }
}
