/*
 * Models an XHTML bookmark, which is an a element with a name attribute, for the editor's bookmark
 * dialog. The constructor collects every named anchor in the editor's document into a Bookmarks
 * collection. The dialog then marks entries as selected or removed and sets Name. NewItem either
 * inserts a new anchor or writes the name onto an existing one, inside a single editor
 * transaction. ApplyChanges first validates the name with CheckCurrentBookmark, then renames or
 * deletes the selected entry and strips removed anchors from the document. While
 * _hasRemovedBookmarks is set, StateEqual reports the item as changed.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using C1.Win.NormeRel.Internal;
using C1.Win.Util;
using C1.Win.Xhtml;
using Common = C1.Win.NormeRel.Internal.Common;
using StringResources = C1.Win.NormeRel.Internal.StringResources;

namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// The exception that is thrown when the specified bookmark name is invalid.
    /// </summary>
    public class InvalidBookmarkNameException : Exception
    {
        /// <summary>
        /// Created without a message. CheckCurrentBookmark throws it when the trimmed name holds a
        /// character that is not a letter, a digit, '.', '-', '_' or ':'.
        /// </summary>
        internal InvalidBookmarkNameException() : base()
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when the specified bookmark name already exists.
    /// </summary>
    public class ExistingBookmarkException : Exception
    {
        /// <summary>
        /// Thrown by CheckCurrentBookmark when the name matches, ignoring case, a bookmark that is
        /// not removed and is not the selected one.
        /// </summary>
        internal ExistingBookmarkException()
            : base()
        {
        }
    }

    /// <summary>
    /// Represents the bookmark item.
    /// </summary>
    public class XHTMLBookmarkItem : XHTMLItemBase
    {
        string _text;
        string _name;
        bool _isEmpty;
        /// <summary>
        /// Set through SetHasRemovedBookmarks and cleared by RemoveDeletedBookmarks once anchors
        /// are gone. While it is true, NewItem opens a transaction even when the name is blank.
        /// </summary>
        bool _hasRemovedBookmarks;

        /// <summary>
        /// Filled once in the constructor from the document. It is reloaded only with the surviving
        /// entries after a removal.
        /// </summary>
        Bookmarks _bookmarks = new Bookmarks();

        /// <summary>
        /// Filled by GetAnchorNodeTemplate with the anchors created across the selection. The first
        /// of these is the node it returns.
        /// </summary>
        List<XmlNode> _nodes = new List<XmlNode>();

        internal XHTMLBookmarkItem(NormeRel editor) : base(editor)
        {
            // Runs before any dialog binds, so the dialog can list the anchors that already exist.
            LoadBookmarks();
        }

        /// <summary>
        /// When overriden in derived class compares the item's properties with the supplied item.
        /// </summary>
        /// <param name="item">The item to compare with.</param>
        /// <returns> Returns true if the items are equal and false otherwise.</returns>
        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (!base.StateEqual(item))
                return false;
            XHTMLBookmarkItem link = item as XHTMLBookmarkItem;
            // Name is compared case-sensitively here, unlike the case-insensitive matching
            // elsewhere in the class. Pending removals always make the states unequal.
            return Text == link.Text && Name == link.Name && !_hasRemovedBookmarks;
        }

        /// <summary>
        /// When overriden in derived class parses the node, that is used when the item is created, e.g. by Edit Item dialogs.
        /// </summary>
        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();
            // A missing name attribute yields an empty string.
            _name = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "name", string.Empty);
            _text = Common.GetTextForDialogs(_sourceNode.InnerText, false);

            foreach(Bookmark bookmark in _bookmarks)
            {
                // Selects every entry whose name matches ignoring case and deselects the rest. For
                // example, editing an anchor named "Top" selects the entry "top".
                bookmark.SetSelected(string.Compare(_name, bookmark.Name, true) == 0);
            }
        }

        /// <summary>
        /// When overriden in derived class gets XML by self properties.
        /// </summary>
        protected override void BuildXml()
        {
            base.BuildXml();
            // removeDefault is false, so the name attribute is written even when it is empty.
            WriteAttribute("name", Name, false);
        }

        /// <summary>
        /// Returns the default XmlNode for selected element(s).
        /// </summary>
        /// <returns>New bookmark item.</returns>
        protected override XmlNode GetNodeTemplate()
        {
            return GetAnchorNodeTemplate(_nodes);
        }

        /// <summary>
        /// Edits the current item.
        /// </summary>
        /// <param name="sourceNode">Specifies source node.</param>
        /// <param name="itemDialog">The dialog to setup the source node values.</param>
        internal override void EditItem(XmlNode sourceNode, object itemDialog)
        {
            LoadXml(sourceNode);
            // The Apply button is shown only when the edited anchor already carries a name
            // attribute.
            if (RunItemDialog(itemDialog, true, _sourceNode.Attributes["name"] != null))
                ApplyChanges();
        }

        /// <summary>
        /// Creates the new item using supplied dialog.
        /// </summary>
        /// <param name="itemDialog">The dialog to create a new item.</param>
        internal override bool NewItem(object itemDialog)
        {
            bool result = false;
            SetDefaults();
            if (itemDialog != null)
                result = RunItemDialog(itemDialog, false);

            // fNewBookmark means there is no anchor yet and a name was typed. fChanged means an
            // existing anchor gets a non-empty name. With a blank name both are false, so only
            // pending removals can start a transaction.
            bool fNewBookmark = _sourceNode == null && !string.IsNullOrEmpty(_name);
            bool fChanged = _sourceNode != null && !string.IsNullOrEmpty(_name);

            if (result)
            {
                if (fNewBookmark || fChanged || _hasRemovedBookmarks)
                {
                    _editor.BeginTransaction(StringResources.sTransactionNewItem);
                    try
                    {
                        if (fNewBookmark)
                        {
                            _sourceNode = GetNodeTemplate();
                            // When the selection was wrapped, the anchor is already in the
                            // document. Only a freshly created, detached element must be inserted
                            // at the selection.
                            if (_sourceNode.ParentNode == null)
                            {
                                Range range = _editor.GetSelectionRange();
                                bool hrSelected = range != null && range.IsHorizontalRuleSelected();
                                if (range != null && range.IsPositioned)
                                    range.InsertXmlElement(_sourceNode as XmlElement);
                                // When a horizontal rule was selected, a non-breaking space text
                                // node is placed right after the inserted anchor.
                                if (hrSelected && _sourceNode.ParentNode != null)
                                    _sourceNode.ParentNode.InsertAfter(_sourceNode.OwnerDocument.CreateTextNode(Common.NBSP), _sourceNode);
                            }
                        }
                        if (fNewBookmark || fChanged)
                            BuildXml();
                        // Runs in the same transaction, so deleting anchors commits or rolls back
                        // together with the insertion.
                        RemoveDeletedBookmarks();
                        _editor.CommitTransaction();
                    }
                    catch
                    {
                        // The exception is swallowed after rollback. The return value still
                        // reflects only the dialog result.
                        _editor.RollbackTransaction();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the text within the start and end tag of the bookmark.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
        }

        /// <summary>
        /// Gets or sets the bookmark name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets the bookmarks collection.
        /// </summary>
        public Bookmarks Bookmarks
        {
            get
            {
                return _bookmarks;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the inner text of the bookmark is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }
        }
        
        internal void SetEmpty(bool value)
        {
            _isEmpty = value;
        }

        internal void SetText(string value)
        {
            _text = value ?? "";
        }

        internal void SetHasRemovedBookmarks(bool value)
        {
            _hasRemovedBookmarks = value;
        }

        /// <summary>
        /// Selects the first non-removed entry after currentBookmark. If none follows, it selects
        /// the last non-removed entry before it. Example: A, B (current), C (removed), D selects D.
        /// A, B (current), C (removed) selects A. If currentBookmark is not in the collection,
        /// nothing is selected. Other entries are not deselected.
        /// </summary>
        internal void SelectNearestBookmark(Bookmark currentBookmark)
        {
            Bookmark correspondBookmark = null;
            bool markSelected = false;
            foreach(Bookmark bookmark in _bookmarks)
            {
                if (markSelected && !bookmark.IsRemoved)
                {
                    bookmark.SetSelected(true);
                    return;
                }
                if (currentBookmark == bookmark)
                {
                    markSelected = true;
                }
                else if (!bookmark.IsRemoved)
                {
                    correspondBookmark = bookmark;
                }
            }
            if (markSelected && correspondBookmark != null) 
            {
                correspondBookmark.SetSelected(true);
            }
        }

        private void LoadBookmarks()
        {
            List<Bookmark> bookmarks = new List<Bookmark>();

            XmlDocument doc = _editor.Document;
            XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
            // Binds the xhtml prefix to the root element's namespace, so //xhtml:a matches anchors
            // in the document's own namespace.
            manager.AddNamespace("xhtml", doc.DocumentElement.NamespaceURI);
            XmlNodeList nodes = doc.SelectNodes("//xhtml:a[@name]", manager);
                
            foreach (XmlNode node in nodes)
            {
                // The node is kept with its name so that RemoveDeletedBookmarks can later delete
                // it from the document.
                bookmarks.Add(new Bookmark(this, node.Attributes["name"].InnerText, node));
            }

            _bookmarks.LoadBookmarks(bookmarks.ToArray());
        }

        private void RemoveDeletedBookmarks()
        {
            // Returns early when no entry is marked removed, which skips the reload.
            bool deletedBookmarksExist = false;
            foreach (Bookmark bookmark in _bookmarks)
            {
                if (bookmark.IsRemoved)
                {
                    deletedBookmarksExist = true;
                    break;
                }
            }
            if (!deletedBookmarksExist)
                return;
            if (_editor != null)
            {
                List<Bookmark> existingBookmarks = new List<Bookmark>();
                // Walks from last to first, so existingBookmarks receives the surviving entries in
                // reverse collection order.
                for (int i = _bookmarks.Count - 1; i >= 0; i--)
                {
                    if (_bookmarks[i].IsRemoved)
                    {
                        XmlNodeHelper.RemoveNode(_bookmarks[i].Node, false, true);
                    }
                    else
                    {
                        existingBookmarks.Add(_bookmarks[i]);
                    }
                }
                _bookmarks.LoadBookmarks(existingBookmarks.ToArray());
                _hasRemovedBookmarks = false;
            }
        }

        /// <summary>
        /// Characters accepted in a name in addition to letters and digits.
        /// </summary>
        static List<char> _validChars = new List<char>(new char[] { '.', '-', '_', ':' });

        // C. Tokens (http://www.w3.org/TR/1999/REC-xml-names-19990114/#NT-NCNameChar) :
        //    - ".", "-", or "_"
        private bool IsValidName()
        {
            string name = _name;
            // Example: "sec-1.2" passes, but "my name" fails on the space. char.IsLetterOrDigit
            // accepts any Unicode letter or digit.
            for (int i = 0; i < name.Length; i++)
            {
                char ch = name[i];
                if (!char.IsLetterOrDigit(ch) && !_validChars.Contains(ch))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Throws the exception if the bookmark name is invalid or already exists.
        /// </summary>
        public void CheckCurrentBookmark()
        {
            // Trims the stored name in place, so BuildXml and ApplyChanges later use the trimmed
            // value.
            if (_name != null)
                _name = _name.Trim();
            // A blank name is valid. It means "delete the selected anchor" in ApplyChanges and
            // "create nothing" in NewItem.
            if (string.IsNullOrEmpty(_name))
                return;

            if (!IsValidName())
                throw new InvalidBookmarkNameException();
            if (_bookmarks.Count == 0)
                return;

            StringList names = new StringList();
            StringList removedNames = new StringList();

            Bookmark selectedBookmark = null;
            foreach (Bookmark bookmark in _bookmarks)
            {
                if(bookmark.IsRemoved)
                {
                    removedNames.Add(bookmark.Name);
                }
                else
                {
                    names.Add(bookmark.Name);
                    if(bookmark.IsSelected)
                    {
                        selectedBookmark = bookmark;
                    }
                }
            }
            // A name held by a removed entry is free to reuse. The selected entry may keep its own
            // name in any case. Example: with live entries "Intro" (selected) and "Outro", typing
            // "intro" passes, while typing "outro" throws.
            if (names.Contains(_name, true) && !removedNames.Contains(_name, true))
            {
                if (selectedBookmark == null || (selectedBookmark != null && string.Compare(_name, selectedBookmark.Name, true) != 0))
                    throw new ExistingBookmarkException();
            }
        }

        /// <summary>
        /// Applies the changes of the bookmark to the document.
        /// </summary>
        public override void ApplyChanges()
        {
            // An unchanged item in edit mode returns before validation, so no exception can be
            // raised here.
            if (IsEditMode && !DataChanged)
                return;
            CheckCurrentBookmark();

            Bookmark selectedBookmark = null;

            foreach (Bookmark bookmark in _bookmarks)
            {
                if (!bookmark.IsRemoved && bookmark.IsSelected)
                {
                    selectedBookmark = bookmark;
                    break;
                }
            }
            // A blank name marks the selected anchor as deleted, and a different name renames the
            // entry. A change in case only is not applied to the entry.
            if (selectedBookmark != null)
            {
                if (string.IsNullOrEmpty(_name))
                {
                    selectedBookmark.SetDeleted(true);
                }
                else if (string.Compare(_name, selectedBookmark.Name, true) != 0)
                {
                    selectedBookmark.SetName(_name);
                }
            }

            _editor.BeginTransaction(StringResources.sTransactionChangeItem);
            try
            {
                // Deleted anchors are removed before BuildXml writes the name onto _sourceNode.
                // ReloadXml then re-parses the node and takes a new snapshot, so DataChanged
                // starts out false again.
                RemoveDeletedBookmarks();
                BuildXml();
                _editor.CommitTransaction();
                ReloadXml();
            }
            catch
            {
                _editor.RollbackTransaction();
            }
            // Raised even when the transaction was rolled back.
            RaiseItemPropertiesChanged();
        }
    }
}
