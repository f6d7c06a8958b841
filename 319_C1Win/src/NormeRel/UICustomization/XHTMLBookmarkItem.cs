/*
 * Models a named anchor, an `a` element with a `name` attribute, that is edited through a bookmark
 * dialog. The constructor gathers every named anchor in the editor's document into Bookmarks.
 * Parsing reads the item's name and text and marks the matching bookmark as selected. The dialog
 * edits Name and flags bookmarks as removed. NewItem creates or renames the anchor, and
 * ApplyChanges validates the name through CheckCurrentBookmark and then renames or deletes it.
 * Both then delete the nodes of removed bookmarks inside one editor transaction, which is rolled
 * back if any exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.Xhtml;
using C1.Win.Util;

namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Thrown when trying to add invalid bookmark name.
    /// </summary>
    public class InvalidBookmarkNameException : Exception
    {
        /// <summary>
        /// The constructor is internal, so only this assembly can create it, and it carries no
        /// message of its own.
        /// </summary>
        internal InvalidBookmarkNameException() { }
    }

    /// <summary>
    /// Thrown when trying to add an already exist bookmark.
    /// </summary>
    public class ExistingBookmarkException : Exception
    {
        internal ExistingBookmarkException() { }
    }

    /// <summary>
    /// The item keeps its own Bookmarks list and a pending-removal flag. The list is filled once at
    /// construction and reloaded after removals.
    /// </summary>
    public class XHTMLBookmarkItem : XHTMLItemBase
    {

        /// <summary>
        /// C# field initializers run before the base constructor, so _bookmarks already exists when
        /// Initialize fills it.
        /// </summary>
        internal XHTMLBookmarkItem(NormeRel editor)
            : base(editor)
        {
            Initialize();
        }

        #region Comparison

        /// <summary>
        /// This compares the item with the snapshot taken by LoadXml. While removals are pending it
        /// returns false, so DataChanged is true even when Name and Text are unchanged.
        /// </summary>
        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (!base.StateEqual(item))
            { return false; }
            XHTMLBookmarkItem i = item as XHTMLBookmarkItem;
            return Text == i.Text && Name == i.Name && !_hasRemovedBookmarks;
        }

        #endregion Comparison

        #region Parsing

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            // A missing name attribute reads as an empty string.
            _name = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "name", String.Empty);
            _text = C1.Win.NormeRel.Internal.Common.GetTextForDialogs(_sourceNode.InnerText, false);

            // Matching ignores case, so the name "Intro" selects a bookmark named "intro". Every
            // bookmark that does not match is deselected.
            foreach (Bookmark bookmark in Bookmarks)
            {
                bookmark.SetSelected(String.Compare(_name, bookmark.Name, true) == 0);
            }
        }

        #endregion Parsing

        #region Building

        protected override void BuildXml()
        {
            base.BuildXml();
            // The name attribute is always written, even when it is empty.
            WriteAttribute("name", Name, false);
        }

        #endregion Building

        #region Operations

        protected override XmlNode GetNodeTemplate()
        {
            // GetAnchorNodeTemplate clears _nodes and refills it with the anchors made from the
            // current selection. If it cannot use the selection, it returns a new detached `a`
            // element.
            return GetAnchorNodeTemplate(_nodes);
        }

        internal override void EditItem(XmlNode sourceNode, object itemDialog)
        {
            LoadXml(sourceNode);
            // The Apply button is shown only when the edited node already has a name attribute.
            if (RunItemDialog(itemDialog, true, _sourceNode.Attributes["name"] != null))
            {
                ApplyChanges();
            }
        }

        internal override bool NewItem(object itemDialog)
        {
            var result = false;
            SetDefaults();
            if (itemDialog != null)
            {
                result = RunItemDialog(itemDialog, false);
            }
            // Add means there is no node yet and a name was entered. Rename means a node exists
            // and the name is not empty. When itemDialog is null, result stays false and nothing
            // is changed.
            bool isForAdd = _sourceNode == null && !String.IsNullOrEmpty(_name);
            bool isForRename = _sourceNode != null && !String.IsNullOrEmpty(_name);
            if (result)
            {
                // A transaction is opened only when there is an anchor to add or rename, or when
                // removals are pending.
                if (isForAdd || isForRename || _hasRemovedBookmarks)
                {
                    _editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionNewItem);
                    try
                    {                        
                            if (isForAdd)
                            {
                                _sourceNode = GetNodeTemplate();
                                // A template made from the selection is already in the document.
                                // Only a detached element is inserted at the selection.
                                if (_sourceNode.ParentNode == null)
                                {
                                    Range r = _editor.GetSelectionRange();
                                    // This checks whether a horizontal rule is selected, before
                                    // the insertion runs.
                                    bool hrSelected = r != null && r.IsHorizontalRuleSelected();
                                    if (r != null && r.IsPositioned)
                                    {
                                        r.InsertXmlElement(_sourceNode as XmlElement);
                                    }
                                    if (hrSelected && _sourceNode.ParentNode != null)
                                    {
                                        // When a horizontal rule was selected, a non-breaking
                                        // space text node is placed right after the new anchor.
                                        _sourceNode.ParentNode.InsertAfter(_sourceNode.OwnerDocument.CreateTextNode(Common.NBSP), _sourceNode);
                                    }
                                }
                            }
                            if (isForAdd || isForRename)
                            {
                                // BuildXml writes the style and name attributes onto the node.
                                BuildXml();
                            }
                            UpdateBookmarks();                            
                        _editor.CommitTransaction();
                    }
                    catch
                    {
                        // Any exception rolls back the whole transaction, yet the method still
                        // returns the dialog's true result.
                        _editor.RollbackTransaction();
                    }
                }
            }
            return result;
        }

        #endregion Operations

        #region Properties

        public string Text { get { return _text; } }
        public string Name { get { return _name; } set { _name = value; } }
        public Bookmarks Bookmarks { get { return _bookmarks; } }

        /// <summary>
        /// IsEmpty is set only through SetEmpty and is never derived from the node here.
        /// </summary>
        public bool IsEmpty { get { return _isEmpty; } }
        
        #endregion Properties

        #region Internal

        internal void SetEmpty(bool value) { _isEmpty = value; }

        /// <summary>
        /// A null text is stored as an empty string.
        /// </summary>
        internal void SetText(string value) { _text = value ?? ""; }

        internal void SetHasRemovedBookmarks(bool value) { _hasRemovedBookmarks = value; }

        #endregion Internal

        #region Private

        /// <summary>
        /// XPath needs a prefix to match elements in a default namespace, so "xhtml" is bound to
        /// the document element's namespace.
        /// </summary>
        private void Initialize()
        {
            List<Bookmark> bookmarks = new List<Bookmark>();
            XmlDocument document = _editor.Document;
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
            nsmgr.AddNamespace("xhtml", document.DocumentElement.NamespaceURI);
            foreach (XmlNode node in document.SelectNodes("//xhtml:a[@name]", nsmgr))
            {
                bookmarks.Add(new Bookmark(this, node.Attributes["name"].InnerText, node));
            }

            _bookmarks.LoadBookmarks(bookmarks.ToArray());
        }

        /// <summary>
        /// If no bookmark is flagged as removed, the method returns early and leaves
        /// _hasRemovedBookmarks unchanged.
        /// </summary>
        private void UpdateBookmarks()
        {
            bool existRemovedBookmarks = false;
            foreach (Bookmark bookmark in Bookmarks)
            {
                if (bookmark.IsRemoved)
                {
                    existRemovedBookmarks = true;
                    break;
                }
            }

            if (!existRemovedBookmarks)
                return;

            if (_editor != null)
            {
                List<Bookmark> bookmars = new List<Bookmark>();
                // The loop walks backwards, so survivors are collected last to first, and the
                // reloaded list holds them in reverse of their previous order.
                for (int i = Bookmarks.Count - 1; i >= 0; i--)
                {
                    if (Bookmarks[i].IsRemoved)
                    {
                        XmlNodeHelper.RemoveNode(Bookmarks[i].Node, false, true);
                    }
                    else bookmars.Add(Bookmarks[i]);
                }

                Bookmarks.LoadBookmarks(bookmars.ToArray());
                // The pending flag is cleared only on the path where an editor exists.
                _hasRemovedBookmarks = false;
            }
        }

        /// <summary>
        /// Allowed characters are Unicode letters and digits plus '.', '-', '_' and ':'. For
        /// example, "my-mark.1" passes and "my mark" fails because of the space. An empty name
        /// passes because the loop never runs.
        /// </summary>
        private bool IsNameValid()
        {
            string name = _name;
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (!Char.IsLetterOrDigit(c) && !_exceptionChars.Contains(c))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The name is trimmed in place. An empty name skips every check, because ApplyChanges
        /// treats it as a deletion.
        /// </summary>
        public void CheckCurrentBookmark()
        {
            if (_name != null)
                _name = _name.Trim();

            if (String.IsNullOrEmpty(_name)) return;

            // check current bookmark on a valid character only
            if (!IsNameValid())
            {
                throw new InvalidBookmarkNameException();
            }

            // With no bookmarks there is nothing that could be duplicated.
            if (_bookmarks.Count == 0) return;

            StringList list = new StringList();
            StringList removedBookmarks = new StringList();
            Bookmark selectedBookmark = null;
            foreach (Bookmark bookmark in Bookmarks)
            {
                if (bookmark.IsRemoved)
                {
                    removedBookmarks.Add(bookmark.Name);
                }
                else
                {
                    list.Add(bookmark.Name);
                    if (bookmark.IsSelected)
                        selectedBookmark = bookmark;
                }
            }

            // The name counts as a duplicate when it matches a live bookmark and no removed one,
            // ignoring case. It is still allowed if it is the selected bookmark's own name. For
            // example, with a live, selected "Intro", the name "intro" passes. If "Intro" is not
            // selected, an ExistingBookmarkException is thrown.
            if (list.Contains(_name, true) && !removedBookmarks.Contains(_name, true))
            {
                if (selectedBookmark == null || selectedBookmark != null && String.Compare(_name, selectedBookmark.Name, true) != 0)
                {
                    throw new ExistingBookmarkException();
                }
            }
        }

        public override void ApplyChanges()
        {
            // Validation exceptions from CheckCurrentBookmark are thrown before any transaction
            // begins.
            if (IsEditMode && !DataChanged) return;

            CheckCurrentBookmark();

            Bookmark selectedBookmark = null;
            foreach (Bookmark bookmark in Bookmarks)
            {
                if (!bookmark.IsRemoved && bookmark.IsSelected)
                {
                    selectedBookmark = bookmark;
                    break;
                }
            }

            if (selectedBookmark != null)
            {
                // An empty name marks the selected bookmark as deleted. A name that differs only
                // in case does not rename it.
                if (String.IsNullOrEmpty(_name))
                {
                    selectedBookmark.SetDeleted(true);
                }
                else if (String.Compare(_name, selectedBookmark.Name, true) != 0)
                {
                    selectedBookmark.SetName(_name);
                }
            }

            _editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionChangeItem);
            try
            {
                // Removed nodes are deleted before BuildXml rewrites the item's own node.
                // ReloadXml then takes a fresh snapshot for DataChanged.
                UpdateBookmarks();
                BuildXml();
                _editor.CommitTransaction();
                ReloadXml();
            }
            catch
            {
                _editor.RollbackTransaction();
            }

            // The event is raised whether the transaction committed or was rolled back.
            RaiseItemPropertiesChanged();
        }

        #endregion Private

        #region Internal

        /// <summary>
        /// Selects the first live entry that follows currentBookmark. If the list ends
        /// first, it selects the last live bookmark seen before currentBookmark. Nothing here
        /// clears other selections.
        /// </summary>
        internal void SelectNearestBookmark(Bookmark currentBookmark)
        {
            Bookmark prevBookmark = null;
            bool isBookmarkFound = false;
            foreach (Bookmark bookmark in Bookmarks)
            {
                if (isBookmarkFound && !bookmark.IsRemoved)
                {
                    bookmark.SetSelected(true);
                    return;
                }
                else if (currentBookmark == bookmark)
                {
                    isBookmarkFound = true;
                }
                else if (!bookmark.IsRemoved)
                {
                    prevBookmark = bookmark;
                }
            }

            // For example, given [A, B=current, C removed], C is skipped, the list ends, and A is
            // selected. If currentBookmark is not in the list, nothing is selected.
            if (isBookmarkFound && prevBookmark != null)
                prevBookmark.SetSelected(true);
        }

        #endregion Internal

        #region Fields

        string _text;
        string _name;
        bool _isEmpty;
        bool _hasRemovedBookmarks;
        Bookmarks _bookmarks = new Bookmarks();
        /// <summary>
        /// This is filled by GetNodeTemplate, but only the first node is used here.
        /// </summary>
        List<XmlNode> _nodes = new List<XmlNode>();

        private static List<char> _exceptionChars = new List<char>(new char[] { '.', '-', '_', ':' });
        #endregion Fields
    }
}
