using System;
using System.Xml;

namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Bookmark object defines bookmarkstart and bookmarkend tags in XML
	/// </summary>
	public class Bookmark
	{
		#region Fields

		private XHTMLBookmarkItem _parent = null;
		private string _name = null;
		private XmlNode _node = null;
		private bool _isRemoved = false;
		private bool _isSelected = false;
		#endregion

		/// <summary>
		/// Initializes a new instance of Bookmark class.
		/// </summary>
		/// <param name="parent">Parent node object.</param>
		/// <param name="name">Name of bookmark (name of bookmark tags in XHTML)</param>
		/// <param name="node">Bookmarkstart tag in XHTML</param>
		internal Bookmark(XHTMLBookmarkItem parent, string name, XmlNode node)
		{
			_parent = parent;
			_name = name;
			_node = node;
		}
		#region Properties
		/// <summary>
		/// Gets the name of bookmark (binds to the name of bookmark tags in XHTML)
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
		}
		/// <summary>
		/// Gets the removed status of bookmark
		/// </summary>
		public bool IsRemoved
		{
			get
			{
				return _isRemoved;
			}
		}
		/// <summary>
		/// Gets the selected status of bookmark
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Select specific bookmarked text
		/// </summary>
		public void Select()
		{
			// Selecting a bookmark that is already selected or removed, or that has no editor,
			// does nothing.
			if (_isSelected || _isRemoved || _parent.Editor == null)
				return;
			// A failure to move to or select the node is ignored, but the parent still reloads
			// from the node.
			try
			{
				Range range = new Range(_parent.Editor);
				range.MoveToNode(Node);
				range.Select();
			}
			catch { }
			_parent.LoadXml(Node);
		}
		/// <summary>
		/// Delete the bookmark from XHTML
		/// </summary>
		public void Remove()
		{
			// Only marks this bookmark and flags the parent. The XHTML is not changed here.
			_isRemoved = true;
			_parent.SetHasRemovedBookmarks(true);
		}
		#endregion
		#region Internal
		/// <summary>
		/// Sets _name value
		/// </summary>
		internal void SetName(string value)
		{
			_name = value;
		}
		/// <summary>
		/// Updates _isSelected value - Internal function should not be public
		/// </summary>
		internal void SetSelected(bool value)
		{
			// Selecting one bookmark clears the selection flag on every other bookmark of the
			// parent, so at most one stays selected. Deselecting does not affect the others.
			_isSelected = value;

			if (value)
			{
				foreach (Bookmark bookmark in _parent.Bookmarks)
				{
					if (bookmark != this)
						bookmark.SetSelected(false);
				}
			}
		}
		/// <summary>
		/// Updates _isRemoved value - Internal function should not be public
		/// </summary>
		internal void SetDeleted(bool value)
		{
			_isRemoved = value;
		}
		/// <summary>
		/// Gets xmlelement of bookmark
		/// </summary>
		internal XmlNode Node
		{
			get
			{
				return _node;
			}
		}

		#endregion
	}
}
