using System;
using System.Collections;
using System.Collections.Generic;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
	#region C1TreeNodeCollection
	/// <summary>
	/// Represents a collection of C1TreeNode objects.
	/// </summary>
	public class C1TreeNodeCollection : IEnumerable<C1TreeNode>, IList
	{
		#region Fields

		private List<C1TreeNode> _items;
		private C1TreeNode _parent;
		private TreeModel _model;

		#endregion

		#region Constructor

		/// <summary>
		/// The constructor, creating the collection C1TreeNode and setting the parent, node contained in this collection, and the TreeModel, which holds all data of tree.
		/// </summary>
		/// <param name="model">The local tree model where the nodes are stored.</param>
		/// <param name="parent">The C1Node that holds this collection.</param>
		internal C1TreeNodeCollection(TreeModel model, C1TreeNode parent)
		{
			_items = new List<C1TreeNode>(0);
			_model = model;
			_parent = parent;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the number of tree nodes contained in the C1TreeNodeCollection instance.
		/// </summary>
		[C1Description("C1TreeNodeCollection.Count", "Gets the number of tree nodes contained in the C1TreeNodeCollection instance.")]
		public int Count
		{
			get { return _items.Count; }
		}

		/// <summary>
		/// Gets a value indicating whether the C1TreeNodeCollection is read-only.
		/// </summary>
		[C1Description("C1TreeNodeCollection.IsReadOnly", "Gets a value indicating whether the C1TreeNodeCollection is read-only.")]
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a parent node of this collection.
		/// </summary>
		[C1Description("C1TreeNodeCollection.Parent", "Gets a parent node of this collection.")]
		public C1TreeNode Parent
		{
			get { return _parent; }
		}

		#endregion

		#region Indexer
		/// <summary>
		/// Gets the specific C1TreeNode in the collection, by index.
		/// </summary>
		public C1TreeNode this[int index]
		{
			get 
			{
				return _items[index] as C1TreeNode;
			}
		}
		#endregion

		/// <summary>
		/// Gets the local TreeModel where the nodes are stored.
		/// </summary>
		internal TreeModel TreeModel
		{
			get
			{
				return _model;
			}
		}

		/// <summary>
		/// Passes the model down the whole subtree, so every descendant collection reports to the
		/// same model.
		/// </summary>
		internal void SetTreeModel(TreeModel model)
		{
			_model = model;
			foreach (C1TreeNode node in _items)
			{
				node.Nodes.SetTreeModel(model);
			}
		}

		#region Add, AddRange

		/// <summary>
		/// Adds a node to end of the collection.
		/// </summary>
		/// <param name="treeNode">The C1Node to add.</param>
		public void Add(C1TreeNode treeNode)
		{
			// A node in another collection is detached first, which raises RemovedNode there, so
			// it belongs to one collection at a time.
			if (treeNode.ParentCollection != null)
			{
				treeNode.ParentCollection.Remove(treeNode);
			}

			// Parent is set before the node is stored and announced.
			treeNode.Parent = this;
			_items.Add(treeNode);			

			if (this.TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.Action = C1TreeViewChangedAction.AddedNode;
				e.Node = treeNode;
				this.TreeModel.OnTreeChanged(e);
			}
		}

		/// <summary>
		/// Creates a new node and add it to end of the collection.
		/// </summary>
		/// <param name="value">The value of new C1Node to add.</param>
		/// <returns>The new C1TreeNode.</returns>
		public C1TreeNode Add(object value)
		{
			// The new node is created with this collection as its owner, so unlike Add(C1TreeNode)
			// there is nothing to detach.
			C1TreeNode node = new C1TreeNode(value, this);
			
			_items.Add(node);
			
			if (this.TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.Action = C1TreeViewChangedAction.AddedNode;
				e.Node = node;
				this.TreeModel.OnTreeChanged(e);
			}

			return node;
		}

		#endregion

		#region Clear
		/// <summary>
		/// Removes all nodes in the collection from the collection.
		/// </summary>
		public void Clear()
		{
			// The children are copied before the list is emptied so the ClearedNode notification
			// can still name them, together with the parent node.
			C1TreeNode[] nodeChilds = new C1TreeNode[_items.Count];
			_items.CopyTo(nodeChilds, 0);
			_items.Clear();

			if (this.TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.Action = C1TreeViewChangedAction.ClearedNode;
				e.ParentNode = this.Parent;
				e.NodeChilds = nodeChilds;
				this.TreeModel.OnTreeChanged(e);
			}
			
		}

		#endregion

		public int IndexOf(C1TreeNode node)
		{
			return _items.IndexOf(node);
		}

		public bool Contains(C1TreeNode item)
		{
			return _items.Contains(item);
		}

		public IEnumerator<C1TreeNode> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		#region Remove and Insert methods

		/// <summary>
		/// Removes the specified node from the C1TreeNodeCollection.
		/// </summary>
		/// <param name="treeNode">The C1TreeNode to remove from the C1TreeNodeCollection.</param>
		public bool Remove(C1TreeNode treeNode)
		{
				// OldIndex is captured before removal. A node not found here gets no notification
				// and keeps its Parent.
				int index = _items.IndexOf(treeNode);
				bool res = _items.Remove(treeNode);
				if (res)
				{
					treeNode.Parent = null;

					if(this.TreeModel!=null)
					{
						C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
						e.OldIndex = index;
						e.ParentNode = this.Parent;
						e.Action = C1TreeViewChangedAction.RemovedNode;
						e.Node = treeNode;
						this.TreeModel.OnTreeChanged(e);
					}
				}
				return res;
		}

		/// <summary>
		/// Removes the node at the specified index from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of C1TreeNode to remove from the C1TreeNodeCollection.</param>
		/// <!--
		/// Exceptions:
		///   T:System.ArgumentOutOfRangeException:
		///     index is less than zero.-or- index is equal to or greater than Count.
		///-->
		public void RemoveAt(int index)
		{
			// An out-of-range index throws here, through the indexer, before anything changes.
			C1TreeNode treeNode = this[index];

				_items.RemoveAt(index);
				treeNode.Parent = null;

				if (this.TreeModel!=null)
				{
					C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
					e.OldIndex = index;
					e.ParentNode = this.Parent;
					e.Action = C1TreeViewChangedAction.RemovedNode;
					e.Node = treeNode;
					this.TreeModel.OnTreeChanged(e);
				}
		}

		/// <summary>
		/// Adds the specified node with specified index to the collection.
		/// </summary>
		/// <param name="nodeIndex">The zero-based index at which node will be inserted in the collection.</param>
		/// <param name="node">The C1TreeNode to insert.</param>
		public void Insert(int nodeIndex, C1TreeNode node)
		{
			// Detaching comes before the insert. If the node already sits in this collection, the
			// items after it shift down by one, so nodeIndex counts positions after the node was
			// taken out.
			if (node.ParentCollection != null)
			{
				node.ParentCollection.Remove(node);
			}

			node.Parent = this;

			_items.Insert(nodeIndex, node);

			if (this.TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.NewIndex = nodeIndex;
				e.Action = C1TreeViewChangedAction.InsertedNode;
				e.Node = node;
				this.TreeModel.OnTreeChanged(e);
			}
		}

		#endregion

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		#region Move
		/// <summary>
		/// newIndex is a position in the list after the node has been taken out. With 4 nodes,
		/// Move(0, 3) leaves 3 items, so newIndex equals Count and the node is appended last.
		/// </summary>
		public void Move(int oldIndex, int newIndex)
		{
			C1TreeNode node = this[oldIndex];
			_items.Remove(node);
			if (newIndex == _items.Count)
			{
				_items.Add(node);
			}
			else
			{
				_items.Insert(newIndex, node);
			}

			// A move leaves the node's Parent as it was, so only a MovedNode notification carrying
			// both indices is raised.
			if (this.TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.Action = C1TreeViewChangedAction.MovedNode;
				e.NewIndex = newIndex;
				e.OldIndex = oldIndex;
				e.Node = node;
				this.TreeModel.OnTreeChanged(e);
			}
		}
		#endregion

		#region IList Members

		int IList.Add(object value)
		{
			// A value that is not a C1TreeNode is wrapped in a new node.
			C1TreeNode node = value as C1TreeNode;
			if (node != null)
				Add(node);
			else
				Add(value);
			return IndexOf(value as C1TreeNode);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			return Contains(value as C1TreeNode);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf(value as C1TreeNode);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, value as C1TreeNode);
		}

		bool IList.IsFixedSize
		{
			// Follows the inner List, so both report false.
			get { return ((IList)_items).IsFixedSize; }
		}

		bool IList.IsReadOnly
		{
			get { return ((IList)_items).IsReadOnly; }
		}

		void IList.Remove(object value)
		{
			Remove(value as C1TreeNode);
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				_items[index] = value as C1TreeNode;
			}
		}

		/// <summary>
		/// Expects an object[] with room for Count items starting at index.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			object[] objectArray = array as object[];
			int count = _items.Count;

			for (int i = 0; i < count; i++)
			{
				objectArray[index++] = _items[i];
			}
		}

		bool ICollection.IsSynchronized
		{
			get { return ((ICollection)_items).IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)_items).SyncRoot; }
		}

		#endregion
	}
	#endregion
}
