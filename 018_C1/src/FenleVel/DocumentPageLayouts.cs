using System;
using C1.Win.Localization;
using C1.FenleVel.Design;
using System.Collections;
using System.Collections.Generic;
#if QT
using Qt4Later;
using IWin32Window = System.Object;
#else
using System.Windows.Forms;
#endif
using System.ComponentModel;
using System.Drawing.Design;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;
using C1.Win;
using System.Xml.Serialization;

namespace C1.FenleVel
{
	/// <summary>
	/// The class defines the collection of page layouts being used for the document.
	/// </summary>
	/// <remarks>
	/// The first page in the document is printed using the layout defined in the <see cref="FirstPage"/> property.
	/// If the <see cref="FirstPage"/> property value equals to <b>null</b>, <see cref="Default"/> page property is used.
	/// The odd numbered pages in the document are printed using the layout defined in the <see cref="OddPages"/> property.
	/// If the <see cref="OddPages"/> property value equals to <b>null</b>, <see cref="Default"/> page property is used.
	/// The even numbered pages in the document are printed using the layout defined in the <see cref="EvenPages"/> property.
	/// If the <see cref="EvenPages"/> property value equals to <b>null</b>, <see cref="Default"/> page layout is used.
	/// The last page in the document is printed using the layout defined in the <see cref="LastPage"/> property.
	/// If the <see cref="LastPage"/> property value equals to <b>null</b>, <see cref="Default"/> page layout is used.
	/// </remarks>
	[C1ClassSerialization(true)]
	public class DocumentPageLayouts : IEnumerable, IC1NativeSerializable
	{
		#region constants

		// Default values for the properties
		internal const bool c_DefPrintHeaderOnLastPage = true;
		internal const bool c_DefPrintFooterOnLastPage = true;
		internal const bool c_DefPrintFooterOnFirstPage = true;
		internal const bool c_DefPrintHeaderOnFirstPage = true;
		internal const bool c_DefSuppressEmptyLastPage = false;
		#endregion

		#region fields

		private C1PrintDocument _owner;
		private bool _printHeaderOnFirstPage = c_DefPrintHeaderOnFirstPage;
		private bool _printFooterOnFirstPage = c_DefPrintFooterOnFirstPage;
		private bool _printHeaderOnLastPage = c_DefPrintHeaderOnLastPage;
		private bool _printFooterOnLastPage = c_DefPrintFooterOnLastPage;
		private bool _suppressEmptyLastPage = c_DefSuppressEmptyLastPage;

		private PageLayout _firstPage;
		private PageLayout _evenPages;
		private PageLayout _oddPages;
		private PageLayout _lastPage;
		private PageLayout _default;
		#endregion

		#region ctor

		/// <summary>
		/// Creates new instance of the class and initializes it with the default values.
		/// </summary>
		/// <param name="owner">Document that owns the created collection.</param>
		public DocumentPageLayouts(C1PrintDocument owner)
		{
			_owner = owner;
			FirstPage = null;
			EvenPages = null;
			OddPages = null;
			LastPage = null;
			Default = new PageLayout();
		}
		#endregion

