// Written from its callers: the LiveLinq library's reflection helpers that the data source's files call. The
// library itself stands in no part; only what its callers use is here.
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace C1.LiveLinq
{
	public static class ReflectionExtensions
	{
		/// <summary>
		/// An instance of the type made by its constructor that takes these arguments.
		/// </summary>
		public static T CreateInstance<T>(Type type, params object[] args)
		{
			return (T)Activator.CreateInstance(type, args);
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
