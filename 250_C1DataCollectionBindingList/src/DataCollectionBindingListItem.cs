/*
 * Wraps one data object for binding-list consumers, exposing a shared property descriptor
 * collection through ICustomTypeDescriptor and forwarding the error and edit interfaces to the
 * object when it implements them. Property changes raised by the object are checked against that
 * collection and relayed to the owning C1DataCollectionBindingList. End and cancel edits are
 * relayed too, with whether a property was set during the edit. HasChanges is the state shared
 * with PropertyDescriptorWrapper, whose SetValue raises it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace C1.DataCollection.BindingList
{
    class DataCollectionBindingListItem : IDataCollectionBindingListItem
    {
        /// <summary>
        /// Subscribes to the item's PropertyChanged when the item supports it. The event then holds
        /// a reference to this wrapper until Dispose detaches the handler.
        /// </summary>
        public DataCollectionBindingListItem(C1DataCollectionBindingList list, PropertyDescriptorCollection properties, object item)
        {
            List = list;
            Properties = properties;
            Item = item;

            if (Item is INotifyPropertyChanged notifyPropertyChanged)
                notifyPropertyChanged.PropertyChanged += OnItemPropertyChanged;
        }

        public void Dispose()
        {
            if (Item is INotifyPropertyChanged notifyPropertyChanged)
                notifyPropertyChanged.PropertyChanged -= OnItemPropertyChanged;
        }
        /// <summary>
        /// Two wrappers are equal when their items are equal by the items' own Equals, so separate
        /// wrappers made for the same object compare equal. Any other object falls back to
        /// reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DataCollectionBindingListItem dataCollectionBindingListItem)
                return EqualityComparer<object>.Default.Equals(Item, dataCollectionBindingListItem.Item);

            return base.Equals(obj);
        }
        /// <summary>
        /// Kept consistent with Equals by hashing the wrapped item, with 0 for a null item.
        /// </summary>
        public override int GetHashCode() => Item?.GetHashCode() ?? 0;

        public object Item { get; }
        public PropertyDescriptorCollection Properties { get; }
        public C1DataCollectionBindingList List { get; }
        internal bool HasChanges { get; set; }

        #region Data Error Info
        /// <summary>
        /// Handlers go straight onto the item's own event. When the item lacks
        /// INotifyDataErrorInfo, adding and removing a handler do nothing.
        /// </summary>
        event EventHandler<DataErrorsChangedEventArgs> INotifyDataErrorInfo.ErrorsChanged
        {
            add
            {
                if (Item is INotifyDataErrorInfo notifyDataErrorInfo)
                    notifyDataErrorInfo.ErrorsChanged += value;
            }
            remove
            {
                if (Item is INotifyDataErrorInfo notifyDataErrorInfo)
                    notifyDataErrorInfo.ErrorsChanged -= value;
            }
        }
        /// <summary>
        /// When the item lacks the interface, these members report an empty string, false, or an
        /// empty array rather than null.
        /// </summary>
        string IDataErrorInfo.Error => (Item as IDataErrorInfo)?.Error ?? "";
        bool INotifyDataErrorInfo.HasErrors => (Item as INotifyDataErrorInfo)?.HasErrors ?? false;
        string IDataErrorInfo.this[string columnName] => (Item as IDataErrorInfo)?[columnName] ?? "";
        IEnumerable INotifyDataErrorInfo.GetErrors(string propertyName) => (Item as INotifyDataErrorInfo)?.GetErrors(propertyName) ?? new object[0];
        #endregion

        #region Editable Object
        void IEditableObject.BeginEdit() => (Item as IEditableObject)?.BeginEdit();
        void IEditableObject.CancelEdit()
        {
            // Read before clearing so the list learns whether any property was set through a
            // wrapper descriptor during this edit. Clearing it first lets the next edit start from
            // false.
            bool hasChanged = HasChanges;
            HasChanges = false;
            (Item as IEditableObject)?.CancelEdit();
            List.OnItemCancelEdit(Item, hasChanged);
        }
        void IEditableObject.EndEdit()
        {
            bool hasChanged = HasChanges;
            HasChanges = false;
            (Item as IEditableObject)?.EndEdit();
            List.OnItemEndEdit(Item, hasChanged);
        }
        #endregion

        #region ICustomTypeDescriptor
        AttributeCollection ICustomTypeDescriptor.GetAttributes() => AttributeCollection.Empty;
        string ICustomTypeDescriptor.GetClassName() => null;
        string ICustomTypeDescriptor.GetComponentName() => null;
        TypeConverter ICustomTypeDescriptor.GetConverter() => null;
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => null;
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => null;
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => null;
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => EventDescriptorCollection.Empty;
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => EventDescriptorCollection.Empty;
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() => Properties;
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) => Properties;
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) => Item;
        #endregion

        /// <summary>
        /// A null or blank property name, meaning every property changed, is always relayed. A
        /// named change is relayed only when a descriptor in Properties has that name, so a change
        /// to a property outside the collection is dropped. When Properties is null, only blank
        /// names get through.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(e.PropertyName) || Properties?.Cast<PropertyDescriptor>().Any(p => p.Name == e.PropertyName) == true)
                List.OnItemPropertyChanged(this, e);
        }
    }
}
