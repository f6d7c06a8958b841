// C1TreeView, C1TreeViewNode and IC1TreeViewNodeCollectionOwner stand in no part; written here from their callers
// (the node collection, which keeps the tree's checked and selected nodes as nodes come and go, the serializer, the
// bindings and the event args): only the members they call. The tree's own rendering and client script are in no
// part and are not written.
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI;

namespace C1.Web.UI.Controls.C1TreeView
{
	/// <summary>Something that holds tree nodes: the tree, or a node with nodes of its own.</summary>
	public interface IC1TreeViewNodeCollectionOwner
	{
		C1TreeViewNodeCollection Nodes { get; }

		/// <summary>The owner that holds this one in its nodes (none for the tree).</summary>
		IC1TreeViewNodeCollectionOwner Owner { get; }
	}

	/// <summary>A node of the tree view.</summary>
	public class C1TreeViewNode : IC1TreeViewNodeCollectionOwner
	{
		private C1TreeViewNodeCollection _nodes;

		public C1TreeViewNode()
		{
		}

		public C1TreeViewNode(string text)
		{
			Text = text;
		}

		public string ID { get; set; }

		[Layout(LayoutType.Nodes)]
		public string Text { get; set; }

		[Layout(LayoutType.Nodes)]
		public string Value { get; set; }

		public string NavigateUrl { get; set; }

		public bool Checked { get; set; }

		public bool Selected { get; set; }

		/// <summary>The tree or node whose collection holds this node (set by the collection; not saved).</summary>
		[Layout(LayoutType.None)]
		public IC1TreeViewNodeCollectionOwner Owner { get; internal set; }

		public C1TreeViewNodeCollection Nodes
		{
			get
			{
				if (_nodes == null)
				{
					_nodes = new C1TreeViewNodeCollection(this);
				}
				return _nodes;
			}
		}

		/// <summary>The tree the node stands in, up through its owners; null while it stands in none (not saved).</summary>
		[Layout(LayoutType.None)]
		public C1TreeView TreeView
		{
			get
			{
				IC1TreeViewNodeCollectionOwner owner = Owner;
				while (owner is C1TreeViewNode)
				{
					owner = ((C1TreeViewNode)owner).Owner;
				}
				return owner as C1TreeView;
			}
		}

		/// <summary>Whether the node links to the url searched for (compared as the page resolves both).</summary>
		internal bool IsSearchedUrl(string searchedUrl, Page page)
		{
			if (string.IsNullOrEmpty(NavigateUrl) || searchedUrl == null)
			{
				return false;
			}
			string url = page != null ? page.ResolveUrl(NavigateUrl) : NavigateUrl;
			string searched = page != null ? page.ResolveUrl(searchedUrl) : searchedUrl;
			return string.Compare(url, searched, System.StringComparison.OrdinalIgnoreCase) == 0;
		}
	}

	/// <summary>The tree view: its nodes, and the nodes checked and selected in it.</summary>
	public class C1TreeView : WebControl, IC1TreeViewNodeCollectionOwner
	{
		private C1TreeViewNodeCollection _nodes;
		private readonly List<C1TreeViewNode> _checkedNodes = new List<C1TreeViewNode>();
		private readonly List<C1TreeViewNode> _selectedNodes = new List<C1TreeViewNode>();

		public C1TreeViewNodeCollection Nodes
		{
			get
			{
				if (_nodes == null)
				{
					_nodes = new C1TreeViewNodeCollection(this);
				}
				return _nodes;
			}
		}

		/// <summary>Whether the nodes show check boxes (a node can be checked only then).</summary>
		[DefaultValue(false)]
		public bool ShowCheckBoxes
		{
			get
			{
				object o = ViewState["ShowCheckBoxes"];
				return o == null ? false : (bool)o;
			}
			set { ViewState["ShowCheckBoxes"] = value; }
		}

		IC1TreeViewNodeCollectionOwner IC1TreeViewNodeCollectionOwner.Owner
		{
			get { return null; }
		}

		/// <summary>Saves the tree's layout (its nodes) to an XML file through its serializer.</summary>
		public void SaveLayout(string filename)
		{
			new C1TreeViewSerializer(this).SaveLayout(filename);
		}

		/// <summary>Loads the tree's layout from an XML file through its serializer.</summary>
		public void LoadLayout(string filename)
		{
			new C1TreeViewSerializer(this).LoadLayout(filename, LayoutType.All);
		}

		/// <summary>The checked nodes, at any level.</summary>
		public List<C1TreeViewNode> CheckedNodes
		{
			get { return _checkedNodes; }
		}

		/// <summary>The selected nodes, at any level.</summary>
		public List<C1TreeViewNode> SelectedNodes
		{
			get { return _selectedNodes; }
		}
	}
}
