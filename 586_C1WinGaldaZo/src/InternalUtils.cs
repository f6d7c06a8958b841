/*
 * CultureInfoSetupEventArgs carries a CultureInfo to event handlers. InternalUtils is a static
 * helper class, with a private constructor, for the control suite. It converts values through
 * TypeConverters, checks for null, empty and DBNull, trims text and reads properties through
 * reflection. It also shifts DateTime values between a given GMT offset and local or universal
 * time, and walks Windows Forms parent and child chains to find containers and the focused
 * control.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Globalization;
	using C1.Util.Localization;

	public class CultureInfoSetupEventArgs : EventArgs
	{
		private CultureInfo m_cultureInfo;

		internal CultureInfoSetupEventArgs(CultureInfo cultureInfo)
		{
			m_cultureInfo = cultureInfo;
		}

		public CultureInfo CultureInfo
		{
			get
			{
				return m_cultureInfo;
			}
		}
	}

	//==========================================================================
	// To be used internally by the GaldaZo control suite
	//==========================================================================
	internal class InternalUtils
	{
		/// <summary>
		/// Set once by the static constructor: true when the platform is Win32Windows with major
		/// version 4.
		/// </summary>
		internal static bool IsWindowsMe;

		static InternalUtils()
		{
			OperatingSystem os = Environment.OSVersion;
			IsWindowsMe = ((os.Platform == PlatformID.Win32Windows) && (os.Version.Major == 4));
		}

		private InternalUtils()
		{
		}

		// String -> Object
		internal static object ConvertValue(object valObj, Type pType, CultureInfo culInfo)                     
		{
			// Converts by way of a string: the value goes to text with its own type's converter
			// and culture, then to pType. String, Uri and Guid targets are built directly. If the
			// final converter throws, DBNull.Value is returned instead.
			if (valObj == null)
				throw new NotSupportedException(InputResources.NullConversionMessage);

			TypeConverter tcFrom = TypeDescriptor.GetConverter(valObj.GetType());
			if (tcFrom == null)
				throw new NotSupportedException(string.Format(LocalizationProvider.DefCult, InputResources.TypeConverterMessage, valObj.GetType())); 

			string valStr = tcFrom.ConvertToString(null, culInfo, valObj);
			if (pType.Equals(typeof(string)))
				return valStr;
			
			if (pType.Equals(typeof(Uri)))
				return new Uri(valStr);

			if (pType.Equals(typeof(Guid)))
				return new Guid(valStr);

			TypeConverter tcTo = TypeDescriptor.GetConverter(pType);
			if (tcTo == null)
				throw new NotSupportedException(string.Format(LocalizationProvider.DefCult, InputResources.TypeConverterMessage, pType)); 

			object valObj2 = System.DBNull.Value;
			try
			{
				valObj2 = tcTo.ConvertFromString(null, culInfo, valStr);
			}
			catch {}

			return valObj2;
		}

		internal static bool IsNullOrEmpty(string str)
		{
			return str == null || str.Length == 0;
		}

		internal static string TrimText(string origStr, bool trimStart, bool trimEnd)
		{
			// Null is returned unchanged. Otherwise both flags give Trim, and one flag gives only
			// TrimStart or only TrimEnd.
			if (origStr != null)
			{
				if (trimEnd)
				{
					if (trimStart)
						return origStr.Trim();
					else
						return origStr.TrimEnd();
				}
				else if (trimStart)
					return origStr.TrimStart();
			}
			return origStr;
		}

		internal static bool IsNullOrDBNull(object v)
		{
			return v == null || v is System.DBNull;
		}

		internal static bool HasSerializableValues(object objEvArgs)
		{
			// True when at least one property that is not hidden from designer serialization
			// reports that its value should be serialized.
			PropertyDescriptorCollection props  = TypeDescriptor.GetProperties(objEvArgs);
			foreach(PropertyDescriptor prop in props)
				if (prop.SerializationVisibility != DesignerSerializationVisibility.Hidden 
						&& prop.ShouldSerializeValue(objEvArgs))
					return true;

			return false;
		}

		internal static bool GetBoolProperty(object obj, string propName)
		{
			// Throws when the named property does not exist. Casting a property that is not a bool
			// also throws.
			PropertyDescriptorCollection props  = TypeDescriptor.GetProperties(obj);
			PropertyDescriptor prop = props.Find(propName, false); 

			if (prop != null)
				return (bool)prop.GetValue(obj);

			throw new Exception(string.Format(LocalizationProvider.DefCult, InputResources.PropertyNotFoundMessage, propName));
		}

		internal static TypeRestrictionEnum GetTypeRestriction(object mask)
		{
			// Objects with no TypeRestriction property count as AnyType.
			PropertyInfo prop = mask.GetType().GetProperty("TypeRestriction");

			if (prop != null)
				return (TypeRestrictionEnum)prop.GetValue(mask, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
			else
				return TypeRestrictionEnum.AnyType;
		}

		//--------
		private static TimeSpan GetAdjustedGMTDelta(DateTime dtSrc, TimeSpan gmtDelta, DaylightTimeAdjustmentEnum advancing)
		{
			// Uses the current time zone's daylight period for the value's year. In daylight time
			// the delta is added only for AdvanceGMTOffsetForTheDaylightSavingTime, and in
			// standard time it is subtracted only for SetGMTOffsetBackForTheStandardTime. For
			// example, a 2h offset in daylight time with a 1h delta and the advance option becomes
			// 3h.
			if (advancing != DaylightTimeAdjustmentEnum.Disregarded)
			{
				DaylightTime drec = TimeZone.CurrentTimeZone.GetDaylightChanges(dtSrc.Year);
				if (dtSrc > drec.Start && dtSrc <= drec.End) // In Daylight Saving Time
				{
					if (advancing == DaylightTimeAdjustmentEnum.AdvanceGMTOffsetForTheDaylightSavingTime)
						return gmtDelta.Add(drec.Delta);
				}
				else // -> In standard time
					if (advancing == DaylightTimeAdjustmentEnum.SetGMTOffsetBackForTheStandardTime)
						return gmtDelta.Subtract(drec.Delta);
			}
			return gmtDelta;
		}

		internal static object ConvertToLocalTime(object srcVal, bool isUTC, TimeSpan gmtDelta, DaylightTimeAdjustmentEnum advancing)
		{
			if (isUTC == false && srcVal != null && srcVal.GetType().Equals(typeof(System.DateTime)))
			{
				DateTime dt = (DateTime)srcVal;
				// 864000000000 ticks is one day, so values before the third day of year 1, such as
				// a default DateTime, are returned unchanged.
				if (dt.Ticks >= 864000000000 * 2)
					return dt.Subtract(GetAdjustedGMTDelta(dt, gmtDelta, advancing)).ToLocalTime();
			}
			return srcVal;
		}
		
		internal static object ConvertToUniversalTime(object srcVal, bool isUTC, TimeSpan gmtDelta, DaylightTimeAdjustmentEnum advancing)                                                                      
		{
			if (isUTC == false && srcVal != null && srcVal.GetType().Equals(typeof(System.DateTime)))
			{
				DateTime dt = (DateTime)srcVal;
				// The reverse of ConvertToLocalTime: the value goes to universal time, then the
				// adjusted offset is added.
				if (dt.Ticks >= 864000000000 * 2)
					return dt.ToUniversalTime().Add(GetAdjustedGMTDelta(dt, gmtDelta, advancing));
			}

			return srcVal;
		}

		internal static bool IsDescendantOf(Control container, Control ctrl)
		{
            // The walk starts at the parent, so a control is not its own descendant.
            Control parent = ctrl.Parent;
            for (; parent != null && parent != (Control)container; parent = parent.Parent) ;
			return parent != null;
		}

		/// <summary>
		/// If ctrl is not focused, the search starts from its outermost ContainerControl ancestor
		/// and descends through whichever child contains focus until it reaches the focused
		/// control. It returns null when there is no such ancestor or no focused control is found.
		/// </summary>
		internal static Control FindFocusedChild(Control ctrl)
		{
			if (ctrl.Focused)
				return ctrl; 

			Control cc = GetParentContainer(ctrl);

			if (cc != null)
			{
				bool conCont;
				do 
				{
					conCont = false;
					foreach(Control child in cc.Controls)
					{
						if (child.ContainsFocus)
						{
							if (child.Focused)
								return child;
							
							conCont = true;
							cc = child;
							break;
						}
					}
				} while (conCont);
			}
			return null;
		}

		internal static ContainerControl GetParentContainer(Control ctrl)
		{
			object parent = ctrl.Parent;
			ContainerControl rslt = null;
            // Climbs only through an unbroken chain of ContainerControl parents and returns the
            // outermost one. The result is null when the direct parent is not a ContainerControl.
            while (parent is ContainerControl)
            {
                rslt = (ContainerControl)parent;
                parent = rslt.Parent;
            }
			return rslt;
		}
	}
}
