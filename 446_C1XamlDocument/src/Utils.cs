/*
 * Helpers for the document code: placing an image inside a rectangle, turning loosely typed values
 * into numbers or booleans, and formatting a value with a format string for display.
 * FormatValueTalleRen is the entry to the formatting path. It handles null, date-part codes,
 * string sections, case and '@' masks itself, renames VB-style format names, and passes what is
 * left to the nested Strings.Format, which uses Conversions for its named styles. AlignImage works
 * out the drawn image size and hands each axis to AlignDir for an offset and a repeat count. The
 * remaining members stand alone: stream copying, resource lookup, text search, binary search,
 * flags and owned-object assignment, over static tables that no shown method changes after type
 * initialization.
 */
using System;
using System.Resources;
using System.Reflection;
using System.IO;
using System.Collections;
using System.Threading.Tasks;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Text;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using C1.BarCode;
using C1.Xaml;

namespace C1.Xaml.Document
{
	/// <summary>
	/// The <see cref="Utils"/> class contains useful static methods and fields.
	/// </summary>
	public static class Utils
	{

		#region Images

		/// <summary>
		/// Angles in radians, stored as float constants.
		/// </summary>
		internal const float sAngle45 = (float)(Math.PI / 4.0);
		internal const float sAngle90 = (float)(Math.PI / 2.0);
		/// <summary>
		/// Cosine and sine of 45 degrees, both about 0.7071, computed once at type initialization.
		/// </summary>
		internal static readonly double sCos45 = Math.Cos(sAngle45);
		internal static readonly double sSin45 = Math.Sin(sAngle45);

		/// <summary>
		/// Result of AlignImage: ImageSize is the drawn size of one copy of the image,
		/// OffsetX/OffsetY place the first copy relative to the align rectangle's origin, and
		/// RepeatX/RepeatY count the copies along each axis (1 when that axis is not tiled).
		/// </summary>
		internal struct ImageAlignInfo
		{
			public Size ImageSize;
			public double OffsetX;
			public int RepeatX;
			public double OffsetY;
			public int RepeatY;
		}

		/// <summary>
		/// AlignImage casts AlignHorz and AlignVert straight to this enum, so their numeric values
		/// must follow the order Min, Center, Max.
		/// </summary>
		enum ImageAlignBaseEnum { Min, Center, Max }

		/// <summary>
		/// Positions one axis. A tiled axis starts at 0 and repeats enough copies to cover the
		/// space, counting a partial copy at the end. An untiled axis draws one copy, shifted to
		/// center or to the far edge; the offset is negative when the image is longer than the
		/// space. Min, and any value outside the enum, gives offset 0.
		/// </summary>
		private static void AlignDir(double length, double space, ImageAlignBaseEnum align, bool tile,
			out double offset, out int repeat)
		{
			if (tile)
			{
				offset = 0.0;
				// Whole copies plus one more if any space is left over. Length 30 in space 100:
				// 100/30 truncates to 3 and IEEERemainder(100, 30) is 10, so repeat is 4. Length
				// 30 in space 90: 3 plus 0, so 3.
				repeat = (int)(space / length) + (Math.IEEERemainder(space, length) == 0 ? 0 : 1);
			}
			else
			{
				repeat = 1;
				switch (align)
				{
					case ImageAlignBaseEnum.Center:
						// Length 30 in space 100 gives offset 35, leaving 35 on each side.
						offset = (space - length) / 2;
						break;
					case ImageAlignBaseEnum.Max:
						offset = (space - length);
						break;
					default:
						offset = 0;
						break;
				}
			}
		}

		#endregion

		public static readonly Point ZeroPoint = new Point(0.0, 0.0);
		public static readonly Size ZeroSize = new Size(0.0, 0.0);
		/// <summary>
		/// FormatValueTalleRen(): the format is applied in a fixed order. A null value with a
		/// sectioned format becomes 0. An empty format gives the plain text. Single-letter date
		/// parts come next, then the empty/non-empty string sections, case and '@' masks, named VB
		/// formats, and finally Strings.Format.
		/// </summary>
		public static readonly Rect ZeroRect = new Rect(0.0, 0.0, 0.0, 0.0);

		/// <summary>
		/// Number format that uses '.' as both the number and the currency decimal separator,
		/// whatever the culture; every other setting keeps the NumberFormatInfo defaults.
		/// </summary>
		internal static NumberFormatInfo FloatFormatInfo = new NumberFormatInfo
		{
			NumberDecimalSeparator = ".",
			CurrencyDecimalSeparator = ".",
		};

		/// <summary>
		/// Text for diagnostics: the value followed by its runtime type's full name in parentheses,
		/// so boxed 5 gives "5(System.Int32)". Null gives "NULL".
		/// </summary>
		internal static string ValueToString(object value)
		{
			if (IsNull(value))
				return "NULL";
			return string.Format("{0}({1})", value, value.GetType().FullName);
		}

		/// <summary>
		/// ResolutionScale values are percentages, so 140 becomes 1.4 on both axes. If no display
		/// information is available, or the scale is Invalid, both factors are 1.
		/// </summary>
		internal static void GetSystemResolutionScaleFactors(out float x, out float y)
		{
			var di = Windows.Graphics.Display.DisplayInformation.GetForCurrentView();
			if (di == null || di.ResolutionScale == Windows.Graphics.Display.ResolutionScale.Invalid)
				x = y = 1;
			else
				x = y = (float)(int)di.ResolutionScale / 100.0f;
		}

		internal static bool IsWindows8_0OrHigher()
		{
			return (true);
		}

		internal static bool IsWindows8_1OrHigher()
		{
			return (true);
		}

		/// <summary>
		/// Path.Combine throws on a null argument. Here a null on either side returns the other
		/// argument unchanged, and two nulls return null.
		/// </summary>
		internal static string PathCombine(string path1, string path2)
		{
			if (path1 == null)
				return path2;
			else if (path2 == null)
				return path1;
			return System.IO.Path.Combine(path1, path2);
		}

