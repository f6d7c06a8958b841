/*
 * Holds outline nodes as an owned collection whose owner supplies the document, and rebuilds a
 * sibling chain from the parsed PDF by following First and then Next links.
 * RootOutlineNodeCollection adds indirect-object bookkeeping for the outline root: it clears its
 * change flag after reading and registers itself with the parser.
 */
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf
{
    internal interface IDocProvider
    {
        GcPdfDocument Doc { get; }
    }
    
    internal class OutlineNodeCollection : OwnedCollection<OutlineNode>
    {
        internal OutlineNodeCollection(IDocProvider owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Counts recursively. For example, 2 nodes where the first has 3 children, none nested
        /// further, gives 2 + 3 = 5.
        /// </summary>
        private protected static int GetCountIncludingNested(OutlineNodeCollection c)
        {
            int count = c.Count;
            foreach (var n in c)
            {
                if (n.HasChildren)
                    count += GetCountIncludingNested(n.Children);
            }
            return count;
        }

        internal virtual void Read(GcPdfDocument doc, IPdfDictHolder ipdh)
        {
            GcPdfDocument.ParserLog?.BeginParseValue(GetType(), ipdh);

            IPdfDictHolder holder;
            ipdh.Value.TryGetDict("First", out holder);
            // The loop ends when TryGetDict yields no dictionary for the current node's Next
            // entry.
            while (holder != null)
            {
                // avoid infinite recursion - PdfXRef doesn't keep dict objects.
                if (doc.Parser.GetParsedObject(holder.ObjID) != null)
                    break;

                var oln = new OutlineNode();
                base.Add(oln);
                oln.Read(doc, holder);

                holder.Value.TryGetDict("Next", out holder);
            }
            GcPdfDocument.ParserLog?.EndOperation();
        }

        /// <summary>
        /// Hides the base Owner with a typed view, and the private setter means only this class
        /// assigns it through this property.
        /// </summary>
        internal new IDocProvider Owner
        {
            get
            {
                return (IDocProvider)base.Owner;
            }
            private set
            {
                base.Owner = value;
            }
        }

        public GcPdfDocument Doc => Owner?.Doc;
    }

    internal class RootOutlineNodeCollection : OutlineNodeCollection, IPdfIndirectSerializableObject
    {
        internal PdfObjID OldObjID;

        internal RootOutlineNodeCollection(IDocProvider owner)
            : base(owner)
        {
        }

        internal override void Read(GcPdfDocument doc, IPdfDictHolder ipdh)
        {
            base.Read(doc, ipdh);

            // We keep collections nested in OutlineNodes and _children, so we'll clear the outline collection state.
            Changed = false;

            // Only a root that has an object id is registered as parsed.
            if (!ipdh.ObjID.IsEmpty())
                doc.Parser.SetParsedObject(ipdh.ObjID, this);
        }

        PdfObjID IPdfIndirectSerializableObject.OldObjID
        {
            get => OldObjID;
            set => OldObjID = value;
        }

        void IPdfIndirectSerializableObject.Loaded(GcPdfDocument doc)
        {
        }
    }
}
