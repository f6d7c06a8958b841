/*
 * Static helpers shared by a scheduling control with tasks, columns, timescale tiers and working
 * calendars. The helpers cover colour and bitmap tinting, value parsing, duration text in a custom
 * pattern, a custom date-pattern language with fiscal-year support, per-culture timescale label
 * tables, and working-time arithmetic that walks a calendar one day at a time. FormatDurationText
 * fills a map of where each unit sits in the pattern, and ParseDurationText later needs that same
 * map and pattern to read edited text back. Two lazily built caches hold shared state: the tier
 * format table and a table of the longest label per format and culture. Nothing here guards them
 * against concurrent first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// All members are static; the only state is the static fields below, which every caller
    /// shares.
    /// </summary>
    internal static class GanttHelpers
    {
        /// <summary>
        /// Multiplier used by DarkenColor on each RGB channel, so every channel drops to about
        /// three quarters of its value.
        /// </summary>
        private const double DarkenFactor = 0.7490196078431373;

        /// <summary>
        /// One generator shared by every caller, so repeated calls keep drawing from one sequence
        /// instead of reseeding.
        /// </summary>
        private static Random random = new Random();
        /// <summary>
        /// Built on the first GetTierFormat call and kept for the life of the process; keys are
        /// tier name + unit name + two-letter language.
        /// </summary>
        private static Hashtable tierFormats = null;
        /// <summary>
        /// Cache for MeasureLongestLabel, keyed by format + culture name and holding the sample
        /// text that measured widest.
        /// </summary>
        private static Dictionary<string, string> longestLabels = null;
        /// <summary>
        /// Converters are fetched once and reused with the invariant culture, so colour and font
        /// strings round-trip the same on any machine.
        /// </summary>
        private static TypeConverter colorConverter = TypeDescriptor.GetConverter(typeof(Color));
        private static TypeConverter fontConverter = TypeDescriptor.GetConverter(typeof(Font));

        /// <summary>
        /// Duration pattern letters, ordered from largest unit to smallest: months, weeks, days,
        /// hours, minutes, seconds. FormatDurationText depends on this order, because each unit
        /// takes its share of the remaining minutes before the next, smaller one.
        /// </summary>
        internal static string UnitLetters = "Mwdhms";
        /// <summary>
        /// Zero ticks, which is the same instant as DateTime.MinValue.
        /// </summary>
        internal static readonly DateTime ZeroDate = new DateTime(0L);

        /// <summary>
        /// Random.Next returns 0 through int.MaxValue - 1, so adding 1 gives a value from 1 to
        /// int.MaxValue and never 0.
        /// </summary>
        internal static int NextRandomPositive()
        {
            return random.Next() + 1;
        }

        /// <summary>
        /// Rounds half away from zero by shifting toward the sign and truncating: 2.5 becomes 3,
        /// -2.5 becomes -3, 1.4 becomes 1 and -1.6 becomes -2. The boundary value -0.5 takes the
        /// first branch and becomes 0.
        /// </summary>
        internal static int RoundToInt(double value)
        {
            return (int)(value >= -0.5 ? value + 0.5 : value - 0.5);
        }

        /// <summary>
        /// Returns the first numbered name, from the localized template, that no CustomFieldColumn
        /// uses. Other column kinds are not compared.
        /// </summary>
        internal static string UniqueCustomFieldName(ColumnCollection columns)
        {
            bool found;
            string name;
            // Starts at 1, and after each collision the whole column list is scanned again with
            // the next number. For example, if names 1 and 2 are taken, the result is the name for
            // 3.
            int index = 1;
            do
            {
                name = string.Format(Localization.Strings.Design.UniqueCustomFieldName, index);
                found = false;
                foreach (BaseColumn column in columns)
                {
                    CustomFieldColumn field = column as CustomFieldColumn;
                    if (field != null && field.Name == name)
                    {
                        index++;
                        found = true;
                        break;
                    }
                }
            } while (found);
            return name;
        }

        /// <summary>
        /// Compares the running OS version number; the result depends only on
        /// Environment.OSVersion.
        /// </summary>
        internal static bool IsWindowsXpOrLater()
        {
            Version version = Environment.OSVersion.Version;
            return version.Major > 5 || version.Major == 5 && version.Minor >= 1 && !(version.MajorRevision < 1);
        }

        /// <summary>
        /// True as soon as one property that is not marked Hidden for designer serialization
        /// reports a value worth serializing. If every property is hidden or at its default, the
        /// result is false.
        /// </summary>
        internal static bool HasSerializedValues(object component)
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
        /// Resolves a column reference that is stored as an int. A positive id matches
        /// BaseColumn.ID, and a negative id stands for a task property. Zero or a null control
        /// gives null, and so does an id with no matching column.
        /// </summary>
        internal static BaseColumn FindColumn(int id, RenvaLin gantt)
        {
            if (id != 0 && gantt != null)
            {
                if (id > 0)
                {
                    foreach (BaseColumn column in gantt.Columns)
                    {
                        if (column.ID == id)
                        {
                            return column;
                        }
                    }
                }
                else
                {
                    // A negative id is the negated TaskProperty value: id -3 looks for the
                    // TaskPropertyColumn whose Property is (TaskProperty)3.
                    TaskProperty property = (TaskProperty)(-id);
                    foreach (BaseColumn column in gantt.Columns)
                    {
                        TaskPropertyColumn propertyColumn = column as TaskPropertyColumn;
                        if (propertyColumn != null && propertyColumn.Property == property)
                        {
                            return column;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Fixed count for each timescale unit. Units without a case, Years among them, get the
        /// same 50 as Minutes.
        /// </summary>
        internal static int GetUnitSpacing(TimescaleUnits units)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return 50;
                case TimescaleUnits.Hours:
                    return 24;
                case TimescaleUnits.Days:
                    return 7;
                case TimescaleUnits.Weeks:
                    return 2;
                case TimescaleUnits.ThirdsOfMonths:
                    return 3;
                case TimescaleUnits.Months:
                    return 3;
                case TimescaleUnits.Quarters:
                    return 2;
                case TimescaleUnits.HalfYears:
                    return 1;
                default:
                    return 50;
            }
        }

        /// <summary>
        /// Returns the 52 indices 0 through 51, used as the fallback list for units GetTierIndices
        /// does not name.
        /// </summary>
        internal static int[] AllIndices()
        {
            int[] indices = new int[52];
            for (int i = 0; i < 52; i++)
            {
                indices[i] = i;
            }
            return indices;
        }

        /// <summary>
        /// Each call returns a new array, so callers may change it without affecting other calls.
        /// </summary>
        internal static int[] GetTierIndices(TimescaleUnits units)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return new int[] { 0, 1, 50, 51 };
                case TimescaleUnits.Hours:
                    return new int[] { 0, 1, 2, 3, 4, 6, 12, 24, 25 };
                case TimescaleUnits.Days:
                    return new int[] { 0, 1, 2, 3, 4, 7, 8 };
                case TimescaleUnits.Weeks:
                    return new int[] { 0, 1, 2, 3 };
                case TimescaleUnits.ThirdsOfMonths:
                    return new int[] { 0, 1, 2, 3, 4 };
                case TimescaleUnits.Months:
                    return new int[] { 0, 1, 2, 3, 4 };
                case TimescaleUnits.Quarters:
                    return new int[] { 0, 1, 2, 3 };
                case TimescaleUnits.HalfYears:
                    return new int[] { 0, 1, 2 };
                default:
                    return AllIndices();
            }
        }

        /// <summary>
        /// Rectangle.Union of an empty rectangle and another one would stretch to include the
        /// origin, because Empty sits at (0,0). Treating Empty as "nothing" instead means
        /// accumulating from Rectangle.Empty yields just the real bounds.
        /// </summary>
        public static Rectangle UnionNonEmpty(Rectangle first, Rectangle second)
        {
            if (first == Rectangle.Empty)
            {
                return second;
            }
            if (second == Rectangle.Empty)
            {
                return first;
            }
            return Rectangle.Union(first, second);
        }

        /// <summary>
        /// Depends on the TypeCode enum order, where SByte through Decimal covers the eleven
        /// integer, floating-point and decimal codes. Char and Boolean fall outside that range. A
        /// Nullable&lt;T&gt; reports TypeCode.Object, so it counts as non-numeric.
        /// </summary>
        public static bool IsNumericType(Type type)
        {
            TypeCode typeCode = Type.GetTypeCode(type);
            return typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal;
        }

        /// <summary>
        /// Converts a value to the requested type by parsing its string form. It returns null when
        /// parsing fails or when the type's code has no case here, such as SByte or DBNull.
        /// </summary>
        public static object ParseToType(object value, Type type)
        {
            // A null input stays null, and a value already of the exact target type comes back as
            // it is, without a round-trip through text.
            if (value == null || type == value.GetType())
            {
                return value;
            }
            TypeCode typeCode = Type.GetTypeCode(type);
            string text = value.ToString();
            switch (typeCode)
            {
                // Object-coded targets, including nullable and other non-primitive types, get the
                // original value back unconverted.
                case TypeCode.Object:
                    return value;
                case TypeCode.String:
                    return value.ToString();
                case TypeCode.DateTime:
                    // DateTime, Boolean and Char are parsed without an explicit culture. Every
                    // numeric case instead uses NumberStyles.Any with the invariant culture, so
                    // "1,234.5" parses the same everywhere.
                    DateTime dateValue;
                    if (DateTime.TryParse(text, out dateValue))
                    {
                        return dateValue;
                    }
                    break;
                case TypeCode.Decimal:
                    decimal decimalValue;
                    if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out decimalValue))
                    {
                        return decimalValue;
                    }
                    break;
                case TypeCode.Int16:
                    short shortValue;
                    if (short.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out shortValue))
                    {
                        return shortValue;
                    }
                    break;
                case TypeCode.Int32:
                    int intValue;
                    if (int.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out intValue))
                    {
                        return intValue;
                    }
                    break;
                case TypeCode.Double:
                    double doubleValue;
                    if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
                    {
                        return doubleValue;
                    }
                    break;
                case TypeCode.Boolean:
                    bool boolValue;
                    if (bool.TryParse(text, out boolValue))
                    {
                        return boolValue;
                    }
                    break;
                case TypeCode.Byte:
                    byte byteValue;
                    if (byte.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out byteValue))
                    {
                        return byteValue;
                    }
                    break;
                case TypeCode.Char:
                    char charValue;
                    if (char.TryParse(text, out charValue))
                    {
                        return charValue;
                    }
                    break;
                case TypeCode.Int64:
                    long longValue;
                    if (long.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out longValue))
                    {
                        return longValue;
                    }
                    break;
                case TypeCode.Single:
                    float floatValue;
                    if (float.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out floatValue))
                    {
                        return floatValue;
                    }
                    break;
                case TypeCode.UInt16:
                    ushort ushortValue;
                    if (ushort.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out ushortValue))
                    {
                        return ushortValue;
                    }
                    break;
                case TypeCode.UInt32:
                    uint uintValue;
                    if (uint.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out uintValue))
                    {
                        return uintValue;
                    }
                    break;
                case TypeCode.UInt64:
                    ulong ulongValue;
                    if (ulong.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out ulongValue))
                    {
                        return ulongValue;
                    }
                    break;
            }
            // Reached when a TryParse failed or the type code had no case.
            return null;
        }

        /// <summary>
        /// Returns the boxed enum value or null, and never throws on unknown text. An existing T
        /// passes through unchanged.
        /// </summary>
        public static object ParseEnumOrNull<T>(object value) where T : struct
        {
            if (value != null)
            {
                if (value is T)
                {
                    return value;
                }
                string text = value.ToString();
                if (!string.IsNullOrEmpty(text))
                {
                    // Only an exact, case-sensitive match with a declared name is accepted.
                    // Numeric strings such as "2" and comma-joined flag names such as "A, B" match
                    // no single name, so they give null.
                    foreach (string name in Enum.GetNames(typeof(T)))
                    {
                        if (name.Equals(text))
                        {
                            return Enum.Parse(typeof(T), text);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the five intervals field by field. The target keeps its own TimeInterval objects,
        /// so nothing ends up shared between the two WorkingTimes.
        /// </summary>
        public static void CopyWorkingTimes(WorkingTimes target, WorkingTimes source)
        {
            CopyInterval(target.Interval_1, source.Interval_1);
            CopyInterval(target.Interval_2, source.Interval_2);
            CopyInterval(target.Interval_3, source.Interval_3);
            CopyInterval(target.Interval_4, source.Interval_4);
            CopyInterval(target.Interval_5, source.Interval_5);
        }

        /// <summary>
        /// Copies start, end and the Empty flag. Any other state on the target interval is left as
        /// it was.
        /// </summary>
        public static void CopyInterval(TimeInterval target, TimeInterval source)
        {
            target.FromInMinutes = source.FromInMinutes;
            target.ToInMinutes = source.ToInMinutes;
            target.Empty = source.Empty;
        }

        /// <summary>
        /// Returns an equal nullable: a value is rewrapped, and no value gives null.
        /// </summary>
        public static T? CloneNullable<T>(T? value) where T : struct
        {
            if (value.HasValue)
            {
                return new T?(value.Value);
            }
            return default(T?);
        }

        /// <summary>
        /// Uses the invariant culture so the text does not depend on the current UI culture.
        /// StringToColor reads the same form back.
        /// </summary>
        internal static string ColorToString(Color color)
        {
            return colorConverter.ConvertToString(null, CultureInfo.InvariantCulture, color);
        }

        /// <summary>
        /// Counterpart of ColorToString; the text is parsed with the invariant culture.
        /// </summary>
        internal static Color StringToColor(string text)
        {
            return (Color)colorConverter.ConvertFromString(null, CultureInfo.InvariantCulture, text);
        }

        /// <summary>
        /// Invariant-culture font text, read back by StringToFont.
        /// </summary>
        internal static string FontToString(Font font)
        {
            return fontConverter.ConvertToString(null, CultureInfo.InvariantCulture, font);
        }

        /// <summary>
        /// Counterpart of FontToString; the result is a new Font object built from the text.
        /// </summary>
        internal static Font StringToFont(string text)
        {
            return (Font)fontConverter.ConvertFromString(null, CultureInfo.InvariantCulture, text);
        }

        /// <summary>
        /// Scales each channel by DarkenFactor and rounds to nearest: a red value of 200 becomes
        /// 150. Color.FromArgb with three arguments makes the result fully opaque, so any alpha in
        /// the input is dropped.
        /// </summary>
        internal static Color DarkenColor(Color color)
        {
            int red = (int)(color.R * DarkenFactor + 0.5);
            int green = (int)(color.G * DarkenFactor + 0.5);
            int blue = (int)(color.B * DarkenFactor + 0.5);
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// ~x &amp; 255 equals 255 - x for a byte, so red 30 becomes 225. Alpha is kept.
        /// </summary>
        internal static Color InvertColor(Color color)
        {
            return Color.FromArgb(color.A, ~color.R & 255, ~color.G & 255, ~color.B & 255);
        }

        /// <summary>
        /// Moves each channel halfway toward 255 using integer division: 100 becomes 100 + 77 =
        /// 177. The result is opaque.
        /// </summary>
        internal static Color LightenColor(Color color)
        {
            return Color.FromArgb((byte)(color.R + (255 - color.R) / 2), (byte)(color.G + (255 - color.G) / 2), (byte)(color.B + (255 - color.B) / 2));
        }

        /// <summary>
        /// Scales each channel to two thirds with integer math: 200 becomes 133. The result is
        /// opaque.
        /// </summary>
        internal static Color ShadeColor(Color color)
        {
            return Color.FromArgb((byte)(color.R * 2 / 3), (byte)(color.G * 2 / 3), (byte)(color.B * 2 / 3));
        }

        /// <summary>
        /// Wherever the source pixel equals the magenta key value, the matching target pixel is set
        /// to the transparent value. Every other target pixel keeps its own colour. The target is
        /// locked with the source's width and height, so it must be at least that large.
        /// </summary>
        internal static void ReplaceMagentaKey(Bitmap target, Bitmap source)
        {
            int magenta = -65281;
            int transparent = 16777215;
            int width = source.Width;
            int height = source.Height;
            // Pixels are copied as one int per pixel into a managed array, over width * height
            // entries, so each row is read as 32-bit values.
            BitmapData data = source.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, source.PixelFormat);
            IntPtr scan = data.Scan0;
            int count = width * height;
            int[] sourcePixels = new int[count];
            Marshal.Copy(scan, sourcePixels, 0, count);
            // The source is unlocked before the target is locked, so source and target can be the
            // same bitmap without locking it twice.
            source.UnlockBits(data);
            data = target.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, target.PixelFormat);
            scan = data.Scan0;
            int[] targetPixels = new int[count];
            Marshal.Copy(scan, targetPixels, 0, count);
            // Only keyed pixels are overwritten; the rest of the target array keeps the target's
            // original pixels.
            for (int i = 0; i < count; i++)
            {
                if (sourcePixels[i] == magenta)
                {
                    targetPixels[i] = transparent;
                }
            }
            Marshal.Copy(targetPixels, 0, scan, count);
            target.UnlockBits(data);
        }

        /// <summary>
        /// Builds a flat tint from the source's shape. Keyed pixels become transparent and every
        /// other pixel becomes the one given colour, with that colour's own alpha, so the source's
        /// shading is discarded.
        /// </summary>
        internal static void TintBitmapExceptKey(Bitmap target, Bitmap source, Color color)
        {
            int magenta = -65281;
            int transparent = 16777215;
            int argb = color.ToArgb();
            int width = source.Width;
            int height = source.Height;
            BitmapData data = source.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, source.PixelFormat);
            IntPtr scan = data.Scan0;
            int count = width * height;
            int[] pixels = new int[count];
            Marshal.Copy(scan, pixels, 0, count);
            source.UnlockBits(data);
            for (int i = 0; i < count; i++)
            {
                // Each pixel is replaced outright; the source is used only to decide which pixels
                // are keyed.
                pixels[i] = pixels[i] == magenta ? transparent : argb;
            }
            data = target.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, target.PixelFormat);
            scan = data.Scan0;
            Marshal.Copy(pixels, 0, scan, count);
            target.UnlockBits(data);
        }

        /// <summary>
        /// Recolours an image while keeping its transparency. Every pixel takes the given RGB and
        /// keeps the alpha from the source pixel.
        /// </summary>
        internal static void ApplyColorKeepingAlpha(Bitmap target, Bitmap source, Color color)
        {
            int rgb = color.ToArgb() & 16777215;
            int width = source.Width;
            int height = source.Height;
            BitmapData data = source.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, source.PixelFormat);
            IntPtr scan = data.Scan0;
            int count = width * height;
            int[] pixels = new int[count];
            Marshal.Copy(scan, pixels, 0, count);
            source.UnlockBits(data);
            for (int i = 0; i < count; i++)
            {
                // The mask keeps only the top byte of each source pixel, which holds alpha in
                // Color.ToArgb's layout. The colour's low 24 bits, its RGB, are then ORed in.
                pixels[i] = pixels[i] & -16777216 | rgb;
            }
            data = target.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, target.PixelFormat);
            scan = data.Scan0;
            Marshal.Copy(pixels, 0, scan, count);
            target.UnlockBits(data);
        }

        /// <summary>
        /// Maps the control's hatch enum onto GDI+ HatchStyle. Any pattern without a case,
        /// including values added later, draws as SmallConfetti.
        /// </summary>
        internal static HatchStyle ToHatchStyle(HatchPattern pattern)
        {
            HatchStyle style = HatchStyle.SmallConfetti;
            switch (pattern)
            {
                case HatchPattern.Percent25:
                    style = HatchStyle.Percent25;
                    break;
                case HatchPattern.Percent50:
                    style = HatchStyle.Percent50;
                    break;
                case HatchPattern.Percent70:
                    style = HatchStyle.Percent70;
                    break;
                case HatchPattern.ForwardDiagonal:
                    style = HatchStyle.LightDownwardDiagonal;
                    break;
                case HatchPattern.BackwardDiagonal:
                    style = HatchStyle.LightUpwardDiagonal;
                    break;
                case HatchPattern.DiagonalCross:
                    style = HatchStyle.DiagonalCross;
                    break;
                case HatchPattern.Vertical:
                    style = HatchStyle.LightVertical;
                    break;
                case HatchPattern.Horizontal:
                    style = HatchStyle.LightHorizontal;
                    break;
                case HatchPattern.NarrowVertical:
                    style = HatchStyle.NarrowVertical;
                    break;
                case HatchPattern.NarrowHorizontal:
                    style = HatchStyle.NarrowHorizontal;
                    break;
                case HatchPattern.Confetti:
                    style = HatchStyle.LargeConfetti;
                    break;
                case HatchPattern.ZigZag:
                    style = HatchStyle.ZigZag;
                    break;
            }
            return style;
        }

        /// <summary>
        /// Writes a duration in minutes into a pattern such as "d hh", filling each unit run with
        /// that unit's whole count and carrying the remainder down. It also returns a mask with
        /// every digit position shown as '9' and records where each unit run starts in the original
        /// pattern. spans is cleared first, so it only describes this pattern.
        /// </summary>
        internal static string FormatDurationText(Schedule schedule, double minutes, string pattern, out string mask, Dictionary<char, PatternSpan> spans)
        {
            mask = pattern;
            string result = pattern;
            spans.Clear();
            string letters = UnitLetters;
            for (int i = 0; i < letters.Length; i++)
            {
                char unit = letters[i];
                // A unit run is optional underscores followed by one or more copies of the unit
                // letter, with a non-word character or the string's start or end on each side. The
                // letter match is case-sensitive, so 'M' (months) and 'm' (minutes) stay distinct.
                string expression = "(^|\\W)(_*" + unit.ToString() + "+)(\\W|\\z)";
                Match match = Regex.Match(pattern, expression);
                if (match.Length > 0)
                {
                    int amount = 0;
                    double used = 0d;
                    switch (unit)
                    {
                        case 'M':
                            // Months use HoursPerDay * DaysPerMonth * 60 minutes each; weeks and
                            // days below use HoursPerWeek and HoursPerDay. These are the same
                            // factors ConvertDuration and ParseDurationText use.
                            amount = (int)(minutes / (schedule.HoursPerDay * (schedule.DaysPerMonth * 60)));
                            used = amount * schedule.HoursPerDay * (schedule.DaysPerMonth * 60);
                            break;
                        case 'w':
                            amount = (int)(minutes / (schedule.HoursPerWeek * 60d));
                            used = amount * schedule.HoursPerWeek * 60d;
                            break;
                        case 'd':
                            amount = (int)(minutes / (schedule.HoursPerDay * 60d));
                            used = amount * schedule.HoursPerDay * 60d;
                            break;
                        case 'h':
                            amount = (int)(minutes / 60d);
                            used = amount * 60;
                            break;
                        case 'm':
                            amount = (int)minutes;
                            used = amount;
                            break;
                        case 's':
                            amount = (int)(minutes * 60d);
                            used = amount;
                            break;
                    }
                    // The used part is taken off before the smaller units are handled. With
                    // HoursPerDay 8 and pattern "d hh", 600 minutes gives 1 day (480 used), then
                    // 120 minutes gives 2 hours, so the text is "1 02".
                    minutes -= used;
                    Group group = match.Groups[2];
                    // A leading underscore means space padding to the run's width ("__d" with 5
                    // becomes "  5"). Otherwise the count is zero-padded to the run's length with
                    // "D" + length. A count with more digits than the run makes the result longer
                    // than the pattern.
                    string text = group.Value[0] == '_' ? amount.ToString().PadLeft(group.Length) : amount.ToString("D" + group.Length);
                    result = Regex.Replace(result, expression, m => m.Groups[1].Value + text + m.Groups[3].Value);
                    // The mask gets one '9' per digit actually written, so the mask and the result
                    // have equal length even when a count outgrew its run.
                    mask = Regex.Replace(mask, expression, m => m.Groups[1].Value + new string('9', text.Length) + m.Groups[3].Value);
                    // The span records the run's place in the original pattern, not in the result.
                    // ParseDurationText corrects for any growth.
                    spans[unit] = new PatternSpan { StartIndex = group.Index, Length = group.Length };
                }
            }
            return result;
        }

        /// <summary>
        /// Inverse of FormatDurationText. It reads each unit's digits at the position recorded in
        /// spans and sums the minutes they stand for. Text that does not parse as an int for a unit
        /// adds nothing.
        /// </summary>
        internal static double ParseDurationText(Schedule schedule, string text, Dictionary<char, PatternSpan> spans, string pattern)
        {
            double total = 0d;
            // extra is how much longer the edited text is than the pattern. Any growth is assumed
            // to be in the run that starts at index 0; every later run is read shifted right by
            // extra.
            int extra = text.Length - pattern.Length;
            string letters = UnitLetters;
            for (int i = 0; i < letters.Length; i++)
            {
                char unit = letters[i];
                PatternSpan span;
                if (spans.TryGetValue(unit, out span))
                {
                    int value;
                    // Example: pattern "d hh" with spans d at (0,1) and h at (2,2), and text "12
                    // 02". Then extra is 1, d reads "12" and h reads "02" from index 3. With
                    // HoursPerDay 8 that totals 12 * 480 + 120 = 5880 minutes.
                    string part = span.StartIndex == 0 ? text.Substring(span.StartIndex, span.Length + extra) : text.Substring(span.StartIndex + extra, span.Length);
                    if (int.TryParse(part, out value))
                    {
                        switch (unit)
                        {
                            case 'M':
                                total += value * schedule.HoursPerDay * (schedule.DaysPerMonth * 60);
                                break;
                            case 'w':
                                total += value * schedule.HoursPerWeek * 60d;
                                break;
                            case 'd':
                                total += value * schedule.HoursPerDay * 60d;
                                break;
                            case 'h':
                                total += value * 60;
                                break;
                            case 'm':
                                total += value;
                                break;
                            case 's':
                                // Seconds become a fraction of a minute, computed in float before
                                // being added to the double total.
                                total += value / 60f;
                                break;
                        }
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Localized unit name for a DurationUnits value. Values without a case give an empty
        /// string.
        /// </summary>
        internal static string GetDurationUnitLabel(DurationUnits units)
        {
            switch (units)
            {
                case DurationUnits.Days:
                    return Localization.Strings.GanttView.Duration_Days;
                case DurationUnits.Hours:
                    return Localization.Strings.GanttView.Duration_Hours;
                case DurationUnits.Minutes:
                    return Localization.Strings.GanttView.Duration_Minutes;
                case DurationUnits.Months:
                    return Localization.Strings.GanttView.Duration_Months;
                case DurationUnits.Weeks:
                    return Localization.Strings.GanttView.Duration_Weeks;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The % is quoted in the format, so it is printed as a literal and does not trigger a
        /// second multiply by 100. Example: 0.256 gives "26%", because "#0" rounds to a whole
        /// number.
        /// </summary>
        internal static string FormatPercent(double value, CultureInfo culture)
        {
            return (value * 100d).ToString("#0'%'", culture);
        }

        /// <summary>
        /// Length of the run of identical characters starting at start, at least 1. length bounds
        /// the scan and is the pattern length at every call site.
        /// </summary>
        private static int CountRepeats(string pattern, int start, int length)
        {
            int count = 1;
            char ch = pattern[start];
            while (start + count < length && pattern[start + count] == ch)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Handles the "{a,b,c}" choice list that may follow a one-letter token. It returns item
        /// number choice (1-based) and widens count so the caller's index skips past the closing
        /// brace. If no '{' directly follows, it returns null and leaves count unchanged.
        /// </summary>
        private static string GetChoiceText(int choice, string pattern, int start, ref int count)
        {
            int position = start + count;
            int length = pattern.Length;
            string result = null;
            // Example: for "e{B,M,E}" at start 0 with choice 2, the items are split at ',' and
            // '}', so "M" is returned and count becomes 8. A choice beyond the last item leaves
            // the result as the empty string.
            if (position < length && pattern[position] == '{')
            {
                position++;
                result = string.Empty;
                int item = 1;
                int itemStart = position;
                while (position < length)
                {
                    char ch = pattern[position];
                    position++;
                    if (ch == ',' || ch == '}')
                    {
                        if (item == choice)
                        {
                            // Item text runs from itemStart up to but excluding the separator just
                            // read, hence the -1.
                            result = pattern.Substring(itemStart, position - itemStart - 1);
                        }
                        if (ch == '}')
                        {
                            break;
                        }
                        itemStart = position;
                        item++;
                    }
                }
                // With no closing brace, the loop stops at the end of the pattern, and count then
                // covers the rest of it.
                count = position - start;
            }
            return result;
        }

        /// <summary>
        /// Moves a date by one year, so that formatting the shifted date with a standard .NET
        /// format reflects the fiscal year instead of the calendar year. With a January start, or a
        /// month already on the same side as the fiscal year's name, the date is returned
        /// unchanged.
        /// </summary>
        private static DateTime ShiftToFiscalYear(DateTime date, FirstMonthOfFY firstMonth, bool namedByStartYear)
        {
            if (firstMonth == FirstMonthOfFY.January)
            {
                return date;
            }
            int month = date.Month;
            int day = date.Day;
            // Feb 29 is never shifted, so the constructor below is never asked for Feb 29 in a
            // year that may not have it.
            if (!namedByStartYear && month < (int)firstMonth || (namedByStartYear && month >= (int)firstMonth || month == 2 && day == 29))
            {
                return date;
            }
            // Hour, minute and second are kept; milliseconds and Kind are not passed on.
            return new DateTime(namedByStartYear ? date.Year - 1 : date.Year + 1, month, day, date.Hour, date.Minute, date.Second);
        }

        /// <summary>
        /// month is a zero-based offset from the first fiscal month. With a January start, offset 0
        /// is January of year. Otherwise, with firstMonth converting to 4, offset 10 gives 14,
        /// which wraps to month 2 of year + 1, and the year then drops by 1 unless fiscal years are
        /// named by their start year.
        /// </summary>
        internal static DateTime GetFiscalMonthStart(int year, int month, FirstMonthOfFY firstMonth, bool namedByStartYear)
        {
            if (firstMonth == FirstMonthOfFY.January)
            {
                return new DateTime(year, month + 1, 1);
            }
            month += (int)firstMonth;
            if (month > 12)
            {
                year++;
                month -= 12;
            }
            return new DateTime(namedByStartYear ? year : year - 1, month, 1);
        }

        /// <summary>
        /// Uses the same offset-to-month mapping as GetFiscalMonthStart and returns DaysInMonth for
        /// that calendar month, so leap Februaries give 29.
        /// </summary>
        internal static int GetFiscalMonthLength(int year, int month, FirstMonthOfFY firstMonth, bool namedByStartYear)
        {
            if (firstMonth == FirstMonthOfFY.January)
            {
                return DateTime.DaysInMonth(year, month + 1);
            }
            month += (int)firstMonth;
            if (month > 12)
            {
                year++;
                month -= 12;
            }
            return DateTime.DaysInMonth(namedByStartYear ? year : year - 1, month);
        }

        /// <summary>
        /// Fiscal year label for a date. For example, with firstMonth converting to 4 and
        /// namedByStartYear false, March 2021 gives 2021 and May 2021 gives 2022. With
        /// namedByStartYear true, May 2021 gives 2021 and March 2021 gives 2020.
        /// </summary>
        internal static int GetFiscalYear(DateTime date, FirstMonthOfFY firstMonth, bool namedByStartYear)
        {
            int year = date.Year;
            if (firstMonth == FirstMonthOfFY.January)
            {
                return year;
            }
            int month = date.Month;
            if (!namedByStartYear && month < (int)firstMonth || namedByStartYear && month >= (int)firstMonth)
            {
                return year;
            }
            if (!namedByStartYear)
            {
                return date.Year + 1;
            }
            return date.Year - 1;
        }

        /// <summary>
        /// Months before the first fiscal month count as the following year's months 13 and up, so
        /// the result is 0 or 1. Example: with firstMonth converting to 4, February becomes 14, and
        /// (14 - 4) / 6 = 1.
        /// </summary>
        internal static int GetFiscalHalfYearIndex(DateTime date, FirstMonthOfFY firstMonth)
        {
            int month = date.Month;
            int first = (int)firstMonth;
            if (month < first)
            {
                month += 12;
            }
            return (month - first) / 6;
        }

        /// <summary>
        /// Same wrapping as the half-year index, so the result is 0 to 3. Example: with firstMonth
        /// converting to 4, February becomes 14, and (14 - 4) / 3 = 3.
        /// </summary>
        internal static int GetFiscalQuarterIndex(DateTime date, FirstMonthOfFY firstMonth)
        {
            int month = date.Month;
            int first = (int)firstMonth;
            if (month < first)
            {
                month += 12;
            }
            return (month - first) / 3;
        }

        /// <summary>
        /// Asks for the week number from FiscalCalendar, whose day-of-year count starts at the
        /// first fiscal month. firstDayOfWeek is an int cast to DayOfWeek, so 0 is Sunday.
        /// </summary>
        private static int GetFiscalWeekOfYear(DateTime date, int firstDayOfWeek, FirstMonthOfFY firstMonth, CalendarWeekRule rule)
        {
            FiscalCalendar calendar = new FiscalCalendar(firstMonth);
            int week = calendar.GetWeekOfYear(date.Date, rule, (DayOfWeek)firstDayOfWeek);
            // A week numbered past 52 is treated as week 1 when the date one week later is already
            // week 2. In that case the date lies in the first week of the next year's numbering.
            if (week > 52)
            {
                if (calendar.GetWeekOfYear(date.Date.AddDays(7d), rule, (DayOfWeek)firstDayOfWeek) == 2)
                {
                    week = 1;
                }
            }
            return week;
        }

        /// <summary>
        /// Formats with the custom pattern language using a January year start named by its start
        /// year, so every fiscal token gives plain calendar values.
        /// </summary>
        internal static string FormatDate(DateTime date, string pattern, CultureInfo culture)
        {
            return FormatDateWithPattern(date, pattern, culture, FirstMonthOfFY.January, true);
        }

        /// <summary>
        /// Interprets the control's own date-pattern letters, which differ from .NET's. y is the
        /// fiscal year, h the half, q the quarter, m the month number, n the month name, e the
        /// third of the month, k the fiscal week, d the day, b the day of year, w the weekday, a
        /// the 12-hour clock, u the 24-hour clock, i the minute and t AM/PM. s applies a standard
        /// .NET format to the fiscal-shifted date. Quotes mark literals and a backslash escapes one
        /// character; any other character is copied as is.
        /// </summary>
        internal static string FormatDateWithPattern(DateTime date, string pattern, CultureInfo culture, FirstMonthOfFY firstMonth, bool namedByStartYear)
        {
            StringBuilder result = new StringBuilder();
            DateTimeFormatInfo format = culture.DateTimeFormat;
            int length = pattern.Length;
            bool inDoubleQuotes = false;
            bool inSingleQuotes = false;
            int value;
            int index = 0;
            while (index < length)
            {
                char ch = pattern[index];
                if (inDoubleQuotes)
                {
                    if (ch != '"')
                    {
                        result.Append(ch);
                    }
                    else
                    {
                        inDoubleQuotes = false;
                    }
                    index++;
                }
                else if (inSingleQuotes)
                {
                    if (ch != '\'')
                    {
                        result.Append(ch);
                    }
                    else
                    {
                        inSingleQuotes = false;
                    }
                    index++;
                }
                else
                {
                    int count = 1;
                    string choice = null;
                    switch (ch)
                    {
                        // "s" takes the next single character as a standard .NET format, so "sd"
                        // gives the culture's short date of the shifted date. The character is
                        // consumed by this index++ together with the shared index += count below.
                        // A trailing "s" outputs nothing.
                        case 's':
                            index++;
                            if (index < length)
                            {
                                DateTime shifted = ShiftToFiscalYear(date, firstMonth, namedByStartYear);
                                result.Append(shifted.ToString(pattern.Substring(index, 1), format));
                            }
                            break;
                        // A run of 2 gives the last two digits (2024 becomes "24") and a run of 3
                        // gives the last three. A run of 1 or of 4 or more gives four digits. The
                        // year is the fiscal year, while the month and day tokens use the calendar
                        // date.
                        case 'y':
                            count = CountRepeats(pattern, index, length);
                            value = GetFiscalYear(date, firstMonth, namedByStartYear);
                            if (count == 2)
                            {
                                result.Append((value % 100).ToString("00", culture));
                            }
                            else if (count == 3)
                            {
                                result.Append((value % 1000).ToString("000", culture));
                            }
                            else
                            {
                                result.Append(value.ToString("0000", culture));
                            }
                            break;
                        // Half and quarter numbers are 1-based here. Only a single letter may
                        // carry a choice list, as in "h{1st,2nd}"; without one the plain number is
                        // written.
                        case 'h':
                            count = CountRepeats(pattern, index, length);
                            value = GetFiscalHalfYearIndex(date, firstMonth) + 1;
                            if (count == 1)
                            {
                                choice = GetChoiceText(value, pattern, index, ref count);
                            }
                            if (choice != null)
                            {
                                result.Append(choice);
                            }
                            else
                            {
                                result.Append(value);
                            }
                            break;
                        case 'q':
                            count = CountRepeats(pattern, index, length);
                            value = GetFiscalQuarterIndex(date, firstMonth) + 1;
                            if (count == 1)
                            {
                                choice = GetChoiceText(value, pattern, index, ref count);
                            }
                            if (choice != null)
                            {
                                result.Append(choice);
                            }
                            else
                            {
                                result.Append(value);
                            }
                            break;
                        case 'm':
                            count = CountRepeats(pattern, index, length);
                            result.Append(date.Month.ToString(count == 1 ? "0" : "00", culture));
                            break;
                        // Month name: a choice list (when one letter is used) wins. Otherwise one
                        // letter gives the name's first character, a run of 3 the abbreviated
                        // name, and any other run the full name.
                        case 'n':
                            count = CountRepeats(pattern, index, length);
                            value = date.Month;
                            if (count == 1)
                            {
                                choice = GetChoiceText(value, pattern, index, ref count);
                            }
                            if (choice != null)
                            {
                                result.Append(choice);
                            }
                            else if (count == 1)
                            {
                                result.Append(format.GetMonthName(value), 0, 1);
                            }
                            else if (count == 3)
                            {
                                result.Append(format.GetAbbreviatedMonthName(value));
                            }
                            else
                            {
                                result.Append(format.GetMonthName(value));
                            }
                            break;
                        // The third of the month is 1 for days 1-10, 2 for days 11-20 and 3 for
                        // the rest. It is written only through a choice list such as "e{B,M,E}"; a
                        // bare "e" or a longer run outputs nothing.
                        case 'e':
                            count = CountRepeats(pattern, index, length);
                            if (count == 1)
                            {
                                value = date.Day;
                                value = value <= 10 ? 1 : value <= 20 ? 2 : 3;
                                choice = GetChoiceText(value, pattern, index, ref count);
                                if (choice != null)
                                {
                                    result.Append(choice);
                                }
                            }
                            break;
                        // Uses the culture's first day of week and week rule together with the
                        // fiscal start month.
                        case 'k':
                            count = CountRepeats(pattern, index, length);
                            value = GetFiscalWeekOfYear(date, (int)format.FirstDayOfWeek, firstMonth, format.CalendarWeekRule);
                            result.Append(value.ToString(count == 1 ? "0" : "00", culture));
                            break;
                        case 'd':
                            count = CountRepeats(pattern, index, length);
                            result.Append(date.Day.ToString(count == 1 ? "0" : "00", culture));
                            break;
                        case 'b':
                            count = CountRepeats(pattern, index, length);
                            // Day of year: one letter gives no padding and any longer run pads to
                            // three digits (day 5 becomes "005").
                            result.Append(date.DayOfYear.ToString(count == 1 ? "0" : "000", culture));
                            break;
                        // Weekday numbers run 1 for Sunday through 7 for Saturday, which matches
                        // the item order in "w{...}" choice lists.
                        case 'w':
                            count = CountRepeats(pattern, index, length);
                            value = (int)date.DayOfWeek + 1;
                            if (count == 1)
                            {
                                choice = GetChoiceText(value, pattern, index, ref count);
                            }
                            if (choice != null)
                            {
                                result.Append(choice);
                            }
                            else
                            {
                                DayOfWeek dayOfWeek = (DayOfWeek)(value - 1);
                                if (count == 1)
                                {
                                    // When the culture name ends with "cn" (case-insensitive), the
                                    // character at index 2 of the full day name is written instead
                                    // of the first one. Both branches copy exactly one character.
                                    int start = culture.Name.EndsWith("cn", true, culture) ? 2 : 0;
                                    result.Append(format.GetDayName(dayOfWeek), start, 1);
                                }
                                else if (count == 2)
                                {
                                    result.Append(format.GetShortestDayName(dayOfWeek));
                                }
                                else if (count == 3)
                                {
                                    result.Append(format.GetAbbreviatedDayName(dayOfWeek));
                                }
                                else
                                {
                                    result.Append(format.GetDayName(dayOfWeek));
                                }
                            }
                            break;
                        // 12-hour value: hours 0 and 12 both show as 12, so 13:00 gives 1 and
                        // 00:30 gives 12.
                        case 'a':
                            count = CountRepeats(pattern, index, length);
                            value = date.Hour % 12;
                            if (value == 0)
                            {
                                value = 12;
                            }
                            result.Append(value.ToString(count == 1 ? "0" : "00", culture));
                            break;
                        case 'u':
                            count = CountRepeats(pattern, index, length);
                            result.Append(date.Hour.ToString(count == 1 ? "0" : "00", culture));
                            break;
                        case 'i':
                            count = CountRepeats(pattern, index, length);
                            result.Append(date.Minute.ToString(count == 1 ? "0" : "00", culture));
                            break;
                        // AM/PM: value 1 before noon and 2 from noon. A single letter writes only
                        // the first character of the culture's designator, and a longer run writes
                        // the whole designator.
                        case 't':
                            count = CountRepeats(pattern, index, length);
                            value = date.Hour < 12 ? 1 : 2;
                            if (count == 1)
                            {
                                choice = GetChoiceText(value, pattern, index, ref count);
                            }
                            if (choice != null)
                            {
                                result.Append(choice);
                            }
                            else
                            {
                                choice = value == 1 ? format.AMDesignator : format.PMDesignator;
                                if (count == 1)
                                {
                                    result.Append(choice, 0, 1);
                                }
                                else
                                {
                                    result.Append(choice);
                                }
                            }
                            break;
                        // ':' and '/' become the culture's own separators, as in .NET's custom
                        // date formats.
                        case ':':
                            result.Append(format.TimeSeparator);
                            break;
                        case '/':
                            result.Append(format.DateSeparator);
                            break;
                        // The opening quote is consumed here; the branches at the top copy
                        // characters until the matching quote, which is dropped.
                        case '"':
                            inDoubleQuotes = true;
                            break;
                        case '\'':
                            inSingleQuotes = true;
                            break;
                        // The escaped character is copied and then skipped by the index += count
                        // below. A trailing backslash writes nothing.
                        case '\\':
                            index++;
                            if (index < length)
                            {
                                result.Append(pattern[index]);
                            }
                            break;
                        // Unrecognised characters, including uppercase letters such as 'M', are
                        // copied as literals.
                        default:
                            result.Append(ch);
                            break;
                    }
                    // count is the whole token width, including any choice list that GetChoiceText
                    // took in, so the next pass starts after it.
                    index += count;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Chooses a table by culture name prefix ("ko", "zh", "ja"); every other culture gets the
        /// English table. The result is a new list, and it is empty for a unit that the chosen
        /// table does not cover.
        /// </summary>
        internal static List<string> GetLabelFormats(TimescaleUnits units, CultureInfo culture)
        {
            List<string> formats = new List<string>();
            string name = culture.Name;
            string[] items;
            if (name.StartsWith("ko"))
            {
                items = GetKoreanLabelFormats(units);
            }
            else if (name.StartsWith("zh"))
            {
                items = GetChineseLabelFormats(units);
            }
            else if (name.StartsWith("ja"))
            {
                items = GetJapaneseLabelFormats(units);
            }
            else
            {
                items = GetEnglishLabelFormats(units);
            }
            if (items != null)
            {
                formats.AddRange(items);
            }
            return formats;
        }

        /// <summary>
        /// Shared by every language; month names come from the culture at format time, so one list
        /// serves all of them.
        /// </summary>
        private static string[] GetMonthLabelFormats()
        {
            return new string[] { "nnnn yyyy", "nnn \\'yy", "nnnn", "nnn", "n", "m", "m \\'yy", "m/yy" };
        }

        /// <summary>
        /// Year formats shared by every language. "sy" applies the standard "y" format to the
        /// fiscal-shifted date.
        /// </summary>
        private static string[] GetYearLabelFormats()
        {
            return new string[] { "yyyy", "\\'yy", "yy", "sy" };
        }

        /// <summary>
        /// Each unit's array must keep the same length and order as the English one, because
        /// TranslateLabelFormat finds a format's position in the en-US list and reads the same
        /// position here.
        /// </summary>
        private static string[] GetKoreanLabelFormats(TimescaleUnits units)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return new string[] { "tt a:ii", "uu:ii", "i" };
                case TimescaleUnits.Hours:
                    return new string[] { "www nnn d, tt a", "nnn d, tt a", "m/d tt a", "tt a:ii", "tt a", "a", "uu:ii", "uu" };
                case TimescaleUnits.Days:
                    return new string[]
                    {
                        "www nnn d, \\'yy", "www nnnn d", "www nnn d", "www n d", "ww n d", "w n d", "www m/d", "ww m/d", "w m/d",
                        "www d", "ww d", "w d", "wd", "nnn d, \\'yy", "nnn d", "n d", "wwww", "www", "ww", "w", "m/d/yy", "sd",
                        "www m/d/yy", "m/d", "d'일'", "yyyy'년' b", "b \\'yy", "b"
                    };
                case TimescaleUnits.Weeks:
                    return new string[]
                    {
                        "nnnn d, yyyy", "nnn d, \\'yy", "nnnn d'일'", "nnn d", "n d", "m/d/yy", "sd", "m/d", "d'일'", "www d",
                        "www m/d/yy", "www nnnn d, \\'yy", "www nnn d, \\'yy", "www nnnn d", "www nnn d", "ww nnn d", "w nnn d",
                        "www n d", "ww n d", "w n d", "www m/d", "ww m/d", "w m/d", "yyyy k", "\\'yy k", "k", "www k",
                        "w{1,2,3,4,5,6,7} k"
                    };
                case TimescaleUnits.ThirdsOfMonths:
                    return new string[]
                    {
                        "d'일'", "e{B,M,E}", "e{시작,중간,끝}", "m/d", "m/e{B,M,E}", "nnnn e{시작,중간,끝}", "nnn d", "nnn e{B,M,E}",
                        "nnnn d", "m/d/yy", "sd", "m/e{B,M,E}/yy", "nnn d, \\'yy", "nnn e{B,M,E}, \\'yy", "nnnn d, yyyy",
                        "yyyy'년' nnnn e{시작,중간,끝}"
                    };
                case TimescaleUnits.Months:
                    return GetMonthLabelFormats();
                case TimescaleUnits.Quarters:
                    return new string[] { "'올' q{1,2,3,4} '분기'", "yyyy'년 올' q{1,2,3,4} '분기'", "'Qtr' q", "'Q'q \\'yy", "'Q'q", "q", "q'Q'yy" };
                case TimescaleUnits.HalfYears:
                    return new string[] { "'년' h{상,하}'반기'", "yyyy'년' h{상,하}'반기'", "h{상,하}'반기'", "'H'h \\'yy", "'H'h", "h", "h'H'yy" };
                case TimescaleUnits.Years:
                    return GetYearLabelFormats();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Index-aligned with the English table for every unit, like the Korean table.
        /// </summary>
        private static string[] GetChineseLabelFormats(TimescaleUnits units)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return new string[] { "tt a:ii", "uu:ii", "i" };
                case TimescaleUnits.Hours:
                    return new string[] { "www nnn d, tt a", "nnn d, tt a", "m/d tt a", "tt a:ii", "tt a", "a", "uu:ii", "uu" };
                case TimescaleUnits.Days:
                    return new string[]
                    {
                        "www nnn d, \\'yy", "www nnnn d", "www nnn d", "www n d", "ww n d", "w n d", "www m/d", "ww m/d", "w m/d",
                        "www d", "ww d", "w d", "wd", "nnn d, \\'yy", "nnn d", "n d", "wwww", "www", "ww", "w", "m/d/yy", "sd",
                        "www m/d/yy", "m/d", "d'日'", "b yyyy", "b \\'yy", "b"
                    };
                case TimescaleUnits.Weeks:
                    return new string[]
                    {
                        "nnnn d, yyyy", "nnn d, \\'yy", "nnnn d'일'", "nnn d", "n d", "m/d/yy", "sd", "m/d", "d'日'", "www d",
                        "www m/d/yy", "www nnnn d, \\'yy", "www nnn d, \\'yy", "www nnnn d", "www nnn d", "ww nnn d", "w nnn d",
                        "www n d", "ww n d", "w n d", "www m/d", "ww m/d", "w m/d", "yyyy k", "\\'yy k", "k", "www k",
                        "w{1,2,3,4,5,6,7} k"
                    };
                case TimescaleUnits.ThirdsOfMonths:
                    return new string[]
                    {
                        "d'日'", "e{B,M,E}", "e{上旬,中旬,下旬}", "m/d", "m/e{B,M,E}", "nnnne{上旬,中旬,下旬}", "nnn d", "nnn e{B,M,E}",
                        "nnnn d", "m/d/yy", "sd", "m/e{B,M,E}/yy", "nnn d, \\'yy", "nnn e{B,M,E}, \\'yy", "nnnn d, yyyy",
                        "yyyy'年'nnnne{上旬,中旬,下旬}"
                    };
                case TimescaleUnits.Months:
                    return GetMonthLabelFormats();
                case TimescaleUnits.Quarters:
                    return new string[] { "q{第一,第二,第三,第四}'季度'", "yyyy'年'q{第一,第二,第三,第四}'季度'", "'Qtr' q", "'Q'q \\'yy", "'Q'q", "q", "q'Q'yy" };
                case TimescaleUnits.HalfYears:
                    return new string[] { "h{上,下}'半年'", "yyyy'年'h{上,下}'半'", "h{上,下}'半'", "'H'h \\'yy", "'H'h", "h", "h'H'yy" };
                case TimescaleUnits.Years:
                    return GetYearLabelFormats();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Index-aligned with the English table. Positions may hold different token orders, such as
        /// "a tt" here against "tt a" in Korean.
        /// </summary>
        private static string[] GetJapaneseLabelFormats(TimescaleUnits units)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return new string[] { "a:ii tt", "uu:ii", "i" };
                case TimescaleUnits.Hours:
                    return new string[] { "www nnn d, a tt", "nnn d, a tt", "m/d a tt", "a:ii tt", "a tt", "a", "uu:ii", "uu" };
                case TimescaleUnits.Days:
                    return new string[]
                    {
                        "www nnn d, \\'yy", "nnnn d'日' (www)", "www nnn d", "www n d", "ww n d", "w n d", "www m/d", "ww m/d", "w m/d",
                        "www d", "ww d", "w d", "wd", "nnn d, \\'yy", "nnn d", "n d", "wwww", "www", "ww", "w", "m/d/yy", "sd",
                        "www m/d/yy", "m/d", "d'日'", "yyyy'年' '第'b'日'", "b \\'yy", "'第'b'日'"
                    };
                case TimescaleUnits.Weeks:
                    return new string[]
                    {
                        "nnnn d, yyyy", "nnn d, \\'yy", "nnnn d'日'", "nnn d", "n d", "m/d/yy", "sd", "m/d", "d'日'", "www d",
                        "www m/d/yy", "www nnnn d, \\'yy", "www nnn d, \\'yy", "www nnnn d", "www nnn d", "ww nnn d", "w nnn d",
                        "www n d", "ww n d", "w n d", "www m/d", "ww m/d", "w m/d", "yyyy k", "\\'yy k", "'第'k'週'", "www k",
                        "'第'k'週' w{1,2,3,4,5,6,7} '日'"
                    };
                case TimescaleUnits.ThirdsOfMonths:
                    return new string[]
                    {
                        "d'日'", "e{B,M,E}", "e{上旬,中旬,下旬}", "m/d", "m/e{B,M,E}", "nnnn e{上旬,中旬,下旬}", "nnn d", "nnn e{B,M,E}",
                        "nnnn d", "m/d/yy", "sd", "yy/m/e{B,M,E}", "nnn d, \\'yy", "nnn e{B,M,E}, \\'yy", "nnnn d, yyyy",
                        "yyyy'年'nnnne{上旬,中旬,下旬}"
                    };
                case TimescaleUnits.Months:
                    return GetMonthLabelFormats();
                case TimescaleUnits.Quarters:
                    return new string[] { "q{第1,第2,第3,第4}'四半期'", "yyyy'年' q{第1,第2,第3,第4}'四半期'", "'Qtr' q", "'Q'q \\'yy", "'Q'q", "q", "q'Q'yy" };
                case TimescaleUnits.HalfYears:
                    return new string[] { "h{上,下}'半期'", "yyyy'年' h{上,下}'期'", "h{上,下}'期'", "'H'h \\'yy", "'H'h", "h", "h'H'yy" };
                case TimescaleUnits.Years:
                    return GetYearLabelFormats();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reference table: TranslateLabelFormat looks up every format by its position here, and
        /// BuildTierSpecs only passes formats that appear in it.
        /// </summary>
        private static string[] GetEnglishLabelFormats(TimescaleUnits units)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return new string[] { "a:ii tt", "uu:ii", "i" };
                case TimescaleUnits.Hours:
                    return new string[] { "www nnn d, a tt", "nnn d, a tt", "m/d a tt", "a:ii tt", "a tt", "a", "uu:ii", "uu" };
                case TimescaleUnits.Days:
                    return new string[]
                    {
                        "www nnn d, \\'yy", "www nnnn d", "www nnn d", "www n d", "ww n d", "w n d", "www m/d", "ww m/d", "w m/d",
                        "www d", "ww d", "w d", "wd", "nnn d, \\'yy", "nnn d", "n d", "wwww", "www", "ww", "w", "m/d/yy", "sd",
                        "www m/d/yy", "m/d", "d", "b yyyy", "b \\'yy", "b"
                    };
                case TimescaleUnits.Weeks:
                    return new string[]
                    {
                        "nnnn d, yyyy", "nnn d, \\'yy", "nnnn d", "nnn d", "n d", "m/d/yy", "sd", "m/d", "d", "www d",
                        "www m/d/yy", "www nnnn d, \\'yy", "www nnn d, \\'yy", "www nnnn d", "www nnn d", "ww nnn d", "w nnn d",
                        "www n d", "ww n d", "w n d", "www m/d", "ww m/d", "w m/d", "yyyy k", "\\'yy k", "k", "www k",
                        "w{1,2,3,4,5,6,7} k"
                    };
                case TimescaleUnits.ThirdsOfMonths:
                    return new string[]
                    {
                        "d", "e{B,M,E}", "e{Beginning,Middle,End}", "m/d", "m/e{B,M,E}", "nnnn e{Beginning,Middle,End}", "nnn d",
                        "nnn e{B,M,E}", "nnnn d", "m/d/yy", "sd", "m/e{B,M,E}/yy", "nnn d, \\'yy", "nnn e{B,M,E}, \\'yy",
                        "nnnn d, yyyy", "nnnn e{Beginning,Middle,End} yyyy"
                    };
                case TimescaleUnits.Months:
                    return GetMonthLabelFormats();
                case TimescaleUnits.Quarters:
                    return new string[] { "q{1st,2nd,3rd,4th} 'Quarter'", "'Qtr' q, yyyy", "'Qtr' q", "'Q'q \\'yy", "'Q'q", "q", "q'Q'yy" };
                case TimescaleUnits.HalfYears:
                    return new string[] { "h{1st,2nd} 'Half'", "'Half' h, yyyy", "'Half' h", "'H'h \\'yy", "'H'h", "h", "h'H'yy" };
                case TimescaleUnits.Years:
                    return GetYearLabelFormats();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Stores one format for all four languages.
        /// </summary>
        private static void AddTierFormat(Hashtable table, TierLayer tier, TimescaleUnits units, string format)
        {
            AddTierFormat(table, tier, units, format, format, format, format);
        }

        /// <summary>
        /// Hashtable.Add throws on a repeated key, so each tier and unit pair may be added only
        /// once. The key is the enum names joined with a two-letter language code, such as
        /// "BottomDaysko".
        /// </summary>
        private static void AddTierFormat(Hashtable table, TierLayer tier, TimescaleUnits units, string korean, string chinese, string japanese, string english)
        {
            string prefix = tier.ToString() + units.ToString();
            table.Add(prefix + "ko", korean);
            table.Add(prefix + "zh", chinese);
            table.Add(prefix + "ja", japanese);
            table.Add(prefix + "en", english);
        }

        /// <summary>
        /// Default label format for each tier (Bottom, Middle, Top) and unit. Only the Hours,
        /// Quarters and HalfYears entries differ between languages.
        /// </summary>
        private static Hashtable CreateTierFormats()
        {
            Hashtable table = new Hashtable();
            AddTierFormat(table, TierLayer.Bottom, TimescaleUnits.Minutes, "i");
            AddTierFormat(table, TierLayer.Bottom, TimescaleUnits.Hours, "a");
            AddTierFormat(table, TierLayer.Bottom, TimescaleUnits.Days, "w");
            AddTierFormat(table, TierLayer.Bottom, TimescaleUnits.Weeks, "m/d");
            AddTierFormat(table, TierLayer.Bottom, TimescaleUnits.ThirdsOfMonths, "e{B,M,E}");
            AddTierFormat(table, TierLayer.Bottom, TimescaleUnits.Months, "nnn");
            AddTierFormat(table, TierLayer.Bottom, TimescaleUnits.Quarters, "'Qtr' q");
            AddTierFormat(table, TierLayer.Bottom, TimescaleUnits.HalfYears, "'H'h");
            AddTierFormat(table, TierLayer.Bottom, TimescaleUnits.Years, "\\'yy");

            AddTierFormat(table, TierLayer.Middle, TimescaleUnits.Minutes, "i");
            AddTierFormat(table, TierLayer.Middle, TimescaleUnits.Hours, "tt a:ii", "tt a:ii", "a:ii tt", "a:ii tt");
            AddTierFormat(table, TierLayer.Middle, TimescaleUnits.Days, "www nnn d");
            AddTierFormat(table, TierLayer.Middle, TimescaleUnits.Weeks, "nnn d, \\'yy");
            AddTierFormat(table, TierLayer.Middle, TimescaleUnits.ThirdsOfMonths, "nnnn d");
            AddTierFormat(table, TierLayer.Middle, TimescaleUnits.Months, "nnnn");
            AddTierFormat(table, TierLayer.Middle, TimescaleUnits.Quarters, "'올' q{1,2,3,4} '분기'", "q{第一,第二,第三,第四}'季度'", "q{第1,第2,第3,第4}'四半期'", "q{1st,2nd,3rd,4th} 'Quarter'");
            AddTierFormat(table, TierLayer.Middle, TimescaleUnits.HalfYears, "'년' h{상,하}'반기'", "h{上,下}'半年'", "h{上,下}'半期'", "h{1st,2nd} 'Half'");
            AddTierFormat(table, TierLayer.Middle, TimescaleUnits.Years, "yyyy");

            AddTierFormat(table, TierLayer.Top, TimescaleUnits.Minutes, "i");
            AddTierFormat(table, TierLayer.Top, TimescaleUnits.Hours, "tt a:ii", "tt a:ii", "a:ii tt", "a:ii tt");
            AddTierFormat(table, TierLayer.Top, TimescaleUnits.Days, "www nnn d");
            AddTierFormat(table, TierLayer.Top, TimescaleUnits.Weeks, "nnnn d, yyyy");
            AddTierFormat(table, TierLayer.Top, TimescaleUnits.ThirdsOfMonths, "e{B,M,E}");
            AddTierFormat(table, TierLayer.Top, TimescaleUnits.Months, "nnnn yyyy");
            AddTierFormat(table, TierLayer.Top, TimescaleUnits.Quarters, "yyyy'년 올' q{1,2,3,4} '분기'", "yyyy'年'q{第一,第二,第三,第四}'季度'", "yyyy'年' q{第1,第2,第3,第4}'四半期'", "'Qtr' q, yyyy");
            AddTierFormat(table, TierLayer.Top, TimescaleUnits.HalfYears, "'년' h{상,하}'반기'", "h{上,下}'半年'", "h{上,下}'半期'", "h{1st,2nd} 'Half'");
            AddTierFormat(table, TierLayer.Top, TimescaleUnits.Years, "yyyy");
            return table;
        }

        /// <summary>
        /// Builds twelve timescale choices for one tier, each with its unit, count and a label
        /// format translated to the culture. A tier without a case returns twelve null entries.
        /// Each format passed here must appear in the English table for its unit, or
        /// TranslateLabelFormat fails.
        /// </summary>
        internal static TimescaleSpec[] BuildTierSpecs(TierLayer tier, CultureInfo culture)
        {
            TimescaleSpec[] specs = new TimescaleSpec[12];
            switch (tier)
            {
                case TierLayer.Bottom:
                    specs[0] = new TimescaleSpec(TimescaleUnits.Years, 50, TranslateLabelFormat(TimescaleUnits.Years, "yyyy", culture));
                    specs[1] = new TimescaleSpec(TimescaleUnits.HalfYears, 1, TranslateLabelFormat(TimescaleUnits.HalfYears, "'H'h", culture));
                    specs[2] = new TimescaleSpec(TimescaleUnits.Quarters, 1, TranslateLabelFormat(TimescaleUnits.Quarters, "'Qtr' q", culture));
                    specs[3] = new TimescaleSpec(TimescaleUnits.Months, 1, TranslateLabelFormat(TimescaleUnits.Months, "n", culture));
                    specs[4] = new TimescaleSpec(TimescaleUnits.Months, 1, TranslateLabelFormat(TimescaleUnits.Months, "nnn", culture));
                    specs[5] = new TimescaleSpec(TimescaleUnits.Days, 7, TranslateLabelFormat(TimescaleUnits.Days, "d", culture));
                    specs[6] = new TimescaleSpec(TimescaleUnits.Days, 3, TranslateLabelFormat(TimescaleUnits.Days, "d", culture));
                    specs[7] = new TimescaleSpec(TimescaleUnits.Days, 1, TranslateLabelFormat(TimescaleUnits.Days, "w", culture));
                    specs[8] = new TimescaleSpec(TimescaleUnits.Hours, 6, TranslateLabelFormat(TimescaleUnits.Hours, "a tt", culture));
                    specs[9] = new TimescaleSpec(TimescaleUnits.Hours, 2, TranslateLabelFormat(TimescaleUnits.Hours, "a tt", culture));
                    specs[10] = new TimescaleSpec(TimescaleUnits.Minutes, 15, TranslateLabelFormat(TimescaleUnits.Minutes, "i", culture));
                    specs[11] = new TimescaleSpec(TimescaleUnits.Minutes, 1, TranslateLabelFormat(TimescaleUnits.Minutes, "i", culture));
                    break;
                case TierLayer.Middle:
                    specs[0] = new TimescaleSpec(TimescaleUnits.Years, 50, TranslateLabelFormat(TimescaleUnits.Years, "yyyy", culture));
                    specs[1] = new TimescaleSpec(TimescaleUnits.Years, 1, TranslateLabelFormat(TimescaleUnits.Years, "yyyy", culture));
                    specs[2] = new TimescaleSpec(TimescaleUnits.Years, 1, TranslateLabelFormat(TimescaleUnits.Years, "yyyy", culture));
                    specs[3] = new TimescaleSpec(TimescaleUnits.HalfYears, 1, TranslateLabelFormat(TimescaleUnits.HalfYears, "'Half' h, yyyy", culture));
                    specs[4] = new TimescaleSpec(TimescaleUnits.Quarters, 1, TranslateLabelFormat(TimescaleUnits.Quarters, "'Qtr' q, yyyy", culture));
                    specs[5] = new TimescaleSpec(TimescaleUnits.Months, 1, TranslateLabelFormat(TimescaleUnits.Months, "nnn \\'yy", culture));
                    specs[6] = new TimescaleSpec(TimescaleUnits.Months, 1, TranslateLabelFormat(TimescaleUnits.Months, "nnnn yyyy", culture));
                    specs[7] = new TimescaleSpec(TimescaleUnits.Weeks, 1, TranslateLabelFormat(TimescaleUnits.Weeks, "nnn d, \\'yy", culture));
                    specs[8] = new TimescaleSpec(TimescaleUnits.Days, 1, TranslateLabelFormat(TimescaleUnits.Days, "www nnn d", culture));
                    specs[9] = new TimescaleSpec(TimescaleUnits.Days, 1, TranslateLabelFormat(TimescaleUnits.Days, "www nnn d", culture));
                    specs[10] = new TimescaleSpec(TimescaleUnits.Hours, 1, TranslateLabelFormat(TimescaleUnits.Hours, "www nnn d, a tt", culture));
                    specs[11] = new TimescaleSpec(TimescaleUnits.Hours, 1, TranslateLabelFormat(TimescaleUnits.Hours, "www nnn d, a tt", culture));
                    break;
                case TierLayer.Top:
                    specs[0] = new TimescaleSpec(TimescaleUnits.Years, 50, TranslateLabelFormat(TimescaleUnits.Years, "yyyy", culture));
                    specs[1] = new TimescaleSpec(TimescaleUnits.Years, 10, TranslateLabelFormat(TimescaleUnits.Years, "yyyy", culture));
                    specs[2] = new TimescaleSpec(TimescaleUnits.Years, 5, TranslateLabelFormat(TimescaleUnits.Years, "yyyy", culture));
                    specs[3] = new TimescaleSpec(TimescaleUnits.Years, 1, TranslateLabelFormat(TimescaleUnits.Years, "yyyy", culture));
                    specs[4] = new TimescaleSpec(TimescaleUnits.Years, 1, TranslateLabelFormat(TimescaleUnits.Years, "yyyy", culture));
                    specs[5] = new TimescaleSpec(TimescaleUnits.Years, 1, TranslateLabelFormat(TimescaleUnits.Years, "yyyy", culture));
                    specs[6] = new TimescaleSpec(TimescaleUnits.Quarters, 1, TranslateLabelFormat(TimescaleUnits.Quarters, "'Qtr' q, yyyy", culture));
                    specs[7] = new TimescaleSpec(TimescaleUnits.Months, 1, TranslateLabelFormat(TimescaleUnits.Months, "nnnn yyyy", culture));
                    specs[8] = new TimescaleSpec(TimescaleUnits.Weeks, 1, TranslateLabelFormat(TimescaleUnits.Weeks, "nnnn d, yyyy", culture));
                    specs[9] = new TimescaleSpec(TimescaleUnits.Weeks, 1, TranslateLabelFormat(TimescaleUnits.Weeks, "nnnn d, yyyy", culture));
                    specs[10] = new TimescaleSpec(TimescaleUnits.Days, 1, TranslateLabelFormat(TimescaleUnits.Days, "www nnn d", culture));
                    specs[11] = new TimescaleSpec(TimescaleUnits.Days, 1, TranslateLabelFormat(TimescaleUnits.Days, "www nnn d", culture));
                    break;
            }
            return specs;
        }

        /// <summary>
        /// Looks up the English format's position and returns the entry at that position for the
        /// culture. A format missing from the en-US list gives -1, and the indexer then throws. A
        /// new en-US CultureInfo is created on each call.
        /// </summary>
        internal static string TranslateLabelFormat(TimescaleUnits units, string format, CultureInfo culture)
        {
            int index = GetLabelFormats(units, new CultureInfo("en-US")).IndexOf(format);
            return GetLabelFormats(units, culture)[index];
        }

        /// <summary>
        /// Returns the tier's default format in the culture's language, falling back to the English
        /// entry when that language has none. The tier and unit must be among those
        /// CreateTierFormats adds.
        /// </summary>
        internal static string GetTierFormat(TimescaleUnits units, TierLayer tier, CultureInfo culture)
        {
            if (tierFormats == null)
            {
                tierFormats = CreateTierFormats();
            }
            // Only the first two letters of the culture name are used, so "ja-JP" looks up "ja". A
            // shorter name, such as the invariant culture's empty one, is used whole and then
            // falls back to English.
            string language = culture.Name.Length >= 2 ? culture.Name.Substring(0, 2) : culture.Name;
            string key = tier.ToString() + units.ToString() + language;
            if (tierFormats.ContainsKey(key))
            {
                return tierFormats[key].ToString();
            }
            string defaultKey = tier.ToString() + units.ToString() + "en";
            return tierFormats[defaultKey].ToString();
        }

        /// <summary>
        /// Finds the widest text the format produces by sampling dates, caches that text and
        /// returns its width in the given font. The result is never below 18.
        /// </summary>
        internal static int MeasureLongestLabel(string format, Font font, CultureInfo culture)
        {
            if (longestLabels == null)
            {
                longestLabels = new Dictionary<string, string>();
            }
            string longest = "";
            // The key has no font in it: the widest sample is chosen with the font of the first
            // call, and later calls only measure that stored text with their own font.
            string key = format + culture.Name;
            if (longestLabels.ContainsKey(key))
            {
                longest = longestLabels[key];
            }
            else
            {
                DateTime date = DateTime.Now;
                int maxWidth = 0;
                // Samples 365 dates starting from now. Each step adds a day, an hour and a minute,
                // so the weekday, month, hour and minute all vary across the samples.
                for (int i = 1; i < 366; i++)
                {
                    date = date.AddDays(1d);
                    date = date.AddHours(1d);
                    date = date.AddMinutes(1d);
                    string text = FormatDate(date, format, culture);
                    int width = System.Windows.Forms.TextRenderer.MeasureText(text, font).Width;
                    if (width > maxWidth)
                    {
                        longest = text;
                        maxWidth = width;
                    }
                }
                longestLabels[key] = longest;
            }
            return Math.Max(System.Windows.Forms.TextRenderer.MeasureText(longest, font).Width, 18);
        }

        /// <summary>
        /// Pixels per day of timeline. For example, a 60-pixel widest label with Weeks and amount 1
        /// (7 days) gives about 8.57. Because ToTimeSpan uses fixed day counts, units of months and
        /// longer are approximate.
        /// </summary>
        internal static double GetLabelDensity(TimescaleUnits units, int amount, string format, Font font, CultureInfo culture)
        {
            int width = MeasureLongestLabel(format, font, culture);
            double days = ToTimeSpan(units, amount).TotalDays;
            return width / days;
        }

        /// <summary>
        /// Number of days from firstDay forward to day, in the range 0 to 6, with both given as
        /// DayOfWeek numbers where 0 is Sunday. Example: day 0 with firstDay 1 gives 6.
        /// </summary>
        internal static int DayOfWeekDifference(int day, int firstDay)
        {
            day -= firstDay;
            if (day < 0)
            {
                day += 7;
            }
            return day;
        }

        /// <summary>
        /// Midnight of the most recent firstDayOfWeek on or before date. Example: with
        /// firstDayOfWeek 1, Wednesday (3) moves back 2 days to Monday. With firstDayOfWeek 5, the
        /// value becomes -2, so Wednesday moves back 5 days to the previous Friday.
        /// </summary>
        internal static DateTime GetStartOfWeek(DateTime date, int firstDayOfWeek)
        {
            DateTime day = new DateTime(date.Year, date.Month, date.Day);
            int dayOfWeek = (int)day.DayOfWeek;
            if (firstDayOfWeek > dayOfWeek)
            {
                firstDayOfWeek -= 7;
            }
            if (firstDayOfWeek < dayOfWeek)
            {
                day = day.AddDays(firstDayOfWeek - dayOfWeek);
            }
            return day.Date;
        }

        /// <summary>
        /// dayOfWeek follows DayOfWeek numbering (0 is Sunday). Anything outside 0 to 6 gives null.
        /// </summary>
        internal static DayWorkingTimes GetDayWorkingTimes(BaseWorkWeek week, int dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case 0:
                    return week.SundayTimes;
                case 1:
                    return week.MondayTimes;
                case 2:
                    return week.TuesdayTimes;
                case 3:
                    return week.WednesdayTimes;
                case 4:
                    return week.ThursdayTimes;
                case 5:
                    return week.FridayTimes;
                case 6:
                    return week.SaturdayTimes;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts a DayOfWeek number to the flag used in the DefaultDaysOff mask. Out-of-range
        /// values give WeekDays.None.
        /// </summary>
        internal static WeekDays ToWeekDays(int dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case 0:
                    return WeekDays.Sunday;
                case 1:
                    return WeekDays.Monday;
                case 2:
                    return WeekDays.Tuesday;
                case 3:
                    return WeekDays.Wednesday;
                case 4:
                    return WeekDays.Thursday;
                case 5:
                    return WeekDays.Friday;
                case 6:
                    return WeekDays.Saturday;
                default:
                    return WeekDays.None;
            }
        }

        /// <summary>
        /// Numbers calendar periods consecutively, so that GetPeriodStart can recover a period's
        /// first day. Units without a case (Minutes, Hours, Days, Weeks) give 0.
        /// </summary>
        internal static int GetPeriodIndex(TimescaleUnits units, DateTime date)
        {
            int index = 0;
            switch (units)
            {
                case TimescaleUnits.ThirdsOfMonths:
                    index = date.Day;
                    index = index <= 10 ? 0 : index <= 20 ? 1 : 2;
                    // Three slots per month: March 15, 2024 gives (2024 * 12 + 2) * 3 + 1 = 72871.
                    index += (date.Year * 12 + date.Month - 1) * 3;
                    break;
                case TimescaleUnits.Months:
                    index = date.Year * 12 + date.Month - 1;
                    break;
                case TimescaleUnits.Quarters:
                    index = (date.Year << 2) + (date.Month - 1) / 3;
                    break;
                case TimescaleUnits.HalfYears:
                    index = (date.Year << 1) + (date.Month - 1) / 6;
                    break;
                case TimescaleUnits.Years:
                    index = date.Year;
                    break;
            }
            return index;
        }

        /// <summary>
        /// Inverse of GetPeriodIndex. 72871 for ThirdsOfMonths gives year 72871 / 36 = 2024, month
        /// (24290 % 12) + 1 = 3 and day 1 * 10 + 1 = 11, that is March 11, 2024. Units without a
        /// case give DateTime.MinValue.
        /// </summary>
        internal static DateTime GetPeriodStart(TimescaleUnits units, int index)
        {
            switch (units)
            {
                case TimescaleUnits.ThirdsOfMonths:
                    return new DateTime(index / 36, index / 3 % 12 + 1, index % 3 * 10 + 1);
                case TimescaleUnits.Months:
                    return new DateTime(index / 12, index % 12 + 1, 1);
                case TimescaleUnits.Quarters:
                    return new DateTime(index >> 2, (index & 3) * 3 + 1, 1);
                case TimescaleUnits.HalfYears:
                    return new DateTime(index >> 1, (index & 1) * 6 + 1, 1);
                case TimescaleUnits.Years:
                    return new DateTime(index, 1, 1);
                default:
                    return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Goes through minutes: the value is first turned into minutes using the schedule's hours
        /// per day, hours per week and days per month, then divided into the target unit. Minutes,
        /// and any unit without a case, pass through unscaled. Example: with HoursPerDay 8, 2 days
        /// becomes 960 minutes, which is 16 hours.
        /// </summary>
        internal static double ConvertDuration(Schedule schedule, double value, DurationUnits fromUnits, DurationUnits toUnits)
        {
            if (fromUnits == toUnits)
            {
                return value;
            }
            switch (fromUnits)
            {
                case DurationUnits.Hours:
                    value *= 60d;
                    break;
                case DurationUnits.Days:
                    value = value * schedule.HoursPerDay * 60d;
                    break;
                case DurationUnits.Weeks:
                    value = value * schedule.HoursPerWeek * 60d;
                    break;
                case DurationUnits.Months:
                    value = value * schedule.HoursPerDay * (schedule.DaysPerMonth * 60);
                    break;
            }
            switch (toUnits)
            {
                case DurationUnits.Hours:
                    value /= 60d;
                    break;
                case DurationUnits.Days:
                    value /= schedule.HoursPerDay * 60d;
                    break;
                case DurationUnits.Weeks:
                    value /= schedule.HoursPerWeek * 60d;
                    break;
                case DurationUnits.Months:
                    value /= schedule.HoursPerDay * (schedule.DaysPerMonth * 60);
                    break;
            }
            return value;
        }

        /// <summary>
        /// Counts working minutes from start to finish one calendar day at a time and expresses the
        /// total in units. Seconds are ignored. A finish at or before start gives 0.
        /// </summary>
        internal static double GetWorkingDuration(CustomCalendar calendar, Schedule schedule, DurationUnits units, DateTime start, DateTime finish)
        {
            if (finish <= start)
            {
                return 0d;
            }
            DateTime firstDay = start.Date;
            // Index of the last day touched, counted in whole days from start's midnight. Example:
            // start Monday 09:30 and finish Tuesday 11:00 give 1, so Monday counts from minute 570
            // to 1440 and Tuesday from 0 to 660.
            int lastDayIndex = RoundToInt(Math.Floor(finish.Subtract(firstDay).TotalDays));
            int minutes = 0;
            for (int i = 0; i <= lastDayIndex; i++)
            {
                DateTime day = firstDay.AddDays(i);
                int fromMinute = 0;
                if (i == 0)
                {
                    fromMinute = start.Hour * 60 + start.Minute;
                }
                int toMinute = 1440;
                if (i == lastDayIndex)
                {
                    toMinute = finish.Hour * 60 + finish.Minute;
                }
                // Each day is limited to its from/to minute window; intermediate days use the full
                // 0-1440 window.
                minutes += GetWorkingMinutes(day, calendar, schedule, fromMinute, toMinute);
            }
            switch (units)
            {
                case DurationUnits.Months:
                    return minutes / (schedule.DaysPerMonth * schedule.HoursPerDay * 60d);
                case DurationUnits.Weeks:
                    return minutes / (schedule.HoursPerWeek * 60d);
                case DurationUnits.Days:
                    return minutes / (schedule.HoursPerDay * 60d);
                case DurationUnits.Hours:
                    return minutes / 60d;
                default:
                    return minutes;
            }
        }

        /// <summary>
        /// Works in whole minutes and returns date unchanged for a zero duration. The loop stops
        /// after 30000 steps even if minutes remain, so a calendar with no working time cannot keep
        /// it going forever.
        /// </summary>
        internal static DateTime SubtractWorkingDuration(CustomCalendar calendar, Schedule schedule, DateTime date, double duration, DurationUnits units)
        {
            int minutes = RoundToInt(ConvertDuration(schedule, duration, units, DurationUnits.Minutes));
            if (minutes == 0)
            {
                return date;
            }
            DateTime result = date;
            // The counter starts one above the requested minutes and steps continue only while it
            // is above 1. When it ends at exactly 0, the result is pulled back by one minute.
            minutes++;
            for (int i = 0; minutes > 1 && i < 30000; i++)
            {
                ConsumeWorkingMinutesForward(ref result, ref minutes, calendar, schedule);
            }
            if (minutes != 0)
            {
                return result;
            }
            return result.AddMinutes(-1d);
        }

        /// <summary>
        /// Steps with ConsumeWorkingMinutesBackward until the rounded minutes are used up, for at
        /// most 30000 steps. A zero or negative duration returns date unchanged.
        /// </summary>
        internal static DateTime AddWorkingDuration(CustomCalendar calendar, Schedule schedule, DateTime date, double duration, DurationUnits units)
        {
            int minutes = RoundToInt(ConvertDuration(schedule, duration, units, DurationUnits.Minutes));
            DateTime result = date;
            for (int i = 0; minutes > 0 && i < 30000; i++)
            {
                ConsumeWorkingMinutesBackward(ref result, ref minutes, calendar, schedule);
            }
            return result;
        }

        /// <summary>
        /// Offsets by working days on the task's calendar: a positive count steps forward and a
        /// negative count steps backward by its absolute value. Days are turned into minutes with
        /// the schedule's HoursPerDay before stepping.
        /// </summary>
        internal static DateTime OffsetByWorkingDays(Task task, Schedule schedule, DateTime date, double days)
        {
            CustomCalendar calendar = task.Calendar;
            int minutes = RoundToInt(ConvertDuration(schedule, days, DurationUnits.Days, DurationUnits.Minutes));
            bool backward = false;
            if (minutes < 0)
            {
                backward = true;
                minutes = -minutes;
            }
            for (int i = 0; minutes > 0 && i < 30000; i++)
            {
                if (!backward)
                {
                    ConsumeWorkingMinutesForward(ref date, ref minutes, calendar, schedule);
                }
                else
                {
                    ConsumeWorkingMinutesBackward(ref date, ref minutes, calendar, schedule);
                }
            }
            return date;
        }

        /// <summary>
        /// ThirdsOfMonths maps to Days. Months and every longer or unlisted unit map to Months.
        /// </summary>
        internal static DurationUnits ToDurationUnits(TimescaleUnits units)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return DurationUnits.Minutes;
                case TimescaleUnits.Hours:
                    return DurationUnits.Hours;
                case TimescaleUnits.Days:
                case TimescaleUnits.ThirdsOfMonths:
                    return DurationUnits.Days;
                case TimescaleUnits.Weeks:
                    return DurationUnits.Weeks;
                default:
                    return DurationUnits.Months;
            }
        }

        /// <summary>
        /// Uses fixed day counts for the calendar-based units (10, 31, 91, 183 and 366 days per
        /// unit), so the spans are approximate. Years and any unit without a case use the 366-day
        /// count.
        /// </summary>
        internal static TimeSpan ToTimeSpan(TimescaleUnits units, int amount)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return TimeSpan.FromMinutes(amount);
                case TimescaleUnits.Hours:
                    return TimeSpan.FromHours(amount);
                case TimescaleUnits.Days:
                    return TimeSpan.FromDays(amount);
                case TimescaleUnits.Weeks:
                    return TimeSpan.FromDays(amount * 7);
                case TimescaleUnits.ThirdsOfMonths:
                    return TimeSpan.FromDays(10f * amount);
                case TimescaleUnits.Months:
                    return TimeSpan.FromDays(31f * amount);
                case TimescaleUnits.Quarters:
                    return TimeSpan.FromDays(91f * amount);
                case TimescaleUnits.HalfYears:
                    return TimeSpan.FromDays(183 * amount);
                default:
                    return TimeSpan.FromDays(366 * amount);
            }
        }

        /// <summary>
        /// Working minutes of one day within [fromMinute, toMinute]. The first source that applies
        /// wins: the calendar's exceptions, then the schedule's exceptions, then the calendar's
        /// work week for the date, then the schedule's default work week, and finally the default
        /// working times unless the day is a default day off.
        /// </summary>
        private static int GetWorkingMinutes(DateTime date, CustomCalendar calendar, Schedule schedule, int fromMinute, int toMinute)
        {
            int dayOfWeek = (int)date.DayOfWeek;
            bool honorDefaults = true;
            DayWorkingTimes times;
            WeekDays day;
            // Within each exception collection the first match wins, so collection order decides
            // between overlapping exceptions.
            if (calendar != null)
            {
                foreach (CalendarException exception in calendar.CalendarExceptions)
                {
                    if (exception.a(date, dayOfWeek))
                    {
                        return ((WorkingTimes)exception).a(fromMinute, toMinute);
                    }
                }
                honorDefaults = calendar.HonorDefaultExceptions;
            }
            // A calendar can opt out of the schedule's exceptions through HonorDefaultExceptions;
            // with no calendar they always apply.
            if (honorDefaults)
            {
                foreach (CalendarException exception in schedule.CalendarExceptions)
                {
                    if (exception.a(date, dayOfWeek))
                    {
                        return ((WorkingTimes)exception).a(fromMinute, toMinute);
                    }
                }
            }
            times = null;
            // Only the first work week whose date range covers the day is used, and a day left at
            // DayTimesKind.Default falls through to the schedule.
            if (calendar != null)
            {
                WorkWeekCollection weeks = calendar.WorkWeeks;
                for (int i = 0; i < weeks.Count; i++)
                {
                    WorkWeek week = weeks[i];
                    if (week.StartDate <= date && week.FinishDate >= date)
                    {
                        times = GetDayWorkingTimes(week, dayOfWeek);
                        break;
                    }
                }
                if (times != null && times.DayTimesKind != DayTimesKind.Default)
                {
                    return times.a(fromMinute, toMinute);
                }
            }
            // The schedule's default week is expected to have day times for every weekday.
            times = GetDayWorkingTimes(schedule.DefaultWorkWeek, dayOfWeek);
            if (times.DayTimesKind != DayTimesKind.Default)
            {
                return times.a(fromMinute, toMinute);
            }
            // The day counts as a working day only when its flag is not set in DefaultDaysOff.
            day = ToWeekDays(dayOfWeek);
            if ((schedule.DefaultDaysOff & day) != day)
            {
                return schedule.DefaultWorkingTimes.a(fromMinute, toMinute);
            }
            return 0;
        }

        /// <summary>
        /// One step of walking working time forward from date. It uses the same source order as
        /// GetWorkingMinutes, and whichever source applies updates date and minutes for that day.
        /// </summary>
        private static void ConsumeWorkingMinutesForward(ref DateTime date, ref int minutes, CustomCalendar calendar, Schedule schedule)
        {
            DateTime day = date.Date;
            int dayOfWeek = (int)day.DayOfWeek;
            bool honorDefaults = true;
            DayWorkingTimes times;
            WeekDays weekDay;
            if (calendar != null)
            {
                foreach (CalendarException exception in calendar.CalendarExceptions)
                {
                    if (exception.a(day, dayOfWeek))
                    {
                        exception.a(ref date, ref minutes, day);
                        return;
                    }
                }
                honorDefaults = calendar.HonorDefaultExceptions;
            }
            if (honorDefaults)
            {
                foreach (CalendarException exception in schedule.CalendarExceptions)
                {
                    if (exception.a(day, dayOfWeek))
                    {
                        exception.a(ref date, ref minutes, day);
                        return;
                    }
                }
            }
            times = null;
            if (calendar != null)
            {
                WorkWeekCollection weeks = calendar.WorkWeeks;
                for (int i = 0; i < weeks.Count; i++)
                {
                    WorkWeek week = weeks[i];
                    if (week.StartDate <= day && week.FinishDate >= day)
                    {
                        times = GetDayWorkingTimes(week, dayOfWeek);
                        break;
                    }
                }
                if (times != null && times.DayTimesKind != DayTimesKind.Default)
                {
                    times.a(ref date, ref minutes, day);
                    return;
                }
            }
            times = GetDayWorkingTimes(schedule.DefaultWorkWeek, dayOfWeek);
            if (times.DayTimesKind != DayTimesKind.Default)
            {
                times.a(ref date, ref minutes, day);
                return;
            }
            weekDay = ToWeekDays(dayOfWeek);
            if ((schedule.DefaultDaysOff & weekDay) != weekDay)
            {
                schedule.DefaultWorkingTimes.a(ref date, ref minutes, day);
                return;
            }
            // A default day off uses no minutes and moves date to the next midnight, so the
            // caller's loop goes on with the following day.
            date = date.AddDays(1d).Date;
        }

        /// <summary>
        /// Backward counterpart of ConsumeWorkingMinutesForward, using the same source order.
        /// </summary>
        private static void ConsumeWorkingMinutesBackward(ref DateTime date, ref int minutes, CustomCalendar calendar, Schedule schedule)
        {
            // The day is taken from one second before date, so a date at exactly midnight is
            // treated as the end of the previous day.
            DateTime day = date.AddSeconds(-1d).Date;
            int dayOfWeek = (int)day.DayOfWeek;
            bool honorDefaults = true;
            DayWorkingTimes times;
            WeekDays weekDay;
            if (calendar != null)
            {
                foreach (CalendarException exception in calendar.CalendarExceptions)
                {
                    if (exception.a(day, dayOfWeek))
                    {
                        exception.b(ref date, ref minutes, day);
                        return;
                    }
                }
                honorDefaults = calendar.HonorDefaultExceptions;
            }
            if (honorDefaults)
            {
                foreach (CalendarException exception in schedule.CalendarExceptions)
                {
                    if (exception.a(day, dayOfWeek))
                    {
                        exception.b(ref date, ref minutes, day);
                        return;
                    }
                }
            }
            times = null;
            if (calendar != null)
            {
                WorkWeekCollection weeks = calendar.WorkWeeks;
                for (int i = 0; i < weeks.Count; i++)
                {
                    WorkWeek week = weeks[i];
                    if (week.StartDate <= day && week.FinishDate >= day)
                    {
                        times = GetDayWorkingTimes(week, dayOfWeek);
                        break;
                    }
                }
                if (times != null && times.DayTimesKind != DayTimesKind.Default)
                {
                    times.b(ref date, ref minutes, day);
                    return;
                }
            }
            times = GetDayWorkingTimes(schedule.DefaultWorkWeek, dayOfWeek);
            if (times.DayTimesKind != DayTimesKind.Default)
            {
                times.b(ref date, ref minutes, day);
                return;
            }
            weekDay = ToWeekDays(dayOfWeek);
            if ((schedule.DefaultDaysOff & weekDay) != weekDay)
            {
                schedule.DefaultWorkingTimes.b(ref date, ref minutes, day);
                return;
            }
            // A default day off uses no minutes and moves date back to that day's midnight, so the
            // next step starts on the day before.
            date = day;
        }

        internal static DateTime ClampToDateRange(DateTime date)
        {
            if (date < DateTime.MinValue)
            {
                date = DateTime.MinValue;
            }
            if (date > DateTime.MaxValue)
            {
                date = DateTime.MaxValue;
            }
            return date;
        }

        /// <summary>
        /// Always throws; it never returns normally.
        /// </summary>
        internal static void ThrowArgumentOutOfRange(string paramName, string message)
        {
            throw new ArgumentOutOfRangeException(paramName, message);
        }

        /// <summary>
        /// Where one unit's run sits in the original duration pattern, as recorded by
        /// FormatDurationText and read back by ParseDurationText.
        /// </summary>
        internal class PatternSpan
        {
            internal int StartIndex;
            internal int Length;
        }

        /// <summary>
        /// Gregorian calendar whose day of year counts from the first day of the fiscal start month
        /// instead of January 1.
        /// </summary>
        private class FiscalCalendar : GregorianCalendar
        {
            private FirstMonthOfFY firstMonth = FirstMonthOfFY.January;

            public FiscalCalendar(FirstMonthOfFY firstMonth)
            {
                this.firstMonth = firstMonth;
            }

            /// <summary>
            /// Example: with firstMonth converting to 4, February 10, 2021 has base day 41. The
            /// fiscal year began on April 1, 2020, day 92 of that leap year, and 366 is added for
            /// 2020's length, giving 41 + 366 - 92 + 1 = 316. With a January start the base value
            /// is returned unchanged.
            /// </summary>
            public override int GetDayOfYear(DateTime time)
            {
                int firstDay = 1;
                int dayOfYear = base.GetDayOfYear(time);
                if (firstMonth != FirstMonthOfFY.January)
                {
                    if (time.Month >= (int)firstMonth)
                    {
                        firstDay = new DateTime(time.Year, (int)firstMonth, 1).DayOfYear;
                    }
                    else
                    {
                        firstDay = new DateTime(time.Year - 1, (int)firstMonth, 1).DayOfYear;
                        dayOfYear += new DateTime(time.Year - 1, 12, 31).DayOfYear;
                    }
                }
                return dayOfYear - firstDay + 1;
            }
        }
    }
}
