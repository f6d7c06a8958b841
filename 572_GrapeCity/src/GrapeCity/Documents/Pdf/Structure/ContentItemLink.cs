/*
 * Links a structure element to the content it marks, in three forms: a bare marked-content id, a
 * marked-content reference dictionary and an object reference dictionary. Each link is owned by a
 * ContentItemLinkCollection, and StructElement walks from that collection to the owning element.
 * GetContentItem resolves where the content lives: a bare id uses the element's default page; a
 * reference tries its form XObject, then its own page, then the element's default page; an object
 * reference returns the referenced object. The two dictionary forms share Read for the Pg entry,
 * which is resolved through a parser callback rather than looked up directly.
 */
using System;

using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal abstract class ContentItemLink : IOwnedObject
    {
        private ContentItemLinkCollection _owner;

        /// <summary>
        /// Returns the object that holds the linked content, or null when it cannot be determined.
        /// </summary>
        internal abstract IContentItem GetContentItem();

        #region IOwnedObject
        object IOwnedObject.Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                // The cast throws InvalidCastException for any non-null value that is not a
                // ContentItemLinkCollection.
                _owner = (ContentItemLinkCollection)value;
            }
        }
        #endregion IOwnedObject

        #region public
        public ContentItemLinkCollection Owner
        {
            get
            {
                return _owner;
            }
        }

        public StructElement StructElement
        {
            get
            {
                // Null while the link is not in a collection.
                return _owner?.Owner;
            }
        }
        #endregion
    }



    /// <summary>
    /// A link given only by a marked-content id; it carries no page or stream, so its location
    /// comes entirely from the owning element.
    /// </summary>
    internal class McidContentItemLink : ContentItemLink
    {
        private int _mcid;

        public McidContentItemLink(int mcid)
        {
            _mcid = mcid;
        }

        internal override IContentItem GetContentItem()
        {
            // Null when the link is unowned or the owning element has no default page.
            return StructElement?.DefaultPage;
        }

        #region public
        public int MCID
        {
            get
            {
                return _mcid;
            }
        }
        #endregion
    }

    /// <summary>
    /// Base for dictionary-form links, adding an optional page that overrides the element's default
    /// page.
    /// </summary>
    internal abstract class RContentItemLink : ContentItemLink
    {
        private Page _page;

        /// <summary>
        /// Reads the optional Pg reference by registering a callback with the parser for that
        /// object id; the callback stores the object if it is a Page and otherwise logs a warning
        /// and leaves Page unchanged.
        /// </summary>
        internal virtual bool Read(GcPdfDocument doc, Spec.IPdfDictHolder pdh)
        {
            if (pdh.TryGetRef("Pg", out var pgRef))
            {
                doc.Parser.RegisterObjectReference(pgRef.RefID, (o) =>
                {
                    if (o is Page p)
                    {
                        _page = p;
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

            // Always returns true here, so overrides that check this result always continue; a
            // missing Pg leaves Page null.
            return true;
        }

        #region public
        public Page Page
        {
            get
            {
                return _page;
            }
            set
            {
                if (_page == value)
                {
                    return;
                }
                _page = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Link from a marked-content reference dictionary: a marked-content id that may live in a form
    /// XObject stream or on a page other than the element's default page.
    /// </summary>
    internal class McrContentItemLink : RContentItemLink
    {
        private Graphics.FormXObject _formXObject;
        private Writer.IPdfIndirectSerializableObject _contentStreamOwner;
        private int _mcid;

        /// <summary>
        /// Precedence example: with both a form XObject and a page set, the form XObject is
        /// returned; with neither, the owning element's default page (or null) is used.
        /// </summary>
        internal override IContentItem GetContentItem()
        {
            if (_formXObject != null)
            {
                return _formXObject;
            }

            if (Page != null)
            {
                return Page;
            }

            return StructElement?.DefaultPage;
        }

        internal override bool Read(GcPdfDocument doc, Spec.IPdfDictHolder pdh)
        {
            if (!base.Read(doc, pdh))
            {
                return false;
            }

            // Unlike Pg, Stm is looked up immediately; a null result or a non-FormXObject only
            // logs a warning and leaves _formXObject unset, and reading continues.
            var okMcRef = pdh.TryGetRef("Stm", out var mcRef);
            if (okMcRef)
            {
                var mc = doc.Parser.GetParsedObject(mcRef.RefID);
                if (mc != null)
                {
                    if (mc is Graphics.FormXObject fstr)
                    {
                        _formXObject = fstr;
                    }
                    else
                    {
                        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                            string.Format(
                                Localization.Strings.Parser_InvalidValue,
                                mc.GetType().FullName, typeof(ContentStream).FullName
                                )));
                    }
                }
                else
                {
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                        string.Format(
                            Localization.Strings.Parser_HangingObjectInContentItem,
                            GetType().Name, mcRef.RefID
                            )));
                }
            }

            // StmOwn is handled the same way: an object that does not implement
            // IPdfIndirectSerializableObject, or a null lookup, is logged and ignored.
            if (pdh.TryGetRef("StmOwn", out var comRef))
            {
                var co = doc.Parser.GetParsedObject(comRef.RefID);
                if (co != null)
                {
                    if (co is Writer.IPdfIndirectSerializableObject wo)
                    {
                        _contentStreamOwner = wo;
                    }
                    else
                    {
                        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                            string.Format(
                                Localization.Strings.Parser_InvalidValue,
                                co.GetType().FullName, typeof(Writer.IPdfIndirectSerializableObject).FullName
                                )));
                    }
                }
                else
                {
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                        string.Format(
                            Localization.Strings.Parser_HangingObjectInContentItem,
                            GetType().Name, comRef.RefID
                            )));
                }
            }

            // A missing MCID entry yields -1, so -1 means no id was read.
            _mcid = pdh.GetInt("MCID", -1);

            return true;
        }

        #region public
        public Graphics.FormXObject FormXObject
        {
            get
            {
                return _formXObject;
            }
            set
            {
                if (_formXObject == value)
                {
                    return;
                }
                _formXObject = value;
            }
        }

        /// <summary>
        /// Typed as object but restricted: the setter accepts null or an
        /// IPdfIndirectSerializableObject and throws ArgumentException for anything else, keeping
        /// the field's type invariant.
        /// </summary>
        public object ContentStreamOwner
        {
            get
            {
                return _contentStreamOwner;
            }
            set
            {
                if (_contentStreamOwner == value)
                {
                    return;
                }
                if (value != null && (!(value is Writer.IPdfIndirectSerializableObject)))
                {
                    throw new ArgumentException();
                }

                _contentStreamOwner = (Writer.IPdfIndirectSerializableObject)value;
            }
        }

        public int MCID
        {
            get
            {
                return _mcid;
            }
            set
            {
                if (_mcid == value)
                {
                    return;
                }
                _mcid = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Link from an object reference dictionary, pointing at an annotation-like content item rather
    /// than marked content.
    /// </summary>
    internal class ObjrContentItemLink : RContentItemLink
    {
        private IContentItem _obj;

        public ObjrContentItemLink()
        {
        }

        public ObjrContentItemLink(IContentItem contentItem)
            : this()
        {
            _obj = contentItem;
        }

        /// <summary>
        /// Assigns the referenced object directly, without the equality check of the Obj setter.
        /// </summary>
        internal void SetObj(IContentItem value)
        {
            _obj = value;
        }

        internal override bool Read(GcPdfDocument doc, Spec.IPdfDictHolder pdh)
        {
            if (!base.Read(doc, pdh))
            {
                return false;
            }

            // Resolution order: an IContentItem is used as-is; failing that, a form field with at
            // least one widget is represented by its first widget; any other object, including a
            // field with no widgets, is logged and leaves _obj unset.
            var okObj = pdh.TryGetRef("Obj", out var objRef);
            if (okObj)
            {
                var obj = doc.Parser.GetParsedObject(objRef.RefID);
                if (obj != null)
                {
                    if (obj is IContentItem cit)
                    {
                        _obj = cit;
                    }
                    else if (obj is AcroForms.Field fld && fld.Widgets.Count > 0)
                    {
                        _obj = fld.Widgets[0];
                    }
                    else
                    {
                        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                            string.Format(
                                Localization.Strings.Parser_InvalidValue,
                                obj.GetType().FullName, typeof(IContentItem).FullName
                                )));
                    }
                }
                else
                {
                    // When the lookup returns null, the link and the reference are handed to the
                    // structure tree root instead, so _obj stays null here.
                    doc.StructTreeRoot.AddObjLink(this, objRef);
                }
            }

            return true;
        }

        /// <summary>
        /// Null until the referenced object has been assigned.
        /// </summary>
        internal override IContentItem GetContentItem()
        {
            return _obj;
        }

        #region public
        public IContentItem Obj
        {
            get
            {
                return _obj;
            }
            set
            {
                if (_obj == value)
                {
                    return;
                }
                _obj = value;
            }
        }
        #endregion
    }
}
