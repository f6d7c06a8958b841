/*
 * Keeps the page layouts of one C1PrintDocument: a default layout created at construction,
 * optional first, last, even and odd page layouts, and flags for header and footer printing on the
 * first and last pages and for suppressing an empty last page. Each layout is stored through its
 * property setter, which first runs CheckPageLayout and then moves document ownership from the old
 * layout to the new one. The kind indexer maps an enum value to its slot, and both the check and
 * the enumerator read the slots through it. The owner uses GetRenderObjectCount and
 * ClearGeneratedInfo to count and reset render objects across all five slots.
 */
using System;
using System.ComponentModel;
using System.Collections;
using C1.FenleVel.Serialization;
using System.Xml.Serialization;

namespace C1.FenleVel
{
    [C1ClassSerialization(true)]
    public class DocumentPageLayouts : IEnumerable
	{
		/// <summary>
		/// Initial flag values, shared with the DefaultValue attributes below so that designer and
		/// serializer treat a matching value as unchanged.
		/// </summary>
		internal const bool c_DefPrintHeaderOnLastPage = true;
		internal const bool c_DefPrintFooterOnLastPage = true;
		internal const bool c_DefPrintFooterOnFirstPage = true;
		internal const bool c_DefPrintHeaderOnFirstPage = true;
		internal const bool c_DefSuppressEmptyLastPage = false;

        #region private members
        /// <summary>
        /// Document that every layout assigned here is attached to through SetDocument and against
        /// which CheckPageLayout compares render object ownership.
        /// </summary>
        private C1PrintDocument _owner;

		private PageLayout _firstPage;
        private PageLayout _evenPages;
        private PageLayout _oddPages;
		private PageLayout _lastPage;
        private PageLayout _default;

		private bool _printFooterOnFirstPage = c_DefPrintFooterOnFirstPage;
		private bool _printHeaderOnFirstPage = c_DefPrintHeaderOnFirstPage;
		private bool _printFooterOnLastPage = c_DefPrintFooterOnLastPage;
		private bool _printHeaderOnLastPage = c_DefPrintHeaderOnLastPage;
		private bool _suppressEmptyLastPage = c_DefSuppressEmptyLastPage;


        /// <summary>
        /// Walks the slots by stepping the kind one integer value at a time and yields only kinds
        /// whose slot is non-null.
        /// </summary>
        private class Enumerator : IEnumerator
        {
            public PageLayoutKindEnum CurrentKind = PageLayoutKindEnum.None;
            public DocumentPageLayouts DocumentPageLayouts;

            public Enumerator(DocumentPageLayouts documentPageLayouts)
            {
                DocumentPageLayouts = documentPageLayouts;
            }

            /// <summary>
            /// Advances kind past empty slots and returns the first non-null layout found, or null
            /// once OddPages has been passed or reached with nothing. For example, from None with
            /// only Default set, the loop stops at Default; a second call keeps stepping and
            /// returns null at OddPages. Kinds the indexer does not know read as null and are
            /// skipped.
            /// </summary>
            private PageLayout GetNext(ref PageLayoutKindEnum kind)
            {
                if (kind == PageLayoutKindEnum.OddPages) return null;
                PageLayout f = null;
                do
                {
                    kind = (PageLayoutKindEnum)(((int)kind)+1);
                    PageLayout d = DocumentPageLayouts[kind];
                    f = d;
                } while (f == null && kind != PageLayoutKindEnum.OddPages );
                return f;
            }

            #region IEnumerator Members

            public object Current
            {
                // Reads the slot live, so a layout replaced during enumeration is seen; before the
                // first MoveNext the kind is None, for which the indexer returns null.
                get { return DocumentPageLayouts[CurrentKind]; }
            }

            public bool MoveNext()
            {
                return (GetNext(ref CurrentKind)!=null);
            }

            public void Reset()
            {
                // Rewinds to None and then advances once, so CurrentKind rests on the first
                // non-null kind rather than before it.
                CurrentKind = PageLayoutKindEnum.None;
                GetNext(ref CurrentKind);
            }

            #endregion
        }
        #endregion

        #region constructors

