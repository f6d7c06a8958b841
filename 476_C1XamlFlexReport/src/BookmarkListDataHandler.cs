#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A DataHandler which is based on another DataHandler and depends on a list.
    /// </summary>
    internal class BookmarkListDataHandler : DataHandler
    {
        // DataHandler instance which provides the actual data.
        private DataHandler _parentDataHandler;

        // The list used by the current data handler.
        private List<int> _bookmarks;

        /// <summary>
        /// Current position in the list.
        /// </summary>
        private int _position;

        /// <summary>
        /// Creates a new instance of the BookmarkListDataHandler class.
        /// </summary>
        /// <param name="bookmarks">A list of bookmarks.</param>
        /// <param name="parentDataHandler">A base data handler to use to access the actual data.</param>
        public BookmarkListDataHandler(List<int> bookmarks, DataHandler parentDataHandler)
        {
            // The list is stored by reference, so later changes to it change what this handler
            // walks; positions here index into it, while its values are bookmarks of the parent
            // handler.
            this._bookmarks = bookmarks;
            this._parentDataHandler = parentDataHandler;
            this._position = 0;

            // Fields are shared with the parent, so field values always reflect the record the
            // parent is positioned on.
            m_Fields = this._parentDataHandler.Fields;
        }

        /// <summary>
        /// Returns whether the current position is on the first record.
        /// </summary>
        /// <returns>true, if this is the first record; otherwise false</returns>
        public override bool BOF()
        {
            return this._position == 0;
        }

        /// <summary>
        /// Returns whether the current position is after the last record (or passed the end).
        /// </summary>
        /// <returns>true, if this is the last record; otherwise false</returns>
        public override bool EOF()
        {
            return this._position >= this._bookmarks.Count;
        }

        /// <summary>
        /// Moves to the first record.
        /// </summary>
        public override void MoveFirst()
        {
            this._position = 0;
            // An empty bookmark list makes this index throw; callers must check Count or EOF
            // first.
            this._parentDataHandler.SetBookmark(this._bookmarks[0]);
        }

        /// <summary>
        /// Moves to the last record.
        /// </summary>
        public override void MoveLast()
        {
            this._position = this._bookmarks.Count - 1;
            this._parentDataHandler.SetBookmark(this._bookmarks[this._position]);
        }

        /// <summary>
        /// Moves to the next record.
        /// </summary>
        public override void MoveNext()
        {
            // Position may reach Count (one past the end) but never goes further, so repeated
            // calls at EOF do nothing.
            if (this._position < this._bookmarks.Count)
            {
                this._position++;

                if (this._position < this._bookmarks.Count)
                {
                    this._parentDataHandler.SetBookmark(this._bookmarks[this._position]);
                }
                else
                {
                    // Past the last bookmark the parent is driven to its own end as well, so its
                    // fields report EOF instead of showing the last selected record.
                    this._parentDataHandler.MoveLast();
                    this._parentDataHandler.MoveNext();
                }
            }
        }

        /// <summary>
        /// Moves to the previous record.
        /// </summary>
        public override void MovePrevious()
        {
            if (this._position > 0)
            {
                this._position--;
                this._parentDataHandler.SetBookmark(this._bookmarks[this._position]);
            }
        }

        /// <summary>
        /// Gets the position of the current record.
        /// </summary>
        /// <returns>The bookmark for the current record.</returns>
        public override int GetBookmark()
        {
            // Returns the position within this list, not the parent's bookmark; SetBookmark
            // expects the same kind of value.
            return this._position;
        }

        /// <summary>
        /// Moves the position to the record specified by a bookmark.
        /// </summary>
        /// <param name="bookmark">A bookmark for a record.</param>
        public override void SetBookmark(int bookmark)
        {
            this._position = bookmark;

            // A bookmark at or past Count leaves the position there and parks the parent at its
            // end; a negative bookmark is not checked here.
            if (bookmark < this._bookmarks.Count)
            {
                this._parentDataHandler.SetBookmark(this._bookmarks[this._position]);
            }
            else
            {
                this._parentDataHandler.MoveLast();
                this._parentDataHandler.MoveNext();
            }
        }

        /// <summary>
        /// Returns the number of records.
        /// </summary>
        public override int Count
        {
            get
            {
                return this._bookmarks.Count;
            }
        }
    }
}
