using System;
using System.Drawing.Imaging;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using System.Drawing;
using System.Windows;
using System.Drawing.Printing;

namespace C1.FenleVel
{
	/// <summary>
	/// Base for handlers whose item ends up as a C1PrintDocument; keeps the generated page count,
	/// outlines, anchors and rendering options so they survive serialization without loading the
	/// document.
	/// </summary>
	internal abstract class C1PrintDocumentBasedHandler : DocHandlerBase, ICollectionOwner
	{
		/// <summary>
		/// Fraction of an item's progress range reserved for loading the stored document before
		/// generation starts; with a 0..1 range, loading reports 0..0.2.
		/// </summary>
		internal const double c_DeserializeProgressPercent = 0.2;
		/// <summary>
		/// Fraction of an item's progress range reserved for saving the generated document; with a
		/// 0..1 range, saving reports 0.8..1.
		/// </summary>
		internal const double c_SerializeProgressPercent = 0.2;

        /// <summary>
        /// A zero page count marks the item as not generated, see GenerationNeeded.
        /// </summary>
        [XmlAttribute("DocPageCount")]
		protected int m_DocPageCount;
		[XmlAttribute("ParametersExist")]
		protected bool m_ParametersExist;
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[XmlElement("Outlines")]
		[C1CollectionSerialization(false, false)]
		protected OutlineNodeCollection m_Outlines;
		[XmlAttribute("UseGdiPlusTextRendering")]
		protected bool m_UseGdiPlusTextRendering;
		[XmlAttribute("EmfType")]
		protected EmfType m_EmfType;
		[XmlElement("Anchors")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		protected C1AnchorInfoCollection m_Anchors = new C1AnchorInfoCollection();

        internal C1PrintDocumentBasedHandler()
        {
            // The handler owns the outline collection, so collection events come back to the empty
            // ICollectionOwner members below.
            m_Outlines = new OutlineNodeCollection(this);
        }

        public C1PrintDocumentBasedHandler(C1MultiDocumentItem owner)
            : base(owner)
        {
            m_Outlines = new OutlineNodeCollection(this);
        }

        protected abstract C1PrintDocument Doc
        {
            get;
        }

        #region DoNotObfuscate methods
        [XmlAttribute("DocResolvedUnit")]
		private UnitTypeEnum SerializeDocResolvedUnit
        {
			// Always reads as Default and ignores writes; ShouldSerializeDocResolvedUnit keeps it
			// out of output, so the attribute is only accepted on read.
			get { return UnitTypeEnum.Default; }
            set
            {
            }
        }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeDocResolvedUnit()
		{
			return false;
		}

		[XmlAttribute("DocResolvedDpi")]
		private float SerializeDocResolvedDpi
        {
			// Always reads as zero and ignores writes, so a stored value is accepted on read and
			// never written.
			get { return 0.0f; }
            set
            {
            }
        }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeDocResolvedDpi()
		{
			return false;
		}
		#endregion

		#region Outlines

		/// <summary>
		/// Copies the outline tree, resolving each link target to a concrete page location; a node
		/// whose target has no page still gets added, just without a link.
		/// </summary>
		private void BuildOutlines(C1PrintDocument doc, OutlineNodeCollection src, OutlineNodeCollection dst)
		{
			foreach (OutlineNode node in src)
			{
				OutlineNode newNode = new OutlineNode();
				newNode.Caption = node.Caption;
				newNode.Icon = node.Icon;
				DocumentLocation linkTargetDocumentLocation = node.LinkTarget.GetDocumentLocation(-1, doc);
				if (linkTargetDocumentLocation != null && linkTargetDocumentLocation.PageIndex >= 0)
					newNode.LinkTarget = new C1LinkTargetDocumentLocation(linkTargetDocumentLocation);
				dst.Add(newNode);
				if (node.HasChildren)
					BuildOutlines(doc, node.Children, newNode.Children);
			}
		}

		protected void BuildOutlines(C1PrintDocument doc)
		{
			// An empty source outline leaves any previously built outlines in place instead of
			// clearing them.
			if (doc.Outlines.Count <= 0)
				return;
			m_Outlines.Clear();
			BuildOutlines(doc, doc.Outlines, m_Outlines);
		}

		#endregion

		#region DocHandlerBase overridable

        #region Generation

		protected override int DocPageCount
		{
			get { return m_DocPageCount; }
		}

		/// <summary>
		/// Generation is needed when nothing has been generated, or when the multi-document forces
		/// a GDI+ text rendering mode different from the one the pages were made with.
		/// </summary>
		protected override bool GenerationNeeded
		{
			get
			{
				bool isComplete = DocPageCount > 0;
				if (isComplete)
				{
					bool? useGdiplus = MultiDocument.UseGdiPlusTextRendering;
					// A null setting means the multi-document does not force a mode, so any stored
					// mode is accepted.
					if (useGdiplus != null)
						isComplete = (m_UseGdiPlusTextRendering == useGdiplus.Value);
				}
				return !isComplete;
			}
		}

		public override void ClearGeneratedInfo()
		{
			base.ClearGeneratedInfo();
			// Zeroing the page count is what makes GenerationNeeded report true again.
			m_DocPageCount = 0;
			m_Anchors.Clear();
			m_Outlines.Clear();
		}
        #endregion

        public override Metafile PageAsMetafile(int itemPageIndex, PageDrawParams pdp)
        {
            return Doc.Pages[itemPageIndex].AsMetafile(Doc.CreationGraphics, pdp);
        }

        /// <summary>
        /// A page number of int.MinValue from GetPageNo(C1Page) means "no override", so the page's
        /// own number is used.
        /// </summary>
        public override int GetPageNo(int itemPageIndex)
        {
            C1Page page = Doc.Pages[itemPageIndex];
            int pageNo = GetPageNo(page);
            if( pageNo != int.MinValue ) return pageNo;
            return page.PageNo;
        }

		public override ResolvedPage GetResolvedPage(int itemPageIndex)
		{
            return (ResolvedPage)Doc.Pages[itemPageIndex].ResolvedPage;
		}

        /// <summary>
        /// Returns null rather than an empty collection when the page has no hyperlinks. The
        /// returned infos are changed in place: area page indexes become multi-document indexes and
        /// regions are converted to pixels at the given DPI.
        /// </summary>
        public override C1HyperlinkInfoCollection GetPageHyperlinks(int itemPageIndex, float dpiX, float dpiY)
        {
            C1HyperlinkInfoCollection hyperlinks = Doc.Pages[itemPageIndex].GetHyperlinks();
            if (hyperlinks == null || hyperlinks.Count == 0) return null;
            foreach (C1HyperlinkInfo info in hyperlinks)
            {
                info.Hyperlink = null;
                C1LinkTargetDocumentLocation linkTargetDocumentLocation = info.LinkTarget as C1LinkTargetDocumentLocation;
                // Replaces a location of another DocumentLocation-derived type with a plain
                // DocumentLocation copy.
                if (linkTargetDocumentLocation != null && linkTargetDocumentLocation.DocumentLocation != null && !(linkTargetDocumentLocation.DocumentLocation is DocumentLocation))
                {
                    DocumentLocation documentLocation = new DocumentLocation(linkTargetDocumentLocation.DocumentLocation);
                    linkTargetDocumentLocation.DocumentLocation = documentLocation;
                }
                foreach (C1HyperlinkInfo.Area area in info.Areas)
                {
                    // Item page index plus the item's first page gives the page in the combined
                    // document, e.g. page 2 of an item starting at 10 becomes 12.
                    area.PageIndex += Owner.FirstPageIndex;
                    Doc.FromRU(area.Region, UnitTypeEnum.Pixel, dpiX, dpiY);
                }
            }
            return hyperlinks;
        }

        public override C1AnchorInfo FindAnchor(string anchorName)
        {
            C1AnchorInfo anchorInfo = m_Anchors.FindByName(anchorName);
            if( anchorInfo == null ) return null;
            // A new info is returned so the stored anchor keeps its item-relative location.
            return new C1AnchorInfo(anchorInfo.Anchor, ItemDocumentLocationToGlobal(anchorInfo.DocumentLocation));
        }

        public override PageSettings GetPageSettings(int itemPageIndex, PrinterSettings printerSettings)
        {
            // Every page of the item gets the document's single page layout; itemPageIndex is not
            // used.
            return Doc.PageLayout.PageSettings.ToPageSettings(Doc, printerSettings);
        }

        #region outlines

        /// <summary>
        /// Rewrites item-relative link targets to multi-document locations; only plain
        /// DocumentLocation targets are converted.
        /// </summary>
        private void UpdateOutlines(OutlineNodeCollection outlines)
        {
            foreach (OutlineNode node in outlines)
            {
                C1LinkTargetDocumentLocation linkTarget = node.LinkTarget as C1LinkTargetDocumentLocation;
                if (linkTarget != null)
                {
                    DocumentLocation documentLocation = linkTarget.DocumentLocation as DocumentLocation;
                    if (documentLocation != null)
                        node.LinkTarget = new C1LinkTargetDocumentLocation(ItemDocumentLocationToGlobal(documentLocation));
                }
                if (node.HasChildren)
                    UpdateOutlines(node.Children);
            }
        }

        public override void UpdateOutlines()
        {
            UpdateOutlines(m_Outlines);
        }
        #endregion

        /// <summary>
        /// int.MinValue means this handler supplies no page number override.
        /// </summary>
        public override int GetPageNo(C1Page page)
        {
            return int.MinValue;
        }
        public override int GetPageCount(C1Page page)
        {
            return int.MinValue;
        }
		public override EmfType? EmfType
		{
			get
			{
				return m_EmfType;
			}
		}

		public override bool? UseGdiPlusTextRendering
		{
			get
			{
				return m_UseGdiPlusTextRendering;
			}
		}

		public override OutlineNodeCollection Outlines
		{
			get
			{
				return m_Outlines;
			}
		}
		#endregion

		#region ICollectionOwner
		/// <summary>
		/// Occurs when the collection has been cleared.
		/// </summary>
		/// <param name="sender">The <see cref="ICollectionOwner"></see> object calling this function.</param>
		void ICollectionOwner.OnClear(object sender)
		{
		}

		/// <summary>
		/// Occurs when the collection has been cleared.
		/// </summary>
		/// <param name="sender">The <see cref="ICollectionOwner"></see> object calling this function.</param>
		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		/// <summary>
		/// Occurs when a new item has been inserted to the collection.
		/// </summary>
		/// <param name="sender">The <see cref="ICollectionOwner"></see> object calling this function.</param>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="item">The object to insert. The value can be null.</param>
		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		/// <summary>
		/// Occurs after a new item has been inserted to the collection.
		/// </summary>
		/// <param name="sender">The <see cref="ICollectionOwner"></see> object calling this function.</param>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="item">The object to insert. The value can be null.</param>
		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		/// <summary>
		/// Occurs when an item has been removed from the collection.
		/// </summary>
		/// <param name="sender">The <see cref="ICollectionOwner"></see> object calling this function.</param>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="item">The object to remove.</param>
		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		/// <summary>
		/// Occurs when an item has been removed from the collection.
		/// </summary>
		/// <param name="sender">The <see cref="ICollectionOwner"></see> object calling this function.</param>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="item">The object to remove.</param>
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		/// <summary>
		/// Occurs after the collection is set.
		/// </summary>
		/// <param name="sender">The <see cref="ICollectionOwner"></see> object calling this function.</param>
		/// <param name="index">The zero-based index to replace.</param>
		/// <param name="oldValue">The object to replace. The value can be null.</param>
		/// <param name="newValue">The new value of the element at index. The value can be null.</param>
		void ICollectionOwner.OnSet(object sender, int index, object oldValue,
			object newValue)
		{
		}

		/// <summary>
		/// Occurs when the collection is set.
		/// </summary>
		/// <param name="sender">The <see cref="ICollectionOwner"></see> object calling this function.</param>
		/// <param name="index">The zero-based index to replace.</param>
		/// <param name="oldValue">The object to replace. The value can be null.</param>
		/// <param name="newValue">The new value of the element at index. The value can be null.</param>
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue,
			object newValue)
		{
		}


		#endregion
	}
}
