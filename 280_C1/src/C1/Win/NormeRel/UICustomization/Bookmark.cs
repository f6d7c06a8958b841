namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Represents a bookmark anchor in the document.
    /// </summary>
    public class Bookmark
    {
        private XHTMLBookmarkItem owner;
        private string name;
        private System.Xml.XmlNode node;
        private bool removed;
        private bool selected;

        internal Bookmark(XHTMLBookmarkItem owner, string name, System.Xml.XmlNode node)
        {
            this.owner = owner;
            this.name = name;
            this.node = node;
        }

        /// <summary>
        /// Gets the name of the bookmark.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets a value whether this bookmark was removed and is no longer available in the document.
        /// </summary>
        public bool IsRemoved
        {
            get { return this.removed; }
        }

        /// <summary>
        /// Gets a value whether the selection is current contained within this bookmark.
        /// </summary>
        public bool IsSelected
        {
            get { return this.selected; }
        }

        /// <summary>
        /// Selects the bookmark in the editor content.
        /// </summary>
        public void Select()
        {
            // Select does nothing when the bookmark is already selected, removed, or the owner has
            // no editor attached.
            if (this.selected || this.removed || this.owner.Editor == null)
                return;
            // Failures while building or applying the editor selection are swallowed, so the owner
            // is still told about the bookmark below.
            try
            {
                TextRangeStyler styler = new TextRangeStyler(this.owner.Editor);
                styler.SelectNode(this.Node);
                styler.SelectInEditor();
            }
            catch
            {
            }
            // The owner is notified even when the editor selection step threw.
            this.owner.SelectBookmark(this.Node);
        }

        /// <summary>
        /// Removes the bookmark from the document.
        /// </summary>
        public void Remove()
        {
            // The flag is set before the owner refreshes, so the refresh sees this bookmark as
            // removed.
            this.removed = true;
            this.owner.UpdateBookmarks(true);
        }

        internal void SetName(string value)
        {
            this.name = value;
        }

        internal void SetSelected(bool value)
        {
            this.selected = value;
            if (!value)
                return;
            // Selecting one bookmark clears the flag on every other bookmark in the owner's
            // collection, so at most one stays selected. The recursive calls pass false and return
            // at once.
            foreach (Bookmark bookmark in this.owner.Bookmarks)
            {
                if (!object.ReferenceEquals(bookmark, this))
                    bookmark.SetSelected(false);
            }
        }

        internal void SetRemoved(bool value)
        {
            this.removed = value;
        }

        internal System.Xml.XmlNode Node
        {
            get { return this.node; }
        }
    }
}
