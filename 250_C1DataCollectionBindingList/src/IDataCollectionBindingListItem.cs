// Written for the build from its callers: the item interfaces of the binding-list adapters. A
// C1BindingListDataCollection.ItemWrapper exposes the wrapped record of a binding list through
// IBindingListDataCollectionItem; a DataCollectionBindingListItem is the row a C1DataCollectionBindingList
// hands to list-bound grids and forms, which read it through ICustomTypeDescriptor and edit it through
// IEditableObject, IDataErrorInfo and INotifyDataErrorInfo.
using System;
using System.ComponentModel;

namespace C1.DataCollection.BindingList
{
    /// <summary>
    /// An item of a <see cref="C1BindingListDataCollection"/> that wraps a record of the binding list.
    /// </summary>
    public interface IBindingListDataCollectionItem
    {
        /// <summary>
        /// Gets the wrapped record.
        /// </summary>
        object Item { get; }
    }

    /// <summary>
    /// A row of a <see cref="C1DataCollectionBindingList"/> that wraps an item of the data collection.
    /// </summary>
    public interface IDataCollectionBindingListItem : ICustomTypeDescriptor, IEditableObject, IDataErrorInfo, INotifyDataErrorInfo, IDisposable
    {
        /// <summary>
        /// Gets the wrapped item.
        /// </summary>
        object Item { get; }
    }
}
