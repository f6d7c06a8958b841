/*
 * Static helpers for WinForms controls. They turn ContentAlignment into GDI+ StringFormat settings
 * or GDI TextFormatFlags, convert values between types through TypeConverters, and handle small
 * string and null tests. They also shift DateTime values between the local zone and a fixed GMT
 * offset, with optional daylight adjustment, and walk control parent chains to find focus. The
 * static constructor reads the OS detection flag and the localized color captions once. The
 * alignment helpers are layered: CreateStringFormat builds on StringFormatForAlignment, and
 * CreateTextFormatFlags builds on the GDI translators. ToLocalTime and FromLocalTime mirror each
 * other and share AdjustOffsetForDaylightTime.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Runtime;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using C1.Win.GaldaZo.Localization;


namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Holds only static members; the private constructor below prevents instances.
	/// </summary>
	internal class Util
	{
		internal static bool ThisIsWin98;
		public static string TransparentColorCaption;
		public static string EmptyColorCaption;

		static Util()
		{
			OperatingSystem os_info = Environment.OSVersion;
			// True for any Win32Windows platform with major version 4, not for one release alone.
			ThisIsWin98 =
				os_info.Platform == PlatformID.Win32Windows && os_info.Version.Major == 4;
			// The captions are read once at type initialization, so a later change of UI culture
			// does not update them.
			TransparentColorCaption = Strings.ColorPickerUIStrings.TransparentColor;
			EmptyColorCaption = Strings.ColorPickerUIStrings.EmptyColor;
		}

		public static bool IsWin11()
		{
			C1.Util.Win.Win32.OSVERSIONINFOEX os = new C1.Util.Win.Win32.OSVERSIONINFOEX();
			// Windows 11 still reports major version 10 and is told apart only by build number
			// 22000 or higher. RtlGetVersion is used here, and a failed call counts as not Windows
			// 11 (off Win32 there is no ntdll: not Windows 11 either).
			return C1.Util.Win.Win32.IsWin32 && C1.Util.Win.Win32.RtlGetVersion(ref os) == 0 ? (os.dwMajorVersion >= 10 && os.dwMinorVersion >= 0 && os.dwBuildNumber >= 22000) : false;
		}

		private Util()
		{
		}

		//----------------------------------------------------
		// helpers for drawing / i18n

		private static bool ShowKeyboardCues(Control c)
		{
			return c.Visible && c.Enabled &&
				(Control.ModifierKeys & Keys.Alt) == Keys.Alt;
		}

		/// <summary>
		/// ContentAlignment values are separate bit flags, so each mask ORs one column or row and a
		/// single AND tests membership in it.
		/// </summary>
		const ContentAlignment s_anyRight = ContentAlignment.TopRight |
			ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
		const ContentAlignment s_anyCenter = ContentAlignment.TopCenter |
			ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
		const ContentAlignment s_anyBottom = ContentAlignment.BottomLeft |
			ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
		const ContentAlignment s_anyMiddle = ContentAlignment.MiddleLeft |
			ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;

		/// <summary>
		/// Picks the horizontal placement: any right column value gives Far, any center column
		/// value gives Center, anything else gives Near. For example, MiddleRight gives Far.
		/// </summary>
		private static StringAlignment TranslateAlignment(ContentAlignment align)
		{
			StringAlignment result;
			if ((align & s_anyRight) != 0)
				result = StringAlignment.Far;
			else if ((align & s_anyCenter) != 0)
				result = StringAlignment.Center;
			else
				result = StringAlignment.Near;
			return result;
		}

		/// <summary>
		/// Picks the vertical placement the same way from rows: BottomCenter gives Far, MiddleLeft
		/// gives Center, and the Top values give Near.
		/// </summary>
		internal static StringAlignment TranslateLineAlignment(ContentAlignment align) 
		{
			StringAlignment result;
			if ((align & s_anyBottom) != 0)
				result = StringAlignment.Far;
			else if ((align & s_anyMiddle) != 0)
				result = StringAlignment.Center;
			else
				result = StringAlignment.Near;
			return result;
		}

		/// <summary>
		/// For example, BottomCenter yields Alignment Center and LineAlignment Far. The returned
		/// StringFormat is new and belongs to the caller.
		/// </summary>
		internal static StringFormat StringFormatForAlignment(ContentAlignment align)
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = TranslateAlignment(align);
			sf.LineAlignment = TranslateLineAlignment(align);
			return sf;
		}

		internal static StringFormat CreateStringFormat(
			Control ctl, ContentAlignment textAlign,
			bool showEllipsis, bool useMnemonic, bool showKeyboardCues)
		{
			StringFormat sf = StringFormatForAlignment(textAlign);

			if (ctl.RightToLeft == RightToLeft.Yes)
				sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

			if (showEllipsis)
			{
				sf.Trimming = StringTrimming.EllipsisCharacter;
				// LineLimit lays out only whole lines, so the ellipsis lands on the last line that
				// fully fits.
				sf.FormatFlags |= StringFormatFlags.LineLimit;
			}

			// None prints '&' literally. Show underlines the mnemonic letter. Hide still consumes
			// '&' but draws no underline.
			if (!useMnemonic)
				sf.HotkeyPrefix = HotkeyPrefix.None;
			else if (showKeyboardCues)
				sf.HotkeyPrefix = HotkeyPrefix.Show;
			else
				sf.HotkeyPrefix = HotkeyPrefix.Hide;

			// An auto-sized control measures with trailing spaces so its computed width includes
			// them.
			if (ctl.AutoSize)
				sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

			return sf;
		}

		/// <summary>
		/// Maps the row of the alignment to a GDI vertical flag, the counterpart of
		/// TranslateLineAlignment.
		/// </summary>
		internal static TextFormatFlags TranslateAlignmentForGDI(ContentAlignment align)
		{
			TextFormatFlags result;
			if ((align & s_anyBottom) != 0)
				result = TextFormatFlags.Bottom;
			else if ((align & s_anyMiddle) != 0)
				result = TextFormatFlags.VerticalCenter;
			else
				result = TextFormatFlags.Default;
			return result;
		}

		private static TextFormatFlags TextFormatFlagsForAlignmentGDI(ContentAlignment align)
		{
			// TextFormatFlags.Default is zero, so the result is just the two placements combined.
			// For example, MiddleRight gives VerticalCenter | Right.
			return TextFormatFlags.Default | TranslateAlignmentForGDI(align) |
				TranslateLineAlignmentForGDI(align);
		}

		private static TextFormatFlags TranslateLineAlignmentForGDI(
			ContentAlignment align)
		{
			TextFormatFlags result;
			if ((align & s_anyRight) != 0)
				result = TextFormatFlags.Right;
			else if ((align & s_anyCenter) != 0)
				result = TextFormatFlags.HorizontalCenter;
			else
				result = TextFormatFlags.Default;
			return result;
		}

		/// <summary>
		/// TextBoxControl and WordBreak are always added. The mnemonic handling mirrors
		/// CreateStringFormat: no flag at all when both useMnemonic and showKeyboardCues are set,
		/// so the underline shows.
		/// </summary>
		internal static TextFormatFlags CreateTextFormatFlags(
			Control ctl, ContentAlignment textAlign,
			bool showEllipsis, bool useMnemonic, bool showKeyboardCues)
		{
			TextFormatFlags flags = TextFormatFlagsForAlignmentGDI(textAlign);
			flags |= TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak;

			if (showEllipsis)
				flags |= TextFormatFlags.EndEllipsis;

			if (ctl.RightToLeft == RightToLeft.Yes)
				flags |= TextFormatFlags.RightToLeft;

			if (!useMnemonic)
				flags |= TextFormatFlags.NoPrefix;
			else if (!showKeyboardCues)
				flags |= TextFormatFlags.HidePrefix;

			return flags;
		}

		private static Size GetUnconstrainedSize(
			string text, Font font, TextFormatFlags flags)
		{
			// Removing WordBreak and giving unlimited bounds yields the single-line width of the
			// text.
			flags &= ~TextFormatFlags.WordBreak;
			return TextRenderer.MeasureText(
				text, font, new Size(int.MaxValue, int.MaxValue), flags);
		}

		internal static bool TextRequiresWordBreak(
			string text, Font font, Size size,
			TextFormatFlags flags)
		{
			// Only width is compared; text wider than the available width on one line needs
			// wrapping, and height is ignored.
			return GetUnconstrainedSize(text, font, flags).Width > size.Width;
		}

		/// <summary>
		/// The value is written to a string with its own converter and the given culture, then that
		/// string is parsed by the target type's converter. String, Uri and Guid targets are built
		/// straight from the string, and Uri or Guid constructors can throw on bad text. A null
		/// value throws. A value already of the target type is returned unchanged.
		/// </summary>
		internal static object ChangeType(object value, Type dataType, CultureInfo cultureInfo)
		{
			if (value == null)
				throw new NotSupportedException(Strings.MiscStrings.ErrTryToConvertNull);
			if (value.GetType().Equals(dataType))
				return value;

			TypeConverter tc = TypeDescriptor.GetConverter(value.GetType());
			if (tc == null)
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, Strings.MiscStrings.ErrNoTypeConverter, value.GetType()));

			string str = tc.ConvertToString(null, cultureInfo, value);

			if (dataType.Equals(typeof(string)))
				return str;
			if (dataType.Equals(typeof(Uri)))
				return new Uri(str);
			if (dataType.Equals(typeof(Guid)))
				return new Guid(str);

			// For example, true converted to int gives 1 and false gives 0.
			if((dataType.Equals(typeof(short)) || dataType.Equals(typeof(int)) || dataType.Equals(typeof(long)))
				&& value.GetType().Equals(typeof(bool)))
				return Convert.ChangeType(((bool)value) ? 1 : 0, dataType, CultureInfo.InvariantCulture);

			if ((dataType.Equals(typeof(short)) || dataType.Equals(typeof(int)) || dataType.Equals(typeof(long)))
				&& value.GetType().Equals(typeof(string)))
			{
				bool boolVal;
				// bool.TryParse ignores case, so "False" becomes 0; other strings fall through to
				// the general converter.
				if(bool.TryParse((string)value, out boolVal))
					return Convert.ChangeType(boolVal ? 1 : 0, dataType, CultureInfo.InvariantCulture);
			}

			tc = TypeDescriptor.GetConverter(dataType);
			if (tc == null)
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, Strings.MiscStrings.ErrNoTypeConverter, dataType));

			// A parse failure in the target converter is swallowed, and DBNull.Value is returned
			// instead of an exception.
			object result = System.DBNull.Value;
			try
			{
				result = tc.ConvertFromString(null, cultureInfo, str);
			}
			catch
			{
			}
			return result;
		}

		internal static bool IsStringEmpty(string s)
		{
		    return s == null || s.Length == 0;
		}

	    /// <summary>
	    /// Trims both sides, only the end, or only the start, depending on the two flags. When both
	    /// flags are false, or text is null, the input is returned as is.
	    /// </summary>
	    internal static string TrimSpaces(string text, bool trimStart, bool trimEnd)
		{
			if(text != null)
			{
				if(trimEnd)
				{
					// trimming
					if(trimStart)
						// both sides
						return text.Trim();
					else
						// trailing
						return text.TrimEnd();
				}
				else
				{
					// don't trim trailing
					if(trimStart)
						// leading
						return text.TrimStart();
				}
			}
			return text;
		}

		internal static bool IsObjectDbNull(object obj)
		{
			return obj == null || obj is System.DBNull;
		}
        
        //-----------------------------------------------------------
        // serialization / VS Designer stuff
        
		internal static bool IsObjectSerialized(object component)
		{
			// Returns true on the first property that is not Hidden and reports a non-default
			// value, and false when no such property exists.
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(component);

			foreach(PropertyDescriptor prop in props)
				if((prop.SerializationVisibility != DesignerSerializationVisibility.Hidden)
					&& prop.ShouldSerializeValue(component))
					return true;

			return false;
		}
        
		internal static bool GetValueOfBooleanProperty(object instance, string propertyName)
		{
			// The property name must match exactly since ignoreCase is false. A property whose
			// value is not a bool throws InvalidCastException, and a missing one throws with a
			// localized message.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(instance).Find(propertyName, false);
			if(pd != null)
				return (bool)pd.GetValue(instance);

			throw new Exception(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errPropertyNameNotFound, propertyName));
		}

		internal static TypeRestrictionEnum GetTypeRestriction(object instance)
		{
			// Looked up by reflection on the public property name; a type without it counts as
			// AnyType.
			PropertyInfo pi = instance.GetType().GetProperty("TypeRestriction");
			if (pi != null)
				return (TypeRestrictionEnum)pi.GetValue(instance,
					BindingFlags.Default, null, null, CultureInfo.InvariantCulture);

			return TypeRestrictionEnum.AnyType;
		}
        
		//Date time conversions
		#region Date Time conversion

		/// <summary>
		/// Check if the datetime is created for a required time-zone and convert
		/// it to the local time-zone (current).
		/// </summary>
		internal static object ToLocalTime(object value, bool currentTimeZone,
			TimeSpan gmtOffset, DaylightTimeAdjustmentEnum daylightTimeAdjustment,
			Calendar calendar)
		{
			if(!currentTimeZone && value != null && value.GetType().Equals(typeof(DateTime)))
			{
				DateTime dt = (DateTime)value;
				// 1728000000000 ticks are 172800 seconds, which is two days. Values within two
				// days of DateTime.MinValue are treated as time-only and left untouched.
				if(dt.Ticks >= 1728000000000L)//this data is not for time
				{
					// The value is taken as wall-clock time at the target offset; removing the
					// offset moves it to UTC before ToLocalTime. For example, 12:00 at +09:00 with
					// no daylight adjustment becomes 03:00 UTC, then local time. Subtract keeps
					// the Kind of dt, and ToLocalTime treats an Unspecified value as UTC.
					return dt.Subtract(
						AdjustOffsetForDaylightTime(
						dt, gmtOffset, daylightTimeAdjustment, calendar)).ToLocalTime();
				}
			}
			return value;
		}

		/// <summary>
		/// Turn the date-time from local time-zone and returns local time
		/// for the required by user time-zone.
		/// </summary>
		internal static object FromLocalTime(object value, bool currentTimeZone,
			TimeSpan gmtOffset, DaylightTimeAdjustmentEnum daylightTimeAdjustment,
			Calendar calendar)
		{
			if(!currentTimeZone && value != null && value.GetType().Equals(typeof(DateTime)))
			{
				DateTime dt = (DateTime)value;
				if(dt.Ticks >= 1728000000000L)//this data is not for time
				{
					// This is the reverse path: local time goes to UTC, then the offset is added,
					// with the daylight decision based on the original local value.
					return dt.ToUniversalTime().Add(
						AdjustOffsetForDaylightTime(
						dt, gmtOffset, daylightTimeAdjustment, calendar));
				}
			}
			return value;
		}

		private static TimeSpan AdjustOffsetForDaylightTime(DateTime value, TimeSpan gmtOffset,
			DaylightTimeAdjustmentEnum daylightTimeAdjustment, Calendar calendar)
		{
			// The daylight window comes from the machine's current zone for the value's year, with
			// the start excluded and the end included. Inside it, only Advance mode adds Delta;
			// outside it, only SetBack mode subtracts Delta. For example, offset +1h, Delta 1h,
			// Advance in summer gives +2h.
			if(daylightTimeAdjustment != DaylightTimeAdjustmentEnum.NoAdjustments)
			{
				DaylightTime dlt =
					TimeZone.CurrentTimeZone.GetDaylightChanges(DateTimeCultureHelper.GetYear(value, calendar));
				if(value > dlt.Start && value <= dlt.End)
				{
					if(daylightTimeAdjustment ==
						DaylightTimeAdjustmentEnum.AdvanceGMTOffsetForTheDaylightSavingTime)
						return gmtOffset.Add(dlt.Delta);
				}
				else if(daylightTimeAdjustment ==
					DaylightTimeAdjustmentEnum.SetGMTOffsetBackForTheStandardTime)
					return gmtOffset.Subtract(dlt.Delta);
			}
			return gmtOffset;
		}

		#endregion Date Time conversion

		//---------------------------------------------------------
		// Util methods for controls

		internal static bool HasAsParent(Control control, Control child)
		{
			// Checks only strict ancestors, starting from child.Parent, so a control is never
			// reported as its own parent.
			Control parent = child.Parent;
			while (parent != null)
			{
				if (parent == control)
					break;
				parent = parent.Parent;
			}

			return parent != null;
		}

		internal static Control FindFocus(Control control)
		{
			// Starts from the outermost ContainerControl above the control and descends through
			// whichever child ContainsFocus until a Focused one is found. Returns null if the
			// control has no ContainerControl parent or no focused child is reached.
			if (control.Focused)
				return control;

			Control container = GetGrandParent(control);

			if (container != null)
			{
				bool loop = false;

				while (container != null)
				{
					loop = false;

					foreach (Control con in container.Controls)
					{
						// find first container control that contains focus
						if (con.ContainsFocus)
						{
							// the control found is the focused one
							if (con.Focused)
								return con;

							// Restarts the scan inside the child that holds focus, one level
							// deeper.
							loop = true;
							container = con;
                            break;
						}
					}

					// No child at this level holds focus, so the search ends with null.
					if (!loop)
						break;
				}
			}

			return null;
		}
		
		internal static ContainerControl GetGrandParent(Control control)
		{
			// Climbs only while each parent is a ContainerControl and returns the topmost one of
			// that unbroken run. For example, Form > UserControl > control returns the Form, while
			// Form > Panel > control returns null because a Panel is not a ContainerControl.
			object parent = control.Parent;
			ContainerControl result = null;

			while (parent is ContainerControl)
			{
				result = (ContainerControl)parent;
				parent = result.Parent;
			}

			return result;
		}

		//---------------------------------------------------------
		// Misc

		internal static double AsNumber(object obj)
		{
			// Each boxed type is unboxed by its exact type and widened to double, so large long or
			// ulong values lose precision. Types not listed, such as sbyte, char, string or null,
			// throw InvalidCastException.
			if(obj is byte) return (byte)obj;
			else if(obj is int) return (int)obj;
			else if(obj is short) return (short)obj;
			else if(obj is long) return (long)obj;
			else if(obj is uint) return (uint)obj;
			else if(obj is ushort) return (ushort)obj;
			else if(obj is ulong) return (ulong)obj;
			else if(obj is decimal) return (double)(decimal)obj;
			else if(obj is float) return (float)obj;
			else if(obj is double) return (double)obj;

			throw new System.InvalidCastException();
		}
	}
}
