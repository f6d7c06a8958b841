/*
 * Extends the WinForms TreeView with deferred population, saving and restoring the selection by
 * text path, lookup by Tag, its own switch for label editing, optional blocking of double-click
 * expansion, content measuring, and auto-scroll with hover-to-expand while dragging. While the
 * control is hidden, CheckPopulate marks population as pending and OnVisibleChanged later calls
 * Populate. The update methods do nothing until that has happened. Derived classes fill the nodes
 * in Populate and refresh one node in UpdateNodeInfo(TreeNode), which is empty here.
 */
namespace C1.Win.NormeRel.Internal
{
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

[ToolboxItem(false), SmartAssembly.Attributes.DoNotObfuscateType]
internal class BaseTreeView : TreeView
{
	public BaseTreeView()
	{
		this.BorderStyle = BorderStyle.None;
		this.HideSelection = false;
		// Native editing stays on so node.BeginEdit can work. OnBeforeLabelEdit decides whether an
		// edit may start, using the LabelEdit property below.
		base.LabelEdit = true;
	}

	#region Properties

	[System.ComponentModel.DefaultValue(typeof(BorderStyle), "None")]
	new public BorderStyle	BorderStyle
	{
		get
		{
			return base.BorderStyle;
		}
		set
		{
			base.BorderStyle = value;
		}
	}
	
	[System.ComponentModel.DefaultValue(false)]
	new public bool HideSelection
	{
		get
		{
			return base.HideSelection;
		}
		set
		{
			base.HideSelection = value;
		}
	}
	
	[System.ComponentModel.DefaultValue(true)]
	public bool ExpandOnDoubleClicks
	{
		get
		{
			return _expandOnDoubleClicks;
		}
		set
		{
			_expandOnDoubleClicks = value;
		}
	}

	protected bool	_needPopulate = false;
	private	bool	_cancelExpand = false;
	private	bool	_expandOnDoubleClicks = true;
	private	string	_selectedNodePath;
	private	bool	_labelEdit = false;

	[System.ComponentModel.DefaultValue(false)]
	public bool LabelEdit
	{
		get
		{
			return _labelEdit;
		}
		set
		{
			_labelEdit = value;
		}
	}

	/// <summary>
	/// OnBeforeLabelEdit is raised while node.BeginEdit runs, so the flag is raised only for that
	/// call. A code-started edit therefore passes even when LabelEdit is false.
	/// </summary>
	public void BeginEdit(TreeNode node)
	{
		bool oldValue = _labelEdit;
		_labelEdit = true;
		node.BeginEdit();
		_labelEdit = oldValue;
	}

	#endregion

	#region Methods

	public virtual TreeNode FindNode(object tag)
	{
		return FindNode(this.Nodes, tag);
	}

	public void SaveSelectedNode()
	{
		_selectedNodePath = this.SelectedNode == null ? null : this.SelectedNode.FullPath;
	}

