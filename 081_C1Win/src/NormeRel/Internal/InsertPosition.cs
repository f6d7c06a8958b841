/*
 * Computes where a new tree node goes: a target collection, an index in it and a 1-based level. By
 * default that is just after the selected node among its siblings, or the end of the roots with no
 * selection. Update retargets it: level 0 appends to the roots, a lower level goes just after the
 * selection's root ancestor, and a higher one appends to the selection's children.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	internal class InsertPosition
	{
		protected int _level;
		protected int _index;
		protected TreeView _view;
		protected TreeNode _selected;
		protected TreeNodeCollection _nodes;

		public InsertPosition(TreeView view)
		{
			_level = 1;
			_view = view;
			_nodes = _view.Nodes;
			_index = _nodes.Count;

			_selected = view.SelectedNode;
			if (_selected != null)
			{
				_index = _selected.Index + 1;
				// TreeNode.Level counts from 0, so a root selection gives level 1.
				_level = _selected.Level + 1;
				if (_selected.Parent != null)
					_nodes = _selected.Parent.Nodes;
			}
		}

		public InsertPosition(TreeView view, int level, TreeNodeCollection nodes, int index)
		{
			_view = view;
			_level = level;
			_nodes = nodes;
			_index = index;
		}

		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}
		
		public int Level
		{
			get { return _level; }
		}

		public TreeNodeCollection Nodes
		{
			get { return _nodes; }
		}

		public void Update(int level)
		{
			if (level == 0)
			{
				level = 1;
				_nodes = _view.Nodes;
				_index = _nodes.Count;
			}
			else if (_selected != null && level < _level)
			{
				// Starts from the selected node itself, so a root selection is its own
				// top-level ancestor.
				TreeNode ancestor = _selected;
				while (ancestor.Parent != null)
					ancestor = ancestor.Parent;
				_index = ancestor.Index + 1;
				_nodes = _view.Nodes;
			}
			else if (_selected != null && level > _level)
			{
				_nodes = _selected.Nodes;
				_index = _nodes.Count;
			}

			_level = level;
		}
	}
}
