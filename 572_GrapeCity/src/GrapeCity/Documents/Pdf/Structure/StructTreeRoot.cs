/*
 * Models the root of a PDF logical structure tree: the role map, the top-level structure elements,
 * the class map, an index of elements by byte ID, and the parent-tree bookkeeping that ties
 * content items back to elements. Read parses the root dictionary in a fixed order: role map,
 * kids, class map, then the ID index built from the parsed kids, then the parent tree, which is
 * derived from those kids. After that it resolves object-reference links queued through AddObjLink
 * and walks the parent number tree to add MCID links the kids lack. ParentTreeDictionary collects
 * content-item-to-element associations and assigns StructParent(s) numbers, and Clear resets
 * everything to an empty tree.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Structure
{
    /// <summary>
    /// Root node of the structure tree; exposes the same Children and GetStructTreeRoot contract as
    /// a structure element, returning itself as its own root.
    /// </summary>
    internal class StructTreeRoot : PdfIndirectSerializableObject, IStructElement
    {
        #region private data
        /// <summary>
        /// Owning document; ParentTreeObj.Read reads it through its back-reference to this root.
        /// </summary>
        private GcPdfDocument _doc;
        private ClassMapDictionary _classMap;
        private StructElementCollection _children;
        private ParentTreeObj _parentTree;
        /// <summary>
        /// Object-reference links waiting for their target to be resolved, each paired with the
        /// reference it points to; filled by AddObjLink, consumed and set back to null near the end
        /// of Read.
        /// </summary>
        private List<Tuple<ObjrContentItemLink, PdfRef>> _unresolvedObjrLinks;
        private ObservableSortedDictionary<string, string> _roleMap = new ObservableSortedDictionary<string, string>();
        #endregion

        /// <summary>
        /// Index from element ID bytes to element; Read replaces it with a fresh instance built
        /// from the parsed kids.
        /// </summary>
        internal IDTreeObj IDTree = new IDTreeObj();

        internal StructTreeRoot(GcPdfDocument doc)
        {
            _doc = doc;
            _classMap = new ClassMapDictionary(this);
            _children = new StructElementCollection(this);
            _parentTree = new ParentTreeObj(this);
        }

        internal void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            GcPdfDocument.ParserLog?.BeginParseValue(GetType(), pdh);

            // The index stays null while the role map, kids and class map are parsed; a new one is
            // built from the finished kids further down.
            IDTree = null;

            IPdfDictHolder dict;
            IPdfDictHolder[] dicts;
            IPdfDictHolder kid;
            // Role map values must be names; any entry whose value is not a name is skipped rather
            // than failing the read.
            if (pdh.TryGetDict("RoleMap", out dict))
            {
                _roleMap.BeginUpdate();
                foreach (var itemKey in dict.Value.Keys)
                {
                    if (dict.TryGetName(itemKey, out var name, true))
                        _roleMap.Add(itemKey, name);
                }
                _roleMap.EndUpdate();
            }

            // Kids are parsed one dictionary at a time, and entries the element parser returns
            // null for are dropped, so Children may have fewer entries than the array.
            if (pdh.TryGetDictArray("K", out dicts, true))
            {
                _children.BeginUpdate();
                foreach (var pd in dicts)
                {
                    var structElement = StructElement.Parser.Instance.Parse<StructElement>(doc.Parser, pd);
                    if (structElement != null)
                        _children.Add(structElement);
                }
                _children.EndUpdate();
            }

            // Each class maps to an array of attribute dictionaries; unparsable attributes are
            // skipped, and a class left with no attributes is not added at all.
            if (pdh.TryGetDict("ClassMap", out dict))
            {
                _classMap.BeginUpdate();
                foreach (var itemKey in dict.Value.Keys)
                {
                    if (dict.TryGetDictArray(itemKey, out dicts, true))
                    {
                        AttrCollection attrc = new AttrCollection();
                        foreach (var pd in dicts)
                        {
                            var attr = Attr.Parser.Instance.Parse<Attr>(doc.Parser, pd);
                            if (attr != null)
                                attrc.Add(attr);
                        }
                        if (attrc.Count > 0)
                            _classMap.Add(itemKey, attrc);
                    }
                }
                _classMap.EndUpdate();
            }

            // Registering the new index under the IDTree dictionary's object ID makes later
            // lookups of that object return this instance instead of parsing it again.
            IDTree = new IDTreeObj();
            if (pdh.TryGetDict("IDTree", out dict))
            {
                if (!dict.ObjID.IsEmpty())
                    doc.Parser.SetParsedObject(dict.ObjID, IDTree);
            }
            // Build overwrites on duplicate IDs, so a file with repeated IDs loads with the last
            // element winning instead of throwing.
            IDTree.Build(_children);

            // The ParentTree dictionary is kept in kid for the number-tree pass below; the parent
            // tree itself is derived from the already parsed kids, which is why the kids must be
            // read first.
            if (pdh.TryGetDict("ParentTree", out kid))
            {
                _parentTree.Read(doc, kid);
            }

            // Each queued link is resolved only when its reference leads to a dictionary;
            // references that do not resolve are dropped without a warning.
            if (_unresolvedObjrLinks != null)
            {
                foreach (var tup in _unresolvedObjrLinks)
                {
                    if (tup.Item2.TryGetReferencedDict(out dict))
                    {
                        bool isAnnot = false;

                        // An explicit Type decides on its own; Subtype is consulted only when Type
                        // is absent, so a dictionary with a Type other than Annot is never treated
                        // as an annotation.
                        if (dict.TryGetName("Type", out var type, true))
                        {
                            isAnnot = type == "Annot";
                        }
                        else if (dict.TryGetName("Subtype", out var subtype, true))
                        {
                            isAnnot = AnnotationBase.Parser.IsAnnotationSubtype(subtype);
                        }

                        if (isAnnot)
                        {
                            var annot = AnnotationBase.Parser.Instance.Parse<AnnotationBase>(doc.Parser, dict);
                            // The annotation is attached only when the link's element has a
                            // default page, because the annotation is added to that page's
                            // annotation list and the page to the annotation's page list.
                            if (annot != null && tup.Item1.StructElement.DefaultPage != null)
                            {
                                tup.Item1.SetObj(annot);

                                tup.Item1.StructElement.DefaultPage.Annotations.AddSilent(annot);

                                annot.mi_Pages.AddSilent(tup.Item1.StructElement.DefaultPage);
                                // A successful link skips the warning below; every other
                                // dictionary falls through and is logged as a hanging object.
                                continue;
                            }
                        }
                        GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, string.Format(Strings.Parser_HangingObjectInContentItem, tup.Item1.GetType().Name, tup.Item2.RefID)));
                    }
                }
                // Dropping the list means links queued after this point start a new list rather
                // than being resolved again.
                _unresolvedObjrLinks = null;
            }

            if (kid != null)
            {
                // For each number-tree entry, the callback receives the key and the array holding
                // the value at index i; when that value is itself an array, each position k is
                // treated as an MCID whose element is the reference stored at k.
                PdfNumberTree<List<PdfRef>>.ReadNumberTree(kid, (number, pah, i) =>
                {
                    if (pah.TryGetRealValue(i, out var v) && v is IPdfArrayHolder ah)
                    {
                        for (int k = 0; k < ah.Value.Count; k++)
                        {
                            if (ah.TryGetRef(k, out var pr, true))
                            {
                                var se = doc.Parser.GetParsedObject(pr.RefID) as StructElement;
                                // A link is added only when the element has neither an MCID item k
                                // nor an MCR item for this key and k, so links already read from
                                // the element are not duplicated.
                                if (se != null
                                    && se.ContentItems.FindMcidItem(k) == null
                                    && se.ContentItems.FindMcrItem(number, k) == null
                                )
                                {
                                    // A missing default page is inferred first from the nearest
                                    // ancestor that has one; for example, if the element and its
                                    // parent have none but the grandparent has page P, P is used.
                                    if (se.DefaultPage == null)
                                    {
                                        Page dp = null;
                                        StructElement cur = se;
                                        while (cur != null && cur.DefaultPage == null)
                                        {
                                            cur = cur.Parent;
                                        }
                                        if (cur != null && cur.DefaultPage != null)
                                        {
                                            dp = cur.DefaultPage;
                                        }
                                        else
                                        {
                                            // Failing that, the first-child chain is followed
                                            // downward until a first child with a default page is
                                            // found; if the chain ends in a leaf, the page stays
                                            // null.
                                            cur = se;
                                            while (cur != null && cur.HasChildren && cur.Children[0].DefaultPage == null)
                                            {
                                                cur = cur.Children[0];
                                            }
                                            if (cur != null && cur.HasChildren)
                                            {
                                                dp = cur.Children[0].DefaultPage;
                                            }
                                        }
                                        se.DefaultPage = dp;
                                    }
                                    // Elements for which no page could be found get no MCID link.
                                    if (se.DefaultPage != null)
                                    {
                                        se.ContentItems.Add(new McidContentItemLink(k));
                                    }
                                }
                            }
                        }
                    }
                });
            }

            // Registering the root under its object ID lets references to the StructTreeRoot
            // dictionary resolve to this instance.
            if (!pdh.ObjID.IsEmpty())
                doc.Parser.SetParsedObject(pdh.ObjID, this);
            Loaded(doc);

            GcPdfDocument.ParserLog?.EndOperation();
        }

        /// <summary>
        /// The list is created on first use; links queued here are resolved in Read once the kids
        /// and parent tree have been processed.
        /// </summary>
        internal void AddObjLink(ObjrContentItemLink ocil, PdfRef pr)
        {
            if (_unresolvedObjrLinks == null)
                _unresolvedObjrLinks = new List<Tuple<ObjrContentItemLink, PdfRef>>();
            _unresolvedObjrLinks.Add(new Tuple<ObjrContentItemLink, PdfRef>(ocil, pr));
        }

        /// <summary>
        /// The Changed flags are reset after clearing so an emptied collection does not report
        /// itself as modified; the parent tree only drops its dictionaries.
        /// </summary>
        internal void Clear()
        {
            _roleMap.Clear();
            _roleMap.Changed = false;
            _children.Clear();
            _children.Changed = false;
            _classMap.Clear();
            _classMap.Changed = false;
            IDTree.Clear();
            _parentTree.Clear();
        }

        #region public methods
        public IDictionary<string, string> RoleMap => _roleMap;
        public StructElementCollection Children => _children;
        public IDictionary<string, AttrCollection> ClassMap => _classMap;
        /// <summary>
        /// Explicit interface implementation: the root is its own structure tree root.
        /// </summary>
        StructTreeRoot IStructElement.GetStructTreeRoot() => this; 
        #endregion

        /// <summary>
        /// Index from element ID to element, keyed by byte content through BytesComparer, so two
        /// distinct lists with equal bytes are the same key.
        /// </summary>
        internal class IDTreeObj : PdfIndirectSerializableObject
        {

            /// <summary>
            /// Set when an add, remove or replace actually touches an ID; Build and
            /// SetStructElement leave it unchanged and Clear resets it.
            /// </summary>
            private bool _changed;

            private Dictionary<IList<byte>, StructElement> _items =
                new Dictionary<IList<byte>, StructElement>(BytesComparer.Instance);

            /// <summary>
            /// Null and zero-length IDs both mean the element has no ID and is not indexed.
            /// </summary>
            private static bool IsNullOrEmpty(IList<byte> l) => l == null || l.Count <= 0;

            /// <summary>
            /// Collects the IDs of se and all its descendants depth-first, throwing if the subtree
            /// itself contains the same ID twice.
            /// </summary>
            private void BuildItems(StructElement se, Dictionary<IList<byte>, StructElement> items)
            {
                if (!IsNullOrEmpty(se.ID))
                {
                    if (items.ContainsKey(se.ID))
                        throw new ArgumentException(Strings.StructElementIDShouldBeUnique);

                    items.Add(se.ID, se);
                }
                if (se.HasChildren)
                {
                    foreach (var child in se.Children)
                    {
                        BuildItems(child, items);
                    }
                }
            }

            /// <summary>
            /// Rejects any new ID already in the index unless it also appears among the old IDs
            /// being replaced; for example, replacing an element with ID {1} by another with ID {1}
            /// passes, while adding a second element with ID {1} throws.
            /// </summary>
            private void CheckItems(Dictionary<IList<byte>, StructElement> oldItems, Dictionary<IList<byte>, StructElement> newItems)
            {
                foreach (var k in newItems.Keys)
                {
                    if (_items.ContainsKey(k))
                    {
                        if (oldItems == null || !oldItems.ContainsKey(k))
                            throw new ArgumentException(Strings.StructElementIDShouldBeUnique);
                    }
                }
            }

            /// <summary>
            /// Dictionary.Add would throw on an existing key, so callers run CheckItems first.
            /// </summary>
            private void AddItems(Dictionary<IList<byte>, StructElement> items)
            {
                foreach (var k in items)
                {
                    _items.Add(k.Key, k.Value);
                }
            }

            /// <summary>
            /// The whole subtree is collected and checked before anything is inserted, so a
            /// duplicate ID leaves the index unchanged.
            /// </summary>
            internal void AddStructElement(StructElement se)
            {
                Dictionary<IList<byte>, StructElement> items = new Dictionary<IList<byte>, StructElement>(BytesComparer.Instance);

                BuildItems(se, items);
                CheckItems(null, items);
                AddItems(items);
                _changed |= items.Count > 0;
            }

            /// <summary>
            /// Removes the IDs of se and all its descendants; missing IDs are ignored, but _changed
            /// is still set for each element that has one.
            /// </summary>
            internal void RemoveStructElement(StructElement se)
            {
                if (!IsNullOrEmpty(se.ID))
                {
                    _items.Remove(se.ID);
                    _changed = true;
                }

                if (se.HasChildren)
                {
                    foreach (var child in se.Children)
                    {
                        RemoveStructElement(child);
                    }
                }
            }

            /// <summary>
            /// Checking happens before any removal, so a failed replace leaves the index as it was;
            /// the old subtree's IDs are then removed before the new ones are added, which is what
            /// lets an ID carry over.
            /// </summary>
            internal void ReplaceStructElement(StructElement oldse, StructElement newse)
            {
                Dictionary<IList<byte>, StructElement> olditems = new Dictionary<IList<byte>, StructElement>(BytesComparer.Instance); ;
                Dictionary<IList<byte>, StructElement> newitems = new Dictionary<IList<byte>, StructElement>(BytesComparer.Instance); ;

                BuildItems(oldse, olditems);
                BuildItems(newse, newitems);
                CheckItems(olditems, newitems);
                foreach (var k in olditems.Keys)
                {
                    _items.Remove(k);
                }
                AddItems(newitems);
                _changed |= olditems.Count > 0 || newitems.Count > 0;
            }

            /// <summary>
            /// Moves se from its current ID to newId, so it must be called while se.ID still holds
            /// the old value; it throws if newId is already taken, including by se itself.
            /// </summary>
            internal void SetStructElement(IList<byte> newId, StructElement se)
            {
                if (_items.ContainsKey(newId))
                    throw new ArgumentException(Strings.StructElementIDShouldBeUnique);

                _items.Remove(se.ID);
                _items.Add(newId, se);
            }

            /// <summary>
            /// Indexes every element in the collection and its descendants, overwriting on repeated
            /// IDs instead of throwing.
            /// </summary>
            internal void Build(StructElementCollection sec)
            {
                foreach (var se in sec)
                {
                    if (se.ID != null && se.ID.Count > 0)
                        _items[se.ID] = se;
                    if (se.HasChildren)
                        Build(se.Children);
                }
            }

            internal void Clear()
            {
                _items.Clear();
                _changed = false;
            }

        }

        /// <summary>
        /// Base for one parent-tree entry: a content item plus the element or elements it belongs
        /// to, with StructID mapped onto the content item's own structure-parent number.
        /// </summary>
        internal abstract class ParentTreeItem
        {
            public IContentItem ContentItem;

            public abstract Key GetKey();

            /// <summary>
            /// Content items are compared by reference.
            /// </summary>
            public virtual bool AreEqual(ParentTreeItem other) => ContentItem == other.ContentItem;

            public abstract int? StructID { get; set; }

            /// <summary>
            /// The IsObj flag keeps a content item's object entry and its MCID entry apart, so the
            /// same item can have both.
            /// </summary>
            public struct Key : IEqualityComparer<Key>
            {
                public readonly IContentItem ContentItem;
                public readonly bool IsObj;

                public Key(IContentItem contentItem, bool isObj)
                {
                    ContentItem = contentItem;
                    IsObj = isObj;
                }

                public bool Equals(Key x, Key y) => x.ContentItem == y.ContentItem && x.IsObj == y.IsObj;

                public int GetHashCode(Key obj) => ContentItem.GetHashCode();
            }
        }

        /// <summary>
        /// Entry for a content item referenced as a whole object; it belongs to a single element
        /// and its number is the item's StructParent.
        /// </summary>
        internal class ObjParentTreeItem : ParentTreeItem
        {
            public StructElement StructElement;

            public override Key GetKey() => new Key(ContentItem, true);
            public override bool AreEqual(ParentTreeItem other)
            {
                ObjParentTreeItem opti = other as ObjParentTreeItem;
                if (opti == null)
                    return false;
                // Equal only when the other entry is also an object entry with the same content
                // item and the same element.
                return base.AreEqual(other) && StructElement == opti.StructElement;
            }

            public override int? StructID
            {
                get
                {
                    return ContentItem.StructParent;
                }
                set
                {
                    ContentItem.StructParent = value;
                }
            }
        }

        /// <summary>
        /// Entry for a content item with marked content; MCIDs maps each marked-content ID to its
        /// element, and its number is the item's StructParents.
        /// </summary>
        internal class McidParentTreeItem : ParentTreeItem
        {
            public readonly Dictionary<int, StructElement> MCIDs = new Dictionary<int, StructElement>();

            public override Key GetKey() => new Key(ContentItem, false);

            /// <summary>
            /// Equal only when the content item matches and both maps hold exactly the same
            /// MCID-to-element pairs, in any order.
            /// </summary>
            public override bool AreEqual(ParentTreeItem other)
            {
                McidParentTreeItem mpti = other as McidParentTreeItem;
                if (mpti == null)
                    return false;
                if (!base.AreEqual(other))
                    return false;
                if (MCIDs.Count != mpti.MCIDs.Count)
                    return false;
                foreach (var kv in MCIDs)
                {
                    if (!mpti.MCIDs.TryGetValue(kv.Key, out var structElement))
                        return false;
                    if (kv.Value != structElement)
                        return false;
                }
                return true;
            }

            public override int? StructID
            {
                get
                {
                    return ContentItem.StructParents;
                }
                set
                {
                    ContentItem.StructParents = value;
                }
            }
        }

        /// <summary>
        /// Entries in insertion order, with _dict giving lookup by key; the Add methods below keep
        /// both in step.
        /// </summary>
        internal class ParentTreeDictionary : List<ParentTreeItem>
        {
            public Dictionary<ParentTreeItem.Key, ParentTreeItem> _dict = new Dictionary<ParentTreeItem.Key, ParentTreeItem>();

            public class IDComparer : IComparer<ParentTreeItem>
            {
                public static readonly IDComparer Instance = new IDComparer();

                /// <summary>
                /// Both entries must have a StructID; reading Value on a missing one throws
                /// InvalidOperationException.
                /// </summary>
                public int Compare(ParentTreeItem x, ParentTreeItem y) => x.StructID.Value - y.StructID.Value;
            }

            /// <summary>
            /// The first element associated with a content item wins; later associations are logged
            /// and ignored.
            /// </summary>
            private void AddObjItem(GcPdfDocument doc, IContentItem ci, StructElement se)
            {
                var key = new ParentTreeItem.Key(ci, true);
                if (_dict.ContainsKey(key))
                {
                    GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, "Object " + ci.GetType().FullName + " already associated with StructureElement."));
                    return;
                }

                ObjParentTreeItem item = new ObjParentTreeItem()
                {
                    ContentItem = ci,
                    StructElement = se
                };
                Add(item);
                _dict.Add(key, item);
            }

            /// <summary>
            /// One entry exists per content item, and each MCID maps to a single element; a
            /// repeated MCID for the same element is ignored, while one for a different element is
            /// logged and keeps the first.
            /// </summary>
            private void AddMcidItem(GcPdfDocument doc, IContentItem ci, StructElement se, int mcid)
            {
                var key = new ParentTreeItem.Key(ci, false);
                McidParentTreeItem item;
                if (_dict.TryGetValue(key, out var pti))
                {
                    // The cast holds because keys with IsObj false are only ever stored with
                    // McidParentTreeItem values.
                    item = (McidParentTreeItem)pti;
                }
                else
                {
                    item = new McidParentTreeItem();
                    item.ContentItem = ci;
                    Add(item);
                    _dict.Add(key, item);
                }

                if (item.MCIDs.TryGetValue(mcid, out var seOld))
                {
                    if (seOld != se)
                    {
                        GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, string.Format("MCID [{0}] of object {1} already associated with StructureElement.", mcid, ci.GetType().FullName)));
                    }
                }
                else
                {
                    item.MCIDs.Add(mcid, se);
                }
            }

            public bool TryGetValue(ParentTreeItem.Key key, out ParentTreeItem value)
            {
                return _dict.TryGetValue(key, out value);
            }

            /// <summary>
            /// Keeps the first use of each existing number and gives new numbers above the current
            /// maximum to entries with none or a repeated one; for example, numbers 3, none, 3 and
            /// 1 give the second and third entries 4 and 5.
            /// </summary>
            public void SetStructParentToContentItems()
            {
                HashSet<int> hasIDs = new HashSet<int>();
                List<ParentTreeItem> itemsWithoutId = new List<ParentTreeItem>();
                int maxId = 0;
                foreach (var item in this)
                {
                    if (item.StructID is int id)
                    {
                        if (hasIDs.Contains(id))
                        {
                            itemsWithoutId.Add(item);
                        }
                        else
                        {
                            hasIDs.Add(id);
                            maxId = Math.Max(maxId, id);
                        }
                    }
                    else
                    {
                        itemsWithoutId.Add(item);
                    }
                }
                // With no existing numbers maxId is still 0 here, so numbering starts at 1.
                maxId++;
                foreach (var item in itemsWithoutId)
                {
                    item.StructID = maxId;
                    maxId++;
                }
            }

            /// <summary>
            /// Two dictionaries match when they have the same count and every entry here finds an
            /// equal entry under the same key in the other.
            /// </summary>
            public bool Compare(ParentTreeDictionary other)
            {
                if (Count != other.Count)
                    return false;
                foreach (var pti in this)
                {
                    if (!other.TryGetValue(pti.GetKey(), out var otherPti))
                        return false;
                    if (!pti.AreEqual(otherPti))
                        return false;
                }
                return true;
            }

            /// <summary>
            /// Walks the elements depth-first; MCID and MCR links both go into MCID entries,
            /// object-reference links into object entries, and links with no content item or of
            /// other kinds are skipped.
            /// </summary>
            public void Build(GcPdfDocument doc, StructElementCollection sec)
            {
                foreach (var se in sec)
                {
                    if (se.HasContentItems)
                    {
                        foreach (var cit in se.ContentItems)
                        {
                            var ci = cit.GetContentItem();
                            if (ci != null)
                            {
                                switch (cit)
                                {
                                    case McidContentItemLink mcidLink:
                                        AddMcidItem(doc, ci, se, mcidLink.MCID);
                                        break;
                                    case McrContentItemLink mcrLink:
                                        AddMcidItem(doc, ci, se, mcrLink.MCID);
                                        break;
                                    case ObjrContentItemLink objrLink:
                                        AddObjItem(doc, ci, se);
                                        break;
                                }
                            }
                        }
                    }
                    if (se.HasChildren)
                    {
                        Build(doc, se.Children);
                    }
                }
            }
        }

        /// <summary>
        /// Parent-tree state for the root; OldDictionary records the associations present when the
        /// document was read, and NewDictionary is only cleared here.
        /// </summary>
        internal class ParentTreeObj : PdfIndirectSerializableObject
        {
            public readonly StructTreeRoot StructTreeRoot;

            public ParentTreeDictionary OldDictionary;
            public ParentTreeDictionary NewDictionary;

            public ParentTreeObj(StructTreeRoot structTreeRoot)
            {
                StructTreeRoot = structTreeRoot;
            }

            /// <summary>
            /// The ParentTree dictionary's contents are not parsed; the associations are rebuilt
            /// from the root's already parsed children, and the object is registered under the
            /// dictionary's ID so references to it resolve here.
            /// </summary>
            internal void Read(GcPdfDocument doc, IPdfDictHolder pdh)
            {
                OldDictionary = new ParentTreeDictionary();
                OldDictionary.Build(StructTreeRoot._doc, StructTreeRoot.Children);

                if (!pdh.ObjID.IsEmpty())
                    doc.Parser.SetParsedObject(pdh.ObjID, this);
                Loaded(doc);
            }

            internal void Clear()
            {
                OldDictionary = null;
                NewDictionary = null;
            }
        }
    }
}
