/*
 * Adapts a property descriptor of the item type so that it acts on DataCollectionBindingListItem
 * wrappers. Each read, reset and write unwraps the component to its Item and delegates to the
 * inner descriptor. SetValue also raises the wrapper's HasChanges, which EndEdit and CancelEdit
 * read and clear.
 */
using System;
using System.ComponentModel;
using C1.Core;

namespace C1.DataCollection.BindingList
{
    class PropertyDescriptorWrapper : PropertyDescriptor
    {
        public PropertyDescriptorWrapper(PropertyDescriptor property)
            : base(property) {
            Property = property;
        }

        PropertyDescriptor Property { get; }

        /// <summary>
        /// Declares the wrapper type as the component, since every call here receives a wrapper,
        /// not the raw item.
        /// </summary>
        public override Type ComponentType => typeof(DataCollectionBindingListItem);
        public override bool IsReadOnly => Property.IsReadOnly;
        public override Type PropertyType => Property.PropertyType.GetNonNullableType();

        public override bool CanResetValue(object component) => Property.CanResetValue((component as DataCollectionBindingListItem).Item);
        public override object GetValue(object component) => Property.GetValue((component as DataCollectionBindingListItem).Item);
        public override void ResetValue(object component) => Property.ResetValue((component as DataCollectionBindingListItem).Item);
        public override void SetValue(object component, object value)
        { 
            // A DBNull value is written to the item as null, so item properties never receive
            // DBNull through this descriptor.
            if (value is DBNull)
                value = null;
            var item = component as DataCollectionBindingListItem;
            Property.SetValue(item.Item, value);

            // Set after the write, so a setter that throws leaves HasChanges unchanged.
            if (item != null)
                item.HasChanges = true;
        }
        public override bool ShouldSerializeValue(object component) => Property.ShouldSerializeValue((component as DataCollectionBindingListItem).Item);
    }
}
