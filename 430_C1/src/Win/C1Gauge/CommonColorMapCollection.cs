using System;
using System.Collections;
using System.ComponentModel;
using Diag = System.Diagnostics;
using Drawing = System.Drawing;
using Drawing2D = System.Drawing.Drawing2D;
using Imaging = System.Drawing.Imaging;

namespace C1.Win.C1Gauge
{
	#region CommonColorMapCollection class

	/// <summary>
	/// Represents the collection of <see cref="CommonColorMap"/> objects.
	/// </summary>
	[ListBindable(false)]
	[Editor(typeof(C1.Win.C1Gauge.Design.CommonColorMapCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class CommonColorMapCollection : CommonItemCollection
	{
		#region Constructor
		/// <summary>
		/// Base for the color maps: items are attached to the owning node through the base class
		/// hooks, and the owner is asked to redraw.
		/// </summary>
		internal CommonColorMapCollection(IGaugeNode owner) 
			: base(owner)
		{
		}
		#endregion

		#region Public
        
		/// <summary>Gets the member at a specified index.</summary>
		public CommonColorMap this[int index]
		{
			// Reads go straight to InnerList with no hooks. Writes go through List, so
			// CollectionBase runs OnValidate and OnSet/OnSetComplete for the replaced item.
			get { return (CommonColorMap)InnerList[index]; }
			set { List[index] = value; }
		}

		/// <summary>Gets the member of a particular key.</summary>
		/// <param name="name">The non-unique string to search for.</param>
		public CommonColorMap this[string name]
		{
			get 
			{
				// IndexOf(string) comes from the base class. A missing name yields null here
				// instead of an exception.
				int index = IndexOf(name);
				return index >= 0 ? (CommonColorMap)InnerList[index] : null;
			}
		}

		/// <summary>
		/// Linear scan that returns the first match, so if two maps share a ViewTag, the later one
		/// is never found.
		/// </summary>
		internal CommonColorMap FindByViewTag(long viewTag)
		{
			foreach (CommonColorMap current in InnerList)
			{
				if (current.ViewTag == viewTag)
					return current;
			}

			return null;
		}
		/// <summary>
		/// Returns a value which indicates whether the collection contains the specified item. 
		/// </summary>
		/// <param name="item">The item to locate in the collection.</param>
		/// <returns></returns>
		public bool Contains(CommonColorMap item)
		{
			return InnerList.Contains (item);
		}

		/// <summary>
		/// Returns the index of the specified element in the collection.
		/// </summary>
		/// <param name="item">The item to locate in the collection.</param>
		/// <returns></returns>
		public int IndexOf(CommonColorMap item)
		{
			return InnerList.IndexOf (item);
		}

		/// <summary>
		/// Adds an item to the list.
		/// </summary>
		/// <param name="item">The item to add to the list.</param>
		/// <returns></returns>
		public int Add (CommonColorMap item)
		{
			return List.Add (item);
		}

		/// <summary>
		/// Adds an range of items.
		/// </summary>
		/// <param name="items">The items which should be added.</param>
		public void AddRange(CommonColorMap[] items)
		{
			// AddRange writes to InnerList directly, so the per-item hooks do not run. Validation
			// and attaching are repeated by hand, and the owner is redrawn once at the end instead
			// of once per item.
			ArrayList inner = InnerList;

			foreach(CommonColorMap v in items)
			{
				// Validation runs before the item is stored, so an item of the wrong type throws
				// before it is added. Items earlier in the array stay added and attached.
				OnValidate (v);
				inner.Add (v);
				AttachItem (v);
			}

			// Redraws once for the whole range. An empty array still causes a redraw.
			OwnerInner.SetVisible(true);
		}

		/// <summary>
		/// Inserts an item to the list at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted. </param>
		/// <param name="item">The item to be inserted.</param>
		public void Insert(int index, CommonColorMap item) 
		{
			List.Insert(index, item);
		}

		/// <summary>
		/// Removes the first occurrence of a specific item.
		/// </summary>
		/// <param name="item">The item to remove from the list.</param>
		public void Remove(CommonColorMap item) 
		{
			List.Remove (item);
		}
		#endregion

		#region Protected	
		
		/// <summary>
		/// Performs additional custom processes when validating
		///  a value.
		/// </summary>
		/// <param name="value">The object to validate.</param>
		protected override void OnValidate(object value)
		{
			// Null also fails this type test, so a null entry is rejected.
			if (!(value is CommonColorMap))
                GaugeUtils.ThrowWrongTypeOfValue("CommonColorMap");
		}

		#endregion		
	}

	#endregion

	#region CommonImageMapCollection class

	/// <summary>
	/// Represents the collection of <see cref="CommonImageMap"/> objects.
	/// </summary>
	[ListBindable(false)]
	[Editor(typeof(C1.Win.C1Gauge.Design.CommonImageMapCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class CommonImageMapCollection : CommonItemCollection
	{
		#region Constructor
		/// <summary>
		/// Same pattern as CommonColorMapCollection, applied to image maps.
		/// </summary>
		internal CommonImageMapCollection(IGaugeNode owner) 
			: base(owner)
		{
		}
		#endregion

		#region Public
        
		/// <summary>Gets the member at a specified index.</summary>
		public CommonImageMap this[int index]
		{
			// Reads skip the hooks. The setter goes through List so the old image map is detached
			// and the new one attached.
			get { return (CommonImageMap)InnerList[index]; }
			set { List[index] = value; }
		}
		
		/// <summary>Gets the member of a particular key.</summary>
		/// <param name="name">The string to search for.</param>
		public CommonImageMap this[string name]
		{
			get 
			{
				int index = IndexOf(name);
				return index >= 0 ? (CommonImageMap)InnerList[index] : null;
			}
		}

		/// <summary>
		/// Returns the first image map whose ViewTag matches, or null.
		/// </summary>
		internal CommonImageMap FindByViewTag(long viewTag)
		{
			foreach (CommonImageMap current in InnerList)
			{
				if (current.ViewTag == viewTag)
					return current;
			}

			return null;
		}
		/// <summary>
		/// Returns a value which indicates whether the collection contains the specified item. 
		/// </summary>
		/// <param name="item">The item to locate in the collection.</param>
		/// <returns></returns>
		public bool Contains(CommonImageMap item)
		{
			return InnerList.Contains (item);
		}

		/// <summary>
		/// Returns the index of the specified element in the collection.
		/// </summary>
		/// <param name="item">The item to locate in the collection.</param>
		/// <returns></returns>
		public int IndexOf(CommonImageMap item)
		{
			return InnerList.IndexOf (item);
		}

		/// <summary>
		/// Adds an item to the list.
		/// </summary>
		/// <param name="item">The item to add to the list.</param>
		/// <returns></returns>
		public int Add (CommonImageMap item)
		{
			return List.Add (item);
		}

		/// <summary>
		/// Adds an range of items.
		/// </summary>
		/// <param name="items">The items which should be added.</param>
		public void AddRange(CommonImageMap[] items)
		{
			// Fills InnerList directly, bypassing the base hooks. OnValidate and AttachItem are
			// called explicitly for each item.
			ArrayList inner = InnerList;

			foreach(CommonImageMap i in items)
			{
				// A rejected item stops the loop, and items already added stay in the list.
				OnValidate (i);
				inner.Add (i);
				AttachItem (i);
			}

			// A single redraw after the batch replaces the per-item redraw that the Insert hooks
			// would do.
			OwnerInner.SetVisible(true);
		}

		/// <summary>
		/// Inserts an item to the list at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted. </param>
		/// <param name="item">The item to be inserted.</param>
		public void Insert(int index, CommonImageMap item) 
		{
			List.Insert(index, item);
		}

		/// <summary>
		/// Removes the first occurrence of a specific item.
		/// </summary>
		/// <param name="item">The item to remove from the list.</param>
		public void Remove(CommonImageMap item) 
		{
			List.Remove (item);
		}
		#endregion	
		
		#region Protected	
		
		/// <summary>
		/// Performs additional custom processes when validating
		///  a value.
		/// </summary>
		/// <param name="value">The object to validate.</param>
		protected override void OnValidate(object value)
		{
			if (!(value is CommonImageMap))
                GaugeUtils.ThrowWrongTypeOfValue("CommonImageMap");
		}
		#endregion		
	}
	#endregion
}
