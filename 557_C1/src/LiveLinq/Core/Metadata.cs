// Written from their callers (557's views, data source and entity descriptors, 140/141/562's handlers and
// designers): LiveLinq's property metadata. A property of an item may be swapped, before it is shown to a grid,
// for one prepared for showing (DelegatePrepareForExposion: the entity library turns collection properties into
// live views). The library stands in no part; only what the callers use is here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace C1.LiveLinq
{
	public static class TypeInfo
	{
		/// <summary>The type's properties as property descriptors.</summary>
		public static IEnumerable<PropertyDescriptor> GetProperties(Type type)
		{
			return TypeDescriptor.GetProperties(type).Cast<PropertyDescriptor>();
		}

		public static IEnumerable<PropertyDescriptor> GetProperties<T>()
		{
			return GetProperties(typeof(T));
		}
	}
}

namespace C1.LiveLinq.Metadata
{
	/// <summary>A collection-valued property; the type of its items.</summary>
	internal interface IElementTypeProvider
	{
		Type ElementType { get; }
	}

	/// <summary>A property whose value is a list of items (shown as a child list).</summary>
	internal interface ICollectionDescriptor
	{
	}

	/// <summary>A property that stands for another: values are read and written through it.</summary>
	internal class PropertyDescriptorDecorator : PropertyDescriptor
	{
		readonly PropertyDescriptor _inner;
		readonly Type _componentType;
		readonly Type _propertyType;
		readonly bool _isReadOnly;

		public PropertyDescriptorDecorator(string name, PropertyDescriptor inner, Type componentType, Type propertyType, bool isReadOnly)
			: base(name, null)
		{
			_inner = inner;
			_componentType = componentType;
			_propertyType = propertyType;
			_isReadOnly = isReadOnly;
		}

		protected virtual object GetValueCore(object component)
		{
			return _inner.GetValue(component);
		}

		public override object GetValue(object component)
		{
			return GetValueCore(component);
		}

		public override void SetValue(object component, object value)
		{
			_inner.SetValue(component, value);
		}

		public override bool CanResetValue(object component) { return false; }
		public override void ResetValue(object component) { }
		public override bool ShouldSerializeValue(object component) { return false; }
		public override Type ComponentType { get { return _componentType; } }
		public override bool IsReadOnly { get { return _isReadOnly; } }
		public override Type PropertyType { get { return _propertyType; } }
	}

	public static class PropertyDescriptorExtensions
	{
		/// <summary>A property already prepared for showing.</summary>
		internal interface IPreparedForExposion
		{
		}

		/// <summary>Gives, for a property, the one to show instead, or null to show it as it is.</summary>
		internal static Func<PropertyDescriptor, PropertyDescriptor> DelegatePrepareForExposion;

		static PropertyDescriptor PrepareForExposion(PropertyDescriptor property)
		{
			var prepare = DelegatePrepareForExposion;
			if (prepare == null || property is IPreparedForExposion)
				return property;
			return prepare(property) ?? property;
		}

		/// <summary>The properties as they are shown: each prepared for showing.</summary>
		internal static PropertyDescriptorCollection GetExposedProperties(this PropertyDescriptorCollection properties)
		{
			return new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>().Select(PrepareForExposion).ToArray());
		}

		internal static ReadOnlyCollection<ItemPropertyInfo> GetExposedProperties(this ReadOnlyCollection<ItemPropertyInfo> properties)
		{
			return properties.Select(p =>
			{
				var descriptor = p.Descriptor as PropertyDescriptor;
				if (descriptor == null)
					return p;
				var exposed = PrepareForExposion(descriptor);
				return exposed == descriptor ? p : new ItemPropertyInfo(exposed.Name, exposed.PropertyType, exposed);
			}).ToList().AsReadOnly();
		}

		/// <summary>Only the properties that are public in their type.</summary>
		internal static IEnumerable<PropertyDescriptor> PublicOnly(this IEnumerable<PropertyDescriptor> properties)
		{
			return properties.Where(IsPublic);
		}

		internal static bool IsPublic(this PropertyDescriptor property)
		{
			var info = property.ComponentType.GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			return info != null && info.GetGetMethod() != null;
		}

		/// <summary>The descriptor of a property of a component type.</summary>
		internal static PropertyDescriptor CreatePropertyDescriptor(this PropertyInfo property, Type componentType)
		{
			return TypeDescriptor.GetProperties(componentType)[property.Name];
		}

		/// <summary>The properties of the items of a list of the type, following the list accessors (the last
		/// names a child list, whose items' properties are given).</summary>
		internal static PropertyDescriptorCollection GetItemProperties(this Type type, PropertyDescriptor[] listAccessors)
		{
			return TypeDescriptor.GetProperties(type).GetExposedProperties().ApplyListAccessors(listAccessors);
		}

		internal static PropertyDescriptorCollection ApplyListAccessors(this PropertyDescriptorCollection properties, PropertyDescriptor[] listAccessors)
		{
			if (listAccessors == null || listAccessors.Length == 0)
				return properties;
			var last = listAccessors[listAccessors.Length - 1];
			var elementProvider = last as IElementTypeProvider;
			var elementType = elementProvider != null ? elementProvider.ElementType : ReflectionExtensions.GetSequenceElementType(last.PropertyType);
			return elementType == null ? PropertyDescriptorCollection.Empty : TypeDescriptor.GetProperties(elementType).GetExposedProperties();
		}
	}
}