		/// <summary>
		/// Guessed totals for work whose real size is unknown, in ascending order;
		/// GetVirtualProgressComplete depends on that order.
		/// </summary>
		static int[] s_VirtualProgressSteps =
		{
			100,
			1000,
			10000,
			100000,
		};
		/// <summary>
		/// Estimates the fraction done by taking the first step at or above the iteration as the
		/// total. Iteration 50 gives 50/100 = 0.5, iteration 150 gives 150/1000 = 0.15, and
		/// iteration 100 gives 1.0. Past 100000 the total becomes int.MaxValue. The estimate drops
		/// each time a step is passed: 101 gives 0.101.
		/// </summary>
		internal static double GetVirtualProgressComplete(int iteration)
		{
			int step = 0;
			while (step < s_VirtualProgressSteps.Length && iteration > s_VirtualProgressSteps[step])
				++step;
			int maxIteration = step < s_VirtualProgressSteps.Length ? s_VirtualProgressSteps[step] : int.MaxValue;
			return (double)iteration / maxIteration;
		}

		#region Public utility functions

		/// <summary>
		/// Gets a value indicating if two Size objects represent the same paper size (compared in whole millimeters).
		/// </summary>
		/// <param name="size1">The first size in 0.1 mm .</param>
		/// <param name="size2">The second size in 0.1 mm .</param>
		/// <returns>True if the two sizes represent the same paper size (ex, A4). False otherwise.</returns>
		public static bool SamePaperSizes(Size size1, Size size2)
		{
			// Each size is divided by 10 and truncated, not rounded. Widths 2100 and 2109 both
			// become 210 and match, but 2099 becomes 209 and does not match 2100.
			return (int)(size1.Width / 10.0) == (int)(size2.Width / 10.0) &&
				(int)(size1.Height / 10.0) == (int)(size2.Height / 10.0);
		}

		/// <summary>
		/// Copies all the bytes from one stream to another.
		/// </summary>
		/// <param name="src">Source stream</param>
		/// <param name="dst">Destination stream</param>
		public static void CopyStream(Stream src, Stream dst)
		{
			// Copies in 16 KB chunks from each stream's current position until Read returns 0.
			// Neither stream is rewound, flushed or closed here.
			byte[] buff = new byte[16384];
			while (true)
			{
				int read = src.Read(buff, 0, buff.Length);
				if (0 == read)
					break;
				dst.Write(buff, 0, read);
			}
		}

		/// <summary>
		/// Returns an image stored as embedded resource inside an assembly.
		/// </summary>
		/// <param name="asmb">Assembly containg the resource.</param>
		/// <param name="resName">Name of the resource.</param>
		/// <returns>An image inside the assembly.</returns>
		public static C1Image GetResourceImage(Assembly asmb, string resName)
		{
			// The resource stream is disposed as soon as the C1Image constructor returns. No
			// matching resource gives null.
			var stream = GetResourceStream(asmb, resName);
			if (stream == null)
				return null;
			using (stream)
				return new C1Image(stream);
		}

		public static Stream GetResourceStream(Assembly asmb, string resName)
		{
			// Matches by suffix and returns the first name that ends with resName, in the order
			// GetManifestResourceNames lists them, so a short name can match more than one
			// resource. The caller owns the returned stream.
			var resNames = asmb.GetManifestResourceNames();
			foreach (var name in resNames)
				if (name.EndsWith(resName))
					return asmb.GetManifestResourceStream(name);
			return null;
		}
		#endregion

		#region Internal functions

		/// <summary>
		/// Stretching both axes with KeepAspectRatio scales by the smaller ratio: a 200x100 image
		/// in a 100x100 rectangle gets min(0.5, 1) = 0.5 and becomes 100x50. Stretching both
		/// without the aspect ratio fills the rectangle. Stretching one axis sets only that axis to
		/// the rectangle size, keeps the other at its natural size, and ignores KeepAspectRatio.
		/// Offsets and tiling are then computed from the resulting size.
		/// </summary>
		internal static ImageAlignInfo AlignImage(
			Size imageSize, IImageAlign align, Rect alignRect)
		{
			ImageAlignInfo info = new ImageAlignInfo();

			info.ImageSize.Width = imageSize.Width;
			info.ImageSize.Height = imageSize.Height;
			if (align.StretchHorz && align.StretchVert)
				if (align.KeepAspectRatio)
				{
					var scale = Math.Min(alignRect.Width / imageSize.Width, alignRect.Height / imageSize.Height);
					info.ImageSize.Width = imageSize.Width * scale;
					info.ImageSize.Height = imageSize.Height * scale;
				}
				else
				{
					info.ImageSize.Width = alignRect.Width;
					info.ImageSize.Height = alignRect.Height;
				}
			else
			{
				if (align.StretchVert)
					info.ImageSize.Height = alignRect.Height;
				if (align.StretchHorz)
					info.ImageSize.Width = alignRect.Width;
			}

			double offset; int repeat;
			AlignDir(info.ImageSize.Width, alignRect.Width, (ImageAlignBaseEnum)align.AlignHorz, align.TileHorz,
				out offset, out repeat);
			info.OffsetX = offset;
			info.RepeatX = repeat;

			AlignDir(info.ImageSize.Height, alignRect.Height, (ImageAlignBaseEnum)align.AlignVert, align.TileVert,
				out offset, out repeat);
			info.OffsetY = offset;
			info.RepeatY = repeat;

			return info;
		}

		/// <summary>
		/// Tries each conversion in turn. Null gives 0 and returns nullAsZero. Numeric types are
		/// widened. A char gives its code ('A' gives 65). A bool gives -1 for true and 0 for false.
		/// The strings "true" and "false" are matched ignoring case with the culture's comparer.
		/// Anything else is parsed from ToString() with NumberStyles.Any in the given culture. An
		/// empty string fails that parse and returns false with 0.
		/// </summary>
		internal static bool TryCastNumber(object o, CultureInfo cultureInfo, bool nullAsZero, out double value)
		{
			if (IsNull(o))
			{
				value = 0.0;
				return nullAsZero;
			}
			if (TryAsNumber(o, out value))
				return true;
			if (o is char)
			{
				value = (char)o;
				return true;
			}
			if (o is bool)
			{
				value = ((bool)o) ? -1 : 0;
				return true;
			}

			string s = o as string;
			if (!string.IsNullOrEmpty(s))
			{
				if (cultureInfo.CompareInfo.Compare(s, "true", CompareOptions.IgnoreCase) == 0)
				{
					value = -1;
					return true;
				}
				if (cultureInfo.CompareInfo.Compare(s, "false", CompareOptions.IgnoreCase) == 0)
				{
					value = 0;
					return true;
				}
			}

			s = o.ToString();
			if (double.TryParse(s, NumberStyles.Any, cultureInfo, out value))
				return true;
			value = 0.0;
			return false;
		}

