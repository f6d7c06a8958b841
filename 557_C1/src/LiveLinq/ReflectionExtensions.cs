// Written from its callers: the LiveLinq library's reflection helpers that the data source's files call. The
// library itself stands in no part; only what its callers use is here.
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace C1
{
	public static class ReflectionExtensions
	{
		/// <summary>
		/// An instance of the type made by its constructor that takes these arguments.
		/// </summary>
		public static T CreateInstance<T>(this Type type, params object[] args)
		{
			return (T)Activator.CreateInstance(type, args);
		}

		/// <summary>Whether the type is the generic type definition given, made over some arguments.</summary>
		public static bool IsOfGenericType(this Type type, Type genericTypeDefinition)
		{
			return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == genericTypeDefinition;
		}

		/// <summary>The type of the items of a sequence type (its IEnumerable&lt;T&gt;'s T), or null.</summary>
		public static Type GetSequenceElementType(this Type type)
		{
			if (type == null || type == typeof(string))
				return null;
			if (type.IsArray)
				return type.GetElementType();
			var enumerable = type.IsOfGenericType(typeof(System.Collections.Generic.IEnumerable<>)) ? type
				: type.GetInterfaces().FirstOrDefault(i => i.IsOfGenericType(typeof(System.Collections.Generic.IEnumerable<>)));
			return enumerable == null ? null : enumerable.GetGenericArguments()[0];
		}

		/// <summary>The value a variable of the type has before it is set: null, or the value type's zero.</summary>
		public static object GetDefaultValue(this Type type)
		{
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		/// <summary>Whether the value can be held by a variable of the type (null only where the type takes it).</summary>
		public static bool IsValidValue(this Type type, object value)
		{
			if (value == null)
				return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
			return type.IsInstanceOfType(value) || (Nullable.GetUnderlyingType(type) ?? typeof(void)).IsInstanceOfType(value);
		}

		public static bool ImplementsInterface(this Type type, Type interfaceType)
		{
			return interfaceType.IsAssignableFrom(type);
		}

		/// <summary>
		/// The property that shows an item of this type as text: the column its DisplayColumn attribute names, else
		/// a property called Name, else its first string property; with comparableOnly, only a property whose type
		/// is comparable. False when the type has none.
		/// </summary>
		public static bool TryChooseDisplayProperty(this Type type, out PropertyInfo property, bool comparableOnly)
		{
			var candidates = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanRead && p.GetIndexParameters().Length == 0
					&& (!comparableOnly || typeof(IComparable).IsAssignableFrom(p.PropertyType)))
				.ToList();
			var display = type.GetCustomAttributes(typeof(DisplayColumnAttribute), true).Cast<DisplayColumnAttribute>().FirstOrDefault();
			property = (display != null ? candidates.FirstOrDefault(p => p.Name == display.DisplayColumn) : null)
				?? candidates.FirstOrDefault(p => p.Name == "Name")
				?? candidates.FirstOrDefault(p => p.PropertyType == typeof(string));
			return property != null;
		}
	}
}
