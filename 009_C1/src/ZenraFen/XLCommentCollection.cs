using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents a collection of <see cref="XLComment"/> instances.
	/// </summary>
	public class XLCommentCollection : IEnumerable
    {
        /// <summary>
        /// Owning sheet. Insert uses it to replace an existing comment on the same cell only when
        /// this collection is that sheet's own Comments.
        /// </summary>
        XLSheet _sheet;
        List<XLComment> _comments;

		internal XLCommentCollection(XLSheet sheet)
		{
            _comments = new List<XLComment>();
            _sheet = sheet;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _comments.GetEnumerator();
        }

        /// <summary>
        /// Gets the number of comments in the collection.
        /// </summary>
        public int Count
	    {
            get { return _comments.Count; }
	    }

        /// <summary>
        /// Gets the <see cref="XLSheet"/> instance containing this collection.
        /// </summary>
        public XLSheet Sheet
        {
            get { return _sheet; }
        }

	    /// <summary>
        /// Gets a comment at the specified index.
        /// </summary>
        /// <param name="index">The index of a comment to get.</param>
        /// <returns>A <see cref="XLComment"/> instance.</returns>
	    public XLComment this[int index]
	    {
            get { return _comments[index]; }
	    }

	    #region Public methods

        /// <summary>
        /// Removes all comments from the collection.
        /// </summary>
        public void Clear()
        {
            _comments.Clear();
        }

        /// <summary>
        /// Determines whether a specified comment is in the collection.
        /// </summary>
        /// <param name="comment">The <see cref="XLComment"/> instance to evaluate.</param>
        /// <returns>A value indicating whether the specified comment instance is in the collection.</returns>
        public bool Contains(XLComment comment)
        {
            return _comments.Contains(comment);
        }

        /// <summary>
        /// Gets an index of a specified comment in the collection.
        /// </summary>
        /// <param name="comment">The <see cref="XLComment"/> instance to locate.</param>
        /// <returns>The index of the specified comment, if found; otherwise, -1.</returns>
        public int IndexOf(XLComment comment)
        {
            return _comments.IndexOf(comment);
        }

        /// <summary>
        /// Removes a specified comment from the collection.
        /// </summary>
        /// <param name="comment">The <see cref="XLComment"/> instance to remove.</param>
        public void Remove(XLComment comment)
        {
            _comments.Remove(comment);
        }

        /// <summary>
        /// Removes a comment at the specified index from the collection.
        /// </summary>
        /// <param name="index">An index of a comment to remove.</param>
        public void RemoveAt(int index)
        {
            _comments.RemoveAt(index);
        }

        /// <summary>
        /// Adds a comment to the collection. 
        /// </summary>
        /// <param name="comment">A <see cref="XLComment"/> instance to add to the collection.</param>
        /// <returns>The <see cref="XLComment"/> instance that was added.</returns>
        public XLComment Add(XLComment comment)
	    {
			// Adding goes through Insert so the same empty-comment and duplicate-cell rules apply.
			return Insert(Count, comment);
	    }

        /// <summary>
        /// Adds a new comment to the collection at the specified cell.
        /// </summary>
        /// <param name="rowIndex">A row index of the cell containing a new comment.</param>
        /// <param name="colIndex">A column index of the cell containing a new comment.</param>
        /// <param name="author">An author name of the new comment.</param>
        /// <returns>A <see cref="XLComment"/> instance corresponding to the added comment.</returns>
        public XLComment Add(int rowIndex, int colIndex, string author)
        {
            return Add(rowIndex, colIndex, author, null, false);
        }

        /// <summary>
        /// Adds a new comment to the collection at the specified cell.
        /// </summary>
        /// <param name="rowIndex">A row index of the cell containing a new comment.</param>
        /// <param name="colIndex">A column index of the cell containing a new comment.</param>
        /// <param name="author">An author name of the new comment.</param>
        /// <param name="text">A text of the new comment.</param>
        /// <returns>A <see cref="XLComment"/> instance corresponding to the added comment.</returns>
        public XLComment Add(int rowIndex, int colIndex, string author, string text)
        {
            return Add(rowIndex, colIndex, author, text, false);
        }

        /// <summary>
        /// Adds a new comment to the collection at the specified cell.
        /// </summary>
        /// <param name="rowIndex">A row index of the cell containing a new comment.</param>
        /// <param name="colIndex">A column index of the cell containing a new comment.</param>
        /// <param name="author">An author name of the new comment.</param>
        /// <param name="text">A text of the new comment.</param>
        /// <param name="toRtf">Convert comment text to Rich Text format.</param>
        /// <returns>A <see cref="XLComment"/> instance corresponding to the added comment.</returns>
        public XLComment Add(int rowIndex, int colIndex, string author, string text, bool toRtf)
        {
            // A negative row or column gives null and nothing is added.
            if (rowIndex < 0 || colIndex < 0)
                return null;

            // Text is wrapped in a rich-text template only when toRtf is set and the text is not
            // already rich text. The template puts the author name in bold, followed by the text.
            if (text != null && !text.StartsWith(@"{\rtf") & toRtf)
            {
                // Make the RTF template for comment text with Text
                var str = new StringBuilder();
                str.Append(@"{\rtf1{\fonttbl{\f0\fnil Calibri;}{\f1\fnil Tahoma;}}");
                str.Append(@"{\colortbl \red0\green0\blue0;\red0\green0\blue0;}");
                str.Append(@"\pard\cf0\f0\fs22\b\cf1\fs18\f1 ").Append(author);
                str.Append(@":\b0 ").Append("\n").Append(text).Append(@"\par}");
                text = str.ToString();
            }

            return Add(new XLComment(Sheet, rowIndex, colIndex, author, text));
        }

        /// <summary>
        /// Insert a new comment into the collection.
        /// </summary>
        /// <param name="index">The location within the collection where the item should be added.</param>
        /// <param name="comment">A <see cref="XLComment"/> instance to add.</param>
        /// <returns>The <see cref="XLComment"/> instance that was added.</returns>
        public XLComment Insert(int index, XLComment comment)
        {
            // Returns null without adding when the comment has no text box or a row or column of
            // -1.
            if (comment.IsEmpty)
                return null;
            // A cell holds at most one comment, so any comment already on the target cell is
            // removed first.
            if (Sheet != null && Sheet.Comments == this) //We should check new comment for existing comment for the same Cell
            {
                var delComments = new List<XLComment>();
                for (var i = 0; i < Sheet.Comments.Count; i++)
                {
                    var oldcomment = Sheet.Comments[i];
                    if (oldcomment.RowIndex != comment.RowIndex || oldcomment.ColumnIndex != comment.ColumnIndex)
                        continue;
                    delComments.Add(oldcomment);
                }
                foreach (var xlComment in delComments)
                {
                    var pos = _comments.IndexOf(xlComment);
                    _comments.RemoveAt(pos);
                    // The index drops by one for each removed comment that lay before it, so the
                    // insert position stays the same relative to the remaining comments.
                    if (pos < index)
                        index--;
                }
            }
            _comments.Insert(index, comment);
            // Binding the sheet afterwards makes a comment added from another collection belong to
            // this sheet.
            comment.Sheet = Sheet;
            return comment;
        }

        // Clones the collection and sets the parent Sheet for all comments.
        internal XLCommentCollection Clone(XLSheet sheet)
        {
            var clone = new XLCommentCollection(sheet);
            foreach (XLComment comment in this)
            {
                // Each comment is cloned and bound to the new sheet.
                var cloned = comment.Clone();
                cloned.Sheet = sheet;
                clone._comments.Add(cloned);
            }
            return clone;
        }

        #endregion
    }
}
