/*
 * Describes a C1TreeNode to property grids as the node's usual properties plus one extra string
 * property named Value. Value reads and writes through the node's own GetValue and SetValue
 * methods.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.TreeView
{
	[Obfuscation(Exclude = true, ApplyToMembers= true)]
	internal class C1TreeNodeConverter : TypeConverter
	{
		private ValuePropertyDescriptor _value;

		public C1TreeNodeConverter()
		{
			_value = new ValuePropertyDescriptor();
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Collects the node type's descriptors, filtered by the requested attributes, and then
			// always appends the shared Value descriptor, whatever the filter.
			ArrayList items = new ArrayList(TypeDescriptor.GetProperties(typeof(C1TreeNode), attributes));
			items.Add(_value);

			PropertyDescriptor[] list = new PropertyDescriptor[items.Count];
			items.CopyTo(list, 0);

			return new PropertyDescriptorCollection(list);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		private class ValuePropertyDescriptor : TypeConverter.SimplePropertyDescriptor
		{
			public ValuePropertyDescriptor() : base(typeof(C1TreeNode), "Value", typeof(string))
			{
			}

			public override object GetValue(object instance)
			{
				return ((C1TreeNode)instance).GetValue();
			}

			public override void SetValue(object instance, object value)
			{
				((C1TreeNode)instance).SetValue(value);
				// Raises the descriptor's value-changed notification after the write, so anyone
				// listening for this property can refresh.
				OnValueChanged(instance, EventArgs.Empty);
			}

			public override bool ShouldSerializeValue(object component)
			{
				// Value is serialized only when the node holds a non-null value.
				return ((C1TreeNode)component).GetValue() != null;
			}
		}
	}
}
