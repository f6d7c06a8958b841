/*
 * Provides a tree view that defers filling itself while hidden, saves and restores its selection
 * by text path, gates label editing and double-click expansion behind its own flags, and scrolls,
 * pans and expands nodes while something is dragged over it. Populate goes through CheckPopulate,
 * which only marks the fill as pending while the control is hidden, and OnVisibleChanged replays
 * it once shown. During a drag, OnItemDrag clears the remembered node and each OnDragOver runs
 * HandleScroll, which shares the tick and node fields between calls. TreeCursor derives a level, a
 * sibling collection and an index from the selected node, and BorderedUserControl turns Border
 * into bottom padding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Base TreeView.
	/// </summary>
    [ToolboxItem(false)]
	internal class BaseTreeView : TreeView
	{
		/// <summary>
		/// Set when a fill was asked for while hidden; it also makes UpdateNodesInfo and
		/// UpdateNodeInfo(object) return early instead of touching nodes about to be rebuilt.
		/// </summary>
		protected bool _needPopulate;
		/// <summary>
		/// Raised by a double-click when ExpandOnDoubleClicks is false, then consumed by the next
		/// BeforeExpand or BeforeCollapse, which cancels that one change and clears it.
		/// </summary>
		private bool _cancelExpand;
		private string _selectedNodePath;
		/// <summary>
		/// Kept apart from base.LabelEdit, which the constructor switches on; OnBeforeLabelEdit
		/// cancels user edits while this is false.
		/// </summary>
		private bool _labelEdit;
		/// <summary>
		/// DateTime ticks of the last drag scroll, pan or expand; a tick is 100 ns, so the
		/// millisecond delays below are multiplied by 10000, giving 100 ms between steps and 1500
		/// ms of hovering before an expand.
		/// </summary>
		private long _scrollTicks;
		private TreeNode _scrollNode;
		private const int SCROLLDELAYMS = 100;
		private const int EXPANDDELAYMS = 1500;
		private const int SCROLLEDGE = 8;
		private const int WM_HSCROLL = 0x0114;
		private const int WM_VSCROLL = 0x0115;
		private const int SB_LINEUP = 0;
		private const int SB_THUMBPOSITION = 4;
		private bool _expandOnDoubleClicks = true;
        /// <summary>
        /// When false, the edge scroll sends its line-scroll message only while the node under the
        /// pointer ends above the client bottom; when true it always sends it.
        /// </summary>
        internal bool ForDragWithoutSelectNode = true;

		public BaseTreeView()
		{
			BorderStyle		=	BorderStyle.None;
			HideSelection	=	false;
			base.LabelEdit	=	true;
		}

		/// <summary>
		/// Gets or sets the border style of tree control.
		/// </summary>
		[DefaultValue(BorderStyle.None)]
		public new BorderStyle BorderStyle 
		{
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}

        /// <summary>
        /// Gets or sets a value indicating whether the selected node remains highlighted
        /// even when the tree view has lost the focus.
        /// </summary>
        [DefaultValue(false)]
        public new bool HideSelection
        {
            get { return base.HideSelection; }
            set { base.HideSelection = value; }
        }

        [DefaultValue(true)]
        public bool ExpandOnDoubleClicks
        {
            get { return _expandOnDoubleClicks; }
            set { _expandOnDoubleClicks = value; }
        }

        [DefaultValue(false)]
        public new bool LabelEdit
        {
            get { return _labelEdit; }
            set { _labelEdit = value; }
        }

        /// <summary>
        /// Starts an edit even while LabelEdit is false by raising the flag around node.BeginEdit,
        /// so the before-edit check run during that call does not cancel it, then restores the old
        /// value.
        /// </summary>
        public void BeginEdit(TreeNode node)
		{
			bool	bOldEdit	=	_labelEdit;
			_labelEdit			=	true;
			node.BeginEdit();
			_labelEdit			=	bOldEdit;
		}
		public virtual TreeNode FindNode(object tag)
		{
			return FindNode(Nodes, tag);
		}
		/// <summary>
		/// Save current selected node path.
		/// </summary>
		public void SaveSelectedNode()
		{
			// Only the text path is kept, so the node can be found again after the tree is cleared
			// and rebuilt with new node objects.
			_selectedNodePath	=	SelectedNode != null ? SelectedNode.FullPath : null;
		}
		/// <summary>
		/// Restore current selected node.
		/// </summary>
		public bool RestoreSelectedNode()
		{
			if (_selectedNodePath != null)
			{
				// Example: a saved "Root\Child" with separator "\" splits into "Root" and "Child",
				// each looked up case-insensitively among the children of the node found for the
				// part before it; the saved path is cleared first, so each save is restored at
				// most once.
				string[]	parts		=	_selectedNodePath.Split(PathSeparator[0]);
				_selectedNodePath	=	null;
				TreeNode	node		=	null;
				TreeNodeCollection	nodes	=	Nodes;
				foreach (string p in parts)
				{
					node	=	FindNodeByText(nodes, p);
					// A part with no match leaves node null, so nothing is selected even when
					// earlier parts matched.
					if (node == null)
						break;
					nodes	=	node.Nodes;
				}

				if (node != null)
				{
					SelectedNode		=	node;
					node.EnsureVisible();
					return true;
				}
			}
			return false;
		}
		public virtual bool Populate()
		{
			// While hidden, CheckPopulate marks the fill as pending and false comes back;
			// OnVisibleChanged calls Populate again once the control is shown.
			if (!CheckPopulate(false))
				return false;
			_needPopulate	=	false;
			return true;
		}
		public bool NeedPopulate
		{
			get { return _needPopulate; }
		}
		protected virtual bool CheckPopulate()
		{
			return CheckPopulate(true);
		}
		/// <summary>
		/// Returns whether the control is visible, flagging a pending fill when it is not; with
		/// clearNodes the nodes are removed only once the handle exists, inside
		/// BeginUpdate/EndUpdate so the control repaints once.
		/// </summary>
		protected virtual bool CheckPopulate(bool clearNodes)
		{
			bool	bVisible	=	Visible;
			if (!bVisible)
				_needPopulate	=	true;

			if (clearNodes && Created)
			{
				BeginUpdate();
				Nodes.Clear();
				EndUpdate();
			}
			return bVisible;
		}
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible && _needPopulate)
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
		public virtual void UpdateNodesInfo(TreeNodeCollection nodes)
		{
			// Walks from the last index down and handles children before their parent, so an
			// override that removes the current node does not shift the indices still to be
			// visited.
			for (int i = nodes.Count - 1; i >= 0; i--)
			{
				TreeNode	node	=	nodes[i];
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
			TreeNode	node	=	FindNode(tag);
			if (node != null)
				UpdateNodeInfo(node);
		}
		protected TreeNode FindNodeByText(TreeNodeCollection nodes, string label)
		{
			foreach (TreeNode node in nodes)
				if (string.Compare(node.Text, label, true) == 0)
					return node;
			return null;
		}
		protected TreeNode FindNode(TreeNodeCollection nodes, object tag)
		{
			foreach (TreeNode node in nodes)
			{
				// object.Equals treats two nulls as equal, so a null tag matches the first node,
				// in depth-first order, that has no Tag.
				if (object.Equals(node.Tag, tag))
					return node;
				TreeNode	n	=	FindNode(node.Nodes, tag);
				if (n != null)
					return n;
			}
			return null;
		}
		public virtual void RemoveNode(TreeNode node)
		{
			TreeNode	nextNode	=	null;
			bool		hasSel		=	SelectedNode != null;
			if (node.IsSelected)
				nextNode		=	node.NextNode ?? node.PrevNode;
			node.Remove();
			if (nextNode != null)
				SelectedNode	=	nextNode;
			// If a node was selected before removal and none is now, listeners get an AfterSelect
			// with a null node so they learn the selection is empty.
			if (hasSel && SelectedNode == null)
				OnAfterSelect(new TreeViewEventArgs(null));
		}
		public Size MeasureContent()
		{
			ExpandAll();
			Size	szOld			=	ClientSize;
			// The client area is grown to the screen working area and DoEvents lets the control
			// lay out at that size before Bounds are read; every node is left expanded and the old
			// size is put back.
			ClientSize				=	SystemInformation.WorkingArea.Size;
			Application.DoEvents();
			Size	sz				=	new Size(SCROLLDELAYMS, Font.Height);
			sz						=	MeasureContent(Nodes, sz);
			// Adds 3 pixels per side and a vertical scroll bar width; nodes reaching right 180 and
			// bottom 300 give 186 plus the bar width by 306, never less than 100 wide by one font
			// line.
			sz.Width				+=	2 * 3 + SystemInformation.VerticalScrollBarWidth;
			sz.Height				+=	2 * 3;
			ClientSize				=	szOld;
			return sz;
		}

		private Size MeasureContent(TreeNodeCollection nodes, Size sz)
		{
			foreach (TreeNode n in nodes)
			{
				sz.Width			=	Math.Max(sz.Width, n.Bounds.Right);
				sz.Height			=	Math.Max(sz.Height, n.Bounds.Bottom);
				sz					=	MeasureContent(n.Nodes, sz);
			}
			return sz;
		}

		#region Tree node management
		public static TreeNodeCollection GetParentCollection(TreeNode node)
		{
			if (node.Parent != null)
				return node.Parent.Nodes;
			else
				return node.TreeView.Nodes;
		}
		#endregion Tree node management

		public void SetNodeText(TreeNode node, string text)
		{
			TreeNodeHelper.SetNodeText(node, text);
		}

		private void ScrollToNode(TreeNode node)
		{
			// Pans so the node's image sits about 20 pixels from the left edge; it needs an
			// ImageList holding the node's ImageKey, and bar 0 read below is the horizontal bar.
			int			nMargin			=	node.Bounds.Left;
			int			nScrolled		=	NativeMethods.GetScrollPos(Handle, 0);
			int			nNewMargin		=	nMargin + nScrolled - ImageList.Images[node.ImageKey].Width - 20;
			// WM_HSCROLL takes the position in the high word and SB_THUMBPOSITION in the low word;
			// multiplying by 0x10000 shifts it up, so a position of 50 gives 0x00320004.
			NativeMethods.SendMessage(Handle,
				WM_HSCROLL, new IntPtr(0x00010000 * nNewMargin + SB_THUMBPOSITION), IntPtr.Zero);
		}
		private void HandleScroll(DragEventArgs e)
		{
			// Restrict scroll message to certain frequency.
			long		delta			=	DateTime.Now.Ticks - _scrollTicks;

			if (delta >= SCROLLDELAYMS * 10000)
			{
				Point		p				=	PointToClient(new Point(e.X, e.Y));
				TreeNode	node			=	GetNodeAt(p);
				if (node != null)
				{
					// Within 8 pixels of the top the previous visible node becomes the target,
					// within 8 of the bottom the next one; wParam 1 below scrolls a line down,
					// SB_LINEUP a line up.
					TreeNode	scrollNode	=	p.Y <= SCROLLEDGE ? node.PrevVisibleNode :
						ClientRectangle.Bottom - p.Y <= SCROLLEDGE ? node.NextVisibleNode : null;

					if (p.Y <= SCROLLEDGE || ClientRectangle.Bottom - p.Y <= SCROLLEDGE)		// auto scroll
					{
						// hide drag image
						InvalidateDragCursor();

                        if (ForDragWithoutSelectNode || node.Bounds.Bottom < ClientRectangle.Bottom)
                        {
						    // Manual scroll.
						    NativeMethods.SendMessage(Handle, WM_VSCROLL, new IntPtr(p.Y > SCROLLEDGE ? 1 : SB_LINEUP ), IntPtr.Zero);
                        }

						ScrollToNode(scrollNode ?? node);

						_scrollNode		=	scrollNode;
						_scrollTicks	=	DateTime.Now.Ticks;
					}
					else if (node == _scrollNode)	// pointing same node
					{
						// The pointer stayed on the remembered node; once 1.5 s have passed since
						// the last action it is expanded if it has children, and the clock
						// restarts either way.
						if (delta >= EXPANDDELAYMS * 10000)
						{
							if (node.Nodes.Count > 0)
							{
								InvalidateDragCursor();
								node.Expand();
							}
							_scrollTicks	=	DateTime.Now.Ticks;
						}
					}
					else			// new node
					{
						// hide drag image
						InvalidateDragCursor();

                        ScrollToNode(node);

						_scrollTicks	=	DateTime.Now.Ticks;
						_scrollNode		=	node;
					}
				}
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A right-click selects the node under the pointer before the base handler runs, so a
			// context menu opened afterwards finds it as SelectedNode.
			if (e.Button == MouseButtons.Right)
			{
				TreeNode node = GetNodeAt(e.X, e.Y);
				if (node != null)
				{
					SelectedNode = node;
				}
			}
            if (!_expandOnDoubleClicks && e.Clicks > 1)
            {
                _cancelExpand = true;
            }

			base.OnMouseDown(e);
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			// Cancel is set before the base raises the event, so handlers see it and may override
			// it; clearing the flag afterwards blocks only one change.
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
			base.OnBeforeLabelEdit(e);
		}

		internal virtual void InvalidateDragCursor()
		{
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			_scrollNode	=	null;
			base.OnItemDrag(e);
		}
		protected override void OnDragOver(DragEventArgs e)
		{
			HandleScroll(e);
			base.OnDragOver(e);
		}
	}
}
//========================================= Helper class for treeview =========================================
class TreeCursor
{
	protected int					CurrentLevel;
	protected int					CurrentIndex;
	protected TreeView				Tree;
	protected TreeNode				CurrentNode;
	protected TreeNodeCollection	CurrentNodes;

	/// <summary>
	/// With nothing selected the cursor points past the last top-level node at level 1, which is
	/// TreeNode.Level plus one; a selected node at index 2 under a top-level parent gives index 3,
	/// level 2 and the parent's Nodes.
	/// </summary>
	public TreeCursor(TreeView tv)
	{
		CurrentLevel	=	1;
		Tree			=	tv;
		CurrentNodes	=	Tree.Nodes;
		CurrentIndex	=	CurrentNodes.Count;

		CurrentNode = tv.SelectedNode;

		if (CurrentNode != null)
		{
			CurrentIndex	=	CurrentNode.Index+ 1;
			CurrentLevel	=	CurrentNode.Level+ 1;

			if (CurrentNode.Parent != null)
				CurrentNodes = CurrentNode.Parent.Nodes;
		}
	}
	/// <summary>
	/// Leaves CurrentNode null, so MoveToLevel then changes the collection and index only for level
	/// 0 and otherwise just stores the level.
	/// </summary>
	public TreeCursor(TreeView tv, int level, TreeNodeCollection nodes, int index)
	{
		Tree	=	tv;

		CurrentLevel	=	level;

		this.CurrentNodes	=	nodes;
		this.CurrentIndex =	index;
	}
	/// <summary>
	/// Gets or sets the node index.
	/// </summary>
	public int Index
	{
		get
		{
			return CurrentIndex;
		}
		set
		{
			CurrentIndex = value;
		}
	}
	/// <summary>
	/// Gets the node level.
	/// </summary>
	public int Level
	{
		get
		{
			return CurrentLevel;
		}
	}
	/// <summary>
	/// Gets the tree node collection.
	/// </summary>
	public TreeNodeCollection Nodes
	{
		get
		{
			return CurrentNodes;
		}
	}
	public void MoveToLevel(int level)
	{
		if (level == 0)
		{
			level	=	1;
			CurrentNodes	=	Tree.Nodes;
			CurrentIndex	=	CurrentNodes.Count;
		}
		else if (CurrentNode != null && level < CurrentLevel)
		{
			// Any lower level moves to just after the selected node's top-level ancestor in the
			// root collection, whatever level was asked for; from level 3 with an ancestor at root
			// index 4, MoveToLevel(2) gives index 5 in Tree.Nodes and Level 2.
			TreeNode node = CurrentNode.Parent ?? CurrentNode;

			// Climbs to the top-level ancestor, which is CurrentNode itself when it has no parent.
			for (; node.Parent != null; node = node.Parent);

			CurrentIndex	=	node.Index+ 1;
			CurrentNodes	=	Tree.Nodes;
		}
		else if (CurrentNode != null && level > CurrentLevel)
		{
			// Any higher level moves into the selected node's own children, past the last one;
			// equal levels change only the stored level.
			CurrentNodes	=	CurrentNode.Nodes;
			CurrentIndex	=	CurrentNodes.Count;
		}
		CurrentLevel = level;
	}
}
//========================================= Border User Control  =========================================
namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Border user control.
	/// </summary>
	internal class BorderedUserControl : UserControl
	{
		/// <summary>
		/// False at construction, so the constructor's Border = true passes the change check and
		/// applies the one-pixel bottom padding before layout.
		/// </summary>
		bool _border;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Creates the control with the border enabled.
		/// </summary>
		public BorderedUserControl()
		{
			Border	=	true;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Enable/disable drawing the border.
		/// </summary>
		[DefaultValue(true)]
		public bool Border
		{
			get
			{
				return _border;
			}
			set
			{
				if (_border != value)
				{
					_border	=	value;
					Padding	=	_border ? new Padding(0, 0, 0, 1) : Padding.Empty;
					PerformLayout();
				}
			}
		}

		/// <summary>
		/// Hide default padding property.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value;}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		}
		#endregion
	}
}
