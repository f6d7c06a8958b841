using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

namespace C1.Win.NormeRel.UICustomization
{
	#region Exceptions
	/// <summary>
	/// Exception thrown when trying to save a bookmark with a invalid name
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class InvalidBookmarkNameException : Exception
	{
		internal InvalidBookmarkNameException() : base() { }
	}
	/// <summary>
	/// Exception thrown when a bookmark with the given name already exists
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class ExistingBookmarkException : Exception
	{
		internal ExistingBookmarkException() : base() { }
	}
	#endregion

	/// <summary>
	/// Describes properties of the bookmark html element
	/// </summary>
	public class XHTMLBookmarkItem : XHTMLItemBase
	{
		#region Fields
		
		private string _text;
		private string _name;

		/// <summary>
		/// Signalizes that there is no child elements available to add a bookmark
		/// </summary>
		private bool EmptyParent;
		/// <summary>
		/// Stores in that was the bookmark removed or not
		/// </summary>
		private bool _removeBookmark;
		/// <summary>
		/// Stores a reference to the original bookmark
		/// </summary>
		private Bookmarks _bookmarks = new Bookmarks();
		/// <summary>
		/// List of target nodes to later check if the bookmark source node can be inserted on them
		/// </summary>
		private List<XmlNode> _targetNameNodeList = new List<XmlNode>();

		#endregion
		#region Constructor
		/// <summary>
		/// Constructor of XHtmlBookmarkItem
		/// </summary>
		internal XHTMLBookmarkItem(NormeRel editor)
			: base(editor)
		{
			RetrieveBookmarks();
		}
		#endregion

		#region Internal/Protected members

		/// <summary>
		/// Get whether the item state is equals to other item state
		/// </summary>
		/// <param name="item">item to compare state</param>
		/// <returns>true if state equals; otherswise return false.</returns>
		protected override bool StateEqual(XHTMLItemBase item)
		{
			// Editing with a pending removal always counts as changed, so the removal is applied
			// even when name and text are unchanged.
			if (!base.StateEqual(item))
				return false;
			XHTMLBookmarkItem hyperlinkItem = item as XHTMLBookmarkItem;
			// Assumes the snapshot has the same type as this item.
			return (Text == hyperlinkItem.Text && Name == hyperlinkItem.Name && !_removeBookmark);
		}

		/// <summary>
		/// Update internal proporties
		/// </summary>
		protected override void ParseSourceNode()
		{
			base.ParseSourceNode();
			_name = DomHelper.GetAttrValue(_sourceNode.Attributes, "name", string.Empty);
			_text = ComHelper.ReplaceNbsp(_sourceNode.InnerText, false);
			// Marks the bookmark whose name matches this node, compared case-insensitively, as the
			// selected one.
			foreach (Bookmark bookmark in _bookmarks)
				bookmark.SetSelected(string.Compare(_name, bookmark.Name, true) == 0);
		}
		/// <summary>
		/// Apply changes
		/// </summary>
		protected override void BuildXml()
		{
			base.BuildXml();
			WriteAttribute("name", Name, false);
		}

