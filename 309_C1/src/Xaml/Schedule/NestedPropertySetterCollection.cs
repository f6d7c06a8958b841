/*
 * Holds NestedPropertySetter items that all target the owner given at construction. Inserting or
 * replacing an item attaches it by setting its TargetObject, which applies its value at once.
 * Removing, replacing or clearing detaches the old items by setting TargetObject to null; this
 * leaves any value already written on the owner.
 */
using System.Collections.ObjectModel;

namespace C1.Xaml.Schedule
{
    public class NestedPropertySetterCollection : ObservableCollection<NestedPropertySetter>
    {
        #region Internal utility variables
        /// <summary>
        /// Fixed at construction; every item in the collection gets it as TargetObject.
        /// </summary>
        readonly object _owner;
        #endregion

        #region Constructors

        public NestedPropertySetterCollection(object owner)
        {
            _owner = owner;
        }

        #endregion Constructors

        #region Internal public properties

        public object Owner
        {
            get { return _owner; }
        }

        #endregion Internal public properties

        #region Methods

        protected override void InsertItem(int index, NestedPropertySetter item)
        {
            base.InsertItem(index, item);
            Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            // Detached before base removal, while the index still refers to the item.
            this[index].TargetObject = null;
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, NestedPropertySetter item)
        {
            // The outgoing item is detached before the new one takes its slot.
            this[index].TargetObject = null;
            base.SetItem(index, item);
            Attach(item);
        }

        // Called by InsertItem and SetItem once the setter is in the collection.
        void Attach(NestedPropertySetter item)
        {
            // Setters join the logical tree only when the owner is a MisaViar; other owners still
            // become the target.
            var scheduler = Owner as MisaViar;
            if (scheduler != null)
            {
                scheduler.AddLogicalChildInternal(item);
            }

            // Setting TargetObject triggers Apply, so the setter's value is written as soon as it
            // joins.
            item.TargetObject = Owner;
        }

        protected override void ClearItems()
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Every item is detached before the base class empties the list.
                this[i].TargetObject = null;
            }
            base.ClearItems();
        }
        #endregion
    }
}
