/*
 * Static helpers for a Windows Forms component. They convert values between types by way of a
 * string, trim text and test for null or DBNull, and read properties by reflection or
 * TypeDescriptor. They also shift DateTime values between a fixed GMT offset and local time, and
 * walk control parent chains to find the focused control. The only shared state is ThisIsWin98,
 * which the static constructor sets once from the running OS.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
	internal class Util
	{
		internal static bool ThisIsWin98;

		static Util()
		{
			OperatingSystem osInfo = Environment.OSVersion;
			// True only when the platform is Win32Windows and the major version is 4.
			ThisIsWin98 = ((osInfo.Platform == PlatformID.Win32Windows) && (osInfo.Version.Major == 4));
		}

		private Util()
		{
		}
		
		/// <summary>
		/// Formats value to a string with its own type's converter under cultureInfo, then parses
		/// that string with the target type's converter. Null input throws, and a value already of
		/// dataType comes back unchanged.
		/// </summary>
		internal static object ChangeType(object value, Type dataType, CultureInfo cultureInfo)
		{
			if (value == null)
			{
				throw new NotSupportedException(GaldaZoStrings.errTryToConvertNull);
			}

			if (value.GetType().Equals(dataType)) return value;

			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
			if (converter == null)
			{
				throw new NotSupportedException(string.Format(
					CultureInfo.CurrentCulture, GaldaZoStrings.errNoTypeConverter, value.GetType()));
			}
			string sData = converter.ConvertToString(null, cultureInfo, value);

			if (dataType.Equals(typeof(string)))
			{
				return sData;
			}

			// Support additional types
			if (dataType.Equals(typeof(Uri)))
			{
				return new Uri(sData);
			}

			// Support additional types
			if (dataType.Equals(typeof(Guid)))
			{
				return new Guid(sData);
			}

			// Support additional mapping
			if (dataType.Equals(typeof(short)) || dataType.Equals(typeof(int)) || dataType.Equals(typeof(long)))
			{
				if (value.GetType().Equals(typeof(bool)))
				{
					return Convert.ChangeType(((bool) value) ? 1 : 0, dataType, CultureInfo.InvariantCulture);
				}
				if (value.GetType().Equals(typeof(string)))
				{
					bool boolValue;
					if (Boolean.TryParse((string) value, out boolValue))
					{
						return Convert.ChangeType(boolValue ? 1 : 0, dataType, CultureInfo.InvariantCulture);
					}
				}
			}

			converter = TypeDescriptor.GetConverter(dataType);
			if (converter == null)
			{
				throw new NotSupportedException(string.Format(
					CultureInfo.CurrentCulture, GaldaZoStrings.errNoTypeConverter, dataType));
			}
			// If parsing throws, the exception is swallowed and DBNull.Value is returned, so
			// callers see DBNull rather than an error.
			object returnValue = DBNull.Value;

			try
			{
				returnValue = converter.ConvertFromString(null, cultureInfo, sData);
			}
			catch {}

			return returnValue;
		}


		internal static bool IsStringEmpty(string s)
		{
			return (s == null || s.Length == 0);
		}

		/// <summary>
		/// Null text comes back as null. With neither flag set, the text is returned untouched.
		/// </summary>
		internal static string TrimSpaces(string text, bool trimStart, bool trimEnd)
		{
			if (text != null)
			{
				if (trimEnd)
				{
					return trimStart ? text.Trim() : text.TrimEnd();
				}
				if (trimStart)
				{
					return text.TrimStart();
				}
			}

			return text;
		}

		internal static bool IsObjectDbNull(object obj)
		{
			return (obj == null || obj is DBNull);
		}


		internal static bool IsObjectSerialized(object component)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
			foreach (PropertyDescriptor desc in properties)
			{
				// Counts a property only if it is not hidden from serialization and reports a
				// value worth serializing; one such property is enough to return true.
				if (desc.SerializationVisibility != DesignerSerializationVisibility.Hidden && desc.ShouldSerializeValue(component))
				{
					return true;
				}
			}
			return false;
		}

		internal static bool GetValueOfBooleanProperty(object instance, string propertyName)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(instance);
			PropertyDescriptor pd = properties.Find(propertyName, false);
			if (pd != null)
			{
				// The cast throws if the property's value is not a bool.
				return (bool)pd.GetValue(instance);
			}
			else
			{
				throw new Exception(string.Format(
					CultureInfo.CurrentCulture, GaldaZoStrings.errPropertyNameNotFound, 
					propertyName));
			}
		}

		internal static TypeRestrictionEnum GetTypeRestriction(object instance)
		{
			// Uses a public instance property named TypeRestriction found by reflection; types
			// without one get None.
			PropertyInfo pi = instance.GetType().GetProperty("TypeRestriction");
			if (pi != null)
			{
				return (TypeRestrictionEnum)pi.GetValue(instance, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
			}
			else
			{
				return TypeRestrictionEnum.None;
			}
		}

		/// <summary>
		/// Inside the year's daylight period (after Start, up to End), Add adds the delta. Outside
		/// it, Subtract removes the delta. In every other case the offset is unchanged. For
		/// example, offset 2h, delta 1h, Add, in summer gives 3h.
		/// </summary>
		private static TimeSpan AdjustOffsetForDaylightTime(DateTime value, TimeSpan gmtOffset, DaylightTimeAdjustmentEnum daylightTimeAdjustment)
		{
			if (daylightTimeAdjustment != DaylightTimeAdjustmentEnum.None)
			{
				DaylightTime daylight = TimeZone.CurrentTimeZone.GetDaylightChanges(value.Year);
				if (value > daylight.Start && value <= daylight.End)
				{
					if (daylightTimeAdjustment == DaylightTimeAdjustmentEnum.Add) return gmtOffset.Add(daylight.Delta);
				}
				else
				{
					if (daylightTimeAdjustment == DaylightTimeAdjustmentEnum.Subtract) return gmtOffset.Subtract(daylight.Delta);
				}
			}
			return gmtOffset;
		}

		internal static object ToLocalTime(object value, bool currentTimeZone, TimeSpan gmtOffset, 
			DaylightTimeAdjustmentEnum daylightTimeAdjustment)
		{
			if (!currentTimeZone && value != null && value.GetType().Equals(typeof(DateTime)))
			{
				DateTime dt = (DateTime)value;
				// Values under two days of ticks are returned as is, so subtracting the offset
				// cannot fall below DateTime.MinValue.
				if (dt.Ticks >= TimeSpan.TicksPerDay * 2)
				{
					// Reads dt as a time at gmtOffset, moves it to UTC by subtracting the offset,
					// then converts to the machine's local time. For example, 12:00 at +2h becomes
					// 10:00 UTC.
					return dt.Subtract(AdjustOffsetForDaylightTime(dt, gmtOffset, daylightTimeAdjustment)).ToLocalTime();
				}
			}
			return value;
		}

		internal static object FromLocalTime(object value, bool currentTimeZone, TimeSpan gmtOffset, 
			DaylightTimeAdjustmentEnum daylightTimeAdjustment)
		{
			if (!currentTimeZone && value != null && value.GetType().Equals(typeof(DateTime)))
			{
				DateTime dt = (DateTime)value;
				if (dt.Ticks >= TimeSpan.TicksPerDay * 2)
				{
					// The reverse of ToLocalTime: converts to UTC, then adds the adjusted offset.
					return dt.ToUniversalTime().Add(AdjustOffsetForDaylightTime(dt, gmtOffset, daylightTimeAdjustment));
				}
			}
			return value;
		}

		internal static bool HasAsParent(Control control, Control child)
		{
			Control parent = child.Parent;
			// Starts from child's parent, so child itself never counts as its own parent.
			while (parent != null && (object)parent != (object)control)
			{
				parent = parent.Parent;
			}
			return (parent != null);
		}

		internal static Control FindFocus(Control control)
		{
			if (control.Focused)
			{
				return control;
			}

			// Descends from the outermost container ancestor, each time following the child whose
			// ContainsFocus is set, until one is Focused. Returns null if there is no container
			// ancestor or the focus chain breaks.
			Control parent = GetGrandParent(control);
			if (parent != null)
			{
				bool hasFocus;
				do
				{
					hasFocus = false;
					foreach (Control ctrl in parent.Controls)
					{
						if (ctrl.ContainsFocus)
						{
							if (ctrl.Focused)
							{
								return ctrl;
							}
							hasFocus = true;
							parent = ctrl;
							break;
						}
					}
				} while (hasFocus);
			}
			return null;
		}

		internal static ContainerControl GetGrandParent(Control control)
		{
			Control parent = control.Parent;
			ContainerControl grandParent = null;
			// Climbing stops at the first parent that is not a ContainerControl, so the result is
			// the top of the unbroken chain. It is null when the direct parent is not a container.
			while (parent is ContainerControl)
			{
				grandParent = (ContainerControl)parent;
				parent = grandParent.Parent;
			}
			return grandParent;
		}
	}
}
