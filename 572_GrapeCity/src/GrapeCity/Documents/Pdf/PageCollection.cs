/*
 * Holds a document's pages and builds them from a PDF page tree. The Collection overrides enforce
 * single ownership: a page must be unowned to be inserted, takes this collection as its owner, and
 * is notified via OnRemoved and detached when it is removed, replaced or cleared. Read walks Pages
 * nodes depth-first, pushing each node's inheritable Resources, MediaBox, CropBox and Rotate onto
 * a stack that Page.Read consults, and adds each Page leaf in tree order.
 */
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>
    /// <see cref="PageCollection"/> is used for managing the page tree. When a page is added to <see cref="PageCollection"/>,
    /// its ownership is transfered to pages collection.
    /// </summary>
    internal class PageCollection : Collection<Page>, IPdfIndirectSerializableObject
    {
        GcPdfDocument _doc;

        internal PageCollection(GcPdfDocument doc)
        {
            _doc = doc;
        }

        public GcPdfDocument Doc => _doc;

        /// <summary>
        /// Returns null rather than throwing when the collection is empty.
        /// </summary>
        public Page Last => Count <= 0 ? null : this[Count - 1];

        protected override void ClearItems()
        {
            foreach (var p in this)
            {
                p.OnRemoved();
                p.Owner = null;
            }
            base.ClearItems();
        }

        protected override void InsertItem(int index, Page item)
        {
            // A page that is still owned is rejected, even when this collection owns it, so a page
            // must be removed before it can be moved.
            if (item.Owner != null)
                throw new ArgumentException(string.Format(Strings.ItemBelongsToDifferentDocument, nameof(Page)));

            item.Owner = this;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].OnRemoved();
            this[index].Owner = null;
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, Page item)
        {
            // The outgoing page is notified and detached before the incoming page takes ownership.
            this[index].OnRemoved();
            this[index].Owner = null;

            item.Owner = this;
            base.SetItem(index, item);
        }

        internal class InheritedProps : Dictionary<string, object> { }
        /// <summary>
        /// Lookup searches from the top of the stack down, so the nearest ancestor wins. If the
        /// root sets Rotate 90 and a child Pages node sets 180, the pages under that child see 180.
        /// </summary>
        internal class InheritedPropsStack : List<InheritedProps>
        {
            public bool TryGetProp(string key, out object v)
            {
                for (int i = Count - 1; i >= 0; i--)
                {
                    if (this[i].TryGetValue(key, out v))
                        return true;
                }
                v = null;
                return false;
            }
        }

        private void Read(IPdfDictHolder pdh, InheritedPropsStack ips)
        {
            GcPdfDocument.ParserLog?.BeginParseValue(GetType(), pdh);
            // register the node before reading its kids so that a node reached again is not re-entered.
            Doc.Parser.SetParsedObject(pdh.ObjID, this);
            if (pdh.TryGetArray("Kids", out var kids))
            {
                if (kids.Value.Count > 0)
                {
                    // inherited props might be from different sections, so build a separate dict.
                    var ip = new InheritedProps();

                    var resources = pdh.Value.GetObject(Doc, "Resources", ResourceDictionary.Parser.Instance);
                    if (resources != null)
                        ip.Add("Resources", resources);

                    if (pdh.Value.TryGetRect("MediaBox", out var rect))
                        ip.Add("MediaBox", rect);

                    if (pdh.Value.TryGetRect("CropBox", out rect))
                        ip.Add("CropBox", rect);

                    if (pdh.Value.TryGetInt("Rotate", out var value))
                        ip.Add("Rotate", value);

                    // Only non-empty frames are pushed, so the pop at the end, which checks
                    // ip.Count the same way, stays paired with this push.
                    if (ip.Count > 0)
                        ips.Add(ip);

                    for (int i = 0; i < kids.Value.Count; i++)
                    {
                        // Kids entries that do not resolve to a dictionary are skipped without a
                        // log entry.
                        if (kids.TryGetDict(i, out var kid, true))
                        {
                            var type = kid.Value.GetName("Type");
                            switch (type)
                            {
                                case "Pages":
                                    // A Pages node already registered as parsed is logged and
                                    // skipped, so a tree that references a node twice or loops
                                    // back does not recurse forever. A kid without an object id is
                                    // not checked.
                                    if (!kid.ObjID.IsEmpty() && Doc.Parser.GetParsedObject(kid.ObjID) != null)
                                    {
                                        GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, "Pages node referenced more than once in the page tree."));
                                        break;
                                    }
                                    Read(kid, ips);
                                    break;

                                case "Page":
                                    // The page is added before Page.Read, so it already has this
                                    // collection as its owner while it is read, and its index
                                    // follows tree order.
                                    var page = new Page();
                                    Add(page);
                                    page.Read(Doc, kid, ips);
                                    break;

                                default:
                                    GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, "Unknown type [" + type + "] of object in Kids array."));
                                    break;
                            }
                        }
                    }

                    // Pops the frame pushed above, so sibling subtrees processed later do not see
                    // this node's inherited values.
                    if (ip.Count > 0)
                        ips.RemoveAt(ips.Count - 1);
                }
            }

            GcPdfDocument.ParserLog?.EndOperation();
        }

        internal void Read(IPdfDictHolder pdh)
        {
            // Each top-level read starts with an empty inheritance stack.
            var ips = new InheritedPropsStack();
            Read(pdh, ips);
        }

        internal PdfObjID OldObjID;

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
