using System.Collections.ObjectModel;

namespace C1.WPF.Schedule
{
    /// <summary>
    /// Keeps each setter's TargetObject in step with membership: Owner while the setter is in the
    /// collection, null once it is removed.
    /// </summary>
    public class NestedPropertySetterCollection : ObservableCollection<NestedPropertySetter>
    {
        private readonly object _owner;

        public NestedPropertySetterCollection(object owner)
        {
            _owner = owner;
        }

        public object Owner
        {
            get { return _owner; }
        }

        protected override void InsertItem(int index, NestedPropertySetter item)
        {
            base.InsertItem(index, item);

            Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].TargetObject = null;

            base.RemoveItem(index);
        }

        protected override void SetItem(int index, NestedPropertySetter item)
        {
            this[index].TargetObject = null;

            base.SetItem(index, item);

            Attach(item);
        }

        // Called by InsertItem and SetItem once the setter is in the collection.
        private void Attach(NestedPropertySetter item)
        {
            MisaViar misaViar = Owner as MisaViar;
            if (misaViar != null)
            {
                // Make the setter a logical child of the scheduler so that it can
                // be found through the logical tree.
                misaViar.AddLogicalChildInternal(item);
            }

            // Assigned after the setter joins the scheduler's logical tree, so the first Apply
            // runs with the setter already in that tree.
            item.TargetObject = Owner;
        }

        protected override void ClearItems()
        {
            // ClearItems does not go through RemoveItem, so the targets are detached here before
            // the base clears the list.
            for (int i = 0; i < Count; i++)
            {
                this[i].TargetObject = null;
            }
            
            base.ClearItems();
        }
    }
}