		/// <summary>
		/// Creates a XML element template for this item 
		/// </summary>
		/// <returns>XML element template</returns>
		protected override XmlNode GetNodeTemplate()
		{
			return GetAnchorNodeTemplate(_targetNameNodeList);
		}
		/// <summary>
		/// Start the procces of activating the bookmark item dialog
		/// </summary>
		/// <param name="sourceNode">The source node for the editing propuses</param>
		/// <param name="itemDialog">The bookmark item dialog</param>
		internal override void EditItem(XmlNode sourceNode, object itemDialog)
		{
			this.BeforeCompleteChanged(sourceNode);
			// Apply is offered only when the anchor already has a name attribute.
			if (RunItemDialog(itemDialog, true, _sourceNode.Attributes["name"] != null))
				this.ApplyChanges();
		}
		/// <summary>
		/// Starts the procces of activating the bookmark item dialog
		/// </summary>
		/// <param name="itemDialog">The bookmark item dialog</param>
		/// <returns>boolean value indicates if ok was elected on the dialog</returns>
		internal override bool InsertItem(object itemDialog)
		{
			bool result = false;
			//Process the save data if the dialog returns ok
			SetDefaults();
			if (itemDialog != null)
			{
				result = RunItemDialog(itemDialog, false);
			}

			// A new anchor is made only when no node exists and a name was entered; an empty name
			// alone only allows removals.
			bool newNodeRequired = _sourceNode == null && !string.IsNullOrEmpty(_name);

			bool modifyNodeRequired = _sourceNode != null && !string.IsNullOrEmpty(_name);

			if (result)
			{

				if (newNodeRequired || modifyNodeRequired ||
					_removeBookmark)
				{
					_editor.BeginTransaction(LocalizedStrings.TransactionNewItem);


					try
					{
						if (newNodeRequired)
						{
							_sourceNode = GetNodeTemplate();

							//Process the xhtml nodes to create the new source node
							if (_sourceNode.ParentNode == null)
							{
								EditorSelectionRange selection = _editor.GetEditorSelection();
								// A null selection is treated as not being a horizontal rule.
								bool isHorizontalRule = selection != null && selection.IsHorizontalRule();
								if (selection != null && selection.IsValid)
								{
									selection.InsertElement(_sourceNode as XmlElement);
								}
								// After a horizontal rule a non-breaking space is added after the
								// anchor so there is a text position following it.
								if (isHorizontalRule && _sourceNode.ParentNode != null)
								{
									//Add a empty space to the element
									_sourceNode.ParentNode.InsertAfter(_sourceNode.OwnerDocument.CreateTextNode(ComHelper.Nbsp), _sourceNode);
								}

							}


						}

						if (newNodeRequired || modifyNodeRequired)
						{
							//Process the xhtml nodes to update the source node
							BuildXml();
						}
						// Removals run in the same transaction as the insert, so both are undone
						// together.
						RemoveBookmarks();
						_editor.CommitTransaction();
					}
					catch
					{
						_editor.RollbackTransaction();
					}
				}
			}
			return result;
		}
		#endregion
		#region Public members
		/// <summary>
		/// Bookmark text
		/// </summary>
		public string Text
		{
			get { return _text; }
		}
		/// <summary>
		/// Bookmark name
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// Reference of the original bookmark
		/// </summary>
		public Bookmarks Bookmarks
		{
			get { return _bookmarks; }
		}
		/// <summary>
		/// Signalizes that there is no child elements available to add a bookmark
		/// </summary>
		public bool IsEmpty
		{
			get { return EmptyParent; }
		}
		/// <summary>
		/// Signalizes that there is no child elements available to add a bookmark
		/// </summary>
		/// <param name="emptyParent">boolean value: if true there is no child elements available</param>
		internal void SetIsEmpty(bool emptyParent)
		{
			EmptyParent = emptyParent;
		}
		/// <summary>
		/// Set the bookmark text
		/// </summary>
		/// <param name="text">bookmark text</param>
		internal void SetText(string text)
		{
			_text = (text == null) ? "" : text;
		}
		/// <summary>
		/// Set whether the bookmark has been removed or not
		/// </summary>
		/// <param name="remove">boolean value: if true the bookmark has been removed</param>
		internal void SetNameChanged(bool remove)
		{
			_removeBookmark = remove;
		}
		/// <summary>
		/// Toggle selection on a bookmark from the bookmarks collection at the toolstrip item
		/// </summary>
		/// <param name="bookmark">reference to the bookmark</param>
		internal void RemoveBookmark(Bookmark bookmark)
		{
			Bookmark currentBM = null;
			bool checkNextBm = false;
			foreach (Bookmark bm in _bookmarks)
			{
				// Selects the first non-removed bookmark after the given one and stops there.
				if (checkNextBm && !bm.IsRemoved)
				{
					bm.SetSelected(true);
					//The toggle must stop in the first unmarked bookmark after the marked one
					return;
				}
				// currentBM holds the last non-removed bookmark visited before the given one.
				if (bookmark == bm)
				{
					//Start checking where the bookmark is
					checkNextBm = true;
				}
				//Ignore the rmoved bookmarks and check the next
				else if (!bm.IsRemoved)
					currentBM = bm;
			}
			//if the bookmark was marked and it's the last one activate the last unremoved bookmark
			if (checkNextBm && currentBM != null)
				currentBM.SetSelected(true);
		}

		#region Private members

