/*
 * Tree node for showing comparison results. Its text is a pattern formatted with one to three
 * arguments in the current UI culture, and its Tag keeps the first argument. Add creates such a
 * node as a child and returns it, so callers can go on to build deeper levels.
 */
using System.Globalization;
using System.Windows.Forms;

namespace C1.Data.Designer
{
	public sealed class DiffNode : TreeNode
	{
		public DiffNode(int imageIndex, string str, object tag)
		{
			this.Init(imageIndex, str, tag);
		}

		public DiffNode(int imageIndex, string str, object tag, object tag2)
		{
			this.Init(imageIndex, str, tag, tag2);
		}

		public DiffNode() 
		{
		}
		
		public void Init(int imageIndex, string str, object tag)
		{
			this.ImageIndex = this.SelectedImageIndex = imageIndex;
			// The same image index is used whether or not the node is selected; Init(2, "Table
			// {0}", "Orders") gives the text "Table Orders" and the Tag "Orders".
			this.Text = string.Format(CultureInfo.CurrentUICulture, str, tag);
			this.Tag = tag;
		}

		public void Init(int imageIndex, string str, object tag, object tag1)
		{
			this.ImageIndex = this.SelectedImageIndex = imageIndex;
			this.Text = string.Format(CultureInfo.CurrentUICulture, str, tag, tag1);
			// Only the first argument is stored in Tag; later arguments appear only in the text.
			this.Tag = tag;
		}

		public void Init(int imageIndex, string str, object tag, object tag1, object tag2)
		{
			this.ImageIndex = this.SelectedImageIndex = imageIndex;
			this.Text = string.Format(CultureInfo.CurrentUICulture, str, tag, tag1, tag2);
			this.Tag = tag;
		}

		public DiffNode Add(int imageIndex, string str, object tag)
		{
			DiffNode node = new DiffNode();
			node.Init(imageIndex, str, tag);
			this.Nodes.Add(node);
			return node;
		}

		public DiffNode Add(int imageIndex, string str, object tag, object tag1)
		{
			DiffNode node = new DiffNode();
			node.Init(imageIndex, str, tag, tag1);
			this.Nodes.Add(node);
			return node;
		}

		public DiffNode Add(int imageIndex, string str, object tag, object tag1, object tag2)
		{
			DiffNode node = new DiffNode();
			node.Init(imageIndex, str, tag, tag1, tag2);
			this.Nodes.Add(node);
			return node;
		}
	}
}
