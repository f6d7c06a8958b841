/*
 * Keeps the ordered list of tree columns and reports each add and removal to the owning TreeModel
 * through OnTreeChanged, passing the action, the column and its new or old index. While a column
 * is a member, its Parent points back at this collection. A column that already belongs to a
 * collection is first removed from there. When TreeModel is null, the list still changes, but no
 * style provider is attached and no event is raised. The non-generic IList members cast their
 * argument with as and forward it to the typed methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
	#region C1TreeColumnCollection
	/// <summary>
	/// Represents the ordered collection of columns of C1TreeView.
	/// </summary>
	public class C1TreeColumnCollection : IEnumerable<C1TreeColumn>, IList
	{
		#region Fields

		/// <summary>
		/// The order of this list is the column order and gives the indexes carried in change
		/// events.
		/// </summary>
		private List<C1TreeColumn> _items;
		/// <summary>
		/// May be null, so every mutating method checks it before it touches styles, expression
		/// editors or events.
		/// </summary>
		private TreeModel _model;

		#endregion

		#region Constructor

		/// <summary>
		/// The constructor, creating a collection of columns of C1TreeView and setting the TreeModel, which holds all data.
		/// </summary>
		/// <param name="model">The TreeModel to which this collection pertain.</param>
		internal C1TreeColumnCollection(TreeModel model)
		{
			_items = new List<C1TreeColumn>(0);
			_model = model;	
		}

		#endregion

		#region Properties

		/// <summary>
		/// The model that holds all data of tree.
		/// </summary>
		internal TreeModel TreeModel
		{
			get
			{
				return _model;
			}
			set
			{
				_model = value;
			}
		}

		#endregion

		#region Indexer

		/// <summary>
		/// Gets the specific C1TreeColumn in the collection, by index.
		/// </summary>
		public virtual C1TreeColumn this[int index]
		{
			get 
			{
				return _items[index];
			}
		}

		#endregion

		[C1Description("C1TreeColumnCollection.Count", "Gets the number of columns of tree contained in the C1TreeColumnCollection instance.")]
		public int Count
		{
			get 
			{ 
				return _items.Count; 
			}
		}

		public int IndexOf(C1TreeColumn column)
		{
			return _items.IndexOf(column);
		}

		public bool Contains(C1TreeColumn item)
		{
			return _items.Contains(item);
		}

		public IEnumerator<C1TreeColumn> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}


		#region Add methods

		/// <summary>
		/// Detaching the column from its old parent first keeps it in one collection at a time, and
		/// that Remove raises its RemovedColumn event before this AddedColunm event. NewIndex is
		/// the last slot: with two columns already present, it is 2.
		/// </summary>
		public void Add(C1TreeColumn treeColumn)
		{
			if (treeColumn.Parent != null)
			{
				treeColumn.Parent.Remove(treeColumn);
			}

			_items.Add(treeColumn);
			treeColumn.Parent = this;

			if (this.TreeModel!=null)
			{
				treeColumn.SetParentStyleProvider(this.TreeModel.TreeStyleProvider);
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.Action = C1TreeViewChangedAction.AddedColunm;
				e.Column = treeColumn;
				e.NewIndex = _items.Count - 1;
				this.TreeModel.OnTreeChanged(e);
			}
		}

		public C1TreeColumn Add(string name)
		{
			return this.Add(name, string.Empty, string.Empty);
		}

		public C1TreeColumn Add(string name, string displayFieldName)
		{
			return this.Add(name, displayFieldName, string.Empty);
		}

		/// <summary>
		/// The shorter overloads pass string.Empty for the missing display field name and header
		/// text. The event is raised only after the column is in the list, so it sits at NewIndex.
		/// </summary>
		public C1TreeColumn Add(string name, string displayFieldName, string headerText)
		{
			C1TreeColumn column = new C1TreeColumn();
			column.Name = name;
			column.HeaderText = headerText;
			column.DisplayFieldName = displayFieldName;
			if (this.TreeModel != null)
			{
				column.SetParentStyleProvider(this.TreeModel.TreeStyleProvider);
			}
			column.Parent = this;
			_items.Add(column);

			if (this.TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.Action = C1TreeViewChangedAction.AddedColunm;
				e.Column = column;
				e.NewIndex = _items.Count - 1;
				this.TreeModel.OnTreeChanged(e);
			}

			return column;
		}

		#endregion

		#region Remove and Clear

		public void RemoveAt(int index)
		{
			// Fetched before removal, because afterwards the index would name the next column; an
			// out-of-range index throws here before anything changes.
			C1TreeColumn column = this[index];
			_items.RemoveAt(index);
			column.Parent = null;
			if (this.TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.OldIndex = index;
				e.Action = C1TreeViewChangedAction.RemovedColumn;
				e.Column = column;
				// The expression editor is dropped before OnTreeChanged runs.
				if (column.IsExpressionColumn)
				{
					this.TreeModel.RemoveExpressionEditor(column);
				}
				this.TreeModel.OnTreeChanged(e);
			}
		}

		public bool Remove(C1TreeColumn treeColumn)
		{
			// Taken before removal, since afterwards IndexOf returns -1. It becomes OldIndex, and
			// the event is raised only when the column was actually in the list.
			int index = _items.IndexOf(treeColumn);

			bool result = _items.Remove(treeColumn);
			treeColumn.Parent = null;

			if (result && this.TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.OldIndex = index;
				e.Action = C1TreeViewChangedAction.RemovedColumn;
				e.Column = treeColumn;
				if (treeColumn.IsExpressionColumn)
				{
					this.TreeModel.RemoveExpressionEditor(treeColumn);
				}
				this.TreeModel.OnTreeChanged(e);
			}

			return result;
		}

		public void Clear()
		{
			// Raises one Reset event instead of one RemovedColumn event per column, and discards
			// all expression editors at once.
			_items.Clear();

			if (this.TreeModel != null)
			{
				this.TreeModel.ClearExpressionEditors();
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.Action = C1TreeViewChangedAction.Reset;
				this.TreeModel.OnTreeChanged(e);
			}
		}

		#endregion

		#region IList Members

		/// <summary>
		/// Returns the position found by searching after the add; with three columns before it, the
		/// result is 3.
		/// </summary>
		int IList.Add(object value)
		{
			Add(value as C1TreeColumn);
			return IndexOf(value as C1TreeColumn);
		}

		bool IList.Contains(object value)
		{
			return Contains(value as C1TreeColumn);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf(value as C1TreeColumn);
		}

		void IList.Insert(int index, object value)
		{
			Add(value as C1TreeColumn);
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		void IList.Remove(object value)
		{
			Remove(value as C1TreeColumn);
		}

		object IList.this[int index]
		{
			get
			{
				return _items[index];
			}
			set
			{
				_items[index] = value as C1TreeColumn;
			}
		}

		#endregion

		public void CopyTo(Array array, int index)
		{
			object[] objectArray = array as object[];
			int count = _items.Count;

			for (int i = 0; i < count; i++)
			{
				objectArray[index++] = _items[i];
			}
		}

		public bool IsSynchronized
		{
			get { return ((ICollection)_items).IsSynchronized; }
		}

		public object SyncRoot
		{
			get { return ((ICollection)_items).SyncRoot; }
		}
	}
	#endregion
}
