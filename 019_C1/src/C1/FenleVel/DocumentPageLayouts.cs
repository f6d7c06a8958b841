using System;
using System.Collections;     
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using C1.FenleVel.Localization;
using C1.FenleVel.NativeSerialization;
using Strings = C1.FenleVel.Localization.Strings;
using C1.FenleVel.Serialization;
using System.Xml.Serialization;
using C1.Util.Licensing;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a collection of page layouts describing various behavior of different pages in a document.
	/// </summary>
	[C1ClassSerialization(true)]
	public class DocumentPageLayouts : IEnumerable, IC1NativeSerializable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int FirstPageTag = 1;

		internal const bool DefaultPrintHeaderOnFirstPage = true;
		internal const bool DefaultPrintFooterOnFirstPage = true;

		internal const bool DefaultPrintHeaderOnLastPage  = true;
		internal const bool DefaultPrintFooterOnLastPage  = true;

		internal const bool DefaultSuppressEmptyLastPage = false;

		private C1PrintDocument _owner;

		private bool _printFooterOnFirstPage = DefaultPrintFooterOnFirstPage;
		private bool _printHeaderOnFirstPage = DefaultPrintHeaderOnFirstPage;

		private bool _printFooterOnLastPage  = DefaultPrintFooterOnLastPage;
		private bool _printHeaderOnLastPage  = DefaultPrintHeaderOnLastPage;

		private bool _suppressEmptyLastPage  = DefaultSuppressEmptyLastPage;

		private PageLayout
			_firstPage, 
			_evenPages, 
			_oddPages,
			_lastPage,
			_default;

		/// <summary>
		/// Constructs a new instance of the <see cref="DocumentPageLayouts"/> object.
		/// </summary>
		/// <param name="owner">Document object the page layouts belong to.</param>
		public DocumentPageLayouts(C1PrintDocument owner)
		{
			_owner = owner;

			// The setters run even with null values so every slot goes through the same path; only
			// Default gets an instance.
			FirstPage = null;
			EvenPages = null;
			OddPages = null;
			LastPage = null;
			Default = new PageLayout();
		}

		#region IC1NativeSerializable members

		internal virtual void NS_Serialize(NativeWriter s)
		{
			// Tags 1 to 10 must match the case labels in NS_DeserializeProp.
			s.WriteObjectValueIfPresent(1, FirstPage, false, false);
			s.WriteObjectValueIfPresent(2, EvenPages, false, false);
			s.WriteObjectValueIfPresent(3, OddPages, false, false);
			s.WriteObjectValueIfPresent(4, LastPage, false, false);
			s.WriteObjectValueIfPresent(5, Default, false, false);
			// Flags are written only when they differ from their defaults, so a layout with
			// default flags stores none.
			s.WriteBooleanIfChanged(6, _printFooterOnFirstPage, DefaultPrintFooterOnFirstPage);
			s.WriteBooleanIfChanged(7, _printHeaderOnFirstPage, DefaultPrintHeaderOnFirstPage);
			s.WriteBooleanIfChanged(8, _printFooterOnLastPage , DefaultPrintFooterOnLastPage );
			s.WriteBooleanIfChanged(9, _printHeaderOnLastPage , DefaultPrintHeaderOnLastPage );
			s.WriteBooleanIfChanged(10, _suppressEmptyLastPage, DefaultSuppressEmptyLastPage);
		}

		internal virtual void NS_Deserialize(NativeReader s)
		{
			while (s.NextProp())
			{
				NS_DeserializeProp(s);
			}
		}
        
		internal virtual void NS_DeserializeProp(NativeReader s)
		{
			{
				switch (s.FormatVersion)
				{
					case 1: 
						// Reading through the setter runs the ownership check and binds the loaded
						// layout to the owning document.
						FirstPage = (PageLayout)s.ReadObjectWithContext(_firstPage, null, typeof(PageLayout));
						break;
					case 2: 
						EvenPages = (PageLayout)s.ReadObjectWithContext(_evenPages, null, typeof(PageLayout));
						break;
					case 3: 
						OddPages = (PageLayout)s.ReadObjectWithContext(_oddPages, null, typeof(PageLayout));
						break;
					case 4: 
						LastPage = (PageLayout)s.ReadObjectWithContext(_lastPage, null, typeof(PageLayout));
						break;
					case 5:
						Default = (PageLayout)s.ReadObjectWithContext(_default, null, typeof(PageLayout));
						break;
					case 6:
						_printFooterOnFirstPage = s.ReadFlag();
						break;
					case 7:
						_printHeaderOnFirstPage = s.ReadFlag();
						break;
					case 8:
						_printFooterOnLastPage  = s.ReadFlag();
						break;
					case 9:
						_printHeaderOnLastPage  = s.ReadFlag();
						break;
					case 10:
						_suppressEmptyLastPage  = s.ReadFlag();
						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Rejects a layout whose render objects belong to another document or already fill any
		/// slot of another layout kind here.
		/// </summary>
		private void AssertLayoutObject(PageLayout value, PageLayoutKindEnum layoutKind)
		{
			if (value == null) 
				return;
			if (value.PageHeader != null && value.PageHeader.Document != null && value.PageHeader.Document != _owner)
				throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
			if (value.PageFooter != null && value.PageFooter.Document != null && value.PageFooter.Document != _owner)
				throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
			if (value.Overlay != null && value.Overlay.Document != null && value.Overlay.Document != _owner)
				throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
			if (value.Watermark != null && value.Watermark.Document != null && value.Watermark.Document != _owner)
				throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);

			// Every enum value is tried; None maps to no layout through the indexer and is skipped
			// as null.
			foreach (PageLayoutKindEnum layout in (PageLayoutKindEnum[])(Enum.GetValues(typeof(PageLayoutKindEnum))))
			{
				// make sure we don't check objects against themselves
				if (layout == layoutKind)
					continue;
				PageLayout _layout = this[layout];
				if (_layout == null)
					continue;

				if (value.PageHeader != null)
				{
					if (ReferenceEquals(value.PageHeader, _layout.PageHeader) ||
						ReferenceEquals(value.PageHeader, _layout.PageFooter) ||
						ReferenceEquals(value.PageHeader, _layout.Overlay) ||
						ReferenceEquals(value.PageHeader, _layout.Watermark))
						throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
				}

				if (value.PageFooter != null)
				{
					if (ReferenceEquals(value.PageFooter, _layout.PageHeader) ||
						ReferenceEquals(value.PageFooter, _layout.PageFooter) ||
						ReferenceEquals(value.PageFooter, _layout.Overlay) ||
						ReferenceEquals(value.PageFooter, _layout.Watermark))
						throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
				}

				if (value.Overlay != null)
				{
					if (ReferenceEquals(value.Overlay, _layout.PageHeader) ||
						ReferenceEquals(value.Overlay, _layout.PageFooter) ||
						ReferenceEquals(value.Overlay, _layout.Overlay) ||
						ReferenceEquals(value.Overlay, _layout.Watermark))
						throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
				}

				if (value.Watermark != null)
				{
					if (ReferenceEquals(value.Watermark, _layout.PageHeader) ||
						ReferenceEquals(value.Watermark, _layout.PageFooter) ||
						ReferenceEquals(value.Watermark, _layout.Overlay) ||
						ReferenceEquals(value.Watermark, _layout.Watermark))
						throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
				}
			}
		}

		/// <summary>
		/// Each layout counts its own objects; a layout placed in two slots is counted twice.
		/// </summary>
		internal int CountAllOwnedObjects()
		{
			int ret = 0;
			if (_firstPage != null)
				ret += _firstPage.CountOwnedObjects();
			if (_evenPages != null)
				ret += _evenPages.CountOwnedObjects();
			if (_oddPages != null)
				ret += _oddPages.CountOwnedObjects();
			if (_default != null)
				ret += _default.CountOwnedObjects();
			if (_lastPage != null)
				ret += _lastPage.CountOwnedObjects();
			return ret;
		}


		/// <summary>
		/// Clears all page layouts defined for the document.
		/// </summary>
		public void Clear()
		{
			this._printFooterOnFirstPage = DefaultPrintFooterOnFirstPage;
			this._printHeaderOnFirstPage = DefaultPrintHeaderOnFirstPage;
			this._printFooterOnLastPage  = DefaultPrintFooterOnLastPage;
			this._printHeaderOnLastPage  = DefaultPrintHeaderOnLastPage;
			this._suppressEmptyLastPage  = DefaultSuppressEmptyLastPage;
			// Fields are cleared directly, so the old layouts keep their document links; only
			// Default goes through its setter.
			this._firstPage = null;
			this._evenPages = null;
			this._oddPages = null;
			this._lastPage = null;
			Default = new PageLayout();
		}


		/// <summary>
		/// Returns document the collection belongs to.
		/// </summary>
		[Browsable(false)]
		public C1PrintDocument Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Indexer; allows to get individual page layouts from the collection by <see cref="PageLayoutKindEnum"/>.
		/// </summary>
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
					default: 
						return null;
				}
			}
		}

		/// <summary>
		/// Gets or sets first page layout object for first pages in a document.
		/// </summary>
		/// <exception cref="ArgumentException">Objects of the indicated layout are already added to another layout or document.</exception>
		[DefaultValue(null), TypeConverter(typeof(ExpandableObjectConverter)), C1OpenXmlSerialization("documentpagelayouts/firstpage.xml")]
		[Editor("C1.FenleVel.Design.PageLayoutEditor, " + C1.BuildInfo.VsixAssembly, typeof(UITypeEditor))]
		[C1Description("PageLayout.FirstPage", "Layout used for the first page of the current document.")]
		public PageLayout FirstPage
		{
			get
			{
				return _firstPage;
			}
			set
			{
				// The check runs before the old layout is detached, so a rejected value leaves the
				// current one bound.
				AssertLayoutObject(value, PageLayoutKindEnum.FirstPage);

				if (_firstPage != null)
					_firstPage.SetDocument(null);
				_firstPage = value;
				if (_firstPage != null)
					_firstPage.SetDocument(_owner);
			}
		}

		/// <summary>
		/// Gets or sets last page layout object for the last page in a document.
		/// </summary>
		/// <exception cref="ArgumentException">Objects of the indicated layout are already added to another layout or document.</exception>
		[DefaultValue(null), TypeConverter(typeof(ExpandableObjectConverter)), C1OpenXmlSerialization("documentpagelayouts/lastpage.xml")]
		[Editor("C1.FenleVel.Design.PageLayoutEditor, " + C1.BuildInfo.VsixAssembly, typeof(UITypeEditor))]
		[C1Description("PageLayout.LastPage", "Layout used for the last page of the current document.")]
		public PageLayout LastPage
		{
			get
			{
				return _lastPage;
			}
			set
			{
				AssertLayoutObject(value, PageLayoutKindEnum.LastPage);

				if (_lastPage != null)
					_lastPage.SetDocument(null);
				_lastPage = value;
				if (_lastPage != null)
					_lastPage.SetDocument(_owner);
			}
		}

		/// <summary>
		/// Gets or sets page layout object for even pages.
		/// </summary>
		/// <exception cref="ArgumentException">Objects of the indicated layout are already added to another layout or document.</exception>
		[DefaultValue(null), TypeConverter(typeof(ExpandableObjectConverter)), C1OpenXmlSerialization("documentpagelayouts/evenpages.xml")]
		[Editor("C1.FenleVel.Design.PageLayoutEditor, " + C1.BuildInfo.VsixAssembly, typeof(UITypeEditor))]
		[C1Description("PageLayout.EvenPages", "Layout used for even pages of the current document.")]
		public PageLayout EvenPages
		{
			get
			{
				return _evenPages;
			}
			set
			{
				AssertLayoutObject(value, PageLayoutKindEnum.EvenPages);

				if (_evenPages != null)
					_evenPages.SetDocument(null);
				_evenPages = value;
				if (_evenPages != null)
					_evenPages.SetDocument(_owner);
			}
		}

		/// <summary>
		/// Gets or sets page layout object for odd pages.
		/// </summary>
		/// <exception cref="ArgumentException">Objects of the indicated layout are already added to another layout or document.</exception>
		[DefaultValue(null), TypeConverter(typeof(ExpandableObjectConverter)), C1OpenXmlSerialization("documentpagelayouts/oddpages.xml")]
		[Editor("C1.FenleVel.Design.PageLayoutEditor, " + C1.BuildInfo.VsixAssembly, typeof(UITypeEditor))]
		[C1Description("PageLayout.OddPages", "Layout used for odd pages of the current document.")]
		public PageLayout OddPages
		{
			get
			{
				return _oddPages;
			}
			set
			{
				AssertLayoutObject(value, PageLayoutKindEnum.OddPages);

				if (_oddPages != null)
					_oddPages.SetDocument(null);
				_oddPages = value;
				if (_oddPages != null)
					_oddPages.SetDocument(_owner);
			}
		}

		/// <summary>
		/// Gets or sets the default page layout associated with the <see cref="Owner"/>.
		/// </summary>
		[DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), C1OpenXmlSerialization("documentpagelayouts/default.xml")]
		[Editor("C1.FenleVel.Design.PageLayoutEditor, " + C1.BuildInfo.VsixAssembly, typeof(UITypeEditor))]
		[C1Description("PageLayout.Default", "Default layout for the current document.")]
		public PageLayout Default
		{
			get
			{
				return _default;
			}
			set
			{
				AssertLayoutObject(value, PageLayoutKindEnum.Default);

				if (_default != null)
					_default.SetDocument(null);
				_default = value;
				if (_default != null)
				{
					// The default layout must always have page settings; missing ones are filled
					// in from the owner's page settings mode.
					if (_default.PageSettings == null)
					{
						// With no owner the standard default settings are used.
						if (_owner != null && _owner.UseRPLPageSettings)
							_default.PageSettings = new C1PageSettings();
						else
							_default.PageSettings = C1PageSettings.CreateDefaultPageSettings();
					}
					_default.SetDocument(_owner);
				}
			}
		}


		/// <summary>
		/// Gets or sets whether the page header should print on the first page of the document.
		/// </summary>
		[XmlAttribute("PrintHeaderOnFirstPage"), DefaultValue(true),
		C1Description("PageLayout.PrintHeaderOnFirstPage", "Indicates whether page header should print on the first page of the document.")]
		public bool PrintHeaderOnFirstPage
		{
			get
			{
				return this._printHeaderOnFirstPage;
			}

			set
			{
				this._printHeaderOnFirstPage = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the page footer should print on the first page of the document.
		/// </summary>
		[XmlAttribute("PrintFooterOnFirstPage"), DefaultValue(true),
		C1Description("PageLayout.PrintFooterOnFirstPage", "Indicates whether page footer should print on the first page of the document.")]
		public bool PrintFooterOnFirstPage
		{
			get
			{
				return this._printFooterOnFirstPage;
			}

			set
			{
				this._printFooterOnFirstPage = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the page header should print on the last page of the document.
		/// </summary>
		[XmlAttribute("PrintHeaderOnLastPage"), DefaultValue(true),
		C1Description("PageLayout.PrintHeaderOnLastPage", "Indicates whether page header should print on the last page of the document.")]
		public bool PrintHeaderOnLastPage
		{
			get
			{
				return this._printHeaderOnLastPage;
			}

			set
			{
				this._printHeaderOnLastPage = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the page footer should print on the last page of the document.
		/// </summary>
		[XmlAttribute("PrintFooterOnLastPage"), DefaultValue(true),
		C1Description("PageLayout.PrintFooterOnLastPage", "Indicates whether page footer should print on the last page of the document.")]
		public bool PrintFooterOnLastPage
		{
			get
			{
				return this._printFooterOnLastPage;
			}

			set
			{
				this._printFooterOnLastPage = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the empty last page should be suppressed.
		/// An empty page is the result of a break at the end of the last object.
		/// </summary>
		[XmlAttribute("SuppressEmptyLastPage"), DefaultValue(false),
		C1Description("PageLayout.SuppressEmptyLastPage", "Indicates whether to suppress adding an empty page at the end of the document if the last object contains a page break after itself.")]
		public bool SuppressEmptyLastPage
		{
			get
			{
				return this._suppressEmptyLastPage;
			}

			set
			{
				this._suppressEmptyLastPage = value;
			}
		}

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new PageLayoutEnumerator(this);
		}

		#endregion
		#region IC1NativeSerializable

		void IC1NativeSerializable.Serialize(NativeWriter s)
		{
			NS_Serialize(s);
		}

		void IC1NativeSerializable.Deserialize(NativeReader s)
		{
			NS_Deserialize(s);
		}

		#endregion
		#region Helpers
		private void InvokeToBeDescribed(PageLayout layout)
		{
			if (layout != null)
			{
				if (layout.PageHeader != null)
				{
					layout.PageHeader.InvokeToBeDescribed();
				} // if

				if (layout.PageFooter != null)
				{
					layout.PageFooter.InvokeToBeDescribed();
				} // if

				if (layout.Overlay != null)
				{
					layout.Overlay.InvokeToBeDescribed();
				} // if

				if (layout.Watermark != null)
				{
					layout.Watermark.InvokeToBeDescribed();
				} // if
			} // if
		}

		///  <summary>
		///  Invokes the CreateForReuse method for all render objects contained in layout.
		///  </summary>
		///  <param name="layout" type="C1.FenleVel.PageLayout">
		///  <para>
		///  The PageLayout object, RenderObject objects contained in which will receive the call.
		///  </para>
		///  </param>
		///  <param name="doDataSourceReset" type="bool">
		///  <para>
		///  Indicates whether to reset data source iterators bound to the render objects.
		///  </para>
		///  </param>
		///  <param name="recursive" type="bool">
		///  <para>
		///  When True, child objects of the render objects also receive the call.
		///  </para>
		///  </param>
		private void InvokeCreateForReuse(PageLayout layout, bool doDataSourceReset, bool recursive)
		{
			if (layout != null)
			{
				if (layout.PageHeader != null)
				{
					layout.PageHeader.InvokeCreateForReuse(doDataSourceReset, recursive);
				} // if

				if (layout.PageFooter != null)
				{
					layout.PageFooter.InvokeCreateForReuse(doDataSourceReset, recursive);
				} // if

				if (layout.Overlay != null)
				{
					layout.Overlay.InvokeCreateForReuse(doDataSourceReset, recursive);
				} // if

				if (layout.Watermark != null)
				{
					layout.Watermark.InvokeCreateForReuse(doDataSourceReset, recursive);
				} // if
			} // if
		}

		#endregion
		///  <summary>
		///  Invokes the CreateForReuse method for all render objects contained in layouts.
		///  </summary>
		///  <param name="doDataSourceReset" type="bool">
		///  <para>
		///  Indicates whether to reset data source iterators bound to the render objects.
		///  </para>
		///  </param>
		///  <param name="recursive" type="bool">
		///  <para>
		///  When True, child objects of the render objects also receive the call.
		///  </para>
		///  </param>
		internal void ApplyToAllPages(bool doDataSourceReset, bool recursive)
		{
			this.InvokeCreateForReuse(this._default, doDataSourceReset, recursive);
			this.InvokeCreateForReuse(this._firstPage, doDataSourceReset, recursive);
			this.InvokeCreateForReuse(this._evenPages, doDataSourceReset, recursive);
			this.InvokeCreateForReuse(this._oddPages, doDataSourceReset, recursive);
			this.InvokeCreateForReuse(this._lastPage , doDataSourceReset, recursive);
			// Describing the render objects comes after every layout has been prepared for reuse.
			this.ReleaseAllObjects();
		}

		///  <summary>
		///  Calls InvokeToBeDescribed for the render objects of every layout.
		///  </summary>
		internal void ReleaseAllObjects()
		{
			this.InvokeToBeDescribed(this._default);
			this.InvokeToBeDescribed(this._firstPage);
			this.InvokeToBeDescribed(this._evenPages);
			this.InvokeToBeDescribed(this._oddPages);
			this.InvokeToBeDescribed(this._lastPage);
		}

		private class PageLayoutEnumerator : IEnumerator
		{
			public PageLayoutKindEnum CurrentKind;
			public DocumentPageLayouts Layouts;

			public PageLayoutEnumerator(DocumentPageLayouts collection)
			{
				Layouts = collection;
			}


			/// <summary>
			/// Steps forward through the kinds and skips unset slots; relies on OddPages being the
			/// last kind after None in enum order.
			/// </summary>
			private PageLayout MoveNextInternal(ref PageLayoutKindEnum kind)
			{
				PageLayout value = null;
				// Once OddPages is reached the enumeration is over and no further kind is read.
				if (kind == PageLayoutKindEnum.OddPages) return null;
				do
				{
					kind = kind + 1;
					value = Layouts[kind];
				}
				while (value == null && kind != PageLayoutKindEnum.OddPages);

				return value;
			}
			#region IEnumerator Members

			public object Current
			{
				get
				{
					return Layouts[CurrentKind];
				}
			}

			public bool MoveNext()
			{
				// A new enumerator starts at the default kind value rather than None, so unlike
				// Reset it may begin from a later kind.
				return MoveNextInternal(ref CurrentKind) != null;
			}

			public void Reset()
			{
				CurrentKind = PageLayoutKindEnum.None;
				// Reset moves straight onto the first set layout, so a MoveNext after Reset skips
				// that layout.
				MoveNextInternal(ref CurrentKind);
			}

			#endregion
		}
	}

}