		/// <summary>
		/// Retrieves and store the bookmarks from the document
		/// </summary>
		private void RetrieveBookmarks()
		{
			List<Bookmark> bmList = new List<Bookmark>();
			// Retrieve bookmarks:
			XmlDocument doc = _editor.Document;
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(doc.NameTable);
			// Fails if the document has no root element.
			namespaceManager.AddNamespace("xhtml", doc.DocumentElement.NamespaceURI);
			foreach (XmlNode bmAnchor in doc.SelectNodes("//xhtml:a[@name]", namespaceManager))
			{
				bmList.Add(new Bookmark(this, bmAnchor.Attributes["name"].InnerText, bmAnchor));
			}

			_bookmarks.Replace(bmList.ToArray());
		}
		/// <summary>
		/// Remove bookmarks
		/// </summary>
		private void RemoveBookmarks()
		{
			bool non_existing = false;
			foreach (Bookmark bookmark in _bookmarks)
			{
				if (bookmark.IsRemoved)
				{ non_existing = true; break; }
			}
			if (!non_existing)
				return;

			if (_editor != null)
			{
				List<Bookmark> bmList = new List<Bookmark>();
				// Walks backwards so the kept list is in reverse document order when it replaces
				// the collection.
				for (int i = _bookmarks.Count - 1; i >= 0; i--)
				{

					if (_bookmarks[i].IsRemoved)
						DomHelper.RemoveNodeFromParent(_bookmarks[i].Node, false, true);
					else
						bmList.Add(_bookmarks[i]);

				}
				_bookmarks.Replace(bmList.ToArray());
				// Cleared only after the nodes are gone, so StateEqual stops reporting a change.
				_removeBookmark = false;
			}
		}
		/// <summary>
		/// Checks whether the bookmark name has a correct name format or not
		/// </summary>
		/// <returns>boolean value: false if the name has an invalid format</returns>
		private bool CheckNameFormat()
		{
			string name = _name;
			for (int i = 0; i < name.Length; i++)
			{
				//Character check
				char ch = name[i];
				if (!(char.IsLetterOrDigit(ch) || _validChars.Contains(ch)))
				{
					return false;
				}
			}
			return true;
		}

		#endregion

		#endregion

		#region Bookmark actions
		/// <summary>
		/// Checks whether the bookmark at the item can be changed
		/// </summary>
		/// <exception cref="InvalidBookmarkNameException"/>
		/// <exception cref="ExistingBookmarkException"/>
		public void CheckCurrentBookmark()
		{
			// Trimmed before checks, so "  a " is stored and validated as "a".
			if (_name != null) _name = _name.Trim();

			// Bookmark names must be different only if the bookmark has text
			if (string.IsNullOrEmpty(_name))
				return;

			if (!CheckNameFormat())
				throw new InvalidBookmarkNameException();

			// With no bookmarks in the document there is nothing to clash with.
			if (_bookmarks.Count == 0)
				return;

			//Creates two sets, one for the new names and other for the old, 
			//ignoring removed bookmarks 
			NameSet addedNames = new NameSet();
			NameSet removedNames = new NameSet();
			Bookmark currentBM = null;
			foreach (Bookmark bookmark in _bookmarks)
			{
				//IsRemoved checks if the user deleted the 
				//bookmark name but still needs to remove it from html
				if (bookmark.IsRemoved)
					removedNames.Add(bookmark.Name);
				else
				{
					addedNames.Add(bookmark.Name);
					//Stores the bookmark about to save
					if (bookmark.IsSelected)
						currentBM = bookmark;
				}
			}
			//Check whether the current name match one of the
			//unremoved bookmarks or not
			//The bookmark is not existing or the bookmark has been removed
			//just now and we readd the previous name
			if (addedNames.Contains(_name, true) &&
				!removedNames.Contains(_name, true))
			{
				//The user is editing a bookmark and didn't change the name yet
				if (currentBM == null || string.Compare(_name, currentBM.Name, true) != 0)
					throw new ExistingBookmarkException();
			}
			return;
		}


		/// <summary>
		/// Characters allowed in a bookmark name besides letters and digits
		/// </summary>
		static List<char> _validChars = new List<char>(new char[] { '.', '-', '_', ':' });
		
		#endregion

		#region Bookmark overrided functions for transaction control

		/// <summary>
		/// Update this item code changes
		/// </summary>
		public override void ApplyChanges()
		{
			if (IsEditMode && !HasPendingChanges)
				return;
			// Throws before the transaction starts, so an invalid or duplicate name leaves the
			// document unchanged and reaches the caller.
			CheckCurrentBookmark();

			//Change the bookmark name if needed
			Bookmark currentBM = null;
			//Get the current bookmark
			foreach (Bookmark bookmark in _bookmarks)
			{
				if (!bookmark.IsRemoved && bookmark.IsSelected)
				{
					currentBM = bookmark;
					break;
				}
			}
			if (currentBM != null)
			{
				//Remove this bookmark if the bookmark name is empty
				if (string.IsNullOrEmpty(_name))
					currentBM.SetRemoved(true);
				//Rename the bookmark if need
				else if (string.Compare(_name, currentBM.Name, true) != 0)
					currentBM.SetName(_name);
			}

			//Apply changes
			_editor.BeginTransaction(LocalizedStrings.TransactionChangeItem);
			try
			{
				// Removal runs before BuildXml so a deleted anchor is gone before attributes are
				// written.
				RemoveBookmarks();
				BuildXml();
				_editor.CommitTransaction();
				this.Reload();
			}
			catch
			{
				_editor.RollbackTransaction();
			}
			// Raised even when the transaction was rolled back.
			this.RaiseItemPropertiesChanged();
		}

		#endregion


	}
}
