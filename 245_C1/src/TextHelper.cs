/*
 * Static helpers used by the controls. They turn a ContentAlignment and control settings into GDI+
 * StringFormat or TextRenderer flags, and measure single-line text width. They also convert values
 * between types through type converters, shift DateTime values by a GMT offset with optional
 * daylight-saving adjustment, and walk control trees to find ancestors and the focused control.
 * The static constructor sets the OS flag and the two color names once, before any member runs.
 * After that, each method works only from its arguments, the current time zone or the control
 * tree.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

internal class TextHelper
{
    /// <summary>
    /// True only on platform Win32Windows with major version 4; set once by the static constructor.
    /// </summary>
    internal static bool IsWindows9x;

    /// <summary>
    /// Each mask ORs the three alignments of one column or row, so a single AND tells whether an
    /// alignment lies in that column or row whatever its other axis.
    /// </summary>
    private const ContentAlignment AnyRight = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
    private const ContentAlignment AnyCenter = ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
    private const ContentAlignment AnyBottom = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
    private const ContentAlignment AnyMiddle = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;

    public static string TransparentColorName;
    public static string EmptyColorName;

    static TextHelper()
    {
        OperatingSystem os = Environment.OSVersion;
        IsWindows9x = os.Platform == PlatformID.Win32Windows && os.Version.Major == 4;
        TransparentColorName = C1.Win.GaldaZo.Localization.Strings.ColorPickerUIStrings.TransparentColor;
        EmptyColorName = C1.Win.GaldaZo.Localization.Strings.ColorPickerUIStrings.EmptyColor;
    }

    /// <summary>
    /// The private constructor keeps the class from being instantiated; every member is static.
    /// </summary>
    private TextHelper()
    {
    }

    /// <summary>
    /// A drop-down counts as focused while its list is open, even if the text box itself has lost
    /// focus; any other text box reports only Focused.
    /// </summary>
    internal static bool IsTextBoxFocused(C1.Win.GaldaZo.C1TextBox textBox)
    {
        bool focused = textBox.Focused;
        C1.Win.GaldaZo.C1DropDownControl dropDown = textBox as C1.Win.GaldaZo.C1DropDownControl;
        if (dropDown != null)
        {
            focused |= dropDown.DroppedDown;
        }
        return focused;
    }

    /// <summary>
    /// Right is tested before center, so TopRight gives Far, MiddleCenter gives Center, and any
    /// left alignment falls through to Near.
    /// </summary>
    private static StringAlignment GetHorizontalStringAlignment(ContentAlignment alignment)
    {
        StringAlignment result;
        if ((alignment & AnyRight) != 0)
        {
            result = StringAlignment.Far;
        }
        else if ((alignment & AnyCenter) != 0)
        {
            result = StringAlignment.Center;
        }
        else
        {
            result = StringAlignment.Near;
        }
        return result;
    }

    /// <summary>
    /// Mirrors the horizontal mapping on rows: bottom gives Far, middle gives Center and top gives
    /// Near, so BottomCenter yields Far.
    /// </summary>
    internal static StringAlignment GetVerticalStringAlignment(ContentAlignment alignment)
    {
        StringAlignment result;
        if ((alignment & AnyBottom) != 0)
        {
            result = StringAlignment.Far;
        }
        else if ((alignment & AnyMiddle) != 0)
        {
            result = StringAlignment.Center;
        }
        else
        {
            result = StringAlignment.Near;
        }
        return result;
    }

    /// <summary>
    /// Returns a new StringFormat that the caller owns and should dispose; only the two alignments
    /// are set.
    /// </summary>
    internal static StringFormat CreateStringFormat(ContentAlignment alignment)
    {
        StringFormat format = new StringFormat();
        format.Alignment = GetHorizontalStringAlignment(alignment);
        format.LineAlignment = GetVerticalStringAlignment(alignment);
        return format;
    }

    /// <summary>
    /// Builds on CreateStringFormat and adds flags for the control's right-to-left setting,
    /// ellipsis trimming, mnemonic display and auto-sizing; the caller disposes the result.
    /// </summary>
    internal static StringFormat CreateConfiguredStringFormat(Control control, ContentAlignment alignment, bool useEllipsis, bool useMnemonic, bool showKeyboardCues)
    {
        StringFormat format = CreateStringFormat(alignment);
        if (control.RightToLeft == RightToLeft.Yes)
        {
            format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
        }
        if (useEllipsis)
        {
            format.Trimming = StringTrimming.EllipsisCharacter;
            // LineLimit keeps a partly visible last line from being drawn, so the ellipsis falls
            // on the last whole line.
            format.FormatFlags |= StringFormatFlags.LineLimit;
        }
        // None prints an ampersand as typed, Show underlines the mnemonic character, and Hide
        // removes the ampersand without underlining.
        if (!useMnemonic)
        {
            format.HotkeyPrefix = HotkeyPrefix.None;
        }
        else if (showKeyboardCues)
        {
            format.HotkeyPrefix = HotkeyPrefix.Show;
        }
        else
        {
            format.HotkeyPrefix = HotkeyPrefix.Hide;
        }
        // An auto-sized control measures with trailing spaces so its computed size does not cut
        // them off.
        if (control.AutoSize)
        {
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
        }
        return format;
    }

    /// <summary>
    /// Same row test as GetVerticalStringAlignment but for TextRenderer; the top row maps to
    /// Default, which adds no bits.
    /// </summary>
    internal static TextFormatFlags GetVerticalTextFormat(ContentAlignment alignment)
    {
        TextFormatFlags flags;
        if ((alignment & AnyBottom) != 0)
        {
            flags = TextFormatFlags.Bottom;
        }
        else if ((alignment & AnyMiddle) != 0)
        {
            flags = TextFormatFlags.VerticalCenter;
        }
        else
        {
            flags = TextFormatFlags.Default;
        }
        return flags;
    }

    private static TextFormatFlags GetAlignmentTextFormat(ContentAlignment alignment)
    {
        // Default is zero, so the result is just the OR of the vertical and horizontal flags;
        // TopLeft gives no bits at all.
        return TextFormatFlags.Default | GetVerticalTextFormat(alignment) | GetHorizontalTextFormat(alignment);
    }

    private static TextFormatFlags GetHorizontalTextFormat(ContentAlignment alignment)
    {
        TextFormatFlags flags;
        if ((alignment & AnyRight) != 0)
        {
            flags = TextFormatFlags.Right;
        }
        else if ((alignment & AnyCenter) != 0)
        {
            flags = TextFormatFlags.HorizontalCenter;
        }
        else
        {
            flags = TextFormatFlags.Default;
        }
        return flags;
    }

    /// <summary>
    /// TextRenderer counterpart of CreateConfiguredStringFormat, and every result carries
    /// TextBoxControl and WordBreak. Mnemonics map to NoPrefix when off and to HidePrefix when on
    /// but cues are hidden; when both are on, no prefix flag is set, so the ampersand underlines.
    /// Unlike the StringFormat version, AutoSize is not consulted.
    /// </summary>
    internal static TextFormatFlags CreateTextBoxFormatFlags(Control control, ContentAlignment alignment, bool useEllipsis, bool useMnemonic, bool showKeyboardCues)
    {
        TextFormatFlags flags = GetAlignmentTextFormat(alignment);
        flags |= TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak;
        if (useEllipsis)
        {
            flags |= TextFormatFlags.EndEllipsis;
        }
        if (control.RightToLeft == RightToLeft.Yes)
        {
            flags |= TextFormatFlags.RightToLeft;
        }
        if (!useMnemonic)
        {
            flags |= TextFormatFlags.NoPrefix;
        }
        else if (!showKeyboardCues)
        {
            flags |= TextFormatFlags.HidePrefix;
        }
        return flags;
    }

    /// <summary>
    /// WordBreak is cleared and the proposed size is unbounded, so the text is measured as one line
    /// and the width is its full unwrapped extent.
    /// </summary>
    private static Size MeasureSingleLine(string text, Font font, TextFormatFlags flags)
    {
        flags &= ~TextFormatFlags.WordBreak;
        return TextRenderer.MeasureText(text, font, new Size(int.MaxValue, int.MaxValue), flags);
    }

    /// <summary>
    /// Only the width of size is compared and its height is ignored; text exactly as wide as
    /// size.Width does not count as exceeding it.
    /// </summary>
    internal static bool TextExceedsWidth(string text, Font font, Size size, TextFormatFlags flags)
    {
        return MeasureSingleLine(text, font, flags).Width > size.Width;
    }

    /// <summary>
    /// Converts by round-tripping through a string: the source type's converter formats value with
    /// culture, and the target is then built from that text. A null value throws
    /// NotSupportedException, and a value already of targetType is returned as is.
    /// </summary>
    internal static object ConvertValue(object value, Type targetType, CultureInfo culture)
    {
        if (value == null)
        {
            throw new NotSupportedException(C1.Win.GaldaZo.Localization.Strings.MiscStrings.ErrTryToConvertNull);
        }
        if (value.GetType().Equals(targetType))
        {
            return value;
        }
        TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
        if (converter == null)
        {
            throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, C1.Win.GaldaZo.Localization.Strings.MiscStrings.ErrNoTypeConverter, value.GetType()));
        }
        string text = converter.ConvertToString(null, culture, value);
        if (targetType.Equals(typeof(string)))
        {
            return text;
        }
        // Uri and Guid are built straight from the text, so malformed text throws from their
        // constructors instead of being caught below.
        if (targetType.Equals(typeof(Uri)))
        {
            return new Uri(text);
        }
        if (targetType.Equals(typeof(Guid)))
        {
            return new Guid(text);
        }
        // For short, int and long targets, booleans become 1 or 0, either from a bool value or
        // from a string that parses as a bool, so "True" to int gives 1. Other strings fall
        // through to the target converter.
        if (targetType.Equals(typeof(short)) || targetType.Equals(typeof(int)) || targetType.Equals(typeof(long)))
        {
            if (value.GetType().Equals(typeof(bool)))
            {
                return Convert.ChangeType((bool)value ? 1 : 0, targetType, CultureInfo.InvariantCulture);
            }
            bool parsed;
            if (value.GetType().Equals(typeof(string)) && bool.TryParse((string)value, out parsed))
            {
                return Convert.ChangeType(parsed ? 1 : 0, targetType, CultureInfo.InvariantCulture);
            }
        }
        converter = TypeDescriptor.GetConverter(targetType);
        if (converter == null)
        {
            throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, C1.Win.GaldaZo.Localization.Strings.MiscStrings.ErrNoTypeConverter, targetType));
        }
        // If the target converter throws, the exception is swallowed and DBNull.Value is returned
        // instead, so callers must test for DBNull rather than catch.
        object result = DBNull.Value;
        try
        {
            result = converter.ConvertFromString(null, culture, text);
        }
        catch
        {
        }
        return result;
    }

    internal static bool IsNullOrEmptyString(string text)
    {
        return text == null || text.Length == 0;
    }

    /// <summary>
    /// Null is returned unchanged, and with both flags false the same string comes back untouched.
    /// </summary>
    internal static string TrimString(string text, bool trimStart, bool trimEnd)
    {
        if (text != null)
        {
            if (trimEnd)
            {
                if (trimStart)
                {
                    return text.Trim();
                }
                return text.TrimEnd();
            }
            if (trimStart)
            {
                return text.TrimStart();
            }
        }
        return text;
    }

    internal static bool IsNullOrDBNull(object value)
    {
        return value == null || value is DBNull;
    }

    /// <summary>
    /// Stops at the first property that is not hidden from designer serialization and whose
    /// ShouldSerializeValue is true; a component with none returns false.
    /// </summary>
    internal static bool HasSerializableProperties(object component)
    {
        foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(component))
        {
            if (property.SerializationVisibility != DesignerSerializationVisibility.Hidden && property.ShouldSerializeValue(component))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The name match is case-sensitive. A missing property throws a plain Exception, and a value
    /// that is null or not a bool makes the cast throw.
    /// </summary>
    internal static bool GetBooleanPropertyValue(object component, string propertyName)
    {
        PropertyDescriptor property = TypeDescriptor.GetProperties(component).Find(propertyName, false);
        if (property != null)
        {
            return (bool)property.GetValue(component);
        }
        throw new Exception(string.Format(CultureInfo.CurrentCulture, C1.Win.GaldaZo.GaldaZoStrings.errPropertyNameNotFound, propertyName));
    }

    /// <summary>
    /// Reads a public instance property named TypeRestriction by reflection, so any component
    /// exposing it works; components without it get AnyType. The value must be a
    /// TypeRestrictionEnum or the cast throws.
    /// </summary>
    internal static C1.Win.GaldaZo.TypeRestrictionEnum GetTypeRestriction(object component)
    {
        PropertyInfo property = component.GetType().GetProperty("TypeRestriction");
        if (property != null)
        {
            return (C1.Win.GaldaZo.TypeRestrictionEnum)property.GetValue(component, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
        }
        return C1.Win.GaldaZo.TypeRestrictionEnum.AnyType;
    }

    /// <summary>
    /// Daylight changes come from the current time zone for the year of date as reckoned by
    /// calendar. Inside the daylight window (after Start, up to and including End), the advance
    /// option adds Delta. Outside it, the set-back option subtracts Delta, and every other
    /// combination leaves offset alone. With offset 9:00, Delta 1:00 and the advance option, a
    /// summer date yields 10:00.
    /// </summary>
    private static TimeSpan GetAdjustedOffset(DateTime date, TimeSpan offset, C1.Win.GaldaZo.DaylightTimeAdjustmentEnum adjustment, System.Globalization.Calendar calendar)
    {
        if (adjustment != C1.Win.GaldaZo.DaylightTimeAdjustmentEnum.NoAdjustments)
        {
            DaylightTime daylight = TimeZone.CurrentTimeZone.GetDaylightChanges(CalendarHelper.GetYear(date, calendar));
            if (date > daylight.Start && date <= daylight.End)
            {
                if (adjustment == C1.Win.GaldaZo.DaylightTimeAdjustmentEnum.AdvanceGMTOffsetForTheDaylightSavingTime)
                {
                    return offset.Add(daylight.Delta);
                }
            }
            else if (adjustment == C1.Win.GaldaZo.DaylightTimeAdjustmentEnum.SetGMTOffsetBackForTheStandardTime)
            {
                return offset.Subtract(daylight.Delta);
            }
        }
        return offset;
    }

    /// <summary>
    /// Only a boxed DateTime is converted, and only when noConversion is false; anything else,
    /// including null, comes back unchanged. The adjusted offset is subtracted and the result
    /// passed to ToLocalTime, so 12:00 with offset 9:00 becomes 03:00 before the local conversion.
    /// </summary>
    internal static object ToLocalTimeAdjusted(object value, bool noConversion, TimeSpan offset, C1.Win.GaldaZo.DaylightTimeAdjustmentEnum adjustment, System.Globalization.Calendar calendar)
    {
        if (!noConversion && value != null && value.GetType().Equals(typeof(DateTime)))
        {
            DateTime date = (DateTime)value;
            // Dates with fewer ticks than this threshold are returned as they are.
            if (date.Ticks >= 1728000000000L)
            {
                return date.Subtract(GetAdjustedOffset(date, offset, adjustment, calendar)).ToLocalTime();
            }
        }
        return value;
    }

    /// <summary>
    /// Reverse of ToLocalTimeAdjusted: the value is converted to UTC and the adjusted offset added.
    /// The offset is still computed from the original date, so both directions use the same
    /// daylight window.
    /// </summary>
    internal static object ToUniversalTimeAdjusted(object value, bool noConversion, TimeSpan offset, C1.Win.GaldaZo.DaylightTimeAdjustmentEnum adjustment, System.Globalization.Calendar calendar)
    {
        if (!noConversion && value != null && value.GetType().Equals(typeof(DateTime)))
        {
            DateTime date = (DateTime)value;
            if (date.Ticks >= 1728000000000L)
            {
                return date.ToUniversalTime().Add(GetAdjustedOffset(date, offset, adjustment, calendar));
            }
        }
        return value;
    }

    /// <summary>
    /// The walk starts at control's parent, so a control is not its own descendant. A null ancestor
    /// always gives false, because the loop runs on to the root.
    /// </summary>
    internal static bool IsDescendantOf(Control ancestor, Control control)
    {
        Control parent = control.Parent;
        while (parent != null && parent != ancestor)
        {
            parent = parent.Parent;
        }
        return parent != null;
    }

    /// <summary>
    /// Starts from the outermost ContainerControl found by GetParentContainer and descends into
    /// whichever child ContainsFocus until it reaches a child that is itself Focused. Returns null
    /// when there is no such container or the chain ends without a focused control.
    /// </summary>
    internal static Control GetFocusedControl(Control control)
    {
        if (control.Focused)
        {
            return control;
        }
        Control container = GetParentContainer(control);
        if (container != null)
        {
            bool descend;
            do
            {
                descend = false;
                foreach (Control child in container.Controls)
                {
                    if (child.ContainsFocus)
                    {
                        if (child.Focused)
                        {
                            return child;
                        }
                        descend = true;
                        container = child;
                        // The break restarts the scan over the new container's children instead of
                        // continuing the old collection.
                        break;
                    }
                }
            } while (descend);
        }
        return null;
    }

    /// <summary>
    /// Climbs while each parent is a ContainerControl and returns the highest one of that unbroken
    /// run. A control inside a Panel on a Form gives null, since the Panel stops the climb at once,
    /// while a control directly on a UserControl hosted on a Form gives the Form.
    /// </summary>
    internal static ContainerControl GetParentContainer(Control control)
    {
        object parent = control.Parent;
        ContainerControl container = null;
        while (parent is ContainerControl)
        {
            container = (ContainerControl)parent;
            parent = container.Parent;
        }
        return container;
    }

    /// <summary>
    /// Each case unboxes an exact numeric type, so the boxed value must be one of those listed.
    /// Anything else, including null, strings, sbyte and char, throws InvalidCastException. Large
    /// long and ulong values and decimals may lose precision.
    /// </summary>
    internal static double ToDouble(object value)
    {
        if (value is byte)
        {
            return (byte)value;
        }
        if (value is int)
        {
            return (int)value;
        }
        if (value is short)
        {
            return (short)value;
        }
        if (value is long)
        {
            return (long)value;
        }
        if (value is uint)
        {
            return (uint)value;
        }
        if (value is ushort)
        {
            return (ushort)value;
        }
        if (value is ulong)
        {
            return (ulong)value;
        }
        if (value is decimal)
        {
            return (double)(decimal)value;
        }
        if (value is float)
        {
            return (float)value;
        }
        if (value is double)
        {
            return (double)value;
        }
        throw new InvalidCastException();
    }
}
