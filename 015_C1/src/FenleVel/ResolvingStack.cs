/*
 * Tracks which fragment dimensions are being resolved, as a stack. PushDim is called before
 * resolving a dimension, PopDim after it, and HasDim tests whether that pair is already in
 * progress. The list is created on first use; HasDim matches fragments by reference and scans the
 * list linearly.
 */
using System.Collections;

namespace C1.FenleVel
{
	/// <summary>
	/// Utility class to detect cyclic references
	/// </summary>
	internal class ResolvingStack
	{
		private class Item
		{
			public RenderFragment Fragment;
			public RefDim Dim;

			public Item(RenderFragment fragment, RefDim dim)
			{
				Fragment = fragment;
				Dim = dim;
			}
		}

		private ArrayList _items;

		internal ArrayList Items
		{
			get
			{
				if (_items == null)
				{
					_items = new ArrayList();
				}
				return _items;
			}
		}

		public void PushDim(RenderFragment fragment, RefDim dim)
		{
			Items.Add(new Item(fragment, dim));
		}

		/// <summary>
		/// Removes the newest entry, so every push needs a matching pop.
		/// </summary>
		public void PopDim()
		{
			Items.RemoveAt(Items.Count - 1);
		}

		public bool HasDim(RenderFragment fragment, RefDim dim)
		{
			if (_items == null)
			{
				return false;
			}
			foreach (Item item in _items)
			{
				if (!ReferenceEquals(item.Fragment, fragment))
				{
					continue;
				}
				if (item.Dim != dim)
				{
					continue;
				}
				return true;
			}
			return false;
		}
	}
}
