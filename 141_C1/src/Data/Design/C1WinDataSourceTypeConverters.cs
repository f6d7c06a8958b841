using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Data.Common;
using System.Resources;
using C1.LiveLinq;
using C1.LiveLinq.Metadata;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Collections;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace C1.Data.Design
{
	/// <summary>
	/// Provides a type converter for derived types of a given class description.
	/// </summary>
	public class DerivedTypeTypeConverter<T> : ReferenceConverter
	{
		/// <summary>
		/// Fallback list used only when no type discovery service is available; it is shared by
		/// every converter built for the same T.
		/// </summary>
		internal static Type[] DerivedTypes;

		/// <summary>
		/// Initializes a new instance of the <see cref="DerivedTypeTypeConverter{T}"/> class.
		/// </summary>
		public DerivedTypeTypeConverter() : base (typeof(Type))
		{
		}

		/// <summary>
		/// Returns whether this object supports a standard set of values that can be picked from a list, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returns whether the collection of standard values returned from <see cref="System.ComponentModel.TypeConverter.GetStandardValues"/> is an exclusive list.
		/// </summary>
		/// <param name="context">>An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context</param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		/// <summary>
		/// Returns a collection of standard values for the data type this type converter is designed for when provided with a format context.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns></returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			List<Type> types = new List<Type>();
			// Two types are treated as duplicates when their FullName matches, so the same class
			// found twice keeps only its first entry.
			foreach (var t in GetDerivedTypes(context))
				if (!types.Select(x => x.FullName).Contains(t.FullName))
					types.Add(t);
			// Null is appended last so the pick list offers a way to clear the property.
			types.Add(null);
			return new StandardValuesCollection(types);
		}

		/// <summary>
		/// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="System.Type"/> that represents the type you wish to convert from.</param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		/// <summary>
		/// Converts the given object to the type of this converter, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use as the current culture.</param>
		/// <param name="value">The <see cref="object"/> to convert.</param>
		/// <returns></returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Matches the text against Type.ToString, the same form ConvertTo produces, so a
				// value written by ConvertTo reads back to the same type.
				foreach (var t in GetDerivedTypes(context))
					if (t.ToString() == (string)value)
						return t;
				// Text that names no listed type becomes null rather than raising an error.
				return null;
			}

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use as the current culture.</param>
		/// <param name="value">The object to convert.</param>
		/// <param name="destinationType">The System.Type to convert the value parameter to.</param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// string is suggested ToString
			if (destinationType == typeof(string) && value is Type)
				return value.ToString();

			return base.ConvertTo (context, culture, value, destinationType);
		}

		internal static List<Type> GetDerivedTypes(ITypeDescriptorContext context)
		{
			List<Type> types = new List<Type>();

			// get the entity context types using the type discovery service
			var types_discovery = context == null ? null : context.GetService(typeof(ITypeDiscoveryService)) as ITypeDiscoveryService;
			if (types_discovery != null)
			{
				// Only public, visible, non-abstract types are kept, since an abstract class
				// cannot be instantiated as a context.
				foreach (Type t in types_discovery.GetTypes(typeof(T), true))
					if (t.IsPublic && t.IsVisible && !t.IsAbstract)
						types.Add(t);
			}
			else if (DerivedTypes != null)
			{
				// Not in Visual Studio, use the types in he type list
				types.AddRange(DerivedTypes);
			}

			// Sorted by full name so the list order is stable; the comparison is
			// culture-sensitive, through string.CompareTo.
			types.Sort((o1, o2) => o1.ToString().CompareTo(o2.ToString()));
			return types;
		}
	}

	/// <summary>
	/// Provides a type converter for ObjectContext derived classes.
	/// </summary>
	public class ObjectContextTypeConverter : DerivedTypeTypeConverter<ObjectContext>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectContextTypeConverter"/> class.
		/// </summary>
		public ObjectContextTypeConverter () : base ()
		{
		}
	}

	/// <summary>
	/// Provides a type converter for DbContext & ObjectContext derived classes.
	/// </summary>
	public class EntityContextTypeConverter : ReferenceConverter
	{
		/// <summary>
		/// Fallback list for use without a type discovery service; it is separate from the lists of
		/// the generic converter.
		/// </summary>
		internal static Type[] DerivedTypes;

		/// <summary>
		/// Initializes a new instance of the <see cref="EntityContextTypeConverter"/> class.
		/// </summary>
		public EntityContextTypeConverter() : base(typeof(Type))
		{
		}

		/// <summary>
		/// Returns whether this object supports a standard set of values that can be picked from a list, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returns whether the collection of standard values returned from <see cref="System.ComponentModel.TypeConverter.GetStandardValues"/> is an exclusive list.
		/// </summary>
		/// <param name="context">>An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context</param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		/// <summary>
		/// Returns a collection of standard values for the data type this type converter is designed for when provided with a format context.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns></returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			List<Type> types = new List<Type>();
			// A FullName seen twice, for example a class found by both discovery passes, is listed
			// once.
			foreach (var t in GetDerivedTypes(context))
				if (!types.Select(x => x.FullName).Contains(t.FullName))
					types.Add(t);
			// Null is appended last so the context type can be cleared from the pick list.
			types.Add(null);
			return new StandardValuesCollection(types);
		}

		/// <summary>
		/// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="System.Type"/> that represents the type you wish to convert from.</param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		/// <summary>
		/// Converts the given object to the type of this converter, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use as the current culture.</param>
		/// <param name="value">The <see cref="object"/> to convert.</param>
		/// <returns></returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Matches against Type.ToString to mirror ConvertTo; unknown text yields null.
				foreach (var t in GetDerivedTypes(context))
					if (t.ToString() == (string)value)
						return t;
				return null;
			}

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use as the current culture.</param>
		/// <param name="value">The object to convert.</param>
		/// <param name="destinationType">The System.Type to convert the value parameter to.</param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// string is suggested ToString
			if (destinationType == typeof(string) && value is Type)
				return value.ToString();

			return base.ConvertTo(context, culture, value, destinationType);
		}

		internal static List<Type> GetDerivedTypes(ITypeDescriptorContext context)
		{
			List<Type> types = new List<Type>();

			// get the entity context types using the type discovery service
			var types_discovery = context == null ? null : context.GetService(typeof(ITypeDiscoveryService)) as ITypeDiscoveryService;
			if (types_discovery != null)
			{
				// Add ObjectContext types
				foreach (Type t in types_discovery.GetTypes(typeof(ObjectContext), true))
					if (t.IsPublic && t.IsVisible && !t.IsAbstract)
						types.Add(t);
				// Add DbContext types
				foreach (Type t in types_discovery.GetTypes(typeof(DbContext), true))
					if (t.IsPublic && t.IsVisible && !t.IsAbstract)
						types.Add(t);
			}
			else if (DerivedTypes != null)
			{
				// Not in Visual Studio, use the types in he type list
				types.AddRange(DerivedTypes);
			}

			// Sorting runs after both passes, so ObjectContext and DbContext types are merged into
			// one alphabetical list.
			types.Sort((o1, o2) => o1.ToString().CompareTo(o2.ToString()));
			return types;
		}
	}

	/// <summary>
	/// Base type converter that lists the query names of the context type of the data source owner.
	/// </summary>
	public abstract class QueryNameTypeConverterBase : TypeConverter
	{
		/// <summary>
		/// Context type used only when no component instance is available; it is shared by all
		/// derived converters.
		/// </summary>
		internal static Type ContextType;

		/// <summary>
		/// Must return an empty collection, not null, for a null context type; the
		/// StandardValuesCollection is built from whatever is returned.
		/// </summary>
		protected abstract ICollection GetQueryNames(Type ctxtType);

		/// <summary>
		/// Name of the public instance property on the owner that holds the context Type.
		/// </summary>
		protected abstract string ContextTypePropName
		{
			get;
		}

		/// <summary>
		/// Returns whether this object supports a standard set of values that can be picked from a list, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returns whether the collection of standard values returned from <see cref="System.ComponentModel.TypeConverter.GetStandardValues"/> is an exclusive list.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Not exclusive, so a name that is missing from the list can still be typed in.
			return false;
		}

		/// <summary>
		/// Returns a collection of standard values for the data type this type converter is designed for when provided with a format context.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns></returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// With an instance, the names come from its owner's context type; the static
			// ContextType is used only when the context or instance is null.
			if (context != null && context.Instance != null)
				return new StandardValuesCollection(GetQueryNames(GetCtxtType(context.Instance)));

			return new StandardValuesCollection(GetQueryNames(ContextType));
		}

		/// <summary>
		/// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="System.Type"/> that represents the type you wish to convert from.</param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		/// <summary>
		/// Converts the given object to the type of this converter, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use as the current culture.</param>
		/// <param name="value">The <see cref="object"/> to convert.</param>
		/// <returns></returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Any string is accepted as a query name without checking it against the list.
			if (value is string)
				return value;

			return base.ConvertFrom(context, culture, value);
		}

		// gets the context type of the data source that owns the instance
		private Type GetCtxtType(object instance)
		{
			object owner = null;
			// DataSourceOwner is read through reflection as a non-public instance property; if it
			// is absent the result is null and the list is empty.
			PropertyInfo pi = instance.GetType().GetProperty("DataSourceOwner", BindingFlags.Instance | BindingFlags.NonPublic);
			if (pi != null)
				owner = pi.GetValue(instance, null);

			Type ctxtType = null;
			if (owner != null)
			{
				// The owner's context type property must be public; a value that is not a Type
				// gives null through the "as" cast.
				pi = owner.GetType().GetProperty(ContextTypePropName, BindingFlags.Instance | BindingFlags.Public);
				if (pi != null)
					ctxtType = pi.GetValue(owner, null) as Type;
			}
			return ctxtType;
		}
	}

	/// <summary>
	/// Provides a type converter for DBset/ObjectSet names db context type.
	/// </summary>
	public class EntitySetNameTypeConverter : QueryNameTypeConverterBase
	{
		protected override ICollection GetQueryNames(Type ctxtType)
		{
			// Without a context type the pick list is empty.
			if (ctxtType == null)
				return new string[0];

			List<string> names = new List<string>();
			foreach (PropertyDescriptor pdNames in C1.LiveLinq.TypeInfo.GetProperties(ctxtType).PublicOnly())
			{
				Type type = pdNames.PropertyType;
				// Only properties typed DbSet<> or ObjectSet<> count as entity sets; other public
				// properties are skipped.
				if (type.IsOfGenericType(typeof(DbSet<>)) || type.IsOfGenericType(typeof(ObjectSet<>)))
				{
					names.Add(pdNames.Name);
				}
			}
			return names;
		}

		protected override string ContextTypePropName
		{
			get
			{
				// Must match the name of the owner's public property that holds the context Type,
				// or GetCtxtType returns null.
				return "ContextType";
			}
		}
	}
}
