using System;
using System.Collections;
using System.Security.Permissions;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1ToolBar
{
    /// <summary>
    /// Represents a collection of C1ToolBarItemBinding objects that is read-only.
    /// </summary>
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class C1ToolBarItemBindingCollection : StateManagedCollection
    {
        /// <summary>
        /// Known-type table for view state; index 0 is the only entry, so CreateKnownType always
        /// receives index 0 and builds a C1ToolBarItemBinding.
        /// </summary>
        private static readonly Type[] s_knownTypes = new Type[] 
        {
            typeof(C1ToolBarItemBinding) 
        };

        private readonly C1ToolBar _owner;
        private C1ToolBarItemBinding _defaultBinding;

        internal C1ToolBarItemBindingCollection()
        {
        }

        /// <summary>
        /// The owner is stored but not read anywhere in this collection.
        /// </summary>
        internal C1ToolBarItemBindingCollection(C1ToolBar owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the collection member at the parameter-specified index.
        /// </summary>
        public C1ToolBarItemBinding this[int i]
        {
            get
            {
                // Routed through IList so StateManagedCollection runs OnValidate and tracks the
                // change for view state.
                return (C1ToolBarItemBinding)((IList)this)[i];
            }
            set
            {
                ((IList)this)[i] = value;
            }
        }

        /// <summary>
        /// Adds a binding to the collection.
        /// </summary>
        /// <param name="binding">The binding to add</param>
        /// <returns>
        /// The zero-based index where binding is added.
        /// </returns>
        public int Add(C1ToolBarItemBinding binding)
        {
            return ((IList)this).Add(binding);
        }

        /// <summary>
        /// Determines whether a binding is in the collection.
        /// </summary>
        /// <param name="binding">The binding to search for.</param>
        /// <returns>
        /// true if the collection contains the parameter-specified value; otherwise, false.
        /// </returns>
        public bool Contains(C1ToolBarItemBinding binding)
        {
            return ((IList)this).Contains(binding);
        }

        /// <summary>
        /// Copies the contents of the collection to an array, beginning at the parameter-specified index.
        /// </summary>
        /// <param name="bindingArray">The one-dimensional array that is the destination of the values copied from the binding collection.</param>
        /// <param name="index">The index in the array where copying begins.</param>
        public void CopyTo(C1ToolBarItemBinding[] bindingArray, int index)
        {
            base.CopyTo(bindingArray, index);
        }

        /// <summary>
        /// Gets the index of the binding.
        /// </summary>
        /// <param name="binding">The C1ToolBarItemBinding to search for.</param>
        /// <returns>
        /// The index of the parameter-specified value.
        /// </returns>
        public int IndexOf(C1ToolBarItemBinding binding)
        {
            return ((IList)this).IndexOf(binding);
        }

        /// <summary>
        /// Inserts a binding at the parameter-specified index.
        /// </summary>
        /// <param name="index">The zero-based index.</param>
        /// <param name="binding">The binding to insert.</param>
        public void Insert(int index, C1ToolBarItemBinding binding)
        {
            ((IList)this).Insert(index, binding);
        }

        /// <summary>
        /// Removes the binding from the current collection.
        /// </summary>
        /// <param name="binding">The binding to remove.</param>
        public void Remove(C1ToolBarItemBinding binding)
        {
            ((IList)this).Remove(binding);
        }

        /// <summary>
        /// Removes the binding at the parameter-specified index from the current collection.
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            ((IList)this).RemoveAt(index);
        }

        protected override void OnClear()
        {
            base.OnClear();
            // Clearing removes every binding, so no default binding can remain.
            _defaultBinding = null;
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            // Only the removal of the cached default needs a rescan; removing any other binding
            // leaves the cache valid.
            if (value == _defaultBinding)
            {
                FindDefaultBinding();
            }
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);

            C1ToolBarItemBinding binding = value as C1ToolBarItemBinding;
            // A binding with an empty DataMember is the default, applying to any list without its
            // own binding. When several are added, the last one validated wins the cache until a
            // rescan picks the first in order.
            if (binding != null && binding.DataMember.Length == 0)
            {
                _defaultBinding = binding;
            }
        }

        // This causes the collection in ViewState to be change deserialized into instances of C1ToolBarItemBinding,
        // instead of generic StateItems.
        protected override object CreateKnownType(int index)
        {
            return new C1ToolBarItemBinding();
        }

        protected override void SetDirtyObject(object o)
        {
            if (o is C1ToolBarItemBinding)
            {
                ((C1ToolBarItemBinding)o).SetDirty();
            }
        }

        // This causes the collection in ViewState to be serialized with type information,
        // which prevents errors when casting declaratively-specified items.
        protected override Type[] GetKnownTypes()
        {
            return s_knownTypes;
        }


        private void FindDefaultBinding()
        {
            // Reset first so that, when no binding has an empty DataMember, the cache ends up null
            // rather than stale.
            _defaultBinding = null;
            foreach (C1ToolBarItemBinding b in this)
            {
                if (b.DataMember.Length == 0)
                {
                    _defaultBinding = b;
                    break;
                }
            }
        }

        // optimized access to bindings based on DataMember. 
        // This provides a handy way for view rendering code to find the binding matches the DataMember of a given list
        internal C1ToolBarItemBinding GetBinding(string dataMember)
        {
            C1ToolBarItemBinding result = null;
            // Tracks the best fallback seen so far; an exact DataMember match returns at once and
            // never needs this.
            int preferenceOrder = 0;  // 1 - default binding, 2 - dataMember binding

            // An empty DataMember is treated as null, so an empty request can match only through
            // the default-binding fallback, not through the exact comparison.
            if (dataMember != null && dataMember.Length == 0)
            {
                dataMember = null;
            }

            foreach (C1ToolBarItemBinding b in this)
            {
                // use a case insensitive culture insensitive search
                if (String.Compare(b.DataMember, dataMember, true,
                                   Thread.CurrentThread.CurrentCulture) == 0)
                {
                    return b;
                }

                // The first binding with an empty DataMember is kept as the fallback; later ones
                // are ignored because preferenceOrder is already 1.
                if (preferenceOrder < 1 && b.DataMember.Length == 0)  // 1 - default binding
                {
                    result = b;
                    preferenceOrder = 1;
                }
            }

            // short-circuit in the most common scenario of no bindings at all or bindings
            // containing only a single default binding (regardless of what DataMember is)
            // NOTE: this short-circuit does not work correctly if the user removes his default binding,
            // but since FindDefaultBinding keeps _defaultBinding up to date, we can still use it
            if (result != null || _defaultBinding == null)
            {
                // we found the rigth one or don't have a default binding to point to
                return result;
            }

            // look out for an edited binding whose new DataMember matches the list and has become a worse
            // match than the _defaultBinding
            if (_defaultBinding.DataMember.Length != 0)
                FindDefaultBinding();

            // A cached default whose DataMember was edited after it was added is rescanned, so the
            // value returned here is null or a binding with an empty DataMember.
            return _defaultBinding;
        }
    }
}
