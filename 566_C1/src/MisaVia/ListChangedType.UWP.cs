// The list-change kinds and the binding source's event handlers that 309_C1's C1BindingSource, BaseStorage and
// SourceToCollectionItemsMap name in C1.MisaVia (their Silverlight origin had none in System.ComponentModel);
// no UWP file declares them. Written from their callers, with the values of System.ComponentModel's.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace C1.MisaVia
{
	/// <summary>How a bound list changed.</summary>
	public enum ListChangedType
	{
		Reset,
		ItemAdded,
		ItemDeleted,
		ItemMoved,
		ItemChanged,
		PropertyDescriptorAdded,
		PropertyDescriptorDeleted,
		PropertyDescriptorChanged
	}

	/// <summary>Handles <see cref="C1BindingSource.AddingNew"/>.</summary>
	public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);

	/// <summary>Handles <see cref="C1BindingSource.ListChanged"/>.</summary>
	public delegate void ListChangedEventHandler(object sender, ListChangedEventArgs e);

	/// <summary>The reflection helpers C1BindingSource reads item types with.</summary>
	internal static class TypeExtensions
	{
		/// <summary>The public constructor without parameters, or null.</summary>
		internal static ConstructorInfo GetDefaultPublicCtor(this System.Type type)
		{
			return type.GetTypeInfo().DeclaredConstructors.FirstOrDefault(c => c.IsPublic && !c.IsStatic && c.GetParameters().Length == 0);
		}

		/// <summary>The type's properties with those of its base types.</summary>
		internal static IEnumerable<PropertyInfo> GetAllProperties(this TypeInfo type)
		{
			var properties = new List<PropertyInfo>(type.DeclaredProperties);
			if (type.BaseType != null)
				properties.AddRange(GetAllProperties(type.BaseType.GetTypeInfo()));
			return properties;
		}
	}
}
