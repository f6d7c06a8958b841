/*
 * Stands in as a row whose properties are the typed list's item properties with no accessors. It
 * reports no attributes, events, converter or names, and it removes itself from its list when an
 * edit is cancelled.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Data
{
	/// <summary>
	/// Placeholder row that describes the item properties of a typed list.
	/// </summary>
	[TypeConverter(typeof(C1.Data.Design.UniversalNullValueConverter))]
	internal class RowTypeDescriptor : ICustomTypeDescriptor, IEditableObject
	{
		private ITypedList typedList;
		private IList list;

		internal RowTypeDescriptor(ITypedList typedList, IList list)
		{
			this.typedList = typedList;
			this.list = list;
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return new AttributeCollection(new Attribute[0]);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return null;
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return null;
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return null;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return typedList.GetItemProperties(null);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return typedList.GetItemProperties(null);
		}

		/// <summary>
		/// Returns itself as the owner of every property, so property descriptors receive this
		/// placeholder as their component.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		void IEditableObject.BeginEdit()
		{
		}

		void IEditableObject.EndEdit()
		{
		}

		/// <summary>
		/// Removes this placeholder from the list it was given, if it is still there; BeginEdit and
		/// EndEdit do nothing.
		/// </summary>
		void IEditableObject.CancelEdit()
		{
			if (list.Contains(this))
				list.Remove(this);
		}
	}
}
