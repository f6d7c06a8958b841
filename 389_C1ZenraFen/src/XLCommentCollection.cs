using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    /// <summary>
    /// Defines a strongly typed collection of <see cref="C1.ZenraFen.XLComment"/> objects.
    /// </summary>
    public class XLCommentCollection : IEnumerable
    {
        /// <summary>
        /// Sheet this collection belongs to; Insert compares it against Sheet.Comments to decide
        /// whether to drop duplicates.
        /// </summary>
        XLSheet _owner;
        List<XLComment> _list;
        internal XLCommentCollection(XLSheet sheet)
        {
            _list = new List<XLComment>();
            _owner = sheet;
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
        /// <summary>
        /// Gets the total number of <see cref="C1.ZenraFen.XLComment"/>
        /// objects in the collection.
        /// </summary>
        public int Count
        {
            get { return _list.Count; }
        }
        /// <summary>
        /// Gets an instance of the <see cref="C1.ZenraFen.XLSheet"/>
        /// to which this collection belongs.
        /// </summary>
        public XLSheet Sheet
        {
            get { return _owner; }
        }
        /// <summary>
        /// Gets the <see cref="C1.ZenraFen.XLComment"/> at the specified index.
        /// </summary>
        public XLComment this[int index]
        {
            get { return _list[index]; }
        }
        /// <summary>
        /// Removes all the <see cref="C1.ZenraFen.XLComment"/> objects from a collection.
        /// </summary>
        public void Clear()
        {
            _list.Clear();
        }
        /// <summary>
        /// Determines whether the <see cref="C1.ZenraFen.XLCommentCollection"/>
        /// contains the specified <see cref="C1.ZenraFen.XLComment"/>.
        /// </summary>
        public bool Contains(XLComment comment)
        {
            return _list.Contains(comment);
        }
        /// <summary>
        /// Returns the index of the specified <see cref="C1.ZenraFen.XLComment"/>.
        /// </summary>
        public int IndexOf(XLComment comment)
        {
            return _list.IndexOf(comment);
        }
        /// <summary>
        /// Removes the specified item from the collection.
        /// </summary>
        public void Remove(XLComment comment)
        {
            _list.Remove(comment);
        }
        /// <summary>
        /// Removes the item at the specified index from the collection.
        /// </summary>
        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }
        /// <summary>
        /// Adds the specified <see cref="C1.ZenraFen.XLComment"/> 
        /// object to the collection and returns the added object.
        /// </summary>
        /// <param name="comment">The comment to add.</param>
        public XLComment Add(XLComment comment)
        {
            return Insert(this.Count, comment);
        }
        /// <summary>
        /// Creates a new instance of the <see cref="C1.ZenraFen.XLComment"/>
        /// class and adds it to the end of the <see cref="C1.ZenraFen.XLCommentCollection"/>,
        /// then returns the object created.
        /// </summary>
        /// <param name="rowIndex">The comment's row index.</param>
        /// <param name="colIndex">The comment's column index.</param>
        /// <param name="author">The name of the comment's author.</param>
        public XLComment Add(int rowIndex, int colIndex, string author)
        {
            return Add(rowIndex, colIndex, author, null, false);
        }
        /// <summary>
        /// Creates a new instance of the <see cref="C1.ZenraFen.XLComment"/>
        /// class with the specified values and adds it to the end
        /// of the <see cref="C1.ZenraFen.XLCommentCollection"/>, 
        /// then returns the object created.
        /// </summary>
        /// <param name="rowIndex">The comment's row index.</param>
        /// <param name="colIndex">The comment's column index.</param>
        /// <param name="author">The name of the comment's author.</param>
        /// <param name="text">The content of the comment.</param>
        public XLComment Add(int rowIndex, int colIndex, string author, string text)
        {
            return Add(rowIndex, colIndex, author, text, false);
        }
        /// <summary>
        /// Creates a new instance of the <see cref="C1.ZenraFen.XLComment"/>
        /// class with the specified values and adds it to the end
        /// of the <see cref="C1.ZenraFen.XLCommentCollection"/>, 
        /// then returns the object created.
        /// </summary>
        /// <param name="rowIndex">The comment's row index.</param>
        /// <param name="colIndex">The comment's column index.</param>
        /// <param name="author">The name of the comment's author.</param>
        /// <param name="text">The content of the comment.</param>
        /// <param name="toRtf">
        /// If true, the <paramref name="text"/> is "wrapped" 
        /// automatically in RTF markup.
        /// </param>
        public XLComment Add(int rowIndex, int colIndex, string author, string text, bool toRtf)
        {
            // A negative row or column is refused with null instead of an exception.
            if (rowIndex < 0 || colIndex < 0)
                return null;
            // Text that already starts with an RTF header is left alone, so wrapping happens at
            // most once.
            if (text != null && !text.StartsWith("{\\rtf") & toRtf)
            {
                StringBuilder sb = new StringBuilder();
                // The header names a font table and a color table used by the author and body runs
                // below.
                sb.Append("{\\rtf1{\\fonttbl{\\f0\\fnil Calibri;}{\\f1\\fnil Tahoma;}}");
                sb.Append("{\\colortbl \\red0\\green0\\blue0;\\red0\\green0\\blue0;}");
                // The author's name is written in bold, then bold is turned off before the body
                // text.
                sb.Append("\\pard\\cf0\\f0\\fs22\\b\\cf1\\fs18\\f1 ").Append(author);
                sb.Append(":\\b0 ").Append("\n").Append(text).Append("\\par}");
                text = sb.ToString();
            }
            return this.Add(new XLComment(this.Sheet, rowIndex, colIndex, author, text));
        }
        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="comment">The item to insert.</param>
        /// <returns>The item inserted.</returns>
        public XLComment Insert(int index, XLComment comment)
        {
            // An empty comment (no text box, or row or column of -1) is not added, and the caller
            // gets null.
            if (comment.IsEmpty) return null;
            // Duplicates are removed only when this is the sheet's own collection, so one cell
            // never holds two comments there.
            if (Sheet != null && Sheet.Comments == this)
            {
                List<XLComment> toRemove = new List<XLComment>();
                for (int i = 0; i < Sheet.Comments.Count; i++)
                {
                    XLComment c = Sheet.Comments[i];
                    if (c.RowIndex == comment.RowIndex && c.ColumnIndex == comment.ColumnIndex)
                        toRemove.Add(c);
                }
                foreach (XLComment c in toRemove)
                {
                    int pos = _list.IndexOf(c);
                    _list.RemoveAt(pos);
                    // A removal before the index shifts the later items down, so the index drops
                    // by one; a removal after it leaves the index as it is.
                    if (pos < index)
                        index--;
                }
            }
            _list.Insert(index, comment);
            // Attaches the comment to this sheet even if it was created for another one.
            comment.Sheet = Sheet;
            return comment;
        }
        internal XLCommentCollection Clone(XLSheet sheet)
        {
            // Each comment is cloned against the new sheet, so the copy shares no text boxes with
            // the source.
            XLCommentCollection cc = new XLCommentCollection(sheet);
            foreach (XLComment c in this)
                cc._list.Add(c.Clone(sheet));
            return cc;
        }
    }
}
