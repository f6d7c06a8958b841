using System;
using System.Windows.Forms;

namespace C1.Data.Designer.Common
{
	/// <summary>
	/// Two tree views side by side, the available objects on the left and the selected ones on the
	/// right, with buttons moving the checked or selected nodes between them. Written from its
	/// caller ImportNewObjectsCtrl; no part declares it.
	/// </summary>
	public class DoubleTreeViewCtrl : UserControl
	{
		private Label leftLabel = new Label();
		private Label rightLabel = new Label();
		private TreeView leftTree = new TreeView();
		private TreeView rightTree = new TreeView();
		private Button addButton = new Button();
		private Button removeButton = new Button();
		private Button addAllButton = new Button();
		private Button removeAllButton = new Button();

		public DoubleTreeViewCtrl()
		{
			addButton.Text = ">";
			removeButton.Text = "<";
			addAllButton.Text = ">>";
			removeAllButton.Text = "<<";
			addButton.Click += delegate { MoveNode(leftTree, rightTree); };
			removeButton.Click += delegate { MoveNode(rightTree, leftTree); };
			addAllButton.Click += delegate { MoveAll(leftTree, rightTree); };
			removeAllButton.Click += delegate { MoveAll(rightTree, leftTree); };
			leftTree.DoubleClick += delegate { MoveNode(leftTree, rightTree); };
			rightTree.DoubleClick += delegate { MoveNode(rightTree, leftTree); };
			leftTree.HideSelection = false;
			rightTree.HideSelection = false;
			Controls.AddRange(new Control[] { leftLabel, rightLabel, leftTree, rightTree, addButton, removeButton, addAllButton, removeAllButton });
			Size = new System.Drawing.Size(488, 236);
		}

		public TreeView LeftTreeView
		{
			get { return leftTree; }
		}

		public TreeView RightTreeView
		{
			get { return rightTree; }
		}

		public string AvailableObjectsText
		{
			get { return leftLabel.Text; }
			set { leftLabel.Text = value; }
		}

		public string SelectedObjectsText
		{
			get { return rightLabel.Text; }
			set { rightLabel.Text = value; }
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int buttonWidth = 40;
			int treeWidth = (ClientSize.Width - buttonWidth - 16) / 2;
			int treeTop = 20;
			int treeHeight = Math.Max(0, ClientSize.Height - treeTop);
			leftLabel.SetBounds(0, 0, treeWidth, 18);
			rightLabel.SetBounds(treeWidth + buttonWidth + 16, 0, treeWidth, 18);
			leftTree.SetBounds(0, treeTop, treeWidth, treeHeight);
			rightTree.SetBounds(treeWidth + buttonWidth + 16, treeTop, treeWidth, treeHeight);
			Button[] buttons = { addButton, addAllButton, removeButton, removeAllButton };
			for (int i = 0; i < buttons.Length; i++)
				buttons[i].SetBounds(treeWidth + 8, treeTop + 8 + i * 30, buttonWidth, 24);
		}

		/// <summary>
		/// Moves the selected top-level node (or the top-level node of a selected child) with its
		/// children to the other tree.
		/// </summary>
		private void MoveNode(TreeView from, TreeView to)
		{
			TreeNode node = from.SelectedNode;
			if (node == null)
				return;
			while (node.Parent != null)
				node = node.Parent;
			node.Remove();
			to.Nodes.Add(node);
			to.SelectedNode = node;
		}

		private void MoveAll(TreeView from, TreeView to)
		{
			to.BeginUpdate();
			while (from.Nodes.Count > 0)
			{
				TreeNode node = from.Nodes[0];
				node.Remove();
				to.Nodes.Add(node);
			}
			to.EndUpdate();
		}
	}
}
