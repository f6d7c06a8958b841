using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace antlr.debug.misc
{
    public class JTreeASTPanel : UserControl
	{
		private TreeView tree;

		private System.ComponentModel.Container components;

		/// <summary> 
		/// Create a JTree instance and populate it with an AST.
		/// </summary>
		public JTreeASTPanel( TreeViewEventHandler afterSelectHandler, antlr.collections.AST rootAST ) : this()
		{
			tree.AfterSelect += afterSelectHandler;
			tree.BeforeExpand += new TreeViewCancelEventHandler(AstTreeNode.OnBeforeExpand);

			// add the root of the AST to the tree
			tree.Nodes.Add(new AstTreeNode(rootAST));
		}

		private JTreeASTPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tree = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// tree
			// 
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.ImageIndex = -1;
			this.tree.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tree.Location = new System.Drawing.Point(5, 5);
			this.tree.Name = "tree";
			this.tree.SelectedImageIndex = -1;
			this.tree.Size = new System.Drawing.Size(140, 140);
			this.tree.TabIndex = 0;
			// 
			// JTreeASTPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tree});
			this.DockPadding.All = 5;
			this.Name = "JTreeASTPanel";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
