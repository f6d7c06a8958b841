using System.Windows.Forms;

namespace C1.Win.C1PrintPreview
{
	/// <summary>
	/// Node for OutlineView 
	/// </summary>
	public class OutlineNode : TreeNode
	{
		private int _pageNo = 0;
		/// <summary>
		/// Number of page of given node.
		/// </summary>
		public int PageNo
		{
			get { return _pageNo; }
			set { _pageNo = value; }
		}

		private bool _fromPreview = false; 
		/// <summary>
		/// Determines what number of the page we show: in preview or in document page
		/// </summary>
		public bool FromPreview
		{
			get { return _fromPreview; }
			set {_fromPreview = value; }
		}

		/// <summary>
		/// Level of the node in the tree
		/// </summary>
		public int Level
		{
			// Counts from 1, so a root node gives 1 and its child gives 2; a node outside any tree
			// also gives 1. This hides TreeNode.Level, which counts from 0, so a call through a
			// TreeNode reference gives one less.
			get 
			{
				int Level = 1;
				TreeNode node = this.Parent;
				while(node != null)
				{
					node = node.Parent;
					Level++;
				}
				return Level;
			}
		}
		/// <summary>
		/// Constructors
		/// </summary>
		public OutlineNode(string text, int pageNo) : base(text) {PageNo = pageNo;}
		public OutlineNode(string text, int pageNo, bool fromPreview) : base(text) 
		{
			PageNo = pageNo;
			_fromPreview = fromPreview;
		}
		/// <summary>
		/// FromPreview stays false for nodes built from an outline entry.
		/// </summary>
		public OutlineNode(C1.C1PrintDocument.Util.OutlineEntry oe) : base(oe.Text)
		{
			PageNo = oe.PageNo;
		}
		/// <summary>
		/// TreeNode.Clone creates copies of derived node types through this parameterless
		/// constructor.
		/// </summary>
		public OutlineNode() { }

		/// <summary>
		/// Clone the node
		/// </summary>
		public override object Clone()
		{
			// The base copy knows nothing of PageNo or FromPreview, so they are copied here.
			OutlineNode node = (OutlineNode)base.Clone();
			node.PageNo = this.PageNo;
			node.FromPreview = this.FromPreview;
			return node;
		}
	}
}
