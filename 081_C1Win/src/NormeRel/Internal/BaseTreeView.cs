/*
 * Extends the Windows Forms TreeView with deferred population, saving and restoring the selection
 * by path, finding nodes by tag, measuring content, and scrolling or expanding while something is
 * dragged over it. Population is put off while the control is hidden: CheckPopulate sets
 * _needPopulate, and OnVisibleChanged later calls Populate. The UpdateNodesInfo and
 * UpdateNodeInfo(object) passes do nothing until that flag clears. Label editing is gated by the
 * LabelEdit property in OnBeforeLabelEdit, while native editing stays switched on. During a drag,
 * OnDragOver feeds HandleScroll, which keeps _scrollTicks and _scrollNode across calls to throttle
 * scrolling and to expand a node the pointer rests on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using C1.Win.Util;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Summary description for BaseTreeView.
	/// </summary>
	[ToolboxItem(false)]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BaseTreeView : TreeView
	{
		#region Fields

		/// <summary>
		/// True while a population asked for during hiding is still pending; the base Populate
		/// clears it, and OnVisibleChanged retries while it is set.
		/// </summary>
		protected bool _needPopulate;
		private bool _cancelExpand;
		private string _selectedNodePath;
		private bool _expandOnDoubleClicks = true;
		private bool _labelEdit;
		/// <summary>
		/// Tick count of the last drag scroll, align or expand action; HandleScroll measures both
		/// delays from it.
		/// </summary>
		private long _scrollTicks;
		/// <summary>
		/// Node the drag pointer last settled on, or the neighbour scrolled toward; resting on it
		/// past EXPANDDELAYMS expands it.
		/// </summary>
		private TreeNode _scrollNode;

		/// <summary>
		/// Minimum milliseconds between drag actions, milliseconds of hovering before a node
		/// expands, and the pixel band at the top and bottom edges that triggers scrolling.
		/// </summary>
		private const int SCROLLDELAYMS = 100;
		private const int EXPANDDELAYMS = 1500;
		private const int SCROLLEDGE = 8;
		#endregion

		#region Constructor 
		
		public BaseTreeView()
		{
			BorderStyle = BorderStyle.None;
			HideSelection = false;	// always show the focus rectangle, even if not active
			// Native editing stays enabled so node.BeginEdit can work; whether an edit may start
			// is decided in OnBeforeLabelEdit from the new LabelEdit property.
			base.LabelEdit = true;
		}

		#endregion
		
		#region Properties 

		[ DefaultValue (BorderStyle.None) ]
		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}
		
		[ DefaultValue (false) ]
		public new bool HideSelection
		{
			get { return base.HideSelection; }
			set { base.HideSelection = value; }
		}

		[ DefaultValue(true)]
		public bool ExpandOnDoubleClicks
		{
			get { return _expandOnDoubleClicks; }
			set { _expandOnDoubleClicks = value; }
		}

		[ DefaultValue(false) ]
		public new bool LabelEdit
		{
			get { return _labelEdit; }
			set { _labelEdit = value;}
		}

		#endregion

		#region Methods

		public void BeginEdit(TreeNode node)
		{
			// LabelEdit is forced on for this call so that OnBeforeLabelEdit, raised as the edit
			// starts, does not cancel it; the previous setting is restored afterwards.
			bool prev = _labelEdit;
			_labelEdit = true;
			node.BeginEdit();
			_labelEdit = prev;
		}

		public virtual TreeNode FindNode(object tag)
		{
			return FindNode(this.Nodes, tag);
		}

		public void SaveSelectedNode()
		{
			_selectedNodePath = (SelectedNode != null) ?  SelectedNode.FullPath : null;
		}

		public bool RestoreSelectedNode()
		{
			if (_selectedNodePath != null)
			{
				// Splits the saved FullPath on the first character of PathSeparator and walks one
				// level per label, matching text without regard to case; "A\B" with the default
				// separator finds A among the roots, then B among A's children. A missing label
				// stops the walk, so the selection is left unchanged and false is returned. The
				// path is cleared so each save serves one restore.
				string[] labels = _selectedNodePath.Split(new char[] { PathSeparator[0] });
				_selectedNodePath = null;

				TreeNode node = null;
				TreeNodeCollection nodes = Nodes;
				foreach(string label in labels)
				{
					node = FindNodeByText(nodes, label);
					if (node == null)
						break;
					nodes = node.Nodes;
				}
				if (node != null)
				{
					SelectedNode = node;
					node.EnsureVisible();
					return true;
				}
			}
			return false;
		}
		
		public virtual bool Populate()
		{
			// CheckPopulate(false) keeps the existing nodes; while hidden it returns false and
			// leaves _needPopulate set for OnVisibleChanged.
			if (!CheckPopulate(false))
				return false;
			_needPopulate = false;
			return true;
		}

		public bool NeedPopulate { get { return _needPopulate; } } 

		protected virtual bool CheckPopulate() { return CheckPopulate(true); }

		/// <summary>
		/// Returns whether the control is visible and marks population as pending when it is not.
		/// With clearNodes true it also empties the tree, but only once the handle exists, inside
		/// one BeginUpdate and EndUpdate pair.
		/// </summary>
		protected virtual bool CheckPopulate(bool clearNodes)
		{
			bool visible = Visible;
			if (!visible)
				_needPopulate = true;
			if (clearNodes)
			{
				if (Created)
				{
					BeginUpdate();
					Nodes.Clear();
					EndUpdate();
				}
			}
			return visible;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			if (Visible && _needPopulate)
				Populate();
		}
		
		public virtual void UpdateNodesInfo()
		{
			if (!_needPopulate)
			{
				BeginUpdate();
				UpdateNodesInfo(Nodes);
				EndUpdate();
			}
		}
		
		public virtual void UpdateNodesInfo(TreeNodeCollection nodes)
		{
			// Walks from the last index down and handles children before their parent, so an
			// override of UpdateNodeInfo may remove the node it is given without shifting nodes
			// not yet visited.
			for (int i = nodes.Count - 1; i >= 0; i--)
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
			if (!_needPopulate)
			{
				TreeNode node = FindNode(tag);
				if (node != null)
					UpdateNodeInfo(node);
			}
		}

		protected TreeNode FindNodeByText(TreeNodeCollection nodes, string label)
		{
			foreach (TreeNode node in nodes)
			{
				if (string.Compare(node.Text, label, true) == 0)
					return node;
			}
			return null;
		}		

		/// <summary>
		/// Depth-first, pre-order search that compares tags with object.Equals, so a null tag
		/// matches the first node whose Tag is null; returns null if nothing matches.
		/// </summary>
		protected TreeNode FindNode(TreeNodeCollection nodes, object tag)
		{
			foreach(TreeNode node in nodes)
			{
				if (object.Equals(node.Tag, tag))
					return node;
				TreeNode found = FindNode(node.Nodes, tag);
				if (found != null)
					return found;
			}
			return null;
		}

		public virtual void RemoveNode(TreeNode node)
		{
			TreeNode sel = null;
			bool hadSelection = (SelectedNode != null);
			// When the removed node is selected, its next sibling becomes the new selection, else
			// its previous sibling; with neither, sel stays null.
			if (node.IsSelected)
				sel = (node.NextNode != null) ? node.NextNode : node.PrevNode;
			node.Remove();
			if (sel != null)
				SelectedNode = sel;
			if (hadSelection && SelectedNode == null)
			{
				// Remove only raises AfterSelect if there's a better node to select.
				// Force AfterSelect to be raised if no better node.
				OnAfterSelect(new TreeViewEventArgs(null));
			}
		}

		public Size MeasureContent()
		{
			// Expands every node and enlarges the client area to the working area so every node
			// has laid-out bounds; the tree stays expanded afterwards.
			ExpandAll();
			Size oldSize = this.ClientSize;
			this.ClientSize = SystemInformation.WorkingArea.Size;
			Application.DoEvents(); //allow height update
			
			// Starts at 100 pixels wide and one font line high, then grows to the largest Right
			// and Bottom of any node. For example, a node reaching x 180 and another reaching y
			// 240 give 180 by 240 before the padding below.
			Size sz = new Size(100, Font.Height);
			sz = MeasureContent(Nodes, sz);
			sz.Width += 6 + SystemInformation.VerticalScrollBarWidth;	// 6 is for top.left indent
			sz.Height += 6;
			this.ClientSize = oldSize;

			return sz;
		}

		private Size MeasureContent(TreeNodeCollection nodes, Size sz)
		{
			foreach (TreeNode node in nodes)
			{
				sz.Width = Math.Max(sz.Width, node.Bounds.Right);
				sz.Height = Math.Max(sz.Height, node.Bounds.Bottom);
				sz = MeasureContent(node.Nodes, sz);
			}
			return sz;
		}

		/// <summary>Gets the children collection that is the parent of a given TreeNode</summary>
		public static TreeNodeCollection GetParentCollection(TreeNode node)
		{
			return (node.Parent != null) ? node.Parent.Nodes : node.TreeView.Nodes;
		}

		/// <summary>Sets a node's text.</summary>
		/// <remarks>Get TreeNode.Text has the side effect of retrieving the real 
		/// text as edited in the treeview.</remarks>
		public void SetNodeText(TreeNode node, string text)
		{
			UIUtils.SetNodeText(node, text);
		}

		/// <summary>
		/// Scrolls horizontally so the node sits near the left edge, leaving room for its image
		/// plus 20 pixels; the position goes in the high word of WM_HSCROLL's wParam together with
		/// SB_THUMBPOSITION.
		/// </summary>
		private void ScrollToNode(TreeNode node)
		{
			// get current scroll bar position
			// we can't just use hscrollmaximum because it changes as we scroll
			int nodeLeft = node.Bounds.Left;
			int scrollPos = WinAPI.GetScrollPos(Handle, (int)WinAPI.ScrollBarDirection.SB_HORZ);

			// calculate relative x position for horizontal scrolling
			int relativepos = nodeLeft + scrollPos - this.ImageList.Images[node.ImageKey].Width - 20;

			// scroll to show node at far left of window
			WinAPI.SendMessage(Handle, WinAPI.WM_HSCROLL, new IntPtr(WinAPI.SB_THUMBPOSITION | (relativepos << 16)), IntPtr.Zero);
		}

		/// <summary>
		/// Acts only once SCROLLDELAYMS have passed since _scrollTicks. Near the top or bottom edge
		/// it scrolls one line and remembers the neighbour node. On the remembered node it expands
		/// it after EXPANDDELAYMS. On any other node it aligns to that node and restarts the timer.
		/// </summary>
		private void HandleScroll(DragEventArgs e)
		{
			long nowTicks = DateTime.Now.Ticks - _scrollTicks;
			if (nowTicks >= SCROLLDELAYMS * TimeSpan.TicksPerMillisecond)
			{
				Point pt = this.PointToClient(new Point(e.X, e.Y));
				TreeNode node = GetNodeAt (pt);
				if (node != null)
				{
					// Within SCROLLEDGE pixels of the top this is the previous visible node,
					// within it of the bottom the next one, else null; a pointer at y 5 picks
					// PrevVisibleNode and scrolls up.
					TreeNode otherNode = 
						(pt.Y <= SCROLLEDGE) ? node.PrevVisibleNode :
						(ClientRectangle.Bottom - pt.Y <= SCROLLEDGE) ? node.NextVisibleNode : 
						null;

					if (pt.Y <= SCROLLEDGE || ClientRectangle.Bottom - pt.Y <= SCROLLEDGE)
					{
						InvalidateDragCursor();
						// With ForDragWithoutSelectNode false, a line scroll happens only while
						// the hovered node ends above the client bottom.
						if (ForDragWithoutSelectNode || (node.Bounds.Bottom < ClientRectangle.Bottom))
							WinAPI.SendMessage(Handle, WinAPI.WM_VSCROLL, new IntPtr(pt.Y <= SCROLLEDGE ? WinAPI.SB_LINEUP : WinAPI.SB_LINEDOWN), IntPtr.Zero);
						ScrollToNode(otherNode ?? node);
						_scrollNode = otherNode;
						_scrollTicks = DateTime.Now.Ticks;
					}
					else if (node == _scrollNode)
					{
						// Expands once the pointer has stayed on the remembered node for
						// EXPANDDELAYMS; the timer restarts whether or not the node had children.
						if (nowTicks >= EXPANDDELAYMS * TimeSpan.TicksPerMillisecond)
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
		}
		#endregion

		#region OnXXXX hooks 
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				TreeNode node = GetNodeAt (e.X, e.Y);
				if (node != null)
					SelectedNode = node;
			}
			// A double click with ExpandOnDoubleClicks off sets _cancelExpand, which the next
			// BeforeExpand or BeforeCollapse consumes and resets.
			if (!_expandOnDoubleClicks && e.Clicks > 1)
				_cancelExpand = true;
			base.OnMouseDown(e);
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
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
			// An edit already cancelled stays cancelled; otherwise it is cancelled when LabelEdit
			// is false.
			if (!e.CancelEdit) 
				e.CancelEdit = !_labelEdit;
			base.OnBeforeLabelEdit(e);
		}

		internal virtual void InvalidateDragCursor()
		{
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			// Forgets the remembered node so hover timing starts fresh for each drag.
			_scrollNode = null;
			base.OnItemDrag(e);
		}

		internal bool ForDragWithoutSelectNode = true;

		protected override void OnDragOver(DragEventArgs e)
		{
			HandleScroll(e);
			base.OnDragOver (e);
		}

		#endregion
	}
}