        /// <summary>
        /// Slots are assigned through the properties so that each goes through CheckPageLayout and
        /// SetDocument; Default gets a fresh layout, to which its setter adds page settings if it
        /// has none.
        /// </summary>
        public DocumentPageLayouts( C1PrintDocument owner )
        {
            _owner = owner;
			FirstPage = null;
			EvenPages = null;
			OddPages = null;
			LastPage = null;
			Default = new PageLayout();
        }

        /// <summary>
        /// Throws ArgumentException if the header, footer, overlay or watermark of the layout
        /// belongs to a different document, or if any of them is already a part of a layout in
        /// another slot. A null layout passes, so any slot can be cleared. The kind being assigned
        /// is skipped, so storing the same objects again in the same slot is accepted.
        /// </summary>
        private void CheckPageLayout(PageLayout pageLayout, PageLayoutKindEnum kind)
        {
            if( pageLayout == null )
            {
                return;
            }
            if( pageLayout.PageHeader != null && pageLayout.PageHeader.Document != null && pageLayout.PageHeader.Document != _owner )
            {
                throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
            }
            if( pageLayout.PageFooter != null && pageLayout.PageFooter.Document != null && pageLayout.PageFooter.Document != _owner )
            {
                throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
            }
            if( pageLayout.Overlay != null && pageLayout.Overlay.Document != null && pageLayout.Overlay.Document != _owner )
            {
                throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
            }
            if( pageLayout.Watermark != null && pageLayout.Watermark.Document != null && pageLayout.Watermark.Document != _owner )
            {
                throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
            }
            // Enum.GetValues also returns None, whose slot reads as null and is skipped by the
            // null test below.
            foreach( PageLayoutKindEnum k in Enum.GetValues(typeof(PageLayoutKindEnum)) )
            {
                if (k != kind )
                {
                    PageLayout pl = this[k];
                    if (pl != null)
                    {
                        if( pageLayout.PageHeader != null )
                        {
                            if( pageLayout.PageHeader == pl.PageHeader || pageLayout.PageHeader == pl.PageFooter
                                || pageLayout.PageHeader == pl.Overlay || pageLayout.PageHeader == pl.Watermark)
                            {                                
                                throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);                               
                            }
                        }
                        if( pageLayout.PageFooter != null )
                        {
                            if( pageLayout.PageFooter == pl.PageHeader || pageLayout.PageFooter == pl.PageFooter
                                || pageLayout.PageFooter == pl.Overlay || pageLayout.PageFooter == pl.Watermark)
                            {                                
                                throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);                                
                            }
                        }
                        if( pageLayout.Overlay != null )
                        {
                            if( pageLayout.Overlay == pl.PageHeader || pageLayout.Overlay == pl.PageFooter
                                || pageLayout.Overlay == pl.Overlay || pageLayout.Overlay == pl.Watermark)
                            {                                
                                throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);                               
                            }
                        }
                        if( pageLayout.Watermark != null )
                        {
                            if( pageLayout.Watermark == pl.PageHeader || pageLayout.Watermark == pl.PageFooter
                                || pageLayout.Watermark == pl.Overlay || pageLayout.Watermark == pl.Watermark)
                            {                                
                                throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
                            }
                        }
                    }
                }   
            }
        }
        #endregion

        /// <summary>
        /// Sums GetOwnedObjectCount over every non-null slot; with no layouts other than an empty
        /// default, the sum is whatever that default reports.
        /// </summary>
        internal int GetRenderObjectCount()
        {
            int c = 0;
            if (_firstPage != null) c += _firstPage.GetOwnedObjectCount();
            if (_evenPages != null) c += _evenPages.GetOwnedObjectCount();
            if (_oddPages != null) c += _oddPages.GetOwnedObjectCount();
            if (_default != null) c += _default.GetOwnedObjectCount();
            if (_lastPage != null) c += _lastPage.GetOwnedObjectCount();
            return c;
        }

        /// <summary>
        /// Returns the flags to their initial values and empties the optional slots, leaving a new
        /// default layout in place.
        /// </summary>
        public void Clear()
        {
            // Reset the flags
            _printFooterOnFirstPage = c_DefPrintFooterOnFirstPage;
            _printHeaderOnFirstPage = c_DefPrintHeaderOnFirstPage;
            _printFooterOnLastPage = c_DefPrintFooterOnLastPage;
            _printHeaderOnLastPage = c_DefPrintHeaderOnLastPage;
            _suppressEmptyLastPage = c_DefSuppressEmptyLastPage;

            // These fields are set directly, so no CheckPageLayout or SetDocument call runs for
            // the layouts being removed.
            _firstPage = null;
            _evenPages = null;
            _oddPages = null;
            _lastPage = null;

            // Goes through the Default setter, which detaches the old default, supplies page
            // settings and attaches the new one to the owner.
            Default = new PageLayout();
        }

        public C1PrintDocument Owner
        {
            get { return _owner; }
        }

        public PageLayout this[PageLayoutKindEnum kind]
        {
            get
            {
                switch (kind)
                {
                    // Any kind not listed here, None included, falls through and yields null.
                    case PageLayoutKindEnum.Default: return _default;
                    case PageLayoutKindEnum.EvenPages: return _evenPages;
                    case PageLayoutKindEnum.FirstPage: return _firstPage;
                    case PageLayoutKindEnum.LastPage: return _lastPage;
                    case PageLayoutKindEnum.OddPages: return _oddPages;
                }
                return null;
            }
        }

        [
        Editor(typeof(C1.FenleVel.Design.PageLayoutEditor),typeof(System.Drawing.Design.UITypeEditor)),
        C1OpenXmlSerialization("documentpagelayouts/firstpage.xml"),
        DefaultValue(null),
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public PageLayout FirstPage
        {
            get { return _firstPage; }
            set
            {
                // The check runs before the old layout is detached, so a rejected value throws
                // with the slot and its ownership unchanged.
                CheckPageLayout(value, PageLayoutKindEnum.FirstPage);
                // The layout being replaced is detached from the document before the new one is
                // attached to the owner.
                if( _firstPage != null ) _firstPage.SetDocument(null);
                _firstPage = value;
                if( _firstPage != null ) _firstPage.SetDocument(_owner);
            }
        }

        [
        Editor(typeof(C1.FenleVel.Design.PageLayoutEditor),typeof(System.Drawing.Design.UITypeEditor)),
        C1OpenXmlSerialization( "documentpagelayouts/lastpage.xml"),
        DefaultValue(null),
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public PageLayout LastPage
        {
            get { return _lastPage; }
            set
            {
                // Same order as FirstPage: validate, detach the old layout, store, attach the new
                // one.
                CheckPageLayout(value, PageLayoutKindEnum.LastPage);
                if( _lastPage != null ) _lastPage.SetDocument(null);
                _lastPage = value;
                if( _lastPage != null ) _lastPage.SetDocument(_owner);
            }
        }

        [
        Editor(typeof(C1.FenleVel.Design.PageLayoutEditor),typeof(System.Drawing.Design.UITypeEditor)),
        C1OpenXmlSerialization("documentpagelayouts/evenpages.xml"),
        DefaultValue(null),
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public PageLayout EvenPages
        {
            get { return _evenPages; }
            set
            {
                // Same order as FirstPage: validate, detach the old layout, store, attach the new
                // one.
                CheckPageLayout(value, PageLayoutKindEnum.EvenPages);
                if( _evenPages != null ) _evenPages.SetDocument(null);
                _evenPages = value;
                if( _evenPages != null ) _evenPages.SetDocument(_owner);
            }
        }

        [
        Editor(typeof(C1.FenleVel.Design.PageLayoutEditor),typeof(System.Drawing.Design.UITypeEditor)),
        C1OpenXmlSerialization("documentpagelayouts/oddpages.xml"),
        DefaultValue(null),
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public PageLayout OddPages
        {
            get { return _oddPages; }
            set
            {
                // Same order as FirstPage: validate, detach the old layout, store, attach the new
                // one.
                CheckPageLayout(value, PageLayoutKindEnum.OddPages);
                if( _oddPages != null ) _oddPages.SetDocument(null);
                _oddPages = value;
                if( _oddPages != null ) _oddPages.SetDocument(_owner);
            }
        }

        [
        Editor(typeof(C1.FenleVel.Design.PageLayoutEditor),typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1OpenXmlSerialization("documentpagelayouts/default.xml"),
        DefaultValue(null),
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public PageLayout Default
        {
            get { return _default; }
            set
            {
                // Unlike the other slots, a non-null default that arrives without page settings
                // gets one before being attached.
                CheckPageLayout(value, PageLayoutKindEnum.Default);
                if( _default != null ) _default.SetDocument(null);
                _default = value;
                if( _default != null )
                {
                    if( _default.PageSettings == null )
                    {
                        // If the owner has set _doNotResetPageSettingsToDefault, a plain new
                        // C1PageSettings is used; otherwise, or with no owner, the result of
                        // CreateDefaultPageSettings.
                        if (_owner != null && _owner._doNotResetPageSettingsToDefault)
                            _default.PageSettings = new C1PageSettings();
                        else
                            _default.PageSettings = C1PageSettings.CreateDefaultPageSettings();
                    }
                    _default.SetDocument(_owner);
                }
            }
        }

        /// <summary>
        /// Stored as an XML attribute when serialized with XmlSerializer; the same holds for the
        /// four flags that follow.
        /// </summary>
        [
		DefaultValue(c_DefPrintHeaderOnFirstPage),
		XmlAttribute("PrintHeaderOnFirstPage")
		]
		public bool PrintHeaderOnFirstPage
		{
			get { return _printHeaderOnFirstPage; }
			set { _printHeaderOnFirstPage = value; }
		}
        
		[
		DefaultValue(c_DefPrintFooterOnFirstPage),
		XmlAttribute("PrintFooterOnFirstPage")
		]
		public bool PrintFooterOnFirstPage
		{
			get { return _printFooterOnFirstPage; }
			set { _printFooterOnFirstPage = value; }
		}

        [
        DefaultValue(c_DefPrintHeaderOnLastPage),
        XmlAttribute("PrintHeaderOnLastPage")
        ]
        public bool PrintHeaderOnLastPage
		{
			get { return _printHeaderOnLastPage; }
			set { _printHeaderOnLastPage = value; }
		}
        
		[
        DefaultValue(c_DefPrintFooterOnLastPage),
        XmlAttribute("PrintFooterOnLastPage")
        ]
		public bool PrintFooterOnLastPage
		{
			get { return _printFooterOnLastPage; }
			set { _printFooterOnLastPage = value; }
		}

        [
        DefaultValue(c_DefSuppressEmptyLastPage),
        XmlAttribute("SuppressEmptyLastPage")
        ]
        public bool SuppressEmptyLastPage
		{
            get { return _suppressEmptyLastPage; }
            set { _suppressEmptyLastPage = value; }
        }


        #region IEnumerable Members

        /// <summary>
        /// Explicit implementation, so foreach on this object yields the non-null layouts as
        /// PageLayout values boxed as object.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion

        /// <summary>
        /// Forwards both flags to each of the four render parts of one layout, skipping null
        /// layouts and null parts.
        /// </summary>
        private void ClearGeneratedInfo( PageLayout pageLayout, bool clearCopies, bool clearCalculatedValues )
        {
            if (pageLayout != null)
            {
                if (pageLayout.PageHeader!=null) pageLayout.PageHeader.ClearGeneratedInfo(clearCopies, clearCalculatedValues);
                if (pageLayout.PageFooter!=null) pageLayout.PageFooter.ClearGeneratedInfo(clearCopies,clearCalculatedValues);
                if (pageLayout.Overlay!=null) pageLayout.Overlay.ClearGeneratedInfo(clearCopies,clearCalculatedValues);
                if (pageLayout.Watermark!=null) pageLayout.Watermark.ClearGeneratedInfo(clearCopies,clearCalculatedValues);
            }
        }

        /// <summary>
        /// Clears generated information across all five slots, default first; empty slots are
        /// ignored by the helper.
        /// </summary>
        internal void ClearGeneratedInfo( bool clearCopies, bool clearCalculatedValues )
        {
            ClearGeneratedInfo(_default, clearCopies, clearCalculatedValues);
            ClearGeneratedInfo(_firstPage, clearCopies, clearCalculatedValues);
            ClearGeneratedInfo(_evenPages, clearCopies, clearCalculatedValues);
            ClearGeneratedInfo(_oddPages, clearCopies, clearCalculatedValues);
            ClearGeneratedInfo(_lastPage, clearCopies, clearCalculatedValues); 
        }
    }
}
