using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ComponentModel.Design;
using System.Reflection;
using System.ServiceModel.DomainServices.Client;
using System.ServiceModel.DomainServices.Client.ApplicationServices;
using System.Globalization;
using System.Linq.Expressions;

namespace C1.Data.Design
{
	// Class to provide picklist of derived context types for type property of RiaDataSource
	/// <summary>
	/// Converter used to the drop-down list of DomainContext derived types, so the <see cref="C1.Data.Design.DerivedTypeTypeConverter{T}"></see> provides the converter used
	/// In designer time to get a scoped list of <see cref="System.ServiceModel.DomainServices.Client.DomainContext"/> derived types.
	/// </summary>		
	public class DerivedTypeTypeConverter<T> : ReferenceConverter
	{
		/// <summary>
		/// Filled by TaskProvider when a task list activates; used only when the context has no
		/// ITypeDiscoveryService, and stays null until then.
		/// </summary>
		internal static Type[] DerivedTypes;

		public DerivedTypeTypeConverter()
			: base(typeof(Type))
		{
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Not exclusive, so the user may type a name that is not in the list.
			return false;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			List<Type> coll = new List<Type>();
			foreach (Type t in GetDerivedTypes(context))
			{
				// Entries are deduplicated by FullName, so the same type found through two
				// assemblies shows up only once.
				if (!coll.Select(x => x.FullName).Contains(t.FullName))
					coll.Add(t);
			}
			// A trailing null entry lets the user clear the property from the drop-down.
			coll.Add(null);

			return new StandardValuesCollection(coll);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(string));
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				List<Type> coll = GetDerivedTypes(context);
				foreach (Type t in coll)
				{
					// Matching uses Type.ToString, the same text ConvertTo writes, so a string
					// round-trips to the same Type; an unknown name yields null rather than an
					// exception.
					if (t.ToString() == (string)value)
						return t;
				}
				return null;
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value is Type)
					return value.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		#region ** helpers
		internal static List<Type> GetDerivedTypes(ITypeDescriptorContext context)
		{
			List<Type> coll = new List<Type>();
			ITypeDiscoveryService ctd = context == null ? null : context.GetService(typeof(ITypeDiscoveryService)) as ITypeDiscoveryService;

			if (ctd != null)
			{
				foreach (Type t in ctd.GetTypes(typeof(T), true))
				{
					// Only public, visible, concrete types are listed, since the designer cannot
					// offer an abstract or hidden context type.
					if (t.IsPublic && t.IsVisible && !t.IsAbstract)
						coll.Add(t);
				}
			}
			else if (DerivedTypes != null)
				coll.AddRange(DerivedTypes);
			// Sorting by name keeps the drop-down order stable whichever source supplied the
			// types.
			coll.Sort((o1, o2) => o1.ToString().CompareTo(o2.ToString()));
			return coll;
		}
		#endregion
	}


	/// <summary>
	/// Like DerivedTypeTypeConverter except that it saves type name as a string.
	/// </summary>
	public class StrDerivedTypeTypeConverter<T> : TypeConverter
	{
		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
		{
			return false;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
			List<string> coll = new List<string>();
			// Shares the type lookup with the typed converter, so both list the same names in the
			// same order; duplicates are not removed here.
			foreach (Type t in DerivedTypeTypeConverter<T>.GetDerivedTypes(context))
			{
				coll.Add(t.ToString());
			}

			return new TypeConverter.StandardValuesCollection(coll);
		}
	}

	/// <summary>
	/// Converter used to the drop-down list of DomainContext typenames, so the <see cref="C1.Data.Design.DomainContextTypeConverter"></see> provides the converter used
	/// in designer time to get a scoped list of <see cref="System.ServiceModel.DomainServices.Client.DomainContext"/> derived types.
	/// </summary>		
	public class DomainContextTypeConverter : DerivedTypeTypeConverter<DomainContext>
	{
	}

	/// <summary>
	/// Like DomainContextTypeConverter except that it saved type as a string.
	/// </summary>		
	public class StrDomainContextTypeConverter : StrDerivedTypeTypeConverter<DomainContext>
	{
	}
}
