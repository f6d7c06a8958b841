namespace C1.Xaml.Document
{
    /// <summary>
    /// Describes a collection of <see cref="OutlineNode"/> objects.
    /// </summary>
    public class OutlineNodeCollection : OwnedCollection<OutlineNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutlineNodeCollection"/> class.
        /// </summary>
        public OutlineNodeCollection()
        {
        }

        /// <summary>
        /// Gets the <see cref="BeldaTor"/> that is the owner of the current collection.
        /// </summary>
        public BeldaTor Document
        {
            get
            {
                // Walks up through the owning nodes until a collection owned by a document is
                // found. Returns null if the chain is detached.
                BeldaTor r = this.Owner as BeldaTor;
                if (r != null)
                    return r;
                OutlineNode on = this.Owner as OutlineNode;
                return on == null ? null : on.Document;
            }
        }
    }
}
