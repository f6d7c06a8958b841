/*
 * Supplies a designer drop-down of query names for a data source property, built by reflection
 * over a context type. GetStandardValues finds that type by following the edited instance's
 * non-public DataSourceOwner property to the owner's public property named by ContextTypePropName.
 * With no context or instance, it falls back to the shared static ContextType, which TaskProvider
 * sets. The subclass then lists each public method whose return type IsOfGenericType matches
 * EntityQuery<> and whose name ends in "Query", with the suffix removed. Typed text is accepted as
 * is.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.ServiceModel.DomainServices.Client;
using System.ServiceModel.DomainServices.Client.ApplicationServices;
using System.Globalization;
using System.Linq.Expressions;
using C1.Data.Design;

namespace C1.Data.Design
{
	/// <summary>
	/// Base class for QueryNameTypeConverter
	/// </summary>
	public abstract class QueryNameTypeConverterBase : TypeConverter
	{
		/// <summary>
		/// Shared by every converter instance and read only when no instance is available, so it
		/// must be set before the list is requested; if it is null, the list is empty.
		/// </summary>
		internal static Type ContextType;

		protected abstract ICollection GetQueryNames(Type ctxtType);


		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// False lets the user type a name that is not in the list, which ConvertFrom passes
			// through unchanged.
			return false;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				// This can be null if either reflection step finds nothing; this path never falls
				// back to ContextType.
				Type ctxtType = GetCtxtType(context.Instance);
				return new TypeConverter.StandardValuesCollection(GetQueryNames(ctxtType));
			}
			else
			{
				return new TypeConverter.StandardValuesCollection(GetQueryNames(ContextType));
			}
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(string));
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return value;
			}
			return base.ConvertFrom(context, culture, value);
		}

		private Type GetCtxtType(Object instance)
		{
			// get RiaDataSource instance
			Object ds = null;
			// Only a non-public instance property is found here; a public DataSourceOwner would be
			// missed and yield a null type.
			System.Reflection.PropertyInfo pi = instance.GetType().GetProperty("DataSourceOwner", 
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (pi != null)
			{
				ds = pi.GetValue(instance, null);
			}

			Type ctxtType = null;
			if (ds != null)
			{
				// get its DomainContextType property
				pi = ds.GetType().GetProperty(ContextTypePropName, System.Reflection.BindingFlags.Instance 
					| System.Reflection.BindingFlags.Public);
				if (pi != null)
				{
					// The as cast gives null when the property holds something other than a Type.
					ctxtType = pi.GetValue(ds, null) as Type;
				}
			}

			return ctxtType;
		}

		protected abstract string ContextTypePropName
		{
			get;
		}
	}

	/// <summary>
	/// Converter used to the drop-down list of QueryNames of a RiaDataSource.
	/// </summary>		
	public class QueryNameTypeConverter : QueryNameTypeConverterBase
	{
		protected override ICollection GetQueryNames(Type ctxtType)
		{
			// An unknown context yields an empty list rather than an error.
			if (ctxtType == null)
				return new string[] { };

			List<string> coll = new List<string>();

			foreach (MethodInfo mi in ctxtType.GetMethods())
			{
				Type retType = mi.ReturnType;
				if (retType.IsOfGenericType(typeof(EntityQuery<>)) && mi.Name.EndsWith(QueryMethodNameSuffix))
				{
					// For example, a method named "GetCustomersQuery" (length 17) loses its last 5
					// characters and appears as "GetCustomers".
					coll.Add(mi.Name.Substring(0, mi.Name.Length - QueryMethodNameSuffix.Length));
				}
			}

			return coll;
		}


		internal static readonly string QueryMethodNameSuffix = "Query";

		protected override string ContextTypePropName
		{
			get { return "DomainContextType"; }
		}
	}
}
