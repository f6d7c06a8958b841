using System;
using System.ComponentModel;
using System.Collections;
using Diag = System.Diagnostics;
using Drawing = System.Drawing;
using Drawing2D = System.Drawing.Drawing2D;
using Imaging = System.Drawing.Imaging;

namespace C1.Win.C1Gauge
{
	#region ShapeCollection class

	/// <summary>
	/// Represents the collection of <see cref="C1GaugeBaseShape"/> objects.
	/// </summary>
    [ListBindable(false)]
	[Editor(typeof(C1.Win.C1Gauge.Design.ShapeCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ShapeCollection : System.Collections.CollectionBase, IDrawable
	{
		#region Fields
        
		/// <summary>
		/// The renderer that owns the shapes. It is cast to IGaugeNode for redraws and paints the
		/// whole collection through IDrawable.
		/// </summary>
		private IShapeRenderer _owner;
		#endregion

		#region Constructor
		internal ShapeCollection(IShapeRenderer owner)
		{
			_owner = owner;
		}
		#endregion

		#region Public
        
		/// <summary>Gets the member at a specified index.</summary>
		public C1GaugeBaseShape this[int index]
		{
			// Reads bypass the hooks. Writes go through List so OnSetComplete moves ownership from
			// the old shape to the new one.
			get { return (C1GaugeBaseShape)InnerList[index]; }
			set { List[index] = value; }
 		}

		/// <summary>Gets the member of a particular key.</summary>
		/// <param name="name">The string to search for.</param>
		public C1GaugeBaseShape this[string name]
		{
			get 
			{
				int index = IndexOf(name);
				return index >= 0 ? (C1GaugeBaseShape)InnerList[index] : null;
			}
		}
		/// <summary>
		/// Returns a value which indicates whether the collection contains the specified item. 
		/// </summary>
		/// <param name="item">The item to locate in the collection.</param>
		/// <returns></returns>
		public bool Contains(C1GaugeBaseShape item)
		{
			return InnerList.Contains (item);
		}

		/// <summary>
		/// Returns a value indicting whether shape with specifed name is one of the items of collection.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool Contains(string name)
		{
			// A null or empty name returns false. The lookup is ordinal and stops at the first
			// match.
			if (!string.IsNullOrEmpty(name))
			{
				ArrayList inner = InnerList;
				int count = inner.Count;
				for (int i = 0; i < count; i++)
				{
					if (string.Equals(name, ((C1GaugeBaseShape)inner[i]).Name))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the index of the specified element in the collection.
		/// </summary>
		/// <param name="item">The item to locate in the collection.</param>
		/// <returns></returns>
		public int IndexOf(C1GaugeBaseShape item)
		{
			return InnerList.IndexOf (item);
		}


		/// <summary>
		/// Returns the index of the specified named element in the collection.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public int IndexOf(string name)
		{
			// Returns the first index with an equal Name, or -1 for no match and for null or empty
			// names.
			if (!string.IsNullOrEmpty(name))
			{
				ArrayList inner = InnerList;
				int count = inner.Count;
				for (int i = 0; i < count; i++)
				{
					if (string.Equals(name, ((C1GaugeBaseShape)inner[i]).Name))
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Adds an item to the list.
		/// </summary>
		/// <param name="item">The item to add to the list.</param>
		/// <returns></returns>
		public int Add (C1GaugeBaseShape item)
		{
			return List.Add (item);
		}

		/// <summary>
		/// Adds an range of items.
		/// </summary>
		/// <param name="items"></param>
		public void AddRange(C1GaugeBaseShape[] items)
		{
			// Bypasses the Insert hooks and redraws once. A shape that already has an owner makes
			// DoAdd throw, and by then the shape is already stored.
			ArrayList inner = InnerList;

			foreach(C1GaugeBaseShape m in items)
			{
				OnValidate (m);
				inner.Add (m);
				DoAdd (m);
			}

			((IGaugeNode)_owner).SetVisible(true);
		}

		/// <summary>
		/// Inserts an item to the list at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index at which shape should be inserted. </param>
		/// <param name="item">The item to be inserted.</param>
		public void Insert(int index, C1GaugeBaseShape item) 
		{
			List.Insert(index, item);
		}

		/// <summary>
		/// Removes the first occurrence of a specific item from the collection.
		/// </summary>
		/// <param name="item">The item to remove from the list.</param>
		public void Remove(C1GaugeBaseShape item) 
		{
			List.Remove (item);
		}

		/// <summary>
		/// Disposes all shapes before remove from collection.
		/// </summary>
		public void ClearAndDispose()
		{
			if (Count > 0)
			{
				// Copied before Clear, because Clear detaches each shape from the owner. The
				// copies are then disposed outside the collection.
				ArrayList items = (ArrayList)InnerList.Clone();
				Clear();
				for(int i = 0; i < items.Count; i++)
				{
					((C1GaugeBaseShape)items[i]).Dispose();
				}
			}
		}

		/// <summary>
		/// Moves the specified shape to the specified position.
		/// </summary>
		/// <param name="fromIndex">Current position index.</param>
		/// <param name="toIndex">New position index.</param>
		public void Move(int fromIndex, int toIndex)
		{
			ArrayList _inner = InnerList;
			// fromIndex must be in range. toIndex is checked only for a real move.
			if (fromIndex < 0 || fromIndex >= _inner.Count)
			{
				throw new ArgumentOutOfRangeException("fromIndex");
			}

			if (fromIndex != toIndex)
			{
				if (toIndex < 0 || toIndex >= _inner.Count)
				{
					throw new ArgumentOutOfRangeException("toIndex");
				}
                             
				C1GaugeBaseShape m = (C1GaugeBaseShape)_inner[fromIndex];
				_inner.RemoveAt(fromIndex);
				// Because the item is removed first, toIndex is its final index. For example,
				// Move(0, 1) on [a,b,c] gives [b,a,c].
				_inner.Insert(toIndex, m);
				m.NotifyOwner();
			}
		}

		#endregion	

		#region Protected

		/// <summary>
		/// Performs additional custom processes after inserting a new element into the Collection.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			DoAdd (value);
			((IGaugeNode)_owner).SetVisible(true);
		}

		/// <summary>
		/// Performs additional custom processes after removing a value from the collection.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnRemoveComplete(int index, object value)
		{
			DoRemove (value);
			((IGaugeNode)_owner).SetVisible(true);
		}

		/// <summary>
		/// Performs additional custom processes after setting a value in the collection.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// The old shape is detached before the new one is attached, so reassigning the same
			// shape does not throw.
			DoRemove (oldValue);
			DoAdd (newValue);
			((IGaugeNode)_owner).SetVisible(true);
		}

		/// <summary>
		/// Performs an additional custom processes when
		/// clearing the contents of the CollectionBase instance.
		/// </summary>
		protected override void OnClear()
		{
			// Runs before the list empties, so every shape is detached from the owner.
			ArrayList items = InnerList;
			int count = items.Count;
                        
			for (int i = 0; i < count; i++)
			{
				DoRemove(items[i]);
			}
		}

		/// <summary>
		/// Performs additional custom processes after
		/// clearing the contents of the CollectionBase instance.
		/// </summary>
		protected override void OnClearComplete()
		{
			((IGaugeNode)_owner).SetVisible(true);
		}

		/// <summary>
		/// Performs additional custom processes when validating
		///  a value.
		/// </summary>
		/// <param name="value">The object to validate.</param>
		protected override void OnValidate(object value)
		{
			if (!(value is C1GaugeBaseShape))
                GaugeUtils.ThrowNotDerivedFromX("C1GaugeBaseShape");
		}

		void IDrawable.Draw(Drawing.Graphics g, bool shadow)
		{
			// The owner paints the whole collection in one call. The shadow flag is not passed on.
			_owner.Paint (g, this);
		}

		bool IDrawable.IsReady()
		{
			// The collection always reports that it is not ready.
			return false;
		}
		#endregion

		#region Private
		private void DoRemove(object item)
		{
			C1GaugeBaseShape m = (C1GaugeBaseShape)item;
			m.OwnerInner = null;
		}

		private void DoAdd(object item)
		{
			C1GaugeBaseShape m = (C1GaugeBaseShape)item;
			// A shape can belong to only one owner, so adding it twice throws.
			if (m.OwnerInner != null)
			{
                GaugeUtils.ThrowItemAlreadyAdded("C1GaugeBaseShape");
			}

			m.OwnerInner = _owner;
		}
		#endregion
	}
	#endregion
}