		#region native serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		//'fields'
		private const int c_pidFirstPage = 1;
		private const int c_pidEvenPages = 2;
		private const int c_pidOddPages = 3;
		private const int c_pidLastPage = 4;
		private const int c_pidDefault = 5;
		private const int c_pidPrintFooterOnFirstPage = 6;
		private const int c_pidPrintHeaderOnFirstPage = 7;
		private const int c_pidPrintFooterOnLastPage = 8;
		private const int c_pidPrintHeaderOnLastPage = 9;
		private const int c_pidSuppressEmptyLastPage = 10;
		
		
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			//'object fields'
			writer.WriteObjectPropIfNotNull(c_pidFirstPage, _firstPage);
			writer.WriteObjectPropIfNotNull(c_pidEvenPages, _evenPages);
			writer.WriteObjectPropIfNotNull(c_pidOddPages, _oddPages);
			writer.WriteObjectPropIfNotNull(c_pidLastPage, _lastPage);
			writer.WriteObjectPropIfNotNull(c_pidDefault, _default);
			writer.WriteBoolProp(c_pidPrintFooterOnFirstPage, _printFooterOnFirstPage, true);
			writer.WriteBoolProp(c_pidPrintHeaderOnFirstPage, _printHeaderOnFirstPage, true);
			writer.WriteBoolProp(c_pidPrintFooterOnLastPage, _printFooterOnLastPage, true);
			writer.WriteBoolProp(c_pidPrintHeaderOnLastPage, _printHeaderOnLastPage, true);
			writer.WriteBoolProp(c_pidSuppressEmptyLastPage, _suppressEmptyLastPage, false);
		}
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			int pid = reader.PropId;
			switch(pid)
			{
				//'object fields'
				case c_pidFirstPage:
					FirstPage = (PageLayout)reader.ReadObject(_firstPage);
					break;
				case c_pidEvenPages:
					EvenPages = (PageLayout)reader.ReadObject(_evenPages);
					break;
				case c_pidOddPages:
					OddPages = (PageLayout)reader.ReadObject(_oddPages);
					break;
				case c_pidLastPage:
					LastPage = (PageLayout)reader.ReadObject(_lastPage);
					break;
				case c_pidDefault:
					Default = (PageLayout)reader.ReadObject(_default);
					break;
				case c_pidPrintFooterOnFirstPage:
					_printFooterOnFirstPage = reader.ReadBool();
					break;
				case c_pidPrintHeaderOnFirstPage:
					_printHeaderOnFirstPage = reader.ReadBool();
					break;
				case c_pidPrintFooterOnLastPage:
					_printFooterOnLastPage = reader.ReadBool();
					break;
				case c_pidPrintHeaderOnLastPage:
					_printHeaderOnLastPage = reader.ReadBool();
					break;
				case c_pidSuppressEmptyLastPage:
					_suppressEmptyLastPage = reader.ReadBool();
					break;
			}
		}
		#endregion

		#region methods
		private void CheckPageLayout(PageLayout pageLayout, PageLayoutKindEnum kind)
		{
			if (pageLayout == null)
				return;
			
			if (pageLayout.PageHeader != null && pageLayout.PageHeader.Document != null && pageLayout.PageHeader.Document != _owner)
				throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
			if (pageLayout.PageFooter != null && pageLayout.PageFooter.Document != null && pageLayout.PageFooter.Document != _owner)
				throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
			if (pageLayout.Overlay != null && pageLayout.Overlay.Document != null && pageLayout.Overlay.Document != _owner)
				throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
			if (pageLayout.Watermark != null && pageLayout.Watermark.Document != null && pageLayout.Watermark.Document != _owner)
				throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);

			foreach(PageLayoutKindEnum layoutKind in Enum.GetValues(typeof(PageLayoutKindEnum)))
			{
				if (layoutKind != kind)
				{
					PageLayout layout = this[layoutKind];
					if (layout != null)
					{
						if (pageLayout.PageHeader != null)
						{
							if (pageLayout.PageHeader == layout.PageHeader || pageLayout.PageHeader == layout.PageFooter || pageLayout.PageHeader == layout.Overlay || pageLayout.PageHeader == layout.Watermark)
								throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
						}
						if (pageLayout.PageFooter != null)
						{
							if (pageLayout.PageFooter == layout.PageHeader || pageLayout.PageFooter == layout.PageFooter || pageLayout.PageFooter == layout.Overlay || pageLayout.PageFooter == layout.Watermark)
								throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
						}
						if (pageLayout.Overlay != null)
						{
							if (pageLayout.Overlay == layout.PageHeader || pageLayout.Overlay == layout.PageFooter || pageLayout.Overlay == layout.Overlay || pageLayout.Overlay == layout.Watermark)
								throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
						}
						if (pageLayout.Watermark != null)
						{
							if (pageLayout.Watermark == layout.PageHeader || pageLayout.Watermark == layout.PageFooter || pageLayout.Watermark == layout.Overlay || pageLayout.Watermark == layout.Watermark)
								throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
						}
					}
				}
			}
		}

		internal int GetRenderObjectCount()
		{
			int nCount = 0;

			if (_firstPage != null)
				nCount += _firstPage.GetOwnedObjectCount();
			
			if (_evenPages != null)
				nCount += _evenPages.GetOwnedObjectCount();
			
			if (_oddPages != null)
				nCount += _oddPages.GetOwnedObjectCount();
			
			if (_default != null)
				nCount += _default.GetOwnedObjectCount();
			
			if (_lastPage != null)
				nCount += _lastPage.GetOwnedObjectCount();
			
			return nCount;
		}
		
		#endregion

		#region public

		/// <summary>
		/// Clears the collection.
		/// </summary>
		public void Clear()
		{
			_printFooterOnFirstPage = true;
			_printHeaderOnFirstPage = true;
			_printFooterOnLastPage = true;
			_printHeaderOnLastPage = true;
			_suppressEmptyLastPage = false;

			_firstPage = null;
			_evenPages = null;
			_oddPages = null;
			_lastPage = null;
			Default = new PageLayout();
		}

		/// <summary>
		/// Gets the <see cref="C1PrintDocument"/> object which owns this object.
		/// </summary>
		[Browsable(false)]
		public C1PrintDocument Owner
		{
			get
			{
				return _owner;
			}
		}

		#region properties

		/// <summary>
		/// Returns the layout under specified <see cref="PageLayoutKindEnum"/>.
		/// </summary>
		/// <param name="kind"><see cref="PageLayoutKindEnum"/> value.</param>
		/// <returns><see cref="PageLayout"/> object.</returns>
		public PageLayout this[PageLayoutKindEnum kind]
		{
			get
			{
				switch (kind)
				{
					case PageLayoutKindEnum.Default:
						return _default;
					case PageLayoutKindEnum.EvenPages:
						return _evenPages;
					case PageLayoutKindEnum.FirstPage:
						return _firstPage;
					case PageLayoutKindEnum.LastPage:
						return _lastPage;
					case PageLayoutKindEnum.OddPages:
						return _oddPages;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets page layout to be used for the first page of the document.
		/// </summary>
		[DefaultValue(null)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1OpenXmlSerialization("documentpagelayouts/firstpage.xml")]
        [Editor("C1.FenleVel.Design.PageLayoutEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
		[C1Description(typeof(Strings), "PageLayout.FirstPage", "Layout used for the first page of the current document.")]
		public PageLayout FirstPage
		{
			get
			{
				return _firstPage;
			}
			set
			{
				CheckPageLayout(value, PageLayoutKindEnum.FirstPage);
				if (_firstPage != null)
					_firstPage.SetDocument(null);
				_firstPage = value;
				if (_firstPage != null)
					_firstPage.SetDocument(_owner);
			}
		}

		/// <summary>
		/// Gets or sets page layout to be used for the last page of the document.
		/// </summary>
		[DefaultValue(null)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1OpenXmlSerialization("documentpagelayouts/lastpage.xml")]
        [Editor("C1.FenleVel.Design.PageLayoutEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
		[C1Description(typeof(Strings), "PageLayout.LastPage", "Layout used for the last page of the current document.")]
		public PageLayout LastPage
		{
			get
			{
				return _lastPage;
			}
			set
			{
				CheckPageLayout(value, PageLayoutKindEnum.LastPage);
				if (_lastPage != null)
					_lastPage.SetDocument(null);
				_lastPage = value;
				if (_lastPage != null)
					_lastPage.SetDocument(_owner);
			}
		}

		/// <summary>
		/// Gets or sets page layout to be used for the even pages of the document.
		/// </summary>
		[DefaultValue(null)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1OpenXmlSerialization("documentpagelayouts/evenpages.xml")]
        [Editor("C1.FenleVel.Design.PageLayoutEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
		[C1Description(typeof(Strings), "PageLayout.EvenPages", "Layout used for even pages of the current document.")]
		public PageLayout EvenPages
		{
			get
			{
				return _evenPages;
			}
			set
			{
				CheckPageLayout(value, PageLayoutKindEnum.EvenPages);
				if (_evenPages != null)
					_evenPages.SetDocument(null);
				_evenPages = value;
				if (_evenPages != null)
					_evenPages.SetDocument(_owner);
			}
		}

		/// <summary>
		/// Gets or sets page layout to be used for the odd pages of the document.
		/// </summary>
		[DefaultValue(null)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1OpenXmlSerialization("documentpagelayouts/oddpages.xml")]
        [Editor("C1.FenleVel.Design.PageLayoutEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
		[C1Description(typeof(Strings), "PageLayout.OddPages", "Layout used for odd pages of the current document.")]
		public PageLayout OddPages
		{
			get
			{
				return _oddPages;
			}
			set
			{
				CheckPageLayout(value, PageLayoutKindEnum.OddPages);
				if (_oddPages != null)
					_oddPages.SetDocument(null);
				_oddPages = value;
				if (_oddPages != null)
					_oddPages.SetDocument(_owner);
			}
		}

		/// <summary>
		/// Gets or sets default page layout to be used for the document if any of the following properties
		/// returns null: <see cref="FirstPage"/>, <see cref="OddPages"/>, <see cref="EvenPages"/>, <see cref="LastPage"/>.
		/// </summary>
		[DefaultValue(null)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1OpenXmlSerialization("documentpagelayouts/default.xml")]
        [Editor("C1.FenleVel.Design.PageLayoutEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
		[C1Description(typeof(Strings), "PageLayout.Default", "Default layout for the current document.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PageLayout Default
		{
			get
			{
				return _default;
			}
			set
			{
				CheckPageLayout(value, PageLayoutKindEnum.Default);
				if (_default != null)
					_default.SetDocument(null);
				_default = value;
				if (_default != null)
				{
					if (_default.PageSettings == null)
					{
						// If we are tring to render the document - do not reset the page settings to default - it is to fix a defect in the "serialization + rendering" combo
						if (_owner != null && _owner._doNotResetPageSettingsToDefault)
						{
							_default.PageSettings = new C1PageSettings();
						}
						else
						{
							// PageSettings - set to C1PageSettings.Default 
							_default.PageSettings = C1PageSettings.CreateDefaultPageSettings();
						}
					}
					_default.SetDocument(_owner);
				}
			}
		}
		
		/// <summary>
		/// Indicates whether page header should be printed on the first page of the document.
		/// </summary>
		[XmlAttribute("PrintHeaderOnFirstPage")]
		[DefaultValue(c_DefPrintHeaderOnFirstPage)]
		[C1Description(typeof(Strings), "PageLayout.PrintHeaderOnFirstPage", "Indicates whether page header should print on the first page of the document.")]
		public bool PrintHeaderOnFirstPage
		{
			get
			{
				return _printHeaderOnFirstPage;
			}
			set
			{
				_printHeaderOnFirstPage = value;
			}
		}

		/// <summary>
		/// Indicates whether page footer should be printed on the first page of the document.
		/// </summary>
		[XmlAttribute("PrintFooterOnFirstPage")]
		[DefaultValue(c_DefPrintFooterOnFirstPage)]
		[C1Description(typeof(Strings), "PageLayout.PrintFooterOnFirstPage", "Indicates whether page footer should print on the first page of the document.")]
		public bool PrintFooterOnFirstPage
		{
			get
			{
				return _printFooterOnFirstPage;
			}
			set
			{
				_printFooterOnFirstPage = value;
			}
		}

		/// <summary>
		/// Indicates whether page header should be printed on the last page of the document.
		/// </summary>
		[XmlAttribute("PrintHeaderOnLastPage")]
		[DefaultValue(c_DefPrintHeaderOnLastPage)]
		[C1Description(typeof(Strings), "PageLayout.PrintHeaderOnLastPage", "Indicates whether page header should print on the last page of the document.")]
		public bool PrintHeaderOnLastPage
		{
			get
			{
				return _printHeaderOnLastPage;
			}
			set
			{
				_printHeaderOnLastPage = value;
			}
		}

		/// <summary>
		/// Indicates whether page footer should be printed on the last page of the document.
		/// </summary>
		[XmlAttribute("PrintFooterOnLastPage")]
		[DefaultValue(c_DefPrintFooterOnLastPage)]
		[C1Description(typeof(Strings), "PageLayout.PrintFooterOnLastPage", "Indicates whether page footer should print on the last page of the document.")]
		public bool PrintFooterOnLastPage
		{
			get
			{
				return _printFooterOnLastPage;
			}
			set
			{
				_printFooterOnLastPage = value;
			}
		}

		/// <summary>
		/// Indicates whether to suppress adding an empty page at the end in the case where the
		/// last printed object contains a hard page break after itself.
		/// </summary>
		[XmlAttribute("SuppressEmptyLastPage")]
		[DefaultValue(c_DefSuppressEmptyLastPage)]
		[C1Description(typeof(Strings), "PageLayout.SuppressEmptyLastPage", "Indicates whether to suppress adding an empty page at the end of the document if the last object contains a page break after itself.")]
		public bool SuppressEmptyLastPage
		{
			get
			{
				return _suppressEmptyLastPage;
			}
			set
			{
				_suppressEmptyLastPage = value;
			}
		}
		#endregion
		#endregion

		#region IEnumerable Members

		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new DocumentPageLayouts.Enumerator(this);
		}
		#endregion

		#region IC1NativeSerializable Members

		void IC1NativeSerializable.Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer)
		{
			NS_Serialize(writer);
		}
		void IC1NativeSerializable.Deserialize(C1.FenleVel.NativeSerialization.C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
		#endregion

		#region general methods

		private void ClearTemporaryInfo(PageLayout pageLayout)
		{
			if (pageLayout != null)
			{
				if (pageLayout.PageHeader != null) pageLayout.PageHeader.ClearTemporaryInfo();
				if (pageLayout.PageFooter != null) pageLayout.PageFooter.ClearTemporaryInfo();
				if (pageLayout.Overlay != null) pageLayout.Overlay.ClearTemporaryInfo();
				if (pageLayout.Watermark != null) pageLayout.Watermark.ClearTemporaryInfo();
			}
		}
		private void ClearGeneratedInfo(PageLayout pageLayout, bool clearCopies, bool clearCalculatedValues)
		{
			if (pageLayout != null)
			{
				if (pageLayout.PageHeader != null) pageLayout.PageHeader.ClearGeneratedInfo(clearCopies, clearCalculatedValues);
				if (pageLayout.PageFooter != null) pageLayout.PageFooter.ClearGeneratedInfo(clearCopies, clearCalculatedValues);
				if (pageLayout.Overlay != null) pageLayout.Overlay.ClearGeneratedInfo(clearCopies, clearCalculatedValues);
				if (pageLayout.Watermark != null) pageLayout.Watermark.ClearGeneratedInfo(clearCopies, clearCalculatedValues);
			}
		}
		internal void ClearGeneratedInfo(bool clearCopies, bool clearCalculatedValues)
		{
			ClearGeneratedInfo(_default, clearCopies, clearCalculatedValues);
			ClearGeneratedInfo(_firstPage, clearCopies, clearCalculatedValues);
			ClearGeneratedInfo(_evenPages, clearCopies, clearCalculatedValues);
			ClearGeneratedInfo(_oddPages, clearCopies, clearCalculatedValues);
			ClearGeneratedInfo(_lastPage, clearCopies, clearCalculatedValues);
			ClearTemporaryInfo();
		}

		internal void ClearTemporaryInfo()
		{
			ClearTemporaryInfo(_default);
			ClearTemporaryInfo(_firstPage);
			ClearTemporaryInfo(_evenPages);
			ClearTemporaryInfo(_oddPages);
			ClearTemporaryInfo(_lastPage);
		}

		#endregion

		#region enumerator

		private class Enumerator : IEnumerator
		{
			public PageLayoutKindEnum CurrentKind;
			public DocumentPageLayouts DocumentPageLayouts;
			public Enumerator(DocumentPageLayouts documentPageLayouts)
			{
				DocumentPageLayouts = documentPageLayouts;
			}
			private PageLayout GetNext(ref PageLayoutKindEnum kind)
			{
				if (kind == PageLayoutKindEnum.OddPages)
					return null;
				PageLayout pl = null;
				do
				{
					kind = kind + 1;
					pl = DocumentPageLayouts[kind];
				}
				while (pl == null && kind != PageLayoutKindEnum.OddPages);
				return pl;
			}
			#region IEnumerator Members

			public object Current
			{
				get
				{
					return DocumentPageLayouts[CurrentKind];
				}
			}

			public bool MoveNext()
			{
				return GetNext(ref CurrentKind) != null;
			}

			public void Reset()
			{
				CurrentKind = PageLayoutKindEnum.None;
				GetNext(ref CurrentKind);
			}

			#endregion
		}
		#endregion
	
	}//end of class DocumentPageLayouts
}//end of namespace C1.FenleVel
