/*
 * Typed collection of VisitedDocument items owned by a FenleVelPane. GetItemType reports the item
 * type to the base collection, and Add is internal, so outside code cannot append through it. The
 * indexer and Owner cast the base results to the specific types.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
    public class VisitedDocumentCollection : OwnedCollection
    {
        public VisitedDocumentCollection(FenleVelPane owner)
            : base(owner)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override Type GetItemType()
        {
            return typeof(VisitedDocument);
        }

        internal int Add(VisitedDocument visitedDocument)
        {
            return AddInt(visitedDocument);
        }

        public new FenleVelPane Owner
        {
            get { return (FenleVelPane)base.Owner; }
        }

        public VisitedDocument this[int index]
        {
            get { return (VisitedDocument)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
    }
}
