/*
 * Design-time type converters that fill property-grid drop-downs. Two of them offer concrete
 * public context types found through the designer's ITypeDiscoveryService, and fall back to a
 * static array when no such service is available. The query-name converter offers the entity-set
 * properties of whatever context type the edited view's owning data source holds. The type
 * converters sort candidates by ToString, drop repeated full names and append a null entry, and
 * they map a string back to a type by matching that same ToString text, so a value written by
 * ConvertTo reads back through ConvertFrom. The name converter finds the context type by
 * reflection: first the view's non-public DataSourceOwner, then the owner property named by the
 * derived class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using C1.Data.DataSource;
using C1.LiveLinq.Metadata;

namespace C1.Data.Design
{
	public class DerivedTypeTypeConverter<T> : ReferenceConverter
	{
		/// <summary>
		/// Fallback list that GetDerivedTypes uses only when no discovery service can be obtained
		/// from the context; while it stays null that path gives an empty list. Because it is
		/// static on a generic class, each closed T has its own copy.
		/// </summary>
		internal static Type[] derivedTypes = null;

		/// <summary>
		/// The ReferenceConverter base is told the referenced type is Type; the overrides below
		/// supply the values, and the base handles only the conversions they pass on.
		/// </summary>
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
			// Not exclusive, so the grid lets the user type a name that is not in the list;
			// ConvertFrom then turns such a name into null.
			return false;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			List<Type> list = new List<Type>();
			foreach (Type type in GetDerivedTypes(context))
            {
                string fullName = type.FullName;
                // Candidates arrive already sorted, so for a repeated full name only the first one
                // in that order is kept.
                if (!list.Select(x => x.FullName).Contains(fullName))
                {
                    list.Add(type);
                }
			}
			// A trailing null gives the drop-down an entry that clears the property.
			list.Add(null);
			return new StandardValuesCollection(list);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Discovery runs again on every conversion; a string that matches no current
				// candidate converts to null instead of throwing.
				foreach (Type type in GetDerivedTypes(context))
				{
					if (type.ToString() == (string)value)
						return type;
				}
				return null;
			}
			else
				return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Type.ToString produces the text that ConvertFrom compares against, so the pair
			// round-trips: a type whose ToString is "Ns.MyContext" is written as that string and
			// found again by an equality match.
			if (destinationType == typeof(string) && value is Type)
				return value.ToString();
			else
				return base.ConvertTo(context, culture, value, destinationType);
		}

		internal static List<Type> GetDerivedTypes(ITypeDescriptorContext context)
		{
			List<Type> types = new List<Type>();
			// A null context, or one without the service, gives no service, and the static
			// fallback array is used instead.
			ITypeDiscoveryService vtd = context == null ? null : context.GetService(typeof(ITypeDiscoveryService)) as ITypeDiscoveryService;
			if (vtd != null)
			{
				// Passing true excludes types from the global assembly cache; of the rest, only
				// public, visible, non-abstract types are offered.
				foreach (Type type in vtd.GetTypes(typeof(T), true))
				{
					if (type.IsPublic && type.IsVisible && !type.IsAbstract)
						types.Add(type);
				}
			}
			else if (derivedTypes != null)
			{
				types.AddRange(derivedTypes);
			}
			// Sorts by ToString text using culture-sensitive string comparison; the drop-down
			// shows this order and the duplicate filter depends on it.
			types.Sort((o1, o2) => (o1.ToString().CompareTo(o2.ToString())));
			return types;
		}
	}

	/// <summary>
	/// Fixes T to ObjectContext, so only ObjectContext-derived types are offered and the fallback
	/// array is the one on this closed generic type.
	/// </summary>
	public class ObjectContextTypeConverter : DerivedTypeTypeConverter<ObjectContext>
	{
		public ObjectContextTypeConverter()
			: base()
		{
		}
	}

    /// <summary>
    /// Same contract as DerivedTypeTypeConverter, but it offers ObjectContext and DbContext types
    /// together in one sorted list and has its own fallback array, contextTypes.
    /// </summary>
    public class EntityContextTypeConverter : ReferenceConverter
    {
        internal static Type[] contextTypes = null;

        public EntityContextTypeConverter()
            : base(typeof(Type))
        {
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<Type> list = new List<Type>();
            foreach (Type type in GetContextTypes(context))
            {
                string fullName = type.FullName;
                if (!list.Select(x => x.FullName).Contains(fullName))
                {
                    list.Add(type);
                }
            }
            list.Add(null);
            return new StandardValuesCollection(list);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                foreach (Type type in GetContextTypes(context))
                {
                    if (type.ToString() == (string)value)
                        return type;
                }
                return null;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Type)
                return value.ToString();
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        internal static List<Type> GetContextTypes(ITypeDescriptorContext context)
        {
            List<Type> types = new List<Type>();
            ITypeDiscoveryService vtd = context == null ? null : context.GetService(typeof(ITypeDiscoveryService)) as ITypeDiscoveryService;
            if (vtd != null)
            {
                foreach (Type type in vtd.GetTypes(typeof(ObjectContext), true))
                {
                    if (type.IsPublic && type.IsVisible && !type.IsAbstract)
                        types.Add(type);
                }
                // Both hierarchies are gathered before the single sort, so ObjectContext and
                // DbContext types end up interleaved by name.
                foreach (Type type in vtd.GetTypes(typeof(DbContext), true))
                {
                    if (type.IsPublic && type.IsVisible && !type.IsAbstract)
                        types.Add(type);
                }
            }
            else if (contextTypes != null)
            {
                types.AddRange(contextTypes);
            }
            types.Sort((o1, o2) => (o1.ToString().CompareTo(o2.ToString())));
            return types;
        }
    }

    /// <summary>
    /// Base for converters that offer query names of a context type; a subclass supplies how names
    /// are read from that type (GetQueryNames) and which owner property holds the type
    /// (ContextTypePropName).
    /// </summary>
    public abstract class QueryNameTypeConverterBase : TypeConverter
    {
        protected abstract ICollection GetQueryNames(Type ctxtType);
        protected abstract string ContextTypePropName
        {
            get;
        }

        /// <summary>
        /// Used only when the grid supplies no context or no instance; if it is null, GetQueryNames
        /// receives null.
        /// </summary>
        internal static Type defaultContextType = null;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // When an instance is present, the owner lookup wins even if it returns null, and
            // defaultContextType is not consulted.
            if (context != null && context.Instance != null)
                return new StandardValuesCollection(GetQueryNames(GetOwnerDataSourceViewContextType(context.Instance)));
            else
                return new StandardValuesCollection(GetQueryNames(defaultContextType));
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Any string is returned unchanged, with no check against the offered names.
            if (value is string)
                return value;
            else
                return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Returns null when the view has no non-public instance DataSourceOwner property, when
        /// that property's value is null, when the owner has no public property with the given
        /// name, or when that property's value is not a Type.
        /// </summary>
        Type GetOwnerDataSourceViewContextType(object view)
        {
            object dsOwner = null;
            System.Reflection.PropertyInfo pi = view.GetType().GetProperty("DataSourceOwner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (pi != null)
                dsOwner = pi.GetValue(view, null);
            Type ctxtType = null;
            if (dsOwner != null)
            {
                pi = dsOwner.GetType().GetProperty(ContextTypePropName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                if (pi != null)
                    ctxtType = pi.GetValue(dsOwner, null) as Type;
            }
            return ctxtType;
        }
    }

    /// <summary>
    /// Offers the names of a context's entity sets and reads the context type from the owner's
    /// ContextType property.
    /// </summary>
    public class EntitySetNameTypeConverter : QueryNameTypeConverterBase
    {
        protected override ICollection GetQueryNames(Type ctxtType)
        {
            // No context type means no names, which gives an empty drop-down.
            if (ctxtType == null)
                return new string[0];
            List<string> names = new List<string>();
            foreach (PropertyDescriptor pd in C1.LiveLinq.TypeInfo.GetProperties(ctxtType).PublicOnly())
            {
                Type t = pd.PropertyType;
                // Lists only properties whose type IsOfGenericType matches to DbSet<> or
                // ObjectSet<>; for example, a public DbSet<Order> Orders property contributes
                // "Orders".
                if (t.IsOfGenericType(typeof(DbSet<>)) || t.IsOfGenericType(typeof(ObjectSet<>)))
                {
                    names.Add(pd.Name);
                }
            }
            return names;
        }
        protected override string ContextTypePropName
        {
            get
            {
                return "ContextType";
            }
        }
    }
}
