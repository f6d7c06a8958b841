/*
 * Shows a list of colours as owner-drawn rows, each a swatch followed by the colour's name, its
 * component values or a stored label. A static constructor gathers the public static Color
 * properties of Color and SystemColors once, sorting the first set by alpha, hue, saturation and
 * brightness and the second by name. Setting ShowColors or HiddenColors rebuilds Items from one of
 * those shared lists, leaving out hidden colours. OnDrawItem reads each row through GetItem, which
 * also accepts strings of the form "colour;label". SelectedColor selects and scrolls to the first
 * row whose colour equals the given one, and ItemHeight follows the font.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo;

/// <summary>
/// Owner-drawn list of colours, each shown with a swatch and its name or components. Colours listed
/// in HiddenColors are left out.
/// </summary>
internal class C1ColorListBox : ListBox
{
    /// <summary>
    /// Only a quarter of the sample size (5 px) feeds ItemHeight; the drawn swatch takes its size
    /// from the row height.
    /// </summary>
    private const int COLOR_SAMPLE_SIZE = 20;
    private const int COLOR_SAMPLE_BORDER_WIDTH = 2;
    private const int LEFT_BORDER_LINE_WIDTH = 2;
    private const int BETWEEN_ITEM_SPACE = 4;

    /// <summary>
    /// Label shown for Color.Empty when an item has no text of its own.
    /// </summary>
    private static string _autoColorName;
    /// <summary>
    /// Shared by every instance and replaced in the static constructor.
    /// </summary>
    private static List<Color> _webColors = new List<Color>();
    private static List<Color> _systemColors = new List<Color>();

    private ShowColors _namedColorsType;
    /// <summary>
    /// Colours left out of Items (HiddenColors); null hides nothing.
    /// </summary>
    private IList<Color> _additionalColors;

    /// <summary>
    /// One row: a colour plus an optional label that replaces the generated text when it is
    /// non-empty.
    /// </summary>
    struct ColorItem
    {
        public static readonly ColorItem EmptyItem = new ColorItem(Color.Empty, null);

        public Color Color;
        public string Text;

        public ColorItem(Color color, string text)
        {
            Color = color;
            Text = text;
        }

        public ColorItem(Color color)
        {
            Color = color;
            Text = null;
        }

        /// <summary>
        /// Gives the invariant ColorConverter text of the colour, followed by ";" and the label
        /// when there is one; ParseItem reads this layout back.
        /// </summary>
        public override string ToString()
        {
            string result = string.Format(C1ColorListBox.ColorToString(Color), new object[] { });
            if (string.IsNullOrEmpty(Text))
            {
                return result;
            }
            else
            {
                return result + ";" + Text;
            }
        }

        public string GetDisplayText()
        {
            if (!string.IsNullOrEmpty(Text))
            {
                return Text;
            }
            else
            {
                return C1ColorListBox.GetText(Color, null/*use default*/);
            }
        }

        /// <summary>
        /// Splits on ';': the first part goes through ColorConverter, the second becomes the label,
        /// and any further parts are dropped. A null or empty string gives EmptyItem.
        /// </summary>
        public static ColorItem ParseItem(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return EmptyItem;
            }
            string[] pair = text.Split(new char[] { ';' });
            return new ColorItem(
                C1ColorListBox.StringToColor(pair[0]),
                (pair.Length >= 2) ? pair[1] : null);
        }
    }

    /// <summary>
    /// Transparent, having alpha 0, sorts ahead of every opaque web colour.
    /// </summary>
    static C1ColorListBox()
    {
        _webColors = GetColorsFromType(typeof(Color));
        _webColors.Sort(new ColorOrderComparer());
        _systemColors = GetColorsFromType(typeof(System.Drawing.SystemColors));
        _systemColors.Sort(new NameComparer());

        _autoColorName = TextHelper.EmptyColorName;
    }

    public C1ColorListBox()
    {
        DrawMode = DrawMode.OwnerDrawFixed;
        IntegralHeight = false;
        UpdateItemHeight();
    }

    /// <summary>
    /// Collects each public property of type whose type is Color and whose getter is static,
    /// invoking it with a null target.
    /// </summary>
    private static List<Color> GetColorsFromType(Type type)
    {
        // FamANDAssem and Family together set the same bits as MethodAttributes.Public, so the
        // mask requires public static getters.
        const MethodAttributes ccc = MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static;

        PropertyInfo[] properties = type.GetProperties();
        List<Color> result = new List<Color>();
        for (int index = 0; index < properties.Length; ++index)
        {
            PropertyInfo currentProperty = properties[index];
            if (currentProperty.PropertyType == typeof(Color))
            {
                MethodInfo getMethod = currentProperty.GetGetMethod();
                if (getMethod != null && (getMethod.Attributes & ccc) == ccc)
                {
                    object[] objArray = null;
                    result.Add((Color)currentProperty.GetValue(null, objArray));
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Uses the invariant culture, so the text does not depend on the current culture.
    /// </summary>
    private static string ColorToString(Color color)
    {
        TypeConverter converter = new ColorConverter();
        return (string)converter.ConvertTo(null, System.Globalization.CultureInfo.InvariantCulture, color, typeof(string));
    }

    private static Color StringToColor(string str)
    {
        TypeConverter converter = new ColorConverter();
        return (Color)converter.ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, str);
    }

    /// <summary>
    /// Example: Color.FromArgb(10, 20, 30) is opaque and unnamed, so it shows "10; 20; 30"; with
    /// alpha 128 it shows "128; 10; 20; 30". Empty colours show text or, if that is empty, the auto
    /// colour name.
    /// </summary>
    private static string GetText(Color color, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            text = _autoColorName;
        }
        if (color.IsEmpty)
        {
            return text;
        }
        else if (color.IsNamedColor)
        {
            return color.Name;
        }
        else if (color.A == 255)
        {
            return string.Format("{0}; {1}; {2}", color.R, color.G, color.B);
        }
        else
        {
            return string.Format("{0}; {1}; {2}; {3}", color.A, color.R, color.G, color.B);
        }
    }

    private void UpdateItemHeight()
    {
        // 20 >> 2 adds 5 px to the font height; for example, a 13 px font gives 18 px rows.
        ItemHeight = Font.Height + (COLOR_SAMPLE_SIZE >> 2);
    }

    /// <summary>
    /// BeginUpdate and EndUpdate suppress redrawing while the list is rebuilt. Hidden colours are
    /// matched with Color equality, which also compares names, so Color.FromArgb(255, 0, 0) does
    /// not hide Color.Red.
    /// </summary>
    private void UpdateItemSource(List<Color> colors)
    {
        BeginUpdate();
        Items.Clear();
        if (colors != null)
        {
            foreach (Color color in colors)
            {
                if (_additionalColors == null || _additionalColors.IndexOf(color) == -1)
                {
                    Items.Add(new ColorItem(color));
                }
            }
        }
        EndUpdate();
    }

    /// <summary>
    /// Index -1 (drawing an empty list) or any other out-of-range index yields EmptyItem. A
    /// non-ColorItem entry is parsed as a string, and an entry that is neither ends as EmptyItem.
    /// </summary>
    private ColorItem GetItem(int index)
    {
        if (index < 0 || index >= Items.Count)
        {
            return ColorItem.EmptyItem;
        }
        else
        {
            if (Items[index] is ColorItem)
            {
                return (ColorItem)Items[index];
            }
            else
            {
                return ColorItem.ParseItem(Items[index] as string);
            }
        }
    }

    /// <summary>
    /// Counts whole rows in the client area. Example: a height of 180 with 18 px rows gives 10
    /// rows; with TopIndex 0, index 12 sets TopIndex to 2.
    /// </summary>
    private void EnsureVisible(int index)
    {
        if (index < TopIndex)
        {
            TopIndex = index;
        }
        else if (index > TopIndex + ClientSize.Height / ItemHeight)
        {
            TopIndex = index - ClientSize.Height / ItemHeight;
        }
    }

    private void UpdateItemSource()
    {
        // Custom clears the list; the other sets show system or named (web) colours.
        switch (_namedColorsType)
        {
            case ShowColors.Custom:
                UpdateItemSource(null);
                break;
            case ShowColors.SystemColors:
                UpdateItemSource(_systemColors);
                break;
            case ShowColors.Web:
                UpdateItemSource(_webColors);
                break;
        }
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        e.DrawBackground();

        ColorItem item = GetItem(e.Index);

        // The swatch is a square inset by 2 px on each side: an 18 px row at Left 0 gives a 14 x
        // 14 swatch at x 2, ending at x 16.
        Rectangle colorSampleBounds = new Rectangle();
        colorSampleBounds.X = e.Bounds.Left + COLOR_SAMPLE_BORDER_WIDTH;
        colorSampleBounds.Y = e.Bounds.Top + COLOR_SAMPLE_BORDER_WIDTH;
        colorSampleBounds.Height = e.Bounds.Height - COLOR_SAMPLE_BORDER_WIDTH * 2;
        colorSampleBounds.Width = colorSampleBounds.Height;

        Rectangle textBounds = new Rectangle();
        // Text starts 4 px past the swatch (x 20 in that example) and keeps a 2 px right margin.
        textBounds.X = e.Bounds.Left + colorSampleBounds.Right + BETWEEN_ITEM_SPACE;
        textBounds.Y = e.Bounds.Top;
        textBounds.Width = e.Bounds.Width - textBounds.X - COLOR_SAMPLE_BORDER_WIDTH;
        textBounds.Height = e.Bounds.Height;

        ImageRenderer.DrawBackdrop(e.Graphics, item.Color, true, colorSampleBounds);

        // Selected rows use the highlight text colour to contrast with the background
        // DrawBackground painted; long text is cut with an ellipsis.
        TextRenderer.DrawText(e.Graphics, item.GetDisplayText(), Font, textBounds,
            (e.State & DrawItemState.Selected) != 0 ? System.Drawing.SystemColors.HighlightText : ForeColor,
            TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

        if ((e.State & DrawItemState.Focus) != 0)
        {
            ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
        }
        // Raises the DrawItem event after the built-in painting, so handlers draw on top of it.
        base.OnDrawItem(e);
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ShowColors ShowColors
    {
        get
        {
            return _namedColorsType;
        }
        set
        {
            // Items stay empty until ShowColors or HiddenColors is assigned a new value, because
            // the constructor does not fill them.
            if (_namedColorsType == value)
            {
                return;
            }
            _namedColorsType = value;
            UpdateItemSource();
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color SelectedColor
    {
        get
        {
            int selectedIndex = SelectedIndex;
            if (selectedIndex >= 0 && selectedIndex < Items.Count)
            {
                return GetItem(selectedIndex).Color;
            }
            else
            {
                return Color.Empty;
            }
        }
        set
        {
            // Selects the first row whose colour equals value under Color equality and scrolls it
            // into view; Color.Empty or no match clears the selection.
            if (!value.IsEmpty)
            {
                for (int index = 0; index < Items.Count; ++index)
                {
                    if (GetItem(index).Color == value)
                    {
                        SetSelected(index, true);
                        EnsureVisible(index);
                        return;
                    }
                }
            }
            SelectedIndex = -1;
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IList<Color> HiddenColors
    {
        get
        {
            return _additionalColors;
        }
        set
        {
            // Lists are compared by reference, so editing the assigned list in place does not
            // rebuild Items; a different list instance must be assigned.
            if (_additionalColors == value)
            {
                return;
            }
            _additionalColors = value;
            UpdateItemSource();
        }
    }

    /// <summary>
    /// Returns the shared static list itself, so changes made through it affect the next rebuild of
    /// every instance.
    /// </summary>
    internal static List<Color> WebColorsList
    {
        get { return _webColors; }
    }

    internal static List<Color> SystemColorsList
    {
        get { return _systemColors; }
    }

    /// <summary>
    /// Keeps the row height in step with the new font.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        UpdateItemHeight();
    }

    /// <summary>
    /// Case-sensitive, culture-invariant ordering by colour name, used for the system colours.
    /// </summary>
    internal class NameComparer : IComparer<Color>
    {
        public int Compare(Color x, Color y)
        {
            return string.Compare(x.Name, y.Name, false, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Orders by alpha, then hue, saturation and brightness, each rounded to six decimals so float
    /// differences below that do not split ties. Example: White (hue 0, saturation 0) sorts before
    /// Red (hue 0, saturation 1).
    /// </summary>
    private class ColorOrderComparer : IComparer<Color>
    {
        public int Compare(Color color1, Color color2)
        {
            byte alpha1 = color1.A;
            byte alpha2 = color2.A;
            float hue1 = color1.GetHue();
            float hue2 = color2.GetHue();
            float saturation1 = color1.GetSaturation();
            float saturation2 = color2.GetSaturation();
            float brightness1 = color1.GetBrightness();
            float brightness2 = color2.GetBrightness();
            hue1 = (float)Math.Round(hue1, 6, MidpointRounding.ToEven);
            hue2 = (float)Math.Round(hue2, 6, MidpointRounding.ToEven);
            saturation1 = (float)Math.Round(saturation1, 6, MidpointRounding.ToEven);
            saturation2 = (float)Math.Round(saturation2, 6, MidpointRounding.ToEven);
            brightness1 = (float)Math.Round(brightness1, 6, MidpointRounding.ToEven);
            brightness2 = (float)Math.Round(brightness2, 6, MidpointRounding.ToEven);
            int result = 0;
            if (alpha1 < alpha2)
            {
                result = -1;
            }
            else if (alpha1 > alpha2)
            {
                result = 1;
            }
            else if (hue1 < hue2)
            {
                result = -1;
            }
            else if (hue1 > hue2)
            {
                result = 1;
            }
            else if (saturation1 < saturation2)
            {
                result = -1;
            }
            else if (saturation1 > saturation2)
            {
                result = 1;
            }
            else if (brightness1 < brightness2)
            {
                result = -1;
            }
            else if (brightness1 > brightness2)
            {
                result = 1;
            }
            return result;
        }
    }
}
