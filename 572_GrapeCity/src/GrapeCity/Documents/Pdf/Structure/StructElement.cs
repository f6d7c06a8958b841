/*
 * Represents one node of a PDF logical structure tree: its type, optional ID, default page, child
 * elements, content item links, attribute and attribute class lists with revisions, and
 * accessibility text. The nested parser creates an empty element and fills it in Read, which
 * recurses through the same parser for nested element dictionaries in K. Children, links and
 * attribute lists are collections created on first access and owned by this element, so Parent and
 * StructTreeRoot are found by walking up through owning collections. Changing the ID also updates
 * the tree root's ID tree when a root is reachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;

using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal class StructElement : PdfIndirectSerializableObject, IOwnedObject, IStructElement
    {
        /// <summary>
        /// Assigned through IOwnedObject.Owner; null while the element belongs to no collection,
        /// which makes Parent and StructTreeRoot null.
        /// </summary>
        private StructElementCollection _owner;

        private string _type;
        private IList<byte> _id;
        private Page _defaultPage;
        /// <summary>
        /// This and the next three collections stay null until their property is first read; the
        /// Has properties test them without forcing creation.
        /// </summary>
        private StructElementCollection _children;
        private ContentItemLinkCollection _contentItems;
        private AttrRevisionCollection _attrs;
        private AttrClsRevisionCollection _attrClasses;
        private int _revision;
        private string _title;
        private PdfLang _lang;
        private string _alternateDescription;
        private string _expandedAbbreviation;
        private string _actualText;
        private AssociatedFiles _associatedFiles;

        #region Constructors
        public StructElement()
        {
        }

        public StructElement(string type)
            : this()
        {
            _type = type;
        }
        #endregion

        #region read
        /// <summary>
        /// Reads the element's dictionary entries into fields and collections; it always returns
        /// true, so the parser never rejects an element on content alone.
        /// </summary>
        private bool Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            _type = pdh.GetName("S");
            _id = pdh.GetPdfString("ID");

            // Pg is resolved through a parser callback, as in RContentItemLink.Read: only a Page
            // is stored, anything else is logged.
            if (pdh.TryGetRef("Pg", out var pgRef))
            {
                doc.Parser.RegisterObjectReference(pgRef.RefID, (o) =>
                {
                    if (o is Page p)
                    {
                        _defaultPage = p;
                    }
                    else
                    {
                        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                            string.Format(
                                Localization.Strings.Parser_InvalidValue,
                                o.GetType().FullName, typeof(Page).FullName
                                )));
                    }
                });
            }

            // K may hold integers (bare marked-content ids) and dictionaries; dictionaries are
            // dispatched by Type into child elements, object links or reference links, and any
            // other value is logged and skipped.
            if (pdh.TryGetRealValueArray("K", out var ksrc, cloneDicts: true))
            {
                var contentItems = new List<ContentItemLink>(ksrc.Length);
                var children = new List<StructElement>(ksrc.Length);
                foreach (var k in ksrc)
                {
                    if (k is int mcid)
                    {
                        contentItems.Add(new McidContentItemLink(mcid));
                    }
                    else if (k is IPdfDictHolder dct)
                    {
                        if (!dct.TryGetName("Type", out var typ, true))
                        {
                            typ = "StructElem"; // spec says default value is StructElem
                        }
                        switch (typ)
                        {
                            case "StructElem":
                                {
                                    // Nested elements recurse through the same parser; a null
                                    // result is dropped without a log entry.
                                    var item = Parser.Instance.Parse<StructElement>(doc.Parser, dct);
                                    if (item != null)
                                    {
                                        children.Add(item);
                                    }
                                    break;
                                }
                            case "OBJR":
                                {
                                    // Object and reference links are kept even if their
                                    // dictionaries lacked the expected entries; Read only logs
                                    // such problems.
                                    var item = new ObjrContentItemLink();
                                    item.Read(doc, dct);
                                    contentItems.Add(item);
                                    break;
                                }
                            case "MCR":
                                {
                                    var item = new McrContentItemLink();
                                    item.Read(doc, dct);
                                    contentItems.Add(item);
                                    break;
                                }
                            default:
                                {
                                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning, string.Format(Localization.Strings.Parser_UnsupprotedStructElementChildItem, typ)));
                                    break;
                                }
                        }
                    }
                    else
                    {
                        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning, string.Format(Localization.Strings.Parser_UnsupprotedStructElementChildItem, k.GetType().FullName)));
                    }
                }

                // The index advances only when nothing is removed, because RemoveAt shifts the
                // next item into position i. Example: [id 3, object link whose object has
                // StructParent 3, id 5] ends as [object link, id 5].
                for (int i = 0; i < contentItems.Count;)
                {
                    if (contentItems[i] is McidContentItemLink mcidCil)
                    {
                        // if objr is using same mcid, the mcid is removed (see ISO 32000-2 14.7.4.3 Declaring graphics objects as content items)
                        if (ContentItemLinkCollection.FindObjrWithMCID(contentItems, mcidCil.MCID) != null)
                        {
                            contentItems.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                    else
                    {
                        i++;
                    }
                }

                // Links are added in one BeginUpdate/EndUpdate batch, and any already in the
                // collection are skipped.
                if (contentItems.Count > 0)
                {
                    ContentItems.BeginUpdate();
                    foreach (var ci in contentItems)
                    {
                        if (!ContentItems.Contains(ci))
                        {
                            ContentItems.Add(ci);
                        }
                    }
                    ContentItems.EndUpdate();
                }

                // Each added child goes through StructElementCollection.InsertItem, which
                // registers it with the tree root's ID tree when one is reachable.
                if (children.Count > 0)
                {
                    Children.BeginUpdate();
                    foreach (var child in children)
                    {
                        if (!Children.Contains(child))
                        {
                            Children.Add(child);
                        }
                    }
                    Children.EndUpdate();
                }
            }

            // A holds attribute dictionaries, each optionally followed by an integer revision.
            // Example: [dictA, 2, dictB] gives (A, 2) and (B, 0); a non-dictionary entry not
            // consumed as a revision is logged and skipped.
            if (pdh.TryGetRealValueArray("A", out var attrs, cloneDicts: true))
            {
                var coll = this.Attrs;
                coll.BeginUpdate();
                for (int i = 0; i < attrs.Length; i++)
                {
                    if (!(attrs[i] is IPdfDictHolder ah))
                    {
                        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning, string.Format(Localization.Strings.Parser_InvalidValue, attrs[i], typeof(IPdfDictHolder))));
                        continue;
                    }

                    var attr = Structure.Attr.Parser.Instance.Parse<Structure.Attr>(doc.Parser, ah);
                    if (attr != null)
                    {

                        int rev = 0;
                        // The bound check stops the look-ahead from reading past the last entry; a
                        // trailing dictionary gets revision 0.
                        if (i < attrs.Length - 1)
                        {
                            if (PdfUtil.TryAsInt(attrs[i + 1], out var rv))
                            {
                                rev = rv;
                                // Skips the revision so the next pass starts at the following
                                // attribute.
                                i++;
                            }
                        }

                        coll.Add(new Structure.AttrRevision(attr, rev));
                    }
                }
                coll.EndUpdate();
            }

            // CA follows the same pattern with class names: ["C1", 1, "C2"] gives (C1, 1) and (C2,
            // 0).
            if (pdh.TryGetRealValueArray("CA", out var classes, cloneDicts: true))
            {
                var coll = this.AttrClasses;
                coll.BeginUpdate();
                for (int i = 0; i < classes.Length; i++)
                {
                    if (!PdfUtil.TryAsName(classes[i], out var cls))
                    {
                        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning, string.Format(Localization.Strings.Parser_InvalidValue, classes[i], typeof(string))));
                        continue;
                    }

                    int rev = 0;
                    if (i < classes.Length - 1)
                    {
                        if (PdfUtil.TryAsInt(classes[i + 1], out var rv))
                        {
                            rev = rv;
                            i++;
                        }
                    }

                    coll.Add(new Structure.AttrClsRevision(cls, rev));
                }
                coll.EndUpdate();
            }

            // R defaults to 0 when absent.
            _revision = pdh.GetInt("R", 0);
            _title = pdh.GetString("T");
            _lang = pdh.GetLang("Lang");
            _alternateDescription = pdh.GetString("Alt");
            _expandedAbbreviation = pdh.GetString("E");
            _actualText = pdh.GetString("ActualText");

            // The callback assigns the field directly, bypassing the lazily creating property.
            AssociatedFiles.Read(doc, af_ => _associatedFiles = af_, pdh);

            return true;
        }
        #endregion

        #region Parser
        internal class Parser : PdfObjParser<StructElement, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            /// <summary>
            /// The element is created before Read so nested parsing can build it; success depends
            /// only on Read's result.
            /// </summary>
            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out StructElement obj)
            {
                obj = new StructElement();
                return obj.Read(parser.Doc, value);
            }
        }
        #endregion

        #region public
        /// <summary>
        /// Created empty on first read so callers never get null; Read may have stored parsed files
        /// here already.
        /// </summary>
        public AssociatedFiles AssociatedFiles
        {
            get
            {
                if (_associatedFiles == null)
                {
                    _associatedFiles = new AssociatedFiles();
                }
                return _associatedFiles;
            }
        }

        public StructElementCollection Owner
        {
            get
            {
                return _owner;
            }
        }

        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                if (_type == value)
                {
                    return;
                }
                _type = value;
            }
        }

        /// <summary>
        /// Null when the element is unowned or its collection belongs to something other than a
        /// StructElement.
        /// </summary>
        public StructElement Parent
        {
            get
            {
                return _owner?.Owner as StructElement;
            }
        }

        public StructTreeRoot StructTreeRoot
        {
            get
            {
                // Walks upward through owners via GetStructTreeRoot; null when the element is in
                // no collection.
                return _owner?.Owner.GetStructTreeRoot();
            }
        }

        /// <summary>
        /// For accessibility of documents. Null if not specified.
        /// </summary>
        public IList<byte> ID
        {
            get
            {
                return _id;
            }
            // Compares contents with BytesComparer, so an equal byte list in a new object changes
            // nothing. Otherwise the ID tree is given the new value while _id still holds the old
            // one, then the field is updated; with no reachable root only the field changes.
            set
            {
                if (BytesComparer.AreEqual(_id, value))
                {
                    return;
                }
                StructTreeRoot?.IDTree.SetStructElement(value, this);
                _id = value;
            }
        }

        public Page DefaultPage
        {
            get
            {
                return _defaultPage;
            }
            set
            {
                if (_defaultPage == value)
                {
                    return;
                }
                _defaultPage = value;
            }
        }

        public bool HasContentItems
        {
            get
            {
                return _contentItems != null && _contentItems.Count > 0;
            }
        }

        /// <summary>
        /// Created with this element as owner, so each link's StructElement resolves back here.
        /// </summary>
        public ContentItemLinkCollection ContentItems
        {
            get
            {
                if (_contentItems == null)
                {
                    _contentItems = new ContentItemLinkCollection(this);
                }
                return _contentItems;
            }
        }

        public bool HasChildren
        {
            get
            {
                return _children != null && _children.Count > 0;
            }
        }

        /// <summary>
        /// Created with this element as owner, so each child's Parent resolves to this element.
        /// </summary>
        public StructElementCollection Children
        {
            get
            {
                if (_children == null)
                {
                    _children = new StructElementCollection(this);
                }
                return _children;
            }
        }

        public bool HasAttrs
        {
            get
            {
                return _attrs != null && _attrs.Count > 0;
            }
        }

        public AttrRevisionCollection Attrs
        {
            get
            {
                if (_attrs == null)
                {
                    _attrs = new AttrRevisionCollection(this);
                }
                return _attrs;
            }
        }

        public bool HasAttrClasses
        {
            get
            {
                return _attrClasses != null && _attrClasses.Count > 0;
            }
        }

        public AttrClsRevisionCollection AttrClasses
        {
            get
            {
                if (_attrClasses == null)
                {
                    _attrClasses = new AttrClsRevisionCollection(this);
                }
                return _attrClasses;
            }
        }

        public int Revision
        {
            get
            {
                return _revision;
            }
            set
            {
                if (_revision == value)
                {
                    return;
                }
                _revision = value;
            }
        }

        /// <summary>
        /// For documentation purposes.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title == value)
                {
                    return;
                }
                _title = value;
            }
        }

        /// <summary>
        /// For accessibility. A full description of the element in
        /// cases where the content cannot be represented in text form (for example, an image).
        /// </summary>
        public string AlternateDescription
        {
            get
            {
                return _alternateDescription;
            }
            set
            {
                if (_alternateDescription == value)
                {
                    return;
                }
                _alternateDescription = value;
            }
        }

        public string ExpandedAbbreviation
        {
            get
            {
                return _expandedAbbreviation;
            }
            set
            {
                if (_expandedAbbreviation == value)
                {
                    return;
                }
                _expandedAbbreviation = value;
            }
        }

        /// <summary>
        /// For accessibility. Text replacement for this structure element and its children when
        /// the content in question shall be treated as a single unit rather than processed part by part.
        /// </summary>
        public string ActualText
        {
            get
            {
                return _actualText;
            }
            set
            {
                if (_actualText == value)
                {
                    return;
                }
                _actualText = value;
            }
        }
        #endregion

        #region IOwnedObject
        object IOwnedObject.Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = (StructElementCollection)value;
            }
        }
        #endregion IOwnedObject

        #region IStructElement
        /// <summary>
        /// Same walk as the StructTreeRoot property; lets child collections find the root through
        /// any depth of nesting.
        /// </summary>
        StructTreeRoot IStructElement.GetStructTreeRoot()
        {
            return _owner?.Owner.GetStructTreeRoot();
        }
        #endregion
    }
}
