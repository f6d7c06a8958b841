using System;
using System.Collections.Generic;
using C1.FenleVelClient.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Represents the collection of page layouts for the specific C1.Win.TalleRen.BeldaTor.
	/// </summary>
	internal partial class DocumentPageLayouts : IEnumerable
	{
		/// <summary>
		/// Default value for the PrintFooterOnFirstPage property.
		/// </summary>
		internal const bool DefaultPrintFooterOnFirstPage = true;
		/// <summary>
		/// Default value for the PrintHeaderOnFirstPage property.
		/// </summary>
		internal const bool DefaultPrintHeaderOnFirstPage = true;
		/// <summary>
		/// Default value for the PrintFooterOnLastPage property.
		/// </summary>
		internal const bool DefaultPrintFooterOnLastPage = true;
		/// <summary>
		/// Default value for the PrintHeaderOnLastPage property.
		/// </summary>
		internal const bool DefaultPrintHeaderOnLastPage = true;
		/// <summary>
		/// Default value for the SuppressEmptyLastPage property.
		/// </summary>
		internal const bool DefaultSuppressEmptyLastPage = false;
		private C1PrintDocument m_document;

		private PageLayout m_firstPage = null;
		private PageLayout m_evenPages = null;
		private PageLayout m_oddPages = null;
		private PageLayout m_lastPage = null;
		private PageLayout m_default = null;

		private bool m_printFooterOnFirstPage = DefaultPrintFooterOnFirstPage;
		private bool m_printHeaderOnFirstPage = DefaultPrintHeaderOnFirstPage;
		private bool m_printFooterOnLastPage = DefaultPrintFooterOnLastPage;
		private bool m_printHeaderOnLastPage = DefaultPrintHeaderOnLastPage;
		private bool m_suppressEmptyLastPage = DefaultSuppressEmptyLastPage;

		/// <summary>
		/// Creates new empty C1.Win.TalleRen.DocumentPageLayouts collection associated with 
		/// the specified C1.Win.TalleRen.BeldaTor.
		/// </summary>
		/// <param name="document">C1.Win.TalleRen.BeldaTor object that owns the 
		/// C1.Win.TalleRen.DocumentPageLayouts collection.</param>
		public DocumentPageLayouts(C1PrintDocument document)
		{
			m_document = document;
			// The setters are used so each layout, Default included, is bound to the document
			// through SetDocument.
			FirstPage = null;
			EvenPages = null;
			OddPages = null;
			LastPage = null;
			// The Default setter supplies default page settings when the layout has none.
			Default = new PageLayout();
		}

		internal int GetRenderObjectCount()
		{
			int count = 0;
			if (m_firstPage != null)
				count += m_firstPage.GetOwnedObjectCount();
			if (m_evenPages != null)
				count += m_evenPages.GetOwnedObjectCount();
			if (m_oddPages != null)
				count += m_oddPages.GetOwnedObjectCount();
			if (m_default != null)
				count += m_default.GetOwnedObjectCount();
			if (m_lastPage != null)
				count += m_lastPage.GetOwnedObjectCount();
			return count;
		}

		/// <summary>
		/// Resets the collection by setting all the values to default.
		/// </summary>
		public void Reset()
		{
			m_printFooterOnFirstPage = DefaultPrintFooterOnFirstPage;
			m_printHeaderOnFirstPage = DefaultPrintHeaderOnFirstPage;
			m_printFooterOnLastPage = DefaultPrintFooterOnLastPage;
			m_printHeaderOnLastPage = DefaultPrintHeaderOnLastPage;
			m_suppressEmptyLastPage = DefaultSuppressEmptyLastPage;

			// Assigns the fields directly, so the dropped layouts keep their listener to the
			// document.
			m_firstPage = null;
			m_evenPages = null;
			m_oddPages = null;
			m_lastPage = null;
			Default = new PageLayout();
		}

		/// <summary>
		/// Gets the C1.Win.TalleRen.BeldaTor object that the collection is 
		/// associated with.
		/// </summary>
		public C1PrintDocument Owner
		{
			get { return m_document; }
		}

		/// <summary>
		/// Gets a C1.Win.TalleRen.PageLayout object based on the specified C1.Win.TalleRen.PageLayoutKindEnum value.
		/// </summary>
		public PageLayout this[PageLayoutKindEnum pageLayoutKind]
		{
			get 
			{
				switch (pageLayoutKind)
				{
					case PageLayoutKindEnum.Default:
						return m_default;
					case PageLayoutKindEnum.EvenPages:
						return m_evenPages;
					case PageLayoutKindEnum.FirstPage:
						return m_firstPage;
					case PageLayoutKindEnum.LastPage:
						return m_lastPage;
					case PageLayoutKindEnum.OddPages:
						return m_oddPages;
				}
				return null;
			}
		}

		/// <summary>
		/// Specifies the layout for the first page.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[C1SerializeContent()]
		public PageLayout FirstPage
		{
			get { return m_firstPage; }
			set 
			{
				if (m_firstPage != null)
					m_firstPage.SetDocument(null);
				m_firstPage = value;
				if (m_firstPage != null)
					m_firstPage.SetDocument(m_document);
			}
		}

		/// <summary>
		/// Specifies the layout for the last page.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[C1SerializeContent()]
		public PageLayout LastPage
		{
			get { return m_lastPage; }
			set
			{
				if (m_lastPage != null)
					m_lastPage.SetDocument(null);
				m_lastPage = value;
				if (m_lastPage != null)
					m_lastPage.SetDocument(m_document);
			}
		}

		/// <summary>
		/// Specifies the layout for the even pages.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[C1SerializeContent()]
		public PageLayout EvenPages
		{
			get { return m_evenPages; }
			set 
			{
				if (m_evenPages != null)
					m_evenPages.SetDocument(null);
				m_evenPages = value;
				if (m_evenPages != null)
					m_evenPages.SetDocument(m_document);
			}
		}

		/// <summary>
		/// Specifies the layout for the odd pages.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[C1SerializeContent()]
		public PageLayout OddPages
		{
			get { return m_oddPages; }
			set
			{
				if (m_oddPages != null)
					m_oddPages.SetDocument(null);
				m_oddPages = value;
				if (m_oddPages != null)
					m_oddPages.SetDocument(m_document);
			}
		}

		/// <summary>
		/// Specifies the default layout. This page layout is applied to all pages unless overridden 
		/// by another page layout object. Not all properties of the default page layout are used for
		/// each page; for example, a print layout setting the page background will override the
		/// default page background setting.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[C1SerializeContent()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PageLayout Default
		{
			get { return m_default; }
			set 
			{
				if (m_default != null)
					m_default.SetDocument(null);
				m_default = value;
				if (m_default != null)
				{
					// The default layout always ends up with page settings, so later lookups can
					// use it as a fallback.
					if (m_default.PageSettings == null)
						m_default.PageSettings = C1PageSettings.GetDefault();
					m_default.SetDocument(m_document);
				}
			}
		}

		/// <summary>
		/// Gets or sets value that indicates whether to print the header on the first page.
		/// </summary>
		[XmlAttribute("PrintHeaderOnFirstPage")]
		[System.ComponentModel.DefaultValue(DefaultPrintHeaderOnFirstPage)]
		public bool PrintHeaderOnFirstPage
		{
			get { return m_printHeaderOnFirstPage; }
			set { m_printHeaderOnFirstPage = value; }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether to print the footer on the first page.
		/// </summary>
		[XmlAttribute("PrintFooterOnFirstPage")]
		[System.ComponentModel.DefaultValue(DefaultPrintFooterOnFirstPage)]
		public bool PrintFooterOnFirstPage
		{
			get { return m_printFooterOnFirstPage; }
			set { m_printFooterOnFirstPage = value; }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether to print the header on the last page.
		/// </summary>
		[XmlAttribute("PrintHeaderOnLastPage")]
		[System.ComponentModel.DefaultValue(DefaultPrintHeaderOnLastPage)]
		public bool PrintHeaderOnLastPage
		{
			get { return m_printHeaderOnLastPage; }
			set { m_printHeaderOnLastPage = value; }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether to print the footer on the last page.
		/// </summary>
		[XmlAttribute("PrintFooterOnLastPage")]
		[System.ComponentModel.DefaultValue(DefaultPrintFooterOnLastPage)]
		public bool PrintFooterOnLastPage
		{
			get { return m_printFooterOnLastPage; }
			set { m_printFooterOnLastPage = value; }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether to suppress an empty last page.
		/// </summary>
		[XmlAttribute("SuppressEmptyLastPage")]
		[System.ComponentModel.DefaultValue(DefaultSuppressEmptyLastPage)]
		public bool SuppressEmptyLastPage
		{
			get { return m_suppressEmptyLastPage; }
			set { m_suppressEmptyLastPage = value; }
		}

		class DocumentPageLayoutsEnumerator : IEnumerator
		{
			public PageLayoutKindEnum Index;
			public DocumentPageLayouts m_parent;
			public DocumentPageLayoutsEnumerator(DocumentPageLayouts parent)
			{
				this.m_parent = parent;
			}

			/// <summary>
			/// Advances kind to the next enum value that holds a non-null layout. This depends on
			/// OddPages being the last member of PageLayoutKindEnum, with the others between None
			/// and it. For example, with only Default and OddPages set, starting from None it
			/// returns Default, then OddPages, then null.
			/// </summary>
			private PageLayout GetNext(ref PageLayoutKindEnum kind)
			{
				if (kind == PageLayoutKindEnum.OddPages)
					return null;
				PageLayout pl = null;
				do
				{
					kind = kind + 1;
					pl = this.m_parent[kind];
				} while (pl == null && kind != PageLayoutKindEnum.OddPages);
				return pl;
			}


			#region IEnumerator Members

			Object IEnumerator.Current
			{
				// After MoveNext has returned false, Index can point at a kind whose layout is
				// null.
				get { return m_parent[Index]; }
			}

			public bool MoveNext()
			{
				// Index starts at its default value, so enumeration begins after that member with
				// no Reset call needed, provided that member is None.
				return GetNext(ref Index) != null;
			}

			public void Reset()
			{
				Index = PageLayoutKindEnum.None;
				GetNext(ref Index);
			}

			#endregion
		}//class

		#region IEnumerable

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new DocumentPageLayoutsEnumerator(this);
		}

		#endregion  
	}//class
}
