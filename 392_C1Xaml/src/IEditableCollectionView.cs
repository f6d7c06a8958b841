// Written from its callers (the FlexGrid's edit and add-new handlers): no part holds C1.Xaml's IEditableCollectionView.
namespace C1.Xaml
{
    /// <summary>
    /// A collection view whose items can be edited and added in transactions.
    /// </summary>
    public interface IEditableCollectionView
    {
        /// <summary>Gets whether a new item can be added.</summary>
        bool CanAddNew { get; }
        /// <summary>Starts adding a new item and returns it.</summary>
        object AddNew();
        /// <summary>Ends adding the new item, keeping it.</summary>
        void CommitNew();
        /// <summary>Ends adding the new item, dropping it.</summary>
        void CancelNew();
        /// <summary>Gets whether a new item is being added.</summary>
        bool IsAddingNew { get; }
        /// <summary>Gets the item being added.</summary>
        object CurrentAddItem { get; }
        /// <summary>Starts editing an item.</summary>
        void EditItem(object item);
        /// <summary>Ends editing, keeping the changes.</summary>
        void CommitEdit();
        /// <summary>Ends editing, restoring the item.</summary>
        void CancelEdit();
        /// <summary>Gets whether an edit can be cancelled.</summary>
        bool CanCancelEdit { get; }
        /// <summary>Gets whether an item is being edited.</summary>
        bool IsEditingItem { get; }
        /// <summary>Gets the item being edited.</summary>
        object CurrentEditItem { get; }
    }
}
