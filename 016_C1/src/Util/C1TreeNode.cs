// The tree that the print document's drawels form (C1.Util.C1TreeNode, ITreeNode, NodeProc). No part declares it:
// written from its callers - the page layout (DocEngine/DocDoc.cs) and the render engine walk it with node procs,
// C1TreeNodeChildren.cs keeps the parent links and asks the master for its children's type names, C1TreeNodePath.cs
// walks a node's ancestors. The iterator steps one node at a time so that the layout can stop after each page.
using System;
using System.Collections;

namespace C1.Util
{
	public delegate void NodeProc(ITreeNode node, object arg);

	public interface ITreeNode
	{
		ITreeNode Parent { get; }
		bool IsRoot { get; }
	}

	public class C1TreeNode : ITreeNode
	{
		private C1TreeNode _parent = null;
		private C1TreeNodeChildren _children = null;

		public ITreeNode Parent
		{
			get { return _parent; }
		}

		internal C1TreeNode ParentInternal
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public bool IsRoot
		{
			get { return _parent == null; }
		}

		public C1TreeNodeChildren Children
		{
			get
			{
				if (_children == null)
					_children = new C1TreeNodeChildren(this);
				return _children;
			}
		}

		public void AppendChild(ITreeNode child)
		{
			Children.Add((C1TreeNode)child);
		}

		public bool IsLeaf
		{
			get { return _children == null || _children.IsEmpty; }
		}

		/// <summary>
		/// The sibling before this node under the same parent, or null.
		/// </summary>
		public C1TreeNode PrevSibling
		{
			get
			{
				if (_parent == null)
					return null;
				int i = _parent.Children.IndexOf(this);
				return i > 0 ? _parent.Children.ChildAt(i - 1) : null;
			}
		}

		/// <summary>
		/// The indices of this node and its ancestors from the root down.
		/// </summary>
		public int[] MakeIndexPath()
		{
			ArrayList path = new ArrayList();
			for (C1TreeNode n = this; n._parent != null; n = n._parent)
				path.Insert(0, n._parent.Children.IndexOf(n));
			return (int[])path.ToArray(typeof(int));
		}

		public virtual string TypeNameOfChild(object node)
		{
			return node.GetType().FullName;
		}

		public virtual Type TypeOfChild(string nodeType)
		{
			return FindTypeByName.Find(nodeType);
		}

		/// <summary>
		/// Calls proc on this node and then on each node below it, parents before children.
		/// </summary>
		public void TraverseSubTree(NodeProc proc, object arg)
		{
			proc(this, arg);
			if (_children != null)
				foreach (C1TreeNode child in _children.ToArray())
					child.TraverseSubTree(proc, arg);
		}

		/// <summary>
		/// Enters and resolves each node before its children and leaves it after them.
		/// </summary>
		public void TraverseSubTree(NodeProcParams p)
		{
			p.Enter(this, p.Context);
			p.Resolve(this, p.Context);
			if (_children != null)
				foreach (C1TreeNode child in _children.ToArray())
					child.TraverseSubTree(p);
			p.Leave(this, p.Context);
		}

		public class NodeProcParams
		{
			public readonly NodeProc Enter;
			public readonly NodeProc Resolve;
			public readonly NodeProc Leave;
			public readonly object Context;

			public NodeProcParams(NodeProc enter, NodeProc resolve, NodeProc leave, object context)
			{
				Enter = enter;
				Resolve = resolve;
				Leave = leave;
				Context = context;
			}
		}

		/// <summary>
		/// The same walk as TraverseSubTree(NodeProcParams), one step a call: Begin enters the root, each Next enters
		/// the next child of the current node or leaves the current node when it has no more children.
		/// </summary>
		public class TraverseIterator
		{
			private readonly C1TreeNode _root;
			private readonly NodeProcParams _params;
			private readonly Stack _nodes = new Stack();
			private readonly Stack _next = new Stack();
			private bool _started = false;

			public TraverseIterator(C1TreeNode root, NodeProcParams p)
			{
				_root = root;
				_params = p;
			}

			public bool Started
			{
				get { return _started; }
			}

			public bool Done
			{
				get { return _started && _nodes.Count == 0; }
			}

			public void Begin()
			{
				_started = true;
				Visit(_root);
			}

			public void Next()
			{
				if (!_started)
				{
					Begin();
					return;
				}
				if (_nodes.Count == 0)
					return;
				C1TreeNode node = (C1TreeNode)_nodes.Peek();
				int i = (int)_next.Pop();
				if (!node.IsLeaf && i < node.Children.Count)
				{
					_next.Push(i + 1);
					Visit(node.Children.ChildAt(i));
				}
				else
				{
					_nodes.Pop();
					_params.Leave(node, _params.Context);
				}
			}

			private void Visit(C1TreeNode node)
			{
				_params.Enter(node, _params.Context);
				_params.Resolve(node, _params.Context);
				_nodes.Push(node);
				_next.Push(0);
			}
		}
	}
}