		/// <summary>
		/// A null value with a format that has no ';' gives an empty string. With a ';' it is
		/// formatted as 0, so a sectioned format can supply the text for a missing value.
		/// Exceptions from the final formatting step never escape; the format string itself is
		/// returned instead.
		/// </summary>
		internal static string FormatValueTalleRen(string fmt, CultureInfo cultureInfo, object val)
		{
			if (IsNull(val))
			{
				if (fmt == null || fmt.IndexOf(';') < 0)
					return string.Empty;
				val = 0;
			}

			// check for empty format, which is an error
			if (fmt == null || fmt.Length == 0)
			{
				// With no format, a DateTime whose time is exactly midnight shows only its short
				// date; any other time shows date and time.
				if (val is DateTime)
				{
					DateTime dt = (DateTime)val;
					if (dt.TimeOfDay == TimeSpan.Zero)
						return dt.ToShortDateString();
					return dt.ToString();
				}
				return val.ToString();
			}

			// TalleRen formats.
			if (val is DateTime)
			{
				DateTime date = (DateTime)val;
				// These codes apply only when the whole format string is the code. "q" gives the
				// quarter: month 5 gives (5-1)/3+1 = 2. "w" gives the DayOfWeek enum name, which
				// is not localized. "ww" counts weeks from the first day of the year, with Sunday
				// as the first day of the week.
				switch (fmt)
				{
					case "d": return date.Day.ToString(cultureInfo);
					case "y": return date.DayOfYear.ToString(cultureInfo);
					case "h": return date.Hour.ToString(cultureInfo);
					case "n": return date.Minute.ToString(cultureInfo);
					case "m": return date.Month.ToString(cultureInfo);
					case "q": return ((date.Month - 1) / 3 + 1).ToString(cultureInfo);
					case "s": return date.Second.ToString(cultureInfo);
					case "w": return date.DayOfWeek.ToString();
					case "ww":
						int week = cultureInfo.Calendar.GetWeekOfYear(date,
							CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
						return week.ToString(cultureInfo);
					case "yyyy": return date.Year.ToString(cultureInfo);
				}
			}

			// TalleRen (and .NET) check for values separated by ;.
			int splitIdx = fmt.IndexOf(';');
			// A string with a two-part format shows the text after the first ';' literally when
			// the string is empty, and otherwise keeps only the part before it. For the format
			// "@@;none", "" gives "none" and "ab" continues with "@@".
			if (val is string && splitIdx > -1)
			{
				// this format has two variants to select depending on string value:
				// empty and non-empty.
				if (((string)val).Length == 0)
					return fmt.Substring(splitIdx + 1);
				else
					fmt = fmt.Substring(0, splitIdx);
			}

			// '>' is checked before '<', so a format that contains both upper-cases the string.
			if (val is string)
			{
				// additional TalleRens formats for strings.
				if (fmt.IndexOf('>') > -1)
					return val.ToString().ToUpper(cultureInfo);
				else if (fmt.IndexOf('<') > -1)
					return val.ToString().ToLower(cultureInfo);
			}
			// Each '@' takes the next character of the value's text, other characters are copied
			// as they are, a missing character becomes a space, and leftover characters are
			// appended. Format "(@@@) @@@" gives "(123) 45 " for "12345" and "(123) 4567" for
			// "1234567". This applies to any value type, through ToString().
			if (fmt.IndexOf('@') > -1)
			{
				var sb = new System.Text.StringBuilder();
				string s = val.ToString();
				int sIdx = 0;
				for (int f = 0; f < fmt.Length; f++)
				{
					char c = fmt[f];
					if (c == '@')
					{
						c = sIdx < s.Length ? s[sIdx++] : ' ';
					}
					sb.Append(c);
				}
				// append the remaining characters of the value
				if (sIdx < s.Length)
					sb.Append(s.Substring(sIdx));
				return sb.ToString();
			}

			// convert some VB formats to .NET
			if (cultureInfo.CompareInfo.Compare(fmt, "Date", CompareOptions.IgnoreCase) == 0)
				fmt = "Short Date";
			if (cultureInfo.CompareInfo.Compare(fmt, "Time", CompareOptions.IgnoreCase) == 0)
				fmt = "H:mm";
			if (cultureInfo.CompareInfo.Compare(fmt, "Medium Date", CompareOptions.IgnoreCase) == 0)
				fmt = "dd-MMM-yy";
			if (cultureInfo.CompareInfo.Compare(fmt, "$", CompareOptions.IgnoreCase) == 0)
				fmt = "Currency";
			if (cultureInfo.CompareInfo.Compare(fmt, "Percentage", CompareOptions.IgnoreCase) == 0)
				fmt = "Percent";
			if (cultureInfo.CompareInfo.Compare(fmt, "Yes/No", CompareOptions.IgnoreCase) == 0)
				fmt = "True;False";

			// booleans
			if (fmt.IndexOf(';') > 0 && val is bool)
				val = ((bool)val) ? 1 : -1;

			// numbers stored as strings.
			double dval;
			// Numeric text under a '#' pattern is converted to double so the pattern can apply to
			// it: "1234.5" with "#,##0.00" gives "1,234.50" in an English culture. TryCastNumber
			// also accepts "true" here, giving -1.
			if (fmt.IndexOf("#") > -1 && val is string && Utils.TryCastNumber((string)val, cultureInfo, false, out dval))
				val = dval;

            // return formatted value, or the format itself if formatting fails.
            string res = string.Empty;
            // Strings.Format can throw, for example on a pattern the value's type rejects; the
            // format text itself is then shown.
            try
            {
                res = Utils.Strings.Format(val, fmt, cultureInfo);
            }
            catch
            {
                res = fmt;
            }

            return res;
		}
        #endregion

		/// <summary>
		/// Both arguments must be absolute URIs; a relative path makes the Uri constructor throw,
		/// and the method returns null. The result is URI-escaped and uses forward slashes. A base
		/// path without a trailing separator has its last segment treated as a file name, so
		/// "C:\a\b" relative to "C:\a\b\c.txt" resolves against "C:\a\".
		/// </summary>
		public static string GetRelativePath(string basePath, string path)
		{
			try
			{
				var baseUri = new Uri(basePath);
				var pathUri = new Uri(path);
				return baseUri.MakeRelativeUri(pathUri).ToString();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Compares the interface's simple Name only, without its namespace, so generic interfaces
		/// need their arity suffix, such as "IList`1". Returns the first match in
		/// ImplementedInterfaces order, or null.
		/// </summary>
		public static Type GetInterface(Type type, string interfaceName, bool ignoreCase)
		{
			foreach (var iface in type.GetTypeInfo().ImplementedInterfaces)
				if (string.Compare(iface.Name, interfaceName, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0)
					return iface;
			return null;
		}

		public static bool IsEnum(Type type)
		{
			return type.GetTypeInfo().IsEnum;
		}

		// The constructor without parameters, public or not, that the serializer creates objects with; null if none.
		internal static ConstructorInfo GetParameterlessCtor(Type type)
		{
			return type.GetTypeInfo().DeclaredConstructors.FirstOrDefault(c => !c.IsStatic && c.GetParameters().Length == 0);
		}

		public static bool IsValueType(Type type)
		{
			return type.GetTypeInfo().IsValueType;
		}

		static readonly Type[] s_EmptyTypes = new Type[0];

		/// <summary>
		/// Culture-sensitive comparison of length characters, starting at the given index in each
		/// string, under the current culture; the result is negative, zero or positive.
		/// </summary>
		public static int Compare(string strA, int indexA, string strB, int indexB, int length, bool ignoreCase)
		{
			return string.Compare(strA, indexA, strB, indexB, length, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
		}

		/// <summary>
		/// Keys are BarCodeEnum values and values the CodeType members of the same name; the lookup
		/// depends on this one-to-one list.
		/// </summary>
		static Dictionary<BarCodeEnum, CodeType> s_MappingCodeTypeToBarCodeEnum = new Dictionary<BarCodeEnum, CodeType>
		{
			{ BarCodeEnum.Ansi39, CodeType.Ansi39 },
			{ BarCodeEnum.Ansi39x, CodeType.Ansi39x },
			{ BarCodeEnum.Codabar, CodeType.Codabar },
			{ BarCodeEnum.Code_128_A, CodeType.Code_128_A },
			{ BarCodeEnum.Code_128_B, CodeType.Code_128_B },
			{ BarCodeEnum.Code_128_C, CodeType.Code_128_C },
			{ BarCodeEnum.Code_128auto, CodeType.Code_128auto },
			{ BarCodeEnum.Code_2_of_5, CodeType.Code_2_of_5 },
			{ BarCodeEnum.Code25intlv, CodeType.Code25intlv },
			{ BarCodeEnum.Code39, CodeType.Code39 },
			{ BarCodeEnum.Code39x, CodeType.Code39x },
			{ BarCodeEnum.Code49, CodeType.Code49 },
			{ BarCodeEnum.Code93, CodeType.Code93 },
			{ BarCodeEnum.Code93x, CodeType.Code93x },
			{ BarCodeEnum.DataMatrix, CodeType.DataMatrix },
			{ BarCodeEnum.EAN_13, CodeType.EAN_13 },
			{ BarCodeEnum.EAN_8, CodeType.EAN_8 },
			{ BarCodeEnum.EAN128FNC1, CodeType.EAN128FNC1 },
			{ BarCodeEnum.IntelligentMail, CodeType.IntelligentMail },
			{ BarCodeEnum.JapanesePostal, CodeType.JapanesePostal },
			{ BarCodeEnum.MicroPDF417, CodeType.MicroPDF417 },
			{ BarCodeEnum.MSI, CodeType.MSI },
			{ BarCodeEnum.None, CodeType.None },
			{ BarCodeEnum.Pdf417, CodeType.Pdf417 },
			{ BarCodeEnum.PostNet, CodeType.PostNet },
			{ BarCodeEnum.QRCode, CodeType.QRCode },
			{ BarCodeEnum.RM4SCC, CodeType.RM4SCC },
			{ BarCodeEnum.RSS14, CodeType.RSS14 },
			{ BarCodeEnum.RSS14Stacked, CodeType.RSS14Stacked },
			{ BarCodeEnum.RSS14StackedOmnidirectional, CodeType.RSS14StackedOmnidirectional },
			{ BarCodeEnum.RSS14Truncated, CodeType.RSS14Truncated },
			{ BarCodeEnum.RSSExpanded, CodeType.RSSExpanded },
			{ BarCodeEnum.RSSExpandedStacked, CodeType.RSSExpandedStacked },
			{ BarCodeEnum.RSSLimited, CodeType.RSSLimited },
			{ BarCodeEnum.UCCEAN128, CodeType.UCCEAN128 },
			{ BarCodeEnum.UPC_A, CodeType.UPC_A },
			{ BarCodeEnum.UPC_E0, CodeType.UPC_E0 },
			{ BarCodeEnum.UPC_E1, CodeType.UPC_E1 },
			{ BarCodeEnum.Matrix_2_of_5, CodeType.Matrix_2_of_5 },
		};

		/// <summary>
		/// Uses the dictionary indexer, so a BarCodeEnum value missing from the table throws
		/// KeyNotFoundException.
		/// </summary>
		public static CodeType BarCodeEnumToCodeType(BarCodeEnum bc)
		{
			return s_MappingCodeTypeToBarCodeEnum[bc];
		}

		#region Nullability
		/// <summary>
		/// A plain null-reference test; the formatting and conversion paths here route their null
		/// checks through it.
		/// </summary>
		public static bool IsNull(object v)
		{
			return v == null;
		}

		/// <summary>
		/// True for null or for an array whose first dimension is empty. Any other non-null object
		/// is not empty, including an empty string; for multi-dimensional arrays only dimension 0
		/// counts.
		/// </summary>
		public static bool IsEmpty(object v)
		{
			if (v == null)
				return true;
			var array = v as System.Array;
			if (array == null)
				return false;
			return (array.GetLength(0) <= 0);
		}
		#endregion

		public static void Swap<T>(ref T v1, ref T v2)
		{
			T tmp = v1;
			v1 = v2;
			v2 = tmp;
		}

		/// <summary>
		/// Unlike TryCastNumber, there is no special case for char or bool. A bool is parsed from
		/// "True" or "False", which fails, and a char such as '5' parses to 5. Null returns false
		/// with 0.
		/// </summary>
		public static bool TryObjectAsDouble(object obj, CultureInfo cultureInfo, out double value)
		{
			value = 0;
			if (obj == null)
				return false;
			if (IsNumber(obj))
			{
				value = AsNumber(obj);
				return true;
			}
			return double.TryParse(obj.ToString(), NumberStyles.Any,
				cultureInfo, out value);
		}

		/// <summary>
		/// The built-in integer and floating-point types plus decimal; char and bool are not
		/// numbers here.
		/// </summary>
		public static bool IsNumber(object obj)
		{
			return obj is byte || obj is sbyte ||
				obj is int || obj is short || obj is int || obj is long ||
				obj is uint || obj is ushort || obj is uint || obj is ulong ||
				obj is decimal || obj is float || obj is double;
		}

		/// <summary>
		/// Meant to be called after IsNumber; any other type throws InvalidCastException. A
		/// decimal, or a large long or ulong, can lose precision when widened to double.
		/// </summary>
		public static double AsNumber(object obj)
		{
			if (obj is byte)
				return (byte)obj;
			if (obj is sbyte)
				return (sbyte)obj;
			if (obj is int)
				return (int)obj;
			if (obj is short)
				return (short)obj;
			if (obj is int)
				return (int)obj;
			if (obj is long)
				return (long)obj;
			if (obj is uint)
				return (uint)obj;
			if (obj is ushort)
				return (ushort)obj;
			if (obj is uint)
				return (uint)obj;
			if (obj is ulong)
				return (ulong)obj;
			if (obj is decimal)
				return (double)(decimal)obj;
			if (obj is float)
				return (float)obj;
			if (obj is double)
				return (double)obj;
			throw new InvalidCastException();
		}

		/// <summary>
		/// Unboxes the numeric types it lists and widens them to double; any other object gives 0
		/// and false.
		/// </summary>
		public static bool TryAsNumber(object obj, out double v)
		{
			if (obj is byte)
				v = (byte)obj;
			else if (obj is int)
				v = (int)obj;
			else if (obj is short)
				v = (short)obj;
			else if (obj is int)
				v = (int)obj;
			else if (obj is long)
				v = (long)obj;
			else if (obj is uint)
				v = (uint)obj;
			else if (obj is ushort)
				v = (ushort)obj;
			else if (obj is uint)
				v = (uint)obj;
			else if (obj is ulong)
				v = (ulong)obj;
			else if (obj is decimal)
				v = (double)(decimal)obj;
			else if (obj is float)
				v = (float)obj;
			else if (obj is double)
				v = (double)obj;
			else
			{
				v = 0;
				return false;
			}
			return true;
		}

		public static void GetMinMax(int v1, int v2, out int min, out int max)
		{
			// When the values are equal, min and max both receive that value.
			if (v1 < v2)
			{
				min = v1;
				max = v2;
			}
			else
			{
				min = v2;
				max = v1;
			}
		}

		public static bool GetFlag(int flags, int flagMask)
		{
			return (flags & flagMask) != 0;
		}

		public static void SetFlag(ref int flags, int flagMask, bool value)
		{
			if (value)
				flags |= flagMask;
			else
				flags &= ~flagMask;
		}

		/// <summary>
		/// Binary search over an array sorted in ascending order. On a miss, index is the insertion
		/// point that keeps the order. Searching [10, 20, 30] for 25: index 1 holds 20, so begin
		/// becomes 2; index 2 holds 30, so end becomes 1; the loop ends and index is 2, just before
		/// 30. With duplicates, any matching index may be returned. A null or empty array gives
		/// index 0 and false.
		/// </summary>
		public static bool FastFind(int[] values, int value, out int index)
		{
			if (values == null || values.Length <= 0)
			{
				index = 0;
				return false;
			}

			int begin = 0, end = values.Length - 1;
			// binary search
			do
			{
				index = (end - begin) / 2 + begin;
				if (values[index] == value)
					return true;
				else if (values[index] < value)
					begin = index + 1;
				else
					end = index - 1;
			} while (begin <= end);

			index = begin;
			return false;
		}

		/// <summary>
		/// Looks only at the direct inner exceptions; a cancellation inside a nested
		/// AggregateException is not found.
		/// </summary>
		public static bool IsCancelled(AggregateException aex)
		{
			foreach (var ex in aex.InnerExceptions)
			{
				if (ex is TaskCanceledException)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Keeps dest a separate copy owned by owner. A null source detaches the old dest by
		/// clearing its Owner before dropping it. A missing dest is created with Owner set before
		/// AssignFrom runs. An existing dest keeps its current Owner.
		/// </summary>
		public static void Assign<T>(object owner, T source, ref T dest)
			where T : ICloneableObject, IOwnedObject, new()
		{
			if (source == null)
			{
				if (dest == null)
					return;
				dest.Owner = null;
				dest = default(T);
				return;
			}
			if (dest == null)
			{
				dest = new T();
				dest.Owner = owner;
			}
			dest.AssignFrom(source);
		}

		/// <summary>
		/// Same copy rules without ownership: a null source clears dest, and a missing dest is
		/// created before AssignFrom.
		/// </summary>
		public static void Assign<T>(T source, ref T dest)
			where T : ICloneableObject, new()
		{
			if (source == null)
			{
				dest = default(T);
				return;
			}
			if (dest == null)
				dest = new T();
			dest.AssignFrom(source);
		}

		/// <summary>
		/// The same reference, including two nulls, counts as the same culture; a single null does
		/// not. Otherwise only Name is compared, so two distinct instances for "en-US" count as the
		/// same.
		/// </summary>
		public static bool IsCulturesSame(CultureInfo v1, CultureInfo v2)
		{
			if (System.Object.ReferenceEquals(v1, v2))
				return true;
			if (v1 == null || v2 == null)
				return false;
			return (v1.Name == v2.Name);
		}

		/// <summary>
		/// The text around a found range (the PDF text blocks' search): the document library's rule, cut at line breaks.
		/// </summary>
		internal static void GetNearText(string text, int start, int length, out string nearText, out int positionInNearText)
		{
			GrapeCity.Documents.Common.Util.GetNearText(text, start, length, out nearText, out positionInNearText);
		}

		/// <summary>
		/// Without matchCase both strings are lower-cased with the current culture. A length of
		/// int.MaxValue means the whole text. Forward search looks in [fromIdx, fromIdx+length) and
		/// resumes after each match, so matches never overlap: "aa" in "aaaa" gives 0 and 2.
		/// Backward search runs from fromIdx down toward fromIdx-length and gives positions in
		/// descending order. maxCount limits search attempts, including matches the whole-word test
		/// rejects, so fewer results may come back.
		/// </summary>
		public static IList<int> FindTextInstances(string what, string where, int fromIdx, int length, int maxCount, bool forward, bool matchCase, bool word)
		{
			var instances = new List<int>();
			if (!matchCase)
			{
				what = what.ToLower();
				where = where.ToLower();
			}

			if (length == int.MaxValue)
				length = where.Length;
			if (forward)
			{
				var toIdx = Math.Min(where.Length, fromIdx + length);
				var idx = fromIdx;
				for (int maxInstances = 0; maxInstances < maxCount; maxInstances++)
				{
					var found = where.IndexOf(what, idx, toIdx - idx);
					if (found < 0)
						break;
					if (!word || IsWholeWord(what, where, found))
						instances.Add(found);
					idx = found + what.Length;
				}
			}
			else
			{
				var toIdx = Math.Max(-1, fromIdx - length);
				var idx = fromIdx;
				for (int maxInstances = 0; maxInstances < maxCount && idx >= 0; maxInstances++)
				{
					var found = where.LastIndexOf(what, idx, idx - toIdx);
					if (found < 0)
						break;
					if (!word || IsWholeWord(what, where, found))
						instances.Add(found);
					idx = found - 1;
				}
			}
			return instances;
		}

		/// <summary>
		/// A match is a whole word when the characters just before and just after it are not
		/// letters or digits; the ends of the text count as boundaries. "cat" at 4 in "concat"
		/// fails because of the 'n', while "cat" in "a_cat" passes because '_' is neither.
		/// </summary>
		public static bool IsWholeWord(string word, string text, int idx)
		{
			if (idx > 0 && char.IsLetterOrDigit(text, idx - 1)) return false;
			if (idx + word.Length < text.Length && char.IsLetterOrDigit(text, idx + word.Length)) return false;
			return true;
		}

		/// <summary>
		/// Two nulls are equal and a single null is not; otherwise v1's Equals decides, so boxed
		/// int 1 and boxed long 1 are not equal.
		/// </summary>
		public static bool AreObjectsEqual(object v1, object v2)
		{
			if (v1 == null && v2 == null)
				return true;

			if (v1 != null && v2 != null)
				return (v1.Equals(v2));
			return false;
		}

		/// <summary>
		/// Validate a filename.
		/// </summary>
		/// <param name="s">A file to validate.</param>
		/// <returns>A file name that does not contain invalid characters.</returns>
		public static string ValidateFileName(string s)
		{
			// Removes invalid characters rather than replacing them, so "a/b" becomes "ab"; the
			// result can be empty. The set of invalid characters depends on the platform.
			char[] invalids = System.IO.Path.GetInvalidFileNameChars();
			foreach (var c in invalids)
			{
				s = s.Replace(new string(c, 1), "");
			}
			return s;
		}

		public static void WriteImageToStream(C1ImageHelper image, Stream stream)
		{
            // Rewinds first so the whole image is written however far its stream was read before;
            // this needs a seekable stream, which is left at its end.
            image.Stream.Seek(0L, SeekOrigin.Begin);
            CopyStream(image.Stream, stream);
        }

		/// <summary>
		/// Culture-aware conversions used by the named styles in Strings. Numerically, true is -1
		/// and false is 0.
		/// </summary>
		internal static class Conversions
		{
			private static string ToHalfwidthNumbers(string s, CultureInfo culture)
			{
				return s;
			}

			/// <summary>
			/// Skips leading ASCII and ideographic spaces; the first other character must be
			/// '&amp;' followed by 'h' or 'o' and at least one digit. "  &amp;HFF" gives 255 and
			/// "&amp;O17" gives 15. "&amp;X1" throws FormatException, "&amp;H" alone and "12"
			/// return false, and bad digits make Convert.ToInt64 throw.
			/// </summary>
			private static bool IsHexOrOctValue(string Value, CultureInfo culture, ref long i64Value)
			{
				int length = Value.Length;
				for (int i = 0; i < length; i++)
				{
					char ch = Value[i];
					if (ch == '&' && i + 2 < length)
					{
						ch = char.ToLower(Value[i + 1]);
						string digits = ToHalfwidthNumbers(Value.Substring(i + 2), culture);
						if (ch == 'h')
							i64Value = Convert.ToInt64(digits, 16);
						else if (ch == 'o')
							i64Value = Convert.ToInt64(digits, 8);
						else
							throw new FormatException();
						return true;
					}
					if (ch == ' ' || ch == '\u3000')
						continue;
					return false;
				}
				return false;
			}

			/// <summary>
			/// Shows only the time when the date part is empty (all ticks belong to the time) or
			/// equals the fixed date the code checks, only the date when the time is midnight, and
			/// both otherwise.
			/// </summary>
			public static string ToString(DateTime Value, CultureInfo culture)
			{
				long timeTicks = Value.TimeOfDay.Ticks;
				if (timeTicks == Value.Ticks || (Value.Year == 1899 && Value.Month == 12 && Value.Day == 30))
					return Value.ToString("T", culture);
				if (timeTicks == 0)
					return Value.ToString("d", culture);
				return Value.ToString("G", culture);
			}

			/// <summary>
			/// Strings pass through unchanged, numbers use the culture, a char[] is joined into a
			/// string, and any other type throws ArgumentException.
			/// </summary>
			public static string ToString(object Value, CultureInfo culture)
			{
				if (Value == null)
					return null;
				string s = Value as string;
				if (s != null)
					return s;
				if (Value is bool)
					return Microsoft.VisualBasic.CompilerServices.Conversions.ToString((bool)Value);
				if (Value is char)
					return ((char)Value).ToString();
				if (Value is sbyte)
					return ((sbyte)Value).ToString(culture);
				if (Value is byte)
					return ((byte)Value).ToString(culture);
				if (Value is short)
					return ((short)Value).ToString(culture);
				if (Value is ushort)
					return ((ushort)Value).ToString(culture);
				if (Value is int)
					return ((int)Value).ToString(culture);
				if (Value is uint)
					return ((uint)Value).ToString(culture);
				if (Value is long)
					return ((long)Value).ToString(culture);
				if (Value is ulong)
					return ((ulong)Value).ToString(culture);
				if (Value is float)
					return ((float)Value).ToString(culture);
				if (Value is double)
					return ((double)Value).ToString(culture);
				if (Value is decimal)
					return ((decimal)Value).ToString(culture);
				if (Value is DateTime)
					return ToString((DateTime)Value, culture);
				if (Value is char[])
					return new string((char[])Value);
				throw new ArgumentException();
			}

			/// <summary>
			/// NoCurrentDateDefault gives a time-only string the minimum date rather than today's
			/// date.
			/// </summary>
			private static DateTime ToDate(string Value, CultureInfo cultureInfo)
			{
				return DateTime.Parse(ToHalfwidthNumbers(Value, cultureInfo), cultureInfo,
					DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault);
			}

			/// <summary>
			/// Null gives default(DateTime), and strings are parsed; any other type, numbers
			/// included, throws InvalidCastException, which the named styles in Strings.Format
			/// catch.
			/// </summary>
			public static DateTime ToDate(object Value, CultureInfo culture)
			{
				if (Value == null)
					return default(DateTime);
				if (Value is DateTime)
					return (DateTime)Value;
				if (Value is string)
					return ToDate((string)Value, culture);
				throw new InvalidCastException();
			}

			/// <summary>
			/// Null gives 0. A hex or octal prefix is tried before double.Parse in the culture, and
			/// a parse FormatException becomes InvalidCastException.
			/// </summary>
			private static double ToDouble(string Value, NumberFormatInfo NumberFormat, CultureInfo culture)
			{
				if (Value == null)
					return 0.0;
				try
				{
					long i64Value = 0;
					if (IsHexOrOctValue(Value, culture, ref i64Value))
						return i64Value;
					return double.Parse(Value, culture);
				}
				catch (FormatException)
				{
					throw new InvalidCastException();
				}
			}

			/// <summary>
			/// true gives -1, numeric types are widened, and anything else is converted through its
			/// text by the string overload.
			/// </summary>
			public static double ToDouble(object Value, NumberFormatInfo NumberFormat, CultureInfo culture)
			{
				if (Value == null)
					return 0.0;
				if (Value is bool)
					return ((bool)Value) ? -1 : 0;
				if (Value is sbyte)
					return (sbyte)Value;
				if (Value is byte)
					return (byte)Value;
				if (Value is short)
					return (short)Value;
				if (Value is ushort)
					return (ushort)Value;
				if (Value is int)
					return (int)Value;
				if (Value is uint)
					return (uint)Value;
				if (Value is long)
					return (long)Value;
				if (Value is ulong)
					return (ulong)Value;
				if (Value is float)
					return (float)Value;
				if (Value is double)
					return (double)Value;
				if (Value is decimal)
					return (double)(decimal)Value;
				return ToDouble(Value.ToString(), NumberFormat, culture);
			}

			/// <summary>
			/// Checks in order: "False" and "True" ignoring case, then a nonzero hex or octal
			/// value, then a nonzero number. "0.0" gives false and "2" gives true. Null is treated
			/// as "", which fails to parse and throws InvalidCastException.
			/// </summary>
			public static bool ToBoolean(string Value, CultureInfo cultureInfo)
			{
				if (Value == null)
					Value = "";
				try
				{
					long i64Value = 0;
					if (cultureInfo.CompareInfo.Compare(Value, "False", CompareOptions.IgnoreCase) == 0)
						return false;
					else if (cultureInfo.CompareInfo.Compare(Value, "True", CompareOptions.IgnoreCase) == 0)
						return true;
					else if (IsHexOrOctValue(Value, cultureInfo, ref i64Value))
						return i64Value != 0;
					else
						return double.Parse(Value, cultureInfo) != 0.0;
				}
				catch (FormatException)
				{
					throw new InvalidCastException();
				}
			}

			/// <summary>
			/// Numbers are true when nonzero, decimal through Convert.ToBoolean, and any other type
			/// through its text, so a char 'x' throws InvalidCastException.
			/// </summary>
			public static bool ToBoolean(object Value, CultureInfo culture)
			{
				if (Value == null)
					return false;
				if (Value is bool)
					return (bool)Value;
				if (Value is sbyte)
					return (sbyte)Value != 0;
				if (Value is byte)
					return (byte)Value != 0;
				if (Value is short)
					return (short)Value != 0;
				if (Value is ushort)
					return (ushort)Value != 0;
				if (Value is int)
					return (int)Value != 0;
				if (Value is uint)
					return (uint)Value != 0;
				if (Value is long)
					return (long)Value != 0;
				if (Value is ulong)
					return (ulong)Value != 0;
				if (Value is float)
					return (float)Value != 0;
				if (Value is double)
					return (double)Value != 0;
				if (Value is decimal)
					return Convert.ToBoolean(Value, culture);
				return ToBoolean(Value.ToString(), culture);
			}
		}

		/// <summary>
		/// The final formatting step of FormatValueTalleRen.
		/// </summary>
		private static class Strings
		{
			private static bool IsStyle(string style, string name)
			{
				return string.Compare(style, name, StringComparison.OrdinalIgnoreCase) == 0;
			}

			/// <summary>
			/// Each style must match the whole string, ignoring case; an unknown style returns
			/// false with ReturnValue null. "fixed" turns 3.14159 into "3.14" and "percent" turns
			/// 0.256 into "25.60%". "yes/no" turns 0 into "No". "medium time" formats the same as
			/// "long time" and "medium date" the same as "long date". "scientific" uses a null
			/// provider and so the current culture: 1234.5 becomes "1.23E+03".
			/// </summary>
			private static bool FormatNamed(object Expression, string Style, CultureInfo culture, ref string ReturnValue)
			{
				ReturnValue = null;
				if (IsStyle(Style, "fixed"))
				{
					ReturnValue = Conversions.ToDouble(Expression, null, culture).ToString("0.00", culture);
					return true;
				}
				if (IsStyle(Style, "yes/no"))
				{
					ReturnValue = Conversions.ToBoolean(Expression, culture) ? "Yes" : "No";
					return true;
				}
				if (IsStyle(Style, "on/off"))
				{
					ReturnValue = Conversions.ToBoolean(Expression, culture) ? "On" : "Off";
					return true;
				}
				if (IsStyle(Style, "percent"))
				{
					ReturnValue = Conversions.ToDouble(Expression, null, culture).ToString("0.00%", culture);
					return true;
				}
				if (IsStyle(Style, "standard"))
				{
					ReturnValue = Conversions.ToDouble(Expression, null, culture).ToString("N2", culture);
					return true;
				}
				if (IsStyle(Style, "currency"))
				{
					ReturnValue = Conversions.ToDouble(Expression, null, culture).ToString("C", culture);
					return true;
				}
				if (IsStyle(Style, "long time"))
				{
					ReturnValue = Conversions.ToDate(Expression, culture).ToString("T", culture);
					return true;
				}
				if (IsStyle(Style, "long date"))
				{
					ReturnValue = Conversions.ToDate(Expression, culture).ToString("D", culture);
					return true;
				}
				if (IsStyle(Style, "true/false"))
				{
					ReturnValue = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Conversions.ToBoolean(Expression, culture));
					return true;
				}
				if (IsStyle(Style, "short date"))
				{
					ReturnValue = Conversions.ToDate(Expression, culture).ToString("d", culture);
					return true;
				}
				if (IsStyle(Style, "scientific"))
				{
					double value = Conversions.ToDouble(Expression, null, culture);
					if (double.IsNaN(value) || double.IsInfinity(value))
						ReturnValue = value.ToString("G", null);
					else
						ReturnValue = value.ToString("0.00E+00", null);
					return true;
				}
				if (IsStyle(Style, "short time"))
				{
					ReturnValue = Conversions.ToDate(Expression, culture).ToString("t", culture);
					return true;
				}
				if (IsStyle(Style, "medium time"))
				{
					ReturnValue = Conversions.ToDate(Expression, culture).ToString("T", culture);
					return true;
				}
				if (IsStyle(Style, "medium date"))
				{
					ReturnValue = Conversions.ToDate(Expression, culture).ToString("D", culture);
					return true;
				}
				if (IsStyle(Style, "general date"))
				{
					ReturnValue = Conversions.ToDate(Expression, culture).ToString("G", culture);
					return true;
				}
				if (IsStyle(Style, "general number"))
				{
					ReturnValue = Conversions.ToDouble(Expression, null, culture).ToString("G", culture);
					return true;
				}
				return false;
			}

			/// <summary>
			/// Null gives "" and an empty style gives plain text. Named styles come first; if their
			/// conversion throws, anything but OutOfMemoryException, the plain text is returned.
			/// Otherwise each type's own ToString(Style, culture) applies, so int 5 with "000"
			/// gives "005". bool and char ignore the style. Unknown types treat Style as a
			/// composite format such as "Value: {0}". Exceptions from these calls propagate to the
			/// caller.
			/// </summary>
			public static string Format(object Expression, string Style, CultureInfo culture)
			{
				if (Expression == null)
					return "";
				if (Style == null || Style.Length == 0)
					return Conversions.ToString(Expression, culture);

				try
				{
					string named = null;
					if (FormatNamed(Expression, Style, culture, ref named))
						return named;
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception)
				{
					return Conversions.ToString(Expression, culture);
				}

				if (Expression is bool)
					return Microsoft.VisualBasic.CompilerServices.Conversions.ToString((bool)Expression);
				if (Expression is char)
					return ((char)Expression).ToString();
				if (Expression is sbyte)
					return ((sbyte)Expression).ToString(Style, culture);
				if (Expression is byte)
					return ((byte)Expression).ToString(Style, culture);
				if (Expression is short)
					return ((short)Expression).ToString(Style, culture);
				if (Expression is ushort)
					return ((ushort)Expression).ToString(Style, culture);
				if (Expression is int)
					return ((int)Expression).ToString(Style, culture);
				if (Expression is uint)
					return ((uint)Expression).ToString(Style, culture);
				if (Expression is long)
					return ((long)Expression).ToString(Style, culture);
				if (Expression is ulong)
					return ((ulong)Expression).ToString(Style, culture);
				if (Expression is float)
					return ((float)Expression).ToString(Style, culture);
				if (Expression is double)
					return ((double)Expression).ToString(Style, culture);
				if (Expression is decimal)
					return ((decimal)Expression).ToString(Style, culture);
				if (Expression is DateTime)
					return ((DateTime)Expression).ToString(Style, culture);
				if (Expression is char[])
					return new string((char[])Expression);
				return string.Format(culture, Style, Expression);
			}
		}
    }

}
