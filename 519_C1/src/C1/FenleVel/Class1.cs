/*
 * Models the decorations of printed pages. A PageLayout holds page settings, an optional column
 * collection and four render objects: page header, page footer, overlay and watermark.
 * DocumentPageLayouts keeps up to five such layouts, one each for the first, last, even, odd and
 * default pages. Assigning a layout to one of its slots validates the layout, detaches the layout
 * it replaces and calls AttachToDocument, which re-owns every render object to the document.
 * Public setters reject objects that already have an owner or already sit in another slot, while
 * internal setters skip these checks for copying and merging. Both classes persist themselves as
 * numbered property keys, which a loop reads back by dispatching on each key.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Localization;
using C1.FenleVel.Design;

namespace C1.FenleVel
{
    #region PageLayout

    /// <summary>
    /// A set of page settings, columns and four render slots that can be attached to at most one
    /// document at a time through AttachToDocument. While detached, the render objects keep a null
    /// Owner.
    /// </summary>
    [C1ClassSerialization(true)]
    public class PageLayout : ICloneable, IC1NativeSerializable
    {
        /// <summary>
        /// Document this layout is attached to. It is set only by AttachToDocument and is null
        /// while the layout is not placed in any DocumentPageLayouts slot.
        /// </summary>
        private C1PrintDocument m_Document;
        /// <summary>
        /// Settings object that holds a back-link to this layout, kept in step by the PageSettings
        /// setter.
        /// </summary>
        private C1PageSettings m_PageSettings;
        /// <summary>
        /// Created lazily by the Columns getter, so it can be null, or allocated but empty;
        /// HasColumns treats both cases as having no columns.
        /// </summary>
        private PageColumnDefCollection m_Columns;
        /// <summary>
        /// Each of the four render slots holds a distinct object, and any render object can sit in
        /// only one slot at a time, as enforced by NS_CheckObjectHierarchy and
        /// DocumentPageLayouts.NS_CheckPageLayout.
        /// </summary>
        private RenderObject m_PageHeader;
        private RenderObject m_PageFooter;
        private RenderObject m_Overlay;
        private RenderObject m_Watermark;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int DefaultSettingsFieldId = 1;

        /// <summary>
        /// Property keys written by NS_Serialize and matched by NS_DeserializeProp; data written
        /// earlier is read back by these numbers, so they must not be renumbered.
        /// </summary>
        private const int SERP_PAGESETTINGS = 1;
        private const int SERP_COLUMNS = 2;
        private const int SERP_PAGEHEADER = 3;
        private const int SERP_PAGEFOOTER = 4;
        private const int SERP_OVERLAY = 5;
        private const int SERP_WATERMARK = 6;

        /// <summary>
        /// Leaves every slot null, including PageSettings; the DocumentPageLayouts.Default setter
        /// fills the settings in when such a layout becomes the default.
        /// </summary>
        public PageLayout()
            : base()
        {
        }

        /// <summary>
        /// Stores the settings directly rather than through the PageSettings setter, so no
        /// back-link to this layout is set on them here.
        /// </summary>
        public PageLayout(C1PageSettings pageSettings)
            : base()
        {
            m_PageSettings = pageSettings;
        }

        /// <summary>
        /// The columns are added in array order. A null or empty array leaves m_Columns null, so
        /// HasColumns stays false.
        /// </summary>
        public PageLayout(C1PageSettings pageSettings, params PageColumnDef[] columns)
            : this(pageSettings)
        {
            if (columns != null && columns.Length > 0)
            {
                this.m_Columns = new PageColumnDefCollection();
                for (int i = 0; i < columns.Length; i++)
                {
                    this.m_Columns.Add(columns[i]);
                }
            }
        }

        #region IC1NativeSerializer Members

        /// <summary>
        /// Writes page settings, then columns, then the four render objects, each under its own
        /// key. The header, footer, overlay and watermark are written with both flags true, unlike
        /// the settings.
        /// </summary>
        internal virtual void NS_Serialize(NativeWriter helper)
        {
            helper.NS_WriteObject(SERP_PAGESETTINGS, m_PageSettings, false, false);
            // Columns are written as a plain list, the same serializer NS_DeserializeProp passes
            // when reading them back.
            helper.NS_WriteCollection(SERP_COLUMNS, m_Columns, PlainListSerializer.Instance, false);


            helper.NS_WriteObject(SERP_PAGEHEADER, m_PageHeader, true, true);
            helper.NS_WriteObject(SERP_PAGEFOOTER, m_PageFooter, true, true);
            helper.NS_WriteObject(SERP_OVERLAY, m_Overlay, true, true);
            helper.NS_WriteObject(SERP_WATERMARK, m_Watermark, true, true);
        }

        /// <summary>
        /// Reads properties until the reader reports none are left; each key is handled on its own,
        /// so the order in the stream does not matter to this loop.
        /// </summary>
        internal virtual void NS_Deserialize(NativeReader helper)
        {
            while (helper.NS_ReadProp())
            {
                NS_DeserializeProp(helper);
            }
        }

        /// <summary>
        /// Keys not in the switch fall through without effect, so unknown properties are skipped
        /// silently.
        /// </summary>
        internal virtual void NS_DeserializeProp(NativeReader helper)
        {
            switch (helper.NS_PropKey)
            {
                case SERP_PAGESETTINGS:
                    // Goes through the PageSettings setter so the freshly read settings get their
                    // back-link to this layout, and the previous settings, if any, are unlinked.
                    PageSettings = (C1PageSettings)helper.NS_ReadObject(m_PageSettings, null, typeof(C1PageSettings));
                    break;

                case SERP_COLUMNS:
                    // Assigned straight to the field, bypassing the lazy getter; a null result
                    // leaves the layout with no columns.
                    m_Columns = (PageColumnDefCollection)helper.NS_ReadObject(m_Columns, PlainListSerializer.Instance, typeof(PageColumnDefCollection));
                    break;

                case SERP_PAGEHEADER:
                    {
                        // The reader is given no existing instance and no type, so the object's
                        // own stream data decides its type.
                        RenderObject ro = (RenderObject)helper.NS_ReadObject(null, null, null);
                        if (ro != null)
                        {
                            // Captures the document the deserialized object reports before the
                            // setter runs. The setter's internal call re-owns the object to this
                            // layout's document, and the next line restores the captured one.
                            C1PrintDocument doc = ro.Document;
                            PageHeader = ro;
                            ro.NS_SetOwner(doc);
                        }
                        break;
                    }
                case SERP_PAGEFOOTER:
                    {
                        RenderObject ro = (RenderObject)helper.NS_ReadObject(null, null, null);
                        if (ro != null)
                        {
                            C1PrintDocument doc = ro.Document;
                            PageFooter = ro;
                            ro.NS_SetOwner(doc);
                        }
                        break;
                    }
                case SERP_OVERLAY:
                    {
                        RenderObject ro = (RenderObject)helper.NS_ReadObject(null, null, null);
                        if (ro != null)
                        {
                            C1PrintDocument doc = ro.Document;
                            Overlay = ro;
                            ro.NS_SetOwner(doc);
                        }
                        break;
                    }
                case SERP_WATERMARK:
                    {
                        RenderObject ro = (RenderObject)helper.NS_ReadObject(null, null, null);
                        if (ro != null)
                        {
                            C1PrintDocument doc = ro.Document;
                            Watermark = ro;
                            ro.NS_SetOwner(doc);
                        }
                        break;
                    }
            }
        }

        #endregion IC1NativeSerializer Members

        /// <summary>
        /// Validates a value about to replace current in one render slot. Reassigning the same
        /// object, or assigning null, passes. Otherwise the call throws if the object already has
        /// an Owner, or already sits in any of this layout's four slots, so one object never fills
        /// two slots.
        /// </summary>
        private void NS_CheckObjectHierarchy(RenderObject current, RenderObject o)
        {
            if (current == o)
                return;
            if (o != null)
            {
                if (o.Owner != null)
                    throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
                if (o == m_PageHeader || o == m_PageFooter || o == m_Overlay || o == m_Watermark)
                    throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
            }
        }

        /// <summary>
        /// Design-time serialization hook: an empty collection created only by reading Columns is
        /// not written out.
        /// </summary>
        protected bool ShouldSerializeColumns()
        {
            return HasColumns;
        }

        /// <summary>
        /// Copies source into this layout. With doClone, each render object is cloned and assigned
        /// through the public setters, which run the hierarchy checks. With only deepClone, the
        /// same instances are assigned through those checking setters. With neither, the same
        /// instances are shared through the internal setters, which skip the checks.
        /// </summary>
        internal void CopyFrom(PageLayout source, bool deepClone, bool doClone)
        {
            if (doClone)
            {
                PageHeader = source.m_PageHeader != null ? source.m_PageHeader.Clone() : null;
                PageFooter = source.m_PageFooter != null ? source.m_PageFooter.Clone() : null;
                Watermark = source.m_Watermark != null ? source.m_Watermark.Clone() : null;
                Overlay = source.m_Overlay != null ? source.m_Overlay.Clone() : null;
            }
            else if (deepClone)
            {
                PageHeader = source.m_PageHeader;
                PageFooter = source.m_PageFooter;
                Watermark = source.m_Watermark;
                Overlay = source.m_Overlay;
            }
            else
            {
                SetPageHeaderInternal(source.m_PageHeader);
                SetPageFooterInternal(source.m_PageFooter);
                SetWatermarkInternal(source.m_Watermark);
                SetOverlayInternal(source.m_Overlay);
            }
            // Page settings are always cloned when present, whichever branch ran above, so the two
            // layouts never share one settings object.
            PageSettings = source.m_PageSettings != null ? source.PageSettings.Clone() : null;
            if (source.HasColumns)
            {
                // The Columns getter creates the collection if needed; each column is cloned so
                // later edits to one layout do not touch the other.
                Columns.Clear();
                foreach (PageColumnDef col in source.Columns)
                {
                    Columns.Add(col.Clone());
                }
            }
            else
            {
                // With no source columns the field is dropped, not cleared, so HasColumns and
                // IsEmpty see the same state as in the source.
                m_Columns = null;
            }
        }

        /// <summary>
        /// Overlays the non-null parts of parent onto this layout without cloning, so afterwards
        /// both layouts reference the same render objects, settings and columns. Null parts of
        /// parent leave this layout's values in place, and a null parent does nothing.
        /// </summary>
        internal void MergeFrom(PageLayout parent)
        {
            if (parent == null)
                return;

            // The reference comparison skips reassigning an object already in place. The internal
            // setter is used because the shared object already has an owner, which the public
            // setter would reject.
            if (parent.PageFooter != null && (object)PageFooter != (object)parent.PageFooter)
                SetPageFooterInternal(parent.PageFooter);
            if (parent.PageHeader != null && (object)PageHeader != (object)parent.PageHeader)
                SetPageHeaderInternal(parent.PageHeader);
            if (parent.Watermark != null && (object)Watermark != (object)parent.Watermark)
                SetWatermarkInternal(parent.Watermark);
            if (parent.Overlay != null && (object)Overlay != (object)parent.Overlay)
                SetOverlayInternal(parent.Overlay);

            if (parent.PageSettings != null)
                PageSettings = parent.PageSettings;

            if (parent.HasColumns)
            {
                Columns.Clear();
                foreach (PageColumnDef col in parent.Columns)
                {
                    // Columns are added as the same instances, not clones, and they replace any
                    // columns this layout had.
                    Columns.Add(col);
                }
            }
        }

        /// <summary>
        /// True when nothing is set. A columns collection that exists but has no items still counts
        /// as empty.
        /// </summary>
        internal bool IsEmpty()
        {
            return
                m_PageHeader == null && m_PageFooter == null &&
                m_Watermark == null && m_Overlay == null &&
                m_PageSettings == null && !HasColumns;
        }

        /// <summary>
        /// Page settings are compared by value through C1PageSettings.Compare, while render objects
        /// must be the very same instances. Columns matter only when at least one side has any; two
        /// layouts without columns are equivalent whether or not their collections were ever
        /// created.
        /// </summary>
        internal bool IsEquivalentTo(PageLayout other)
        {
            if (other == null)
                return false;

            if (!C1PageSettings.Compare(PageSettings, other.PageSettings))
                return false;
            if ((m_Overlay != other.m_Overlay) || (m_Watermark != other.m_Watermark) ||
                (m_PageHeader != other.m_PageHeader) || (m_PageFooter != other.m_PageFooter))
            {
                return false;
            }
            if (HasColumns != other.HasColumns)
                return false;
            if (HasColumns)
            {
                return Columns.Compare(other.Columns);
            }
            return true;
        }

        /// <summary>
        /// Counts each non-null render slot as one plus the objects it owns. For example, a header
        /// owning 3 objects and a footer owning none give 1 + 3 + 1 + 0 = 5.
        /// </summary>
        internal int CountOwnedObjects()
        {
            int count = 0;
            if (m_PageFooter != null)
                count += 1 + m_PageFooter.GetOwnedObjectCount();
            if (m_PageHeader != null)
                count += 1 + m_PageHeader.GetOwnedObjectCount();
            if (m_Watermark != null)
                count += 1 + m_Watermark.GetOwnedObjectCount();
            if (m_Overlay != null)
                count += 1 + m_Overlay.GetOwnedObjectCount();

            return count;
        }

        /// <summary>
        /// Unchecked assignment used by copying, merging and attaching. It sets the object's native
        /// owner to the document, and its Owner to the document's header owner, or to null while
        /// detached. The previous object's Owner is not released here; the public setter does that.
        /// </summary>
        internal void SetPageHeaderInternal(RenderObject obj)
        {
            m_PageHeader = obj;
            if (m_PageHeader != null)
            {
                m_PageHeader.NS_SetOwner(m_Document);
                if (m_Document != null)
                    m_PageHeader.Owner = m_Document.HeaderOwner;
                else
                    m_PageHeader.Owner = null;
            }
        }

        /// <summary>
        /// Same as SetPageHeaderInternal, but for the footer, using the document's footer owner.
        /// </summary>
        internal void SetPageFooterInternal(RenderObject obj)
        {
            m_PageFooter = obj;
            if (m_PageFooter != null)
            {
                m_PageFooter.NS_SetOwner(m_Document);
                if (m_Document != null)
                    m_PageFooter.Owner = m_Document.FooterOwner;
                else
                    m_PageFooter.Owner = null;
            }
        }

        /// <summary>
        /// Same as SetPageHeaderInternal, but for the watermark, using the document's watermark
        /// owner. The watermark-specific check runs only in the public setter.
        /// </summary>
        internal void SetWatermarkInternal(RenderObject obj)
        {
            m_Watermark = obj;
            if (m_Watermark != null)
            {
                m_Watermark.NS_SetOwner(m_Document);
                if (m_Document != null)
                    m_Watermark.Owner = m_Document.WatermarkOwner;
                else
                    m_Watermark.Owner = null;
            }
        }

        /// <summary>
        /// Same as SetPageHeaderInternal, but for the overlay, using the document's overlay owner.
        /// The overlay-specific check runs only in the public setter.
        /// </summary>
        internal void SetOverlayInternal(RenderObject obj)
        {
            m_Overlay = obj;
            if (m_Overlay != null)
            {
                m_Overlay.NS_SetOwner(m_Document);
                if (m_Document != null)
                    m_Overlay.Owner = m_Document.OverlayOwner;
                else
                    m_Overlay.Owner = null;
            }
        }

        /// <summary>
        /// Called with a document when the layout enters a DocumentPageLayouts slot, and with null
        /// when it leaves one. The document is stored first so that the four internal setters below
        /// pick up its owners, or null ones.
        /// </summary>
        internal void AttachToDocument(C1PrintDocument doc)
        {
            m_Document = doc;
            SetPageHeaderInternal(m_PageHeader);
            SetPageFooterInternal(m_PageFooter);
            SetWatermarkInternal(m_Watermark);
            SetOverlayInternal(m_Overlay);
        }

        /// <summary>
        /// Indicates whether the current page layout and the given one have any pointers to non-null objects in common.
        /// </summary>
        internal bool SharesObjectWith(PageLayout other)
        {
            // A null other shares nothing.
            if (other == null)
                return false;

            // Render objects count only when the same non-null instance appears in the same slot
            // of both layouts; an object sitting in different slots is not detected here.
            if (PageHeader != null && PageHeader == other.PageHeader)
                return true;
            if (PageFooter != null && PageFooter == other.PageFooter)
                return true;
            if (Overlay != null && Overlay == other.Overlay)
                return true;
            if (Watermark != null && Watermark == other.Watermark)
                return true;

            // Page settings take part through C1PageSettings.Compare, not by identity.
            if (C1PageSettings.Compare(PageSettings, other.PageSettings))
                return true;

            // Columns count only when both layouts have some and the collections compare equal.
            if (HasColumns && other.HasColumns && Columns.Compare(other.Columns))
                return true;

            return false;
        }

        /// <summary>
        /// Passes deepClone as CopyFrom's doClone argument. When true, the copy gets cloned render
        /// objects; when false, it shares them through the unchecked internal setters. Settings and
        /// columns are cloned in both cases.
        /// </summary>
        internal PageLayout CloneInternal(bool deepClone)
        {
            PageLayout clonedPageLayout = new PageLayout();
            clonedPageLayout.CopyFrom(this, false, deepClone);
            return clonedPageLayout;
        }

        /// <summary>
        /// Clones the render objects, settings and columns; the clone starts detached, with no
        /// document.
        /// </summary>
        public PageLayout Clone()
        {
            return CloneInternal(true);
        }

        /// <summary>
        /// Uses CopyFrom's cloning branch, so this layout gets its own clones. Because these go
        /// through the public setters, the old render objects lose their Owner first.
        /// </summary>
        public void AssignFrom(PageLayout source)
        {
            CopyFrom(source, true, true);
        }

        /// <summary>
        /// Goes through the setters so the old render objects have their Owner released and the old
        /// settings lose their back-link; the columns are dropped outright.
        /// </summary>
        public void Clear()
        {
            PageHeader = null;
            PageFooter = null;
            Watermark = null;
            Overlay = null;
            PageSettings = null;
            m_Columns = null;
        }

        /// <summary>
        /// Gets <see cref="C1.FenleVel.C1PrintDocument"/> that owns the page layout.
        /// </summary>
        [Browsable(false)]
        public C1PrintDocument Document
        {
            // Null until AttachToDocument runs with a document, and set back to null when the
            // layout is removed from its slot.
            get { return m_Document; }
        }

        /// <summary>
        /// Works out the slot by reference lookup in the owning document. The checks run in a fixed
        /// order, starting with Default, so the first matching slot wins. A detached layout, or one
        /// the document no longer holds, reports None.
        /// </summary>
        [Browsable(false)]
        public PageLayoutKindEnum Kind
        {
            get
            {
                if (m_Document == null)
                    return PageLayoutKindEnum.None;
                if (m_Document.PageLayouts.Default == this)
                    return PageLayoutKindEnum.Default;
                if (m_Document.PageLayouts.EvenPages == this)
                    return PageLayoutKindEnum.EvenPages;
                if (m_Document.PageLayouts.FirstPage == this)
                    return PageLayoutKindEnum.FirstPage;
                if (m_Document.PageLayouts.LastPage == this)
                    return PageLayoutKindEnum.LastPage;
                if (m_Document.PageLayouts.OddPages == this)
                    return PageLayoutKindEnum.OddPages;
                return PageLayoutKindEnum.None;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1.FenleVel.C1PageSettings"/> associated with the current page layout.
        /// </summary>
        [XmlElement("PageSettings")]
        [Editor("C1.FenleVel.Design.C1PageSettingsEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(UITypeEditor))]
        [C1Description("PageLayout.PageSettings", "C1PageSettings associated with the current page layout.")]
        public C1PageSettings PageSettings
        {
            // Unlinks the outgoing settings before storing the new ones, so a settings object is
            // back-linked to at most one layout through this setter.
            get { return m_PageSettings; }
            set
            {
                if (m_PageSettings != null)
                    m_PageSettings.SetPageLayout(null);
                m_PageSettings = value;
                if (m_PageSettings != null)
                    m_PageSettings.SetPageLayout(this);
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1.FenleVel.RenderObject"/> associated with this page layout that will be rendered as the page header.
        /// </summary>
        [C1ReferenceDest]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RenderObject PageHeader
        {
            // Runs the hierarchy check first, so an invalid value throws before anything changes.
            // It then releases the outgoing header's Owner and assigns the new one through the
            // internal setter.
            get { return m_PageHeader; }
            set
            {
                NS_CheckObjectHierarchy(m_PageHeader, value);
                if (m_PageHeader != null)
                    m_PageHeader.Owner = null;
                SetPageHeaderInternal(value);
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1.FenleVel.RenderObject"/> associated with this page layout that will be rendered as the page footer.
        /// </summary>
        [C1ReferenceDest]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RenderObject PageFooter
        {
            // Same order as the header setter: check, release the old Owner, then assign.
            get { return m_PageFooter; }
            set
            {
                NS_CheckObjectHierarchy(m_PageFooter, value);
                if (m_PageFooter != null)
                    m_PageFooter.Owner = null;
                SetPageFooterInternal(value);
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1.FenleVel.RenderObject"/> associated with this page layout that will be rendered as the watermark.
        /// </summary>
        [C1ReferenceDest]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RenderObject Watermark
        {
            // After the usual check, release and assignment, the new watermark runs its own
            // watermark check, which sees the owner already set.
            get { return m_Watermark; }
            set
            {
                NS_CheckObjectHierarchy(m_Watermark, value);
                if (m_Watermark != null)
                    m_Watermark.Owner = null;
                SetWatermarkInternal(value);
                if (m_Watermark != null)
                    m_Watermark.NS_CheckAndSetWatermark();
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1.FenleVel.RenderObject"/> associated with this page layout that will be rendered as the overlay.
        /// </summary>
        [C1ReferenceDest]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RenderObject Overlay
        {
            // After the usual check, release and assignment, the new overlay runs its own overlay
            // check, which sees the owner already set.
            get { return m_Overlay; }
            set
            {
                NS_CheckObjectHierarchy(m_Overlay, value);
                if (m_Overlay != null)
                    m_Overlay.Owner = null;
                SetOverlayInternal(value);
                if (m_Overlay != null)
                    m_Overlay.NS_CheckAndSetOverlay();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the page layout has columns defined.
        /// </summary>
        [Browsable(false)]
        public bool HasColumns
        {
            // Does not create the collection, unlike the Columns getter, so it is safe to call
            // when checking for columns.
            get { return m_Columns != null && m_Columns.Count > 0; }
        }

        /// <summary>
        /// Gets the collection of columns associated with the current page layout.
        /// </summary>
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("PageLayout.Columns", "The collection of columns associated with the current page layout.")]
        public PageColumnDefCollection Columns
        {
            // Reading this property creates an empty collection on first use; HasColumns still
            // reports false until an item is added.
            get
            {
                if (m_Columns == null)
                    m_Columns = new PageColumnDefCollection();
                return m_Columns;
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Returns the same deep copy as the public Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion ICloneable Members

        #region IC1NativeSerializable Members

        void IC1NativeSerializable.Serialize(NativeWriter serializationHelper)
        {
            NS_Serialize(serializationHelper);
        }

        void IC1NativeSerializable.Deserialize(NativeReader serializationHelper)
        {
            NS_Deserialize(serializationHelper);
        }

        #endregion IC1NativeSerializable Members
    }
    #endregion PageLayout

    #region DocumentPageLayouts

    [C1ClassSerialization(true)]
    public partial class DocumentPageLayouts : IEnumerable, IC1NativeSerializable
    {
        /// <summary>
        /// Holds up to five page layouts for one document, together with flags for headers and
        /// footers on the first and last pages. Each slot setter validates the incoming layout
        /// against the other slots and attaches or detaches the layouts.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int FirstPageKey = 1;
        /// <summary>
        /// These defaults are shared by the field initializers, the DefaultValue attributes and
        /// NS_Serialize.
        /// </summary>
        internal const bool DefaultPrintFooterOnFirst = true;
        internal const bool DefaultPrintHeaderOnFirst = true;
        internal const bool DefaultPrintFooterOnLast = true;
        internal const bool DefaultPrintHeaderOnLast = true;
        internal const bool DefaultSuppressEmptyLast = false;

        /// <summary>
        /// Property keys shared by NS_Serialize and NS_DeserializeProp; the numbers identify values
        /// in data that is already stored.
        /// </summary>
        private const int SERP_FIRSTPAGE = 1;
        private const int SERP_EVENPAGES = 2;
        private const int SERP_ODDPAGES = 3;
        private const int SERP_LASTPAGE = 4;
        private const int SERP_DEFAULT = 5;
        private const int SERP_PRINTFOOTERONFIRSTPAGE = 6;
        private const int SERP_PRINTHEADERONFIRSTPAGE = 7;
        private const int SERP_PRINTFOOTERONLASTPAGE = 8;
        private const int SERP_PRINTHEADERONLASTPAGE = 9;
        private const int SERP_SUPPRESSEMPTYLASTPAGE = 10;

        /// <summary>
        /// Owning document, passed to each layout's AttachToDocument as it enters a slot.
        /// </summary>
        private C1PrintDocument m_Document;
        private PageLayout m_FirstPage;
        private PageLayout m_EvenPages;
        private PageLayout m_OddPages;
        private PageLayout m_LastPage;
        private PageLayout m_Default;
        private bool m_PrintFooterOnFirstPage = DefaultPrintFooterOnFirst;
        private bool m_PrintHeaderOnFirstPage = DefaultPrintHeaderOnFirst;
        private bool m_PrintFooterOnLastPage = DefaultPrintFooterOnLast;
        private bool m_PrintHeaderOnLastPage = DefaultPrintHeaderOnLast;

        private bool m_SuppressEmptyLastPage = DefaultSuppressEmptyLast;

        /// <summary>
        /// Clears the four optional slots through their setters, which accept null without checks.
        /// It then installs a fresh default layout, which the Default setter gives page settings
        /// and attaches to the owner.
        /// </summary>
        public DocumentPageLayouts(C1PrintDocument owner)
            : base()
        {
            m_Document = owner;

            FirstPage = null;
            EvenPages = null;
            OddPages = null;
            LastPage = null;
            Default = new PageLayout();
        }

        #region IC1NativeSerializer Members

        /// <summary>
        /// Writes the five layout slots, then the five flags. Each flag is passed with its default
        /// value.
        /// </summary>
        internal virtual void NS_Serialize(NativeWriter helper)
        {
            helper.NS_WriteObject(SERP_FIRSTPAGE, m_FirstPage, false, false);
            helper.NS_WriteObject(SERP_EVENPAGES, m_EvenPages, false, false);
            helper.NS_WriteObject(SERP_ODDPAGES, m_OddPages, false, false);
            helper.NS_WriteObject(SERP_LASTPAGE, m_LastPage, false, false);
            helper.NS_WriteObject(SERP_DEFAULT, m_Default, false, false);
            helper.NS_WriteBool(SERP_PRINTFOOTERONFIRSTPAGE, m_PrintFooterOnFirstPage, DefaultPrintFooterOnFirst);
            helper.NS_WriteBool(SERP_PRINTHEADERONFIRSTPAGE, m_PrintHeaderOnFirstPage, DefaultPrintHeaderOnFirst);
            helper.NS_WriteBool(SERP_PRINTFOOTERONLASTPAGE, m_PrintFooterOnLastPage, DefaultPrintFooterOnLast);
            helper.NS_WriteBool(SERP_PRINTHEADERONLASTPAGE, m_PrintHeaderOnLastPage, DefaultPrintHeaderOnLast);
            helper.NS_WriteBool(SERP_SUPPRESSEMPTYLASTPAGE, m_SuppressEmptyLastPage, DefaultSuppressEmptyLast);
        }

        /// <summary>
        /// Loops until no property is left, dispatching each key separately.
        /// </summary>
        internal virtual void NS_Deserialize(NativeReader helper)
        {
            while (helper.NS_ReadProp())
            {
                NS_DeserializeProp(helper);
            }
        }

        /// <summary>
        /// Layouts are assigned through the slot setters, so each one read is validated and
        /// attached to this document exactly as if a caller had set it. Flags are stored directly.
        /// </summary>
        internal virtual void NS_DeserializeProp(NativeReader helper)
        {
            switch (helper.NS_PropKey)
            {
                case SERP_FIRSTPAGE:
                    FirstPage = (PageLayout)helper.NS_ReadObject(m_FirstPage, null, typeof(PageLayout));
                    break;

                case SERP_EVENPAGES:
                    EvenPages = (PageLayout)helper.NS_ReadObject(m_EvenPages, null, typeof(PageLayout));
                    break;

                case SERP_ODDPAGES:
                    OddPages = (PageLayout)helper.NS_ReadObject(m_OddPages, null, typeof(PageLayout));
                    break;

                case SERP_LASTPAGE:
                    LastPage = (PageLayout)helper.NS_ReadObject(m_LastPage, null, typeof(PageLayout));
                    break;

                case SERP_DEFAULT:
                    // Through the Default setter, a default layout read without page settings
                    // receives some before it is attached.
                    Default = (PageLayout)helper.NS_ReadObject(m_Default, null, typeof(PageLayout));
                    break;

                case SERP_PRINTFOOTERONFIRSTPAGE:
                    m_PrintFooterOnFirstPage = helper.NS_ReadBool();
                    break;

                case SERP_PRINTHEADERONFIRSTPAGE:
                    m_PrintHeaderOnFirstPage = helper.NS_ReadBool();
                    break;

                case SERP_PRINTFOOTERONLASTPAGE:
                    m_PrintFooterOnLastPage = helper.NS_ReadBool();
                    break;

                case SERP_PRINTHEADERONLASTPAGE:
                    m_PrintHeaderOnLastPage = helper.NS_ReadBool();
                    break;

                case SERP_SUPPRESSEMPTYLASTPAGE:
                    m_SuppressEmptyLastPage = helper.NS_ReadBool();
                    break;
            }
        }

        #endregion IC1NativeSerializer Members

        /// <summary>
        /// Runs before a layout is stored in the slot named by current; a null layout passes.
        /// First, any render object already tied to a different document is rejected. Then, for
        /// every other slot that holds a layout, the call throws if any of the incoming layout's
        /// render objects is the same instance as any of that layout's four objects.
        /// </summary>
        private void NS_CheckPageLayout(PageLayout pageLayout, PageLayoutKindEnum current)
        {
            if (pageLayout == null)
                return;
            if (pageLayout.PageHeader != null && pageLayout.PageHeader.Document != null && pageLayout.PageHeader.Document != m_Document ||
                pageLayout.PageFooter != null && pageLayout.PageFooter.Document != null && pageLayout.PageFooter.Document != m_Document ||
                pageLayout.Overlay != null && pageLayout.Overlay.Document != null && pageLayout.Overlay.Document != m_Document ||
                pageLayout.Watermark != null && pageLayout.Watermark.Document != null && pageLayout.Watermark.Document != m_Document)
            {
                throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
            }
            // Check objects hierarchy
            foreach (PageLayoutKindEnum k in (PageLayoutKindEnum[])Enum.GetValues(typeof(PageLayoutKindEnum)))
            {
                // The target slot itself is skipped, so a layout is not compared against the one
                // it is replacing.
                if (k == current)
                    continue;
                // Kinds the indexer does not map, such as None, return null and are skipped.
                PageLayout pl = this[k];
                if (pl == null)
                    continue;
                if (pageLayout.PageHeader != null)
                {
                    if (pageLayout.PageHeader == pl.PageHeader || pageLayout.PageHeader == pl.PageFooter ||
                        pageLayout.PageHeader == pl.Overlay || pageLayout.PageHeader == pl.Watermark)
                        throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
                }
                if (pageLayout.PageFooter != null)
                {
                    if (pageLayout.PageFooter == pl.PageHeader || pageLayout.PageFooter == pl.PageFooter ||
                        pageLayout.PageFooter == pl.Overlay || pageLayout.PageFooter == pl.Watermark)
                        throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
                }
                if (pageLayout.Overlay != null)
                {
                    if (pageLayout.Overlay == pl.PageHeader || pageLayout.Overlay == pl.PageFooter ||
                        pageLayout.Overlay == pl.Overlay || pageLayout.Overlay == pl.Watermark)
                        throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
                }
                if (pageLayout.Watermark != null)
                {
                    if (pageLayout.Watermark == pl.PageHeader || pageLayout.Watermark == pl.PageFooter ||
                        pageLayout.Watermark == pl.Overlay || pageLayout.Watermark == pl.Watermark)
                        throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
                }
            }
        }

        /// <summary>
        /// Sums PageLayout.CountOwnedObjects over the five slots; empty slots add nothing.
        /// </summary>
        internal int CountOwnedObjects()
        {
            int cnt = 0;
            if (m_FirstPage != null)
                cnt += m_FirstPage.CountOwnedObjects();
            if (m_EvenPages != null)
                cnt += m_EvenPages.CountOwnedObjects();
            if (m_OddPages != null)
                cnt += m_OddPages.CountOwnedObjects();
            if (m_Default != null)
                cnt += m_Default.CountOwnedObjects();
            if (m_LastPage != null)
                cnt += m_LastPage.CountOwnedObjects();

            return cnt;
        }

        /// <summary>
        /// Clears all defined page layouts and initializes <see cref="DocumentPageLayouts.Default" />.
        /// </summary>
        public void Clear()
        {
            // The flags go back to their defaults, the four optional slots are emptied without
            // detaching their layouts, and a new default layout replaces the old one through its
            // setter.
            m_PrintFooterOnFirstPage = DefaultPrintFooterOnFirst;
            m_PrintHeaderOnFirstPage = DefaultPrintHeaderOnFirst;
            m_PrintFooterOnLastPage = DefaultPrintFooterOnFirst;
            m_PrintHeaderOnLastPage = DefaultPrintHeaderOnFirst;
            m_SuppressEmptyLastPage = false;

            m_FirstPage = null;
            m_EvenPages = null;
            m_OddPages = null;
            m_LastPage = null;
            Default = new PageLayout();
        }

        /// <summary>
        /// Gets the <see cref="C1.FenleVel.C1PrintDocument">C1PrintDocument</see> object owning this <see cref="C1.FenleVel.DocumentPageLayouts">DocumentPageLayouts</see> collection.
        /// </summary>
        [Browsable(false)]
        public C1PrintDocument Owner
        {
            // Fixed at construction; every layout placed in a slot is attached to this document.
            get { return m_Document; }
        }

        /// <summary>
        /// Gets <see cref="C1.FenleVel.PageLayout">PageLayout</see> object corresponding to the given <see cref="C1.FenleVel.PageLayoutKindEnum">PageLayoutKindEnum</see> enumeration value. 
        /// </summary>
        public PageLayout this[PageLayoutKindEnum kind]
        {
            // Maps a kind to its slot. Kinds with no slot, including None, give null.
            get
            {
                switch (kind)
                {
                    case PageLayoutKindEnum.Default:
                        return m_Default;

                    case PageLayoutKindEnum.EvenPages:
                        return m_EvenPages;

                    case PageLayoutKindEnum.FirstPage:
                        return m_FirstPage;

                    case PageLayoutKindEnum.LastPage:
                        return m_LastPage;

                    case PageLayoutKindEnum.OddPages:
                        return m_OddPages;

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1.FenleVel.PageLayout">PageLayout</see> used for the first page of the current document.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DefaultValue((string)null)]
        [C1OpenXmlSerialization("documentpagelayouts/firstpage.xml")]
        [Editor("C1.FenleVel.Design.PageLayoutEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(UITypeEditor))]
        [C1Description("PageLayout.FirstPage", "Layout used for the first page of the current document.")]
        public PageLayout FirstPage
        {
            // Validates the incoming layout against the other slots, detaches the outgoing layout,
            // stores the new one and attaches it. If validation throws, the old layout stays
            // attached.
            get { return m_FirstPage; }
            set
            {
                NS_CheckPageLayout(value, PageLayoutKindEnum.FirstPage);

                if (m_FirstPage != null)
                    m_FirstPage.AttachToDocument(null);
                m_FirstPage = value;
                if (m_FirstPage != null)
                    m_FirstPage.AttachToDocument(m_Document);
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1.FenleVel.PageLayout">PageLayout</see> used for the last page of the current document.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DefaultValue((string)null)]
        [C1OpenXmlSerialization("documentpagelayouts/lastpage.xml")]
        [Editor("C1.FenleVel.Design.PageLayoutEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(UITypeEditor))]
        [C1Description("PageLayout.LastPage", "Layout used for the last page of the current document.")]
        public PageLayout LastPage
        {
            // Same order as FirstPage: validate, detach the old layout, store, attach.
            get { return m_LastPage; }
            set
            {
                NS_CheckPageLayout(value, PageLayoutKindEnum.LastPage);

                if (m_LastPage != null)
                    m_LastPage.AttachToDocument(null);
                m_LastPage = value;
                if (m_LastPage != null)
                    m_LastPage.AttachToDocument(m_Document);
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1.FenleVel.PageLayout">PageLayout</see> used for even pages of the current document.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DefaultValue((string)null)]
        [C1OpenXmlSerialization("documentpagelayouts/evenpages.xml")]
        [Editor("C1.FenleVel.Design.PageLayoutEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(UITypeEditor))]
        [C1Description("PageLayout.EvenPages", "Layout used for even pages of the current document.")]
        public PageLayout EvenPages
        {
            // Same order as FirstPage: validate, detach the old layout, store, attach.
            get { return m_EvenPages; }
            set
            {
                NS_CheckPageLayout(value, PageLayoutKindEnum.EvenPages);

                if (m_EvenPages != null)
                    m_EvenPages.AttachToDocument(null);
                m_EvenPages = value;
                if (m_EvenPages != null)
                    m_EvenPages.AttachToDocument(m_Document);
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1.FenleVel.PageLayout">PageLayout</see> used for odd pages of the current document.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DefaultValue((string)null)]
        [C1OpenXmlSerialization("documentpagelayouts/oddpages.xml")]
        [Editor("C1.FenleVel.Design.PageLayoutEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(UITypeEditor))]
        [C1Description("PageLayout.OddPages", "Layout used for odd pages of the current document.")]
        public PageLayout OddPages
        {
            // Same order as FirstPage: validate, detach the old layout, store, attach.
            get { return m_OddPages; }
            set
            {
                NS_CheckPageLayout(value, PageLayoutKindEnum.OddPages);

                if (m_OddPages != null)
                    m_OddPages.AttachToDocument(null);
                m_OddPages = value;
                if (m_OddPages != null)
                    m_OddPages.AttachToDocument(m_Document);
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1.FenleVel.PageLayout">PageLayout</see> used for layout purposes if all other page layouts are <see langword="null" />, or the current page number is not within any defined range (when <see cref="C1.FenleVel.C1PrintDocument.UsePageRanges">C1PrintDocument.UsePageRanges</see> is <see langword="true" />).
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DefaultValue((string)null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1OpenXmlSerialization("documentpagelayouts/default.xml")]
        [Editor("C1.FenleVel.Design.PageLayoutEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(UITypeEditor))]
        [C1Description("PageLayout.Default", "Default layout for the current document.")]
        public PageLayout Default
        {
            // Same checks and detach/attach as the other slots, plus a guarantee that the default
            // layout always has page settings once stored.
            get { return m_Default; }
            set
            {
                NS_CheckPageLayout(value, PageLayoutKindEnum.Default);

                if (m_Default != null)
                    m_Default.AttachToDocument(null);
                m_Default = value;
                if (m_Default != null)
                {
                    if (m_Default.PageSettings == null)
                    {
                        // While the document is creating a clone, plain new settings are used
                        // instead of the default settings factory.
                        if (m_Document != null && m_Document.IsCreatingClone)
                            m_Default.PageSettings = new C1PageSettings();
                        else
                            m_Default.PageSettings = C1PageSettings.CreateDefaultPageSettings();
                    }
                    m_Default.AttachToDocument(m_Document);
                }
            }
        }

        /// <summary>
        /// Indicates whether page header should be printed on the first page of the document.
        /// When this property is <see langword="false"/>, page header is printed starting from the second page.
        /// </summary>
        [XmlAttribute("PrintHeaderOnFirstPage")]
        [DefaultValue(DefaultPrintHeaderOnFirst)]
        [C1Description("PageLayout.PrintHeaderOnFirstPage", "Indicates whether page header should print on the first page of the document.")]
        public bool PrintHeaderOnFirstPage
        {
            // Plain stored flag with no validation; it is persisted under its own key.
            get { return m_PrintHeaderOnFirstPage; }
            set { m_PrintHeaderOnFirstPage = value; }
        }

        /// <summary>
        /// Indicates whether page footer should be printed on the first page of the document.
        /// When this property is <see langword="false"/>, page footer is printed starting from the second page.
        /// </summary>
        [XmlAttribute("PrintFooterOnFirstPage")]
        [DefaultValue(DefaultPrintFooterOnFirst)]
        [C1Description("PageLayout.PrintFooterOnFirstPage", "Indicates whether page footer should print on the first page of the document.")]
        public bool PrintFooterOnFirstPage
        {
            // Plain stored flag with no validation; it is persisted under its own key.
            get { return m_PrintFooterOnFirstPage; }
            set { m_PrintFooterOnFirstPage = value; }
        }

        /// <summary>
        /// Indicates whether page header should be printed on the last page of the document.
        /// When this property is <see langword="false"/>, page header is not printed starting from the last page.
        /// </summary>
        [XmlAttribute("PrintHeaderOnLastPage")]
        [DefaultValue(DefaultPrintHeaderOnLast)]
        [C1Description("PageLayout.PrintHeaderOnLastPage", "Indicates whether page header should print on the last page of the document.")]
        public bool PrintHeaderOnLastPage
        {
            // Plain stored flag with no validation; it is persisted under its own key.
            get { return m_PrintHeaderOnLastPage; }
            set { m_PrintHeaderOnLastPage = value; }
        }

        /// <summary>
        /// Indicates whether page footer should be printed on the last page of the document.
        /// When this property is <see langword="false"/>, page footer is not printed starting from the last page.
        /// </summary>
        [XmlAttribute("PrintFooterOnLastPage")]
        [DefaultValue(DefaultPrintFooterOnLast)]
        [C1Description("PageLayout.PrintFooterOnLastPage", "Indicates whether page footer should print on the last page of the document.")]
        public bool PrintFooterOnLastPage
        {
            // Plain stored flag with no validation; it is persisted under its own key.
            get { return m_PrintFooterOnLastPage; }
            set { m_PrintFooterOnLastPage = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to suppress adding an empty page at the end of the document if the last object contains a page break after itself.
        /// The default value is <c>false</c>.
        /// </summary>
        [XmlAttribute("SuppressEmptyLastPage")]
        [DefaultValue(DefaultSuppressEmptyLast)]
        [C1Description("PageLayout.SuppressEmptyLastPage", "Indicates whether to suppress adding an empty page at the end of the document if the last object contains a page break after itself.")]
        public bool SuppressEmptyLastPage
        {
            // Plain stored flag, which defaults to false and is persisted under its own key.
            get { return m_SuppressEmptyLastPage; }
            set { m_SuppressEmptyLastPage = value; }
        }

        #region IEnumerable Members

        /// <summary>
        /// Enumerates only the non-null slots, walking the enum's numeric values upward until
        /// OddPages.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new PageLayoutEnumerator(this);
        }

        private class PageLayoutEnumerator : IEnumerator
        {
            /// <summary>
            /// Kind of the slot the enumerator currently points at; Current looks the layout up by
            /// this kind each time it is read.
            /// </summary>
            public PageLayoutKindEnum CurrentKind;
            public DocumentPageLayouts Layouts;

            public PageLayoutEnumerator(DocumentPageLayouts owner)
                : base()
            {
                Layouts = owner;
            }

            /// <summary>
            /// Returns null at once when already on OddPages. Otherwise it steps current up one
            /// enum value at a time, skipping null slots and kinds the indexer does not map, until
            /// it finds a layout or reaches OddPages. The return value is null only when nothing
            /// non-null was found on the way.
            /// </summary>
            private PageLayout IncCurrent(ref PageLayoutKindEnum current)
            {
                if (current == PageLayoutKindEnum.OddPages)
                    return null;
                PageLayout pl = null;
                PageLayout pl1;
                do
                {
                    // Relies on the enum's numeric order, with OddPages as the last kind visited.
                    current = current + 1;
                    pl1 = Layouts[current];
                    pl = pl1;
                }
                while (pl1 == null && current != PageLayoutKindEnum.OddPages);
                return pl;
            }

            #region IEnumerator Members

            public object Current
            {
                get
                {
                    // Looks the layout up again rather than caching it, so replacing a slot during
                    // enumeration changes what Current returns.
                    return Layouts[CurrentKind];
                }
            }

            public bool MoveNext()
            {
                // Advances CurrentKind and reports whether a non-null layout was found.
                return IncCurrent(ref CurrentKind) != null;
            }

            public void Reset()
            {
                // After the step below, CurrentKind sits on the first non-null kind after None, so
                // the following MoveNext moves on from that kind.
                CurrentKind = PageLayoutKindEnum.None;
                IncCurrent(ref CurrentKind);
            }

            #endregion IEnumerator Members
        }

        #endregion IEnumerable Members

        #region IC1NativeSerializable Members

        void IC1NativeSerializable.Serialize(NativeWriter serializationHelper)
        {
            NS_Serialize(serializationHelper);
        }

        void IC1NativeSerializable.Deserialize(NativeReader serializationHelper)
        {
            NS_Deserialize(serializationHelper);
        }

        #endregion IC1NativeSerializable Members

        /// <summary>
        /// Disposes the four render objects of one layout; a null layout or empty slots are
        /// skipped. The references stay in the layout.
        /// </summary>
        private void DisposeRO(PageLayout pageLayout)
        {
            if (pageLayout != null)
            {
                if (pageLayout.PageHeader != null)
                    pageLayout.PageHeader.NS_Dispose();
                if (pageLayout.PageFooter != null)
                    pageLayout.PageFooter.NS_Dispose();
                if (pageLayout.Overlay != null)
                    pageLayout.Overlay.NS_Dispose();
                if (pageLayout.Watermark != null)
                    pageLayout.Watermark.NS_Dispose();
            }
        }

        /// <summary>
        /// Passes both flags to every non-null render object of one layout, so each object clears
        /// its own references.
        /// </summary>
        private void ClearROReferences(PageLayout pageLayout, bool cloneRO, bool cloneOwners)
        {
            if (pageLayout != null)
            {
                if (pageLayout.PageHeader != null)
                    pageLayout.PageHeader.NS_ClearReferences(cloneRO, cloneOwners);
                if (pageLayout.PageFooter != null)
                    pageLayout.PageFooter.NS_ClearReferences(cloneRO, cloneOwners);
                if (pageLayout.Overlay != null)
                    pageLayout.Overlay.NS_ClearReferences(cloneRO, cloneOwners);
                if (pageLayout.Watermark != null)
                    pageLayout.Watermark.NS_ClearReferences(cloneRO, cloneOwners);
            }
        }

        /// <summary>
        /// First lets every layout's render objects clear their references with the given flags,
        /// then disposes them all. The clearing runs before the dispose pass.
        /// </summary>
        internal void ApplyOptionsToAll(bool cloneRO, bool cloneOwners)
        {
            ClearROReferences(m_Default, cloneRO, cloneOwners);
            ClearROReferences(m_FirstPage, cloneRO, cloneOwners);
            ClearROReferences(m_EvenPages, cloneRO, cloneOwners);
            ClearROReferences(m_OddPages, cloneRO, cloneOwners);
            ClearROReferences(m_LastPage, cloneRO, cloneOwners);
            DisposeAllObjects();
        }

        /// <summary>
        /// Disposes the render objects of all five slots, starting with Default; the layouts stay
        /// in their slots.
        /// </summary>
        internal void DisposeAllObjects()
        {
            DisposeRO(m_Default);
            DisposeRO(m_FirstPage);
            DisposeRO(m_EvenPages);
            DisposeRO(m_OddPages);
            DisposeRO(m_LastPage);
        }
    }

    #endregion DocumentPageLayouts
}
