using System;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Collections;
using System.Threading;

namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>
	/// Represents a collection of <see cref="C1MenuItemBinding" /> objects.
	/// </summary>
	public class C1MenuItemBindingCollection : C1.Web.UI.Collections.C1ObservableItemCollection<C1Menu, C1MenuItemBinding>
	{
		private readonly C1Menu _owner;
		/// <summary>
		/// Cached binding with depth -1 and no data member; null when none is known.
		/// </summary>
		private C1MenuItemBinding _defaultBinding = null;

		internal C1MenuItemBindingCollection(C1Menu owner)
			: base(owner)
		{
			_owner = owner;
			this.Cleared += new C1.Web.UI.Collections.C1ObservableItemCollection<C1Menu, C1MenuItemBinding>.CollectionChangedEventHandler(C1MenuItemBindingCollection_Cleared);
			this.ItemAdded += new C1.Web.UI.Collections.C1ObservableItemCollection<C1Menu, C1MenuItemBinding>.CollectionChangedEventHandler(C1MenuItemBindingCollection_ItemAdded);
			this.ItemRemoved += new C1.Web.UI.Collections.C1ObservableItemCollection<C1Menu, C1MenuItemBinding>.CollectionChangedEventHandler(C1MenuItemBindingCollection_ItemRemoved);
			this.ItemReplaced += new C1.Web.UI.Collections.C1ObservableItemCollection<C1Menu, C1MenuItemBinding>.CollectionChangedEventHandler(C1MenuItemBindingCollection_ItemReplaced);
		}

		private void C1MenuItemBindingCollection_Cleared(object sender, C1.Web.UI.Collections.C1ObservableItemCollection<C1Menu, C1MenuItemBinding>.CollectionChangedEventArgs e)
		{
			_defaultBinding = null;
		}

		/// <summary>
		/// A replacement that qualifies as a default takes over the cache; one that does not leaves
		/// the old cache in place while it is still in the collection, and searches afresh otherwise.
		/// </summary>
		private void C1MenuItemBindingCollection_ItemReplaced(object sender, C1.Web.UI.Collections.C1ObservableItemCollection<C1Menu, C1MenuItemBinding>.CollectionChangedEventArgs e)
		{
			C1MenuItemBinding binding = e.Item as C1MenuItemBinding;
			if (binding != null && binding.DataMember.Length == 0 && binding.Depth == -1)
			{
				_defaultBinding = binding;
			}
			else if (_defaultBinding != null && !Contains(_defaultBinding))
			{
				FindDefaultBinding();
			}
		}

		private void C1MenuItemBindingCollection_ItemRemoved(object sender, C1.Web.UI.Collections.C1ObservableItemCollection<C1Menu, C1MenuItemBinding>.CollectionChangedEventArgs e)
		{
			// Only losing the cached default forces a rescan; removing any other binding keeps the
			// cache valid.
			if (e.Item == _defaultBinding)
			{
				FindDefaultBinding();
			}
		}

		/// <summary>
		/// The most recently added qualifying binding becomes the default, even if an earlier one
		/// qualified.
		/// </summary>
		private void C1MenuItemBindingCollection_ItemAdded(object sender, C1.Web.UI.Collections.C1ObservableItemCollection<C1Menu, C1MenuItemBinding>.CollectionChangedEventArgs e)
		{
			C1MenuItemBinding binding = e.Item as C1MenuItemBinding;
			if (binding != null && binding.DataMember.Length == 0 && binding.Depth == -1)
			{
				_defaultBinding = binding;
			}
		}

		/// <summary>
		/// Picks the first qualifying binding in collection order, or null if none qualifies.
		/// </summary>
		private void FindDefaultBinding()
		{
			_defaultBinding = null;
			foreach (C1MenuItemBinding binding in this)
			{
				if (binding.Depth == -1 && binding.DataMember.Length == 0)
				{
					_defaultBinding = binding;
					break;
				}
			}
		}

		/// <summary>
		/// Returns the best binding for a data member at a depth. An exact member-and-depth match
		/// wins at once, then a member bound at any depth (weight 2), then a depth with no member
		/// (weight 1), then the collection-wide default. Member names compare ignoring case under
		/// the current culture.
		/// </summary>
		internal C1MenuItemBinding GetBinding(string dataMember, int depth)
		{
			C1MenuItemBinding defaultItem = null;
			int defaultWeight = 0;

			// An empty member is treated like null, so it can match a binding whose DataMember
			// compares equal to null.
			if (dataMember != null && dataMember.Length == 0)
			{
				dataMember = null;
			}
			foreach (C1MenuItemBinding binding in this)
			{
				if (binding.Depth == depth)
				{
					if (String.Compare(binding.DataMember, dataMember, true, Thread.CurrentThread.CurrentCulture) == 0)
					{
						return binding; // Bound at this depth & to this member. We're done.
					}
					else if (defaultWeight < 1 && binding.DataMember.Length == 0)
					{
						// Bound at this depth, to no member. This is the weakest match that we have.
						// Assign it to defaultItem in case the column that we're looking for doesn't match this item.
						defaultItem = binding;
						defaultWeight = 1;
					}
				}

				if (String.Compare(binding.DataMember, dataMember, true, Thread.CurrentThread.CurrentCulture) == 0)
				{
					if (binding.Depth == depth)
					{
						return binding; // Bound at this depth & to this member. We're done.
					}
					else if (defaultWeight < 2 && binding.Depth == -1)
					{
						// Bound to this member, at any depth. Assign it to defaultItem in case there's an item bound at 
						// this depth too.
						defaultItem = binding;
						defaultWeight = 2;
					}
				}
			}

			// Return the default item if we found one above.
			if (defaultItem != null) return defaultItem;

			// Otherwise see if we have a universal default binding.
			if (_defaultBinding == null) return null;

			// The cached default may have been edited since it was cached, so it is checked again
			// and searched for afresh when it no longer has depth -1 and an empty member.
			if (_defaultBinding.Depth != -1 || _defaultBinding.DataMember.Length != 0)
			{
				FindDefaultBinding();
			}
			return _defaultBinding;
		}
	}
}