	/// <summary>
	/// Splits the saved path on the first PathSeparator char and matches one level at a time,
	/// ignoring case, with the first match winning. For example, 'Root\Docs' selects Docs under
	/// Root. If any segment is missing, nothing is selected and false is returned. The saved path
	/// is cleared either way, so each save serves one restore.
	/// </summary>
	public bool RestoreSelectedNode()
	{
		if (_selectedNodePath != null)
		{
			string[] lab = _selectedNodePath.Split(new char[]{this.PathSeparator[0]});
			_selectedNodePath = null;
			TreeNode tn = null;
			TreeNodeCollection nodes = this.Nodes;
			foreach (string s in lab)
			{
				tn = FindNodeByText(nodes, s);
				if (tn == null)
					break;
				nodes = tn.Nodes;
			}
			if (tn != null)
			{
				this.SelectedNode = tn;
				tn.EnsureVisible();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// On a hidden control CheckPopulate returns false and the pending flag stays set, so
	/// OnVisibleChanged calls Populate again later.
	/// </summary>
	public virtual bool Populate()
	{
		if (!CheckPopulate(false))
			return false;

		_needPopulate = false;
		return true;
	}

	public bool NeedPopulate
	{
		get
		{
			return _needPopulate;
		}
	}

	protected virtual bool CheckPopulate()
	{
		return CheckPopulate(true);
	}

	/// <summary>
	/// Clearing only happens once the window handle exists. BeginUpdate/EndUpdate stop the tree
	/// from repainting after each removed node.
	/// </summary>
	protected virtual bool CheckPopulate(bool clearNodes)
	{
		bool visible = this.Visible;
		if (!visible)
			_needPopulate = true;
		if (clearNodes && this.Created)
		{
			this.BeginUpdate();
			this.Nodes.Clear();
			this.EndUpdate();
		}

		return visible;
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged(e);
		if (this.Visible && _needPopulate)
			Populate();
	}

	public virtual void UpdateNodesInfo()
	{
		if (_needPopulate)
			return;

		BeginUpdate();
		UpdateNodesInfo(Nodes);
		EndUpdate();
	}

	/// <summary>
	/// Visits children before their parent and each list from the last index down. UpdateNodeInfo
	/// can then remove the node it is given without shifting the indices still to visit.
	/// </summary>
	public virtual void UpdateNodesInfo(TreeNodeCollection nodes)
	{
		for (int i = nodes.Count - 1; i >= 0; --i)
		{
			TreeNode node = nodes[i];
			UpdateNodesInfo(node.Nodes);
			UpdateNodeInfo(node);
		}
	}
	
	public virtual void UpdateNodeInfo(TreeNode node)
	{
	}

	public virtual void UpdateNodeInfo(object tag)
	{
		if (_needPopulate)
			return;

		TreeNode node = FindNode(tag);
		if (node != null)
			UpdateNodeInfo(node);
	}

	protected TreeNode FindNodeByText(TreeNodeCollection nodes, string label)
	{
		foreach (TreeNode tn in nodes)
			if (string.Compare(tn.Text, label, true) == 0)
				return tn;
		return null;
	}
    /// <summary>
    /// Searches depth-first, a parent before its children, comparing with object.Equals. A null tag
    /// therefore matches the first node that has no Tag.
    /// </summary>
    protected TreeNode FindNode(TreeNodeCollection nodes, object tag)
	{
		foreach (TreeNode node in nodes)
		{
			if (object.Equals(node.Tag, tag))
				return node;

			TreeNode childNode = FindNode(node.Nodes, tag);
			if (childNode != null)
				return childNode;
		}

		return null;
	}

	/// <summary>
	/// When the tree had a selection and now has none, AfterSelect is raised with a null node so
	/// handlers see the empty selection.
	/// </summary>
	public virtual void RemoveNode(TreeNode node)
	{
		TreeNode nextNode = null;
		bool hasSelection = this.SelectedNode != null;

		// note: the curent node is removed, so we need to prepare another one
		if (node.IsSelected)
			nextNode = node.NextNode ?? node.PrevNode;

		node.Remove();

		if (nextNode != null)
			this.SelectedNode = nextNode;

		if (hasSelection && this.SelectedNode == null)
			this.OnAfterSelect(new TreeViewEventArgs(null));
	}

	/// <summary>
	/// Leaves all nodes expanded. The client area is enlarged and DoEvents runs so node bounds are
	/// laid out before they are read. For example, a right edge of 180 and a bottom of 240 give 186
	/// plus the scroll bar width, by 246. The minimum is 100 by one font line.
	/// </summary>
	public Size MeasureContent()
	{
		ExpandAll();
		Size oldSize = ClientSize;
		ClientSize = SystemInformation.WorkingArea.Size;
		Application.DoEvents();

		Size size = new Size(100, Font.Height);
		size = MeasureContent(Nodes, size);
		size.Width += 6 + SystemInformation.VerticalScrollBarWidth;
		size.Height += 6;
		ClientSize = oldSize;

		return size;
	}

	Size MeasureContent(TreeNodeCollection nodes, Size sz)
	{
		foreach (TreeNode node in nodes)
		{
			sz.Width = Math.Max(sz.Width, node.Bounds.Right);
			sz.Height = Math.Max(sz.Height, node.Bounds.Bottom);
			sz = MeasureContent(node.Nodes, sz);
		}
		return sz;
	}

	public static TreeNodeCollection GetParentCollection(TreeNode node)
	{
		if (node.Parent != null)
			return node.Parent.Nodes;
		else
			return node.TreeView.Nodes;
	}

	public void SetNodeText(TreeNode node, string text)
	{
		C1.Win.Util.WindowHelper.SetTreeNodeText(node, text);
	}

	#endregion

	#region Drag & Drop

	private const int	SCROLLDELAYMS = 100;
	private const int	EXPANDDELAYMS = 1500;
	private const int	SCROLLEDGE = 8;
	internal bool ForDragWithoutSelectNode = true;

	private long _scrollTicks;
	private TreeNode _scrollNode;

	/// <summary>
	/// Keeps the icon plus 20 pixels visible. WM_HSCROLL takes the position shifted up 16 bits. For
	/// example, left 40, scroll 30 and a 16-pixel image give 34. The ImageList must hold
	/// node.ImageKey.
	/// </summary>
	private void ScrollToNode(TreeNode node)
	{
		int nodeLeft = node.Bounds.Left;
		int scrollPos = Win.Util.NativeMethods.GetScrollPos(this.Handle, Win.Util.Constants.SB_HORZ);
		int scrollLeft = nodeLeft + scrollPos - this.ImageList.Images[node.ImageKey].Width - 20;

		Win.Util.NativeMethods.SendMessage(this.Handle, Win.Util.Constants.WM_HSCROLL, (IntPtr)(Win.Util.Constants.SB_THUMBPOSITION + scrollLeft * 65536), IntPtr.Zero);
	}

	/// <summary>
	/// Ticks are 100 ns, so multiplying by 10000 turns milliseconds into ticks, and calls within
	/// 100 ms are ignored. Within 8 pixels of either edge the tree scrolls one line. Staying 1.5 s
	/// on the same node expands it. Reaching a new node restarts the timer.
	/// </summary>
	private void HandleScroll(DragEventArgs e)
	{
		long ms = DateTime.Now.Ticks - _scrollTicks;
		if (ms < SCROLLDELAYMS * 10000)
			return;

		Point pt = PointToClient(new Point(e.X, e.Y));
		TreeNode node = GetNodeAt(pt);
		if (node != null)
		{
			TreeNode scrollNode = pt.Y <= SCROLLEDGE ? node.PrevVisibleNode : ClientRectangle.Bottom - pt.Y <= SCROLLEDGE ? node.NextVisibleNode : null;
			if (pt.Y <= SCROLLEDGE || ClientRectangle.Bottom - pt.Y <= SCROLLEDGE)
			{
				InvalidateDragCursor();
				// When ForDragWithoutSelectNode is false, the tree scrolls only if the hovered
				// node ends above the client bottom.
				if (ForDragWithoutSelectNode || node.Bounds.Bottom < ClientRectangle.Bottom)
					Win.Util.NativeMethods.SendMessage(this.Handle, Win.Util.Constants.WM_VSCROLL, pt.Y <= SCROLLEDGE ? (IntPtr)Win.Util.Constants.SB_LINEUP : (IntPtr)Win.Util.Constants.SB_LINEDOWN, IntPtr.Zero);
				ScrollToNode(scrollNode ?? node);
				_scrollNode = scrollNode;
				_scrollTicks = DateTime.Now.Ticks;
			}
			else if (node == _scrollNode)
			{
				if (ms >= EXPANDDELAYMS * 10000)
				{
					if (node.Nodes.Count > 0)
					{
						InvalidateDragCursor();
						node.Expand();
					}
					_scrollTicks = DateTime.Now.Ticks;
				}
			}
			else
			{
				InvalidateDragCursor();
				ScrollToNode(node);
				_scrollTicks = DateTime.Now.Ticks;
				_scrollNode = node;
			}
		}
	}

	#endregion

	#region TreeView Overrides

	protected override void OnMouseDown(MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Right)
		{
			// select node under cursor;
			TreeNode node = GetNodeAt(e.X, e.Y);
			if (node != null)
				SelectedNode = node;
		}

		if (!this._expandOnDoubleClicks && e.Clicks > 1)
			_cancelExpand = true;

		base.OnMouseDown(e);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		// A double click that expanded or collapsed nothing must not leave the flag set.
		_cancelExpand = false;
	}

	protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
	{
		// Set before the base call so handlers see the cancellation and may undo it. It is cleared
		// afterwards, so only one expand is blocked.
		e.Cancel = _cancelExpand;
		
		base.OnBeforeExpand(e);

		_cancelExpand = false;
	}

	protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
	{
		e.Cancel = _cancelExpand;
		
		base.OnBeforeCollapse(e);

		_cancelExpand = false;
	}

	protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
	{
		if (!e.CancelEdit)
			e.CancelEdit = !_labelEdit;
		base.OnBeforeLabelEdit (e);
	}

	internal virtual void InvalidateDragCursor()
	{
	}

	protected override void OnItemDrag(ItemDragEventArgs e)
	{
		_scrollNode = null;
		base.OnItemDrag (e);
	}

	protected override void OnDragOver(DragEventArgs e)
	{
		HandleScroll(e);
		base.OnDragOver (e);
	}

	#endregion TreeView Overrides
}
}
