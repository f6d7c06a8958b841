using System;
using System.Collections.Generic;
using System.Collections;              // Collection
using System.Xml.Serialization;
using System.Drawing.Printing;         // PrintDocument, PaperSize and PaperSource
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Defines collection of child (aggregated) RenderObjects
	/// </summary>
	/// <remarks>
	/// Provides the collection of RenderObjects and operations such
	/// as adding, retrieving, iteration and removing of objets from from  
	/// oblects contents..
	/// </remarks>
	[DoNotObfuscate]
	internal class RenderObjectCollection : OwnedCollection, IRenderObjectContainer
	{
		// fields
		/// <summary>
		/// Hash used for fast searching of RenderObject by name
		/// </summary>
		private NamesHashTable _names;
		/// <summary>
		/// Internal class used to store RenderObjects by name
		/// </summary>
		private class NamesHashTable : System.Collections.Hashtable
		{
			public NamesHashTable()
			{
				// do nothing
			}
		}


		//-------------------------------------------------------------------
		#region ** constructors
		/// <summary>
		/// Initializes a new instance of the RenderObjectCollection.
		/// </summary>
		/// <remarks>
		/// This contructor is not intended to be called from outside
		/// of BeldaTor library.
		/// </remarks>
		internal RenderObjectCollection()
			: base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the RenderObjectCollection.
		/// </summary>
		internal RenderObjectCollection(ICollectionOwner owner)
			: base(owner)
		{
		}
		#endregion

		//-------------------------------------------------------------------
		#region ** overrides

		protected override void OnClearComplete()
		{
			// Dropping the whole name table on clear; it is rebuilt lazily when a named item is
			// inserted.
			_names = null;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (_names != null)
			{
				// Only the old name is removed; a renamed item is tracked under whatever name it
				// had when added.
				_names.Remove(((RenderObject)value).Name);
			}
		}
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			if (_names != null && _names[((RenderObject)oldValue).Name] != newValue)
			{
				// The old item's name is freed after replacement unless it now maps to the new
				// item; the new one was registered in OnSet.
				_names.Remove(((RenderObject)oldValue).Name);
			}
		}
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);
			// Runs before the change so a duplicate name throws and the set is cancelled.
			RenderObject newRO = (RenderObject)newValue;
			if (_names != null && !string.IsNullOrEmpty(newRO.Name) && newRO.Name == ((RenderObject)oldValue).Name)
				_names[newRO.Name] = newRO;
			else
				CheckRenderObjectName(newRO, newRO.Name);
		}
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			// Checking before insert keeps names unique; a duplicate throws and nothing is added.
			CheckRenderObjectName((RenderObject)value, ((RenderObject)value).Name);
		}

		protected internal override Type GetItemType()
		{
			return typeof(RenderObject);
		}
		#endregion

		//-------------------------------------------------------------------
		#region ** private helpers

		internal int GetNestedObjectCount()
		{
			int n = 0;
			foreach (RenderObject ro in this)
			{
				// Counts each child plus all its descendants, so two children with three nested
				// objects each give 8.
				n += 1 + ro.GetNestedObjectCount();
			}
			return n;
		}

		/// <summary>
		/// check if new RenderObject can be added to collection
		/// </summary>
		/// <param name="ro">RenderObject being added</param>
		internal void CheckRenderObjectName(RenderObject ro, string newName)
		{
			// Unnamed objects are never tracked and may repeat freely.
			if (newName == null || newName.Length == 0)
				return;

			if (_names == null)
				_names = new NamesHashTable();

			// Name comparison is case-sensitive, as Hashtable uses the default string comparer.
			if (_names.ContainsKey(newName))
				throw new Exception(string.Format("Item with name [{0}] already exists.", newName));

			_names.Add(newName, ro);
		}
		#endregion

		//-------------------------------------------------------------------
		#region ** public methods

		public int Add(RenderObject ro)
		{
			return AddInt((RenderObject)ro);
		}

		public void Remove(RenderObject ro)
		{
			RemoveInt(ro);
		}
		public void Insert(int index, RenderObject ro)
		{
			InsertInt(index,ro);
		}

		public int IndexOfName(string name)
		{
			RenderObject ro = FindByName(name);
			// An unknown name gives null, and IndexOf(null) then returns -1.
			return IndexOf(ro);
		}

		public RenderObject FindByName(string name)
		{
			if (name == null || name.Length == 0 || _names == null || _names.Count == 0)
				return null;

			return (RenderObject)_names[name];
		}

		/// <summary>
		/// Depth-first search: each object's own anchors are checked before its children, and the
		/// first match wins.
		/// </summary>
		public RenderObject FindByAnchorName(string anchorName, out C1Anchor anchor)
		{
			foreach (RenderObject ro in this)
			{
				if (ro.HasAnchors)
				{
					anchor = ro.Anchors.FindByName(anchorName);
					if (null != anchor) return ro;
				}

				if (ro.HasChildren)
				{
					RenderObject roFound = ro.Children.FindByAnchorName(anchorName, out anchor);
					if (null != roFound)
					{
						return roFound;
					}
				}
			}
			// The out parameter must be set on every path, so it is cleared when nothing is found.
			anchor = null;
			return null;
		}
		#endregion 
		
		//-------------------------------------------------------------------
		#region ** public properties
		public RenderObject this[string index]
		{
			get 
			{
				if (index == null || index.Length == 0 || _names == null)
					return null;

				return (RenderObject)_names[index];
			}
		}
		public RenderObject this[int index]
		{
			get
			{
				return (RenderObject)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}
		#endregion 

		#region IRenderObjectContainer Members

		RenderObject IRenderObjectContainer.RenderObject
		{
			// implicitly the Owner can be a RenderObject only.
			get { return Owner as RenderObject; }
		}

		int IRenderObjectContainer.RenderObjectCount
		{
			get { return Count; }
		}

		RenderObject IRenderObjectContainer.this[int index]
		{
			get { return this[index]; }
		}

		int IRenderObjectContainer.IndexOfRenderObject(RenderObject ro)
		{
			return IndexOf(ro);
		}

		void IRenderObjectContainer.CheckRenderObjectName(RenderObject ro, string newName)
		{
			CheckRenderObjectName(ro, newName);
		}
		#endregion
	} // RenderObjectCollection class
} // C1.FenleVelClient
