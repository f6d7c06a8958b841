namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Represents a collection of Bookmark objects.
    /// </summary>
    public class Bookmarks : System.Collections.Generic.IEnumerable<Bookmark>
    {
        /// <summary>
        /// The list is only replaced through SetItems, so callers see a read-only view.
        /// </summary>
        private System.Collections.Generic.List<Bookmark> items = new System.Collections.Generic.List<Bookmark>();

        internal Bookmarks()
        {
        }

        /// <summary>
        /// Returns the number of bookmarks in the document.
        /// </summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>
        /// Returns the bookmark at the specified index.
        /// </summary>
        /// <param name="index">Index on which to get bookmark.</param>
        public Bookmark this[int index]
        {
            get { return this.items[index]; }
        }

        /// <summary>
        /// Replaces the whole contents in the given array's order. An empty array leaves the
        /// collection empty.
        /// </summary>
        internal void SetItems(Bookmark[] bookmarks)
        {
            this.items.Clear();
            this.items.AddRange(bookmarks);
        }

        /// <summary>
        /// Enumerators come straight from the list, so calling SetItems during enumeration makes
        /// the next MoveNext throw.
        /// </summary>
        System.Collections.Generic.IEnumerator<Bookmark> System.Collections.Generic.IEnumerable<Bookmark>.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }
}
