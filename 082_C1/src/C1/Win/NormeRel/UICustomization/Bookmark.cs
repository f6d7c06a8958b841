/*
 * Bookmark ties a name to an XML node under an XHTMLBookmarkItem branch and tracks removed and
 * selected flags, while Bookmarks is a read-only list that internal code refills wholesale through
 * Replace. Select moves the branch editor's selection to the node, Remove only flags the bookmark
 * and marks the branch's names as changed, and SetSelected keeps selection exclusive among the
 * branch's bookmarks.
 */
using System.Collections.Generic;
using C1.Win.NormeRel.Internal;
using System.Xml;

namespace C1.Win.NormeRel.UICustomization
{
    public class Bookmark
    {
        private XHTMLBookmarkItem _branch;
        private string _name;
        private XmlNode _node;
        private bool _isRemoved;
        private bool _isSelected;

        internal Bookmark(XHTMLBookmarkItem branch, string name, XmlNode node)
        {
            _branch = branch;
            _name = name;
            _node = node;
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsRemoved
        {
            get { return _isRemoved; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
        }

        public void Select()
        {
            // Nothing happens when the bookmark is already selected, removed, or the branch has no
            // editor.
            if (_isSelected || _isRemoved || _branch.Editor == null) return;
            // Any failure while selecting the node is swallowed, so the branch is still notified
            // below.
            try
            {
                EditorSelectionRange range = new EditorSelectionRange(_branch.Editor);
                range.SelectNode(Node);
                range.Refresh();
            }
            catch 
            { 
            }
            _branch.BeforeCompleteChanged(Node);
        }

        public void Remove()
        {
            // The XML node is left in place; only the flag and the branch's name-changed state
            // change.
            _isRemoved = true;
            _branch.SetNameChanged(true);
        }

        internal void SetName(string name)
        {
            _name = name;
        }

        internal void SetSelected(bool selected)
        {
            _isSelected = selected;
            // Selecting one bookmark clears the flag on every other bookmark in the branch;
            // deselecting touches only this one.
            if( selected )
                foreach (Bookmark item in _branch.Bookmarks)
                    if(item != this)
                        item.SetSelected(false);
        }

        internal void SetRemoved(bool removed)
        {
            _isRemoved = removed;
        }

        internal XmlNode Node
        {
            get { return _node; }
        }
    }

    public class Bookmarks : IEnumerable<Bookmark>
    {
        List<Bookmark> _col = new List<Bookmark>();

        internal Bookmarks()
        { }

        public int Count
        {
            get { return _col.Count; }
        }

        public Bookmark this[int index]    // Indexer declaration
        {
            get { return _col[index]; }
        }

        internal void Replace(Bookmark[] bookmarks)
        {
            // The old contents are dropped first, so an empty array leaves the list empty.
            _col.Clear();
            _col.AddRange(bookmarks);
        }

        #region IEnumerable<Bookmark> Members

        IEnumerator<Bookmark> IEnumerable<Bookmark>.GetEnumerator()
        {
            return _col.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _col.GetEnumerator();
        }

        #endregion
    }
}
