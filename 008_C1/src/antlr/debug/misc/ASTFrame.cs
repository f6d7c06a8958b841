using System;
using System.Windows.Forms;

namespace antlr.debug.misc
{
	public class ASTFrame : Form
	{
		const int WIDTH  = 200;
		const int HEIGHT = 300;

		private System.ComponentModel.Container components;

		/// <summary> 
		/// Create a frame instance and show the AST in a JTree
		/// </summary>
		public ASTFrame(string title, antlr.collections.AST rootAST): this()
		{
			Text = title;
			JTreeASTPanel t = new JTreeASTPanel(new TreeViewEventHandler(TreeSelectionListener_valueChanged), rootAST);
			Controls.Add(t);
			t.Location = new System.Drawing.Point(5, 5);
			t.Dock = DockStyle.Fill;
			t.Anchor = AnchorStyles.Top | AnchorStyles.Left;
		}

		private ASTFrame()
		{
			InitializeComponent();
			Size = new System.Drawing.Size(WIDTH, HEIGHT);
			Application.ApplicationExit += new EventHandler(ApplicationApplicationExit);
		}

		void ApplicationApplicationExit(object sender, EventArgs e)
		{
			Visible = false;
			Dispose();
		}

		void TreeSelectionListener_valueChanged(object source, TreeViewEventArgs e) 
		{
			string fullPath = e.Node.FullPath;
			fullPath = fullPath.Replace(e.Node.TreeView.PathSeparator, "->");
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Name = "ASTFrame";
			this.Text = "ASTFrame"; 
		}
		#endregion

		/// <summary>
		/// Main method for testing.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			// Build a list of root nodes
			ASTFactory f = new ASTFactory();
			CommonAST r1 = (CommonAST )f.create(0, "ROOT");
			r1.addChild((CommonAST)f.create(0, "C1"));
			r1.addChild((CommonAST)f.create(0, "C2"));
			r1.addChild((CommonAST)f.create(0, "C3"));

			ASTFrame tree = new ASTFrame("AST JTree Example", r1);
			Application.Run(tree);
		}
	}
}
