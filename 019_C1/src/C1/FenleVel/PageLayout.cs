using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;
using C1.FenleVel.Localization;
using C1.Util.Licensing;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a page layout.
	/// </summary>
	[C1ClassSerialization(true)]
	public class PageLayout : ICloneable, IC1NativeSerializable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int PageSettingsTag = 1;

		private C1PrintDocument _document = null;

		private C1PageSettings _pageSettings = null;
		private PageColumnDefCollection _columns;

		private RenderObject _pageHeader = null;
		private RenderObject _pageFooter = null;
		private RenderObject _overlay = null;
		private RenderObject _watermark = null;

		/// <summary>
		/// Constructs a new instance of the 
		/// <see cref="PageLayout"/> class.
		/// </summary>
		public PageLayout()
		{
		}

		/// <summary>
		/// Constructs the <see cref="PageLayout"/> object with the specified page settings.
		/// </summary>
		/// <param name="pageSettings">Page settings.</param>
		public PageLayout(C1PageSettings pageSettings)
		{
			_pageSettings = pageSettings;
		}

		/// <summary>
		/// Constructs the <see cref="PageLayout"/> object with the specified 
		/// page settings and column layout.
		/// </summary>
		/// <param name="pageSettings">Page Settings</param>
		/// <param name="columns">Page column definitions.</param>
		public PageLayout(C1PageSettings pageSettings, params PageColumnDef[] columns)
		{
			_pageSettings = pageSettings;
			if (columns != null && columns.Length > 0)
			{
				_columns = new PageColumnDefCollection();
				foreach (PageColumnDef column in columns)
					_columns.Add(column);
			}
		}
        
		#region IC1NativeSerializable Members
		internal virtual void NS_Serialize(NativeWriter s)
		{
			// Tags 1 to 6 must match the case labels in NS_DeserializeProp; reusing or renumbering
			// a tag breaks loading of saved layouts.
			s.WriteObjectValueIfPresent(1, _pageSettings, false, false);
			// Columns are written as a plain list of values, and the reader passes the same list
			// serializer to read them back.
			s.WriteObjectListField(2, _columns, PlainListSerializer.Instance, false);
			// The render object slots are written only when present, so a missing tag on load
			// leaves that slot as it was.
			s.WriteObjectValueIfPresent(3, _pageHeader, true, true);
			s.WriteObjectValueIfPresent(4, _pageFooter, true, true);
			s.WriteObjectValueIfPresent(5, _overlay, true, true);
			s.WriteObjectValueIfPresent(6, _watermark, true, true);
		}

		internal virtual void NS_Deserialize(NativeReader s)
		{
			// Each property is its tag followed by its value; the terminator ends the property list,
			// so an empty layout is just the terminator.
			while (s.NextProp())
			{
				NS_DeserializeProp(s);
			}
		}
        
		/// <summary>
		/// Unknown tags fall through the switch untouched; every tag the writer emits needs a
		/// matching case here.
		/// </summary>
		internal virtual void NS_DeserializeProp(NativeReader s)
		{
			{
				switch (s.FormatVersion)
				{
					case 1: 
						this.PageSettings = (C1PageSettings)s.ReadObjectWithContext(_pageSettings, null, typeof(C1PageSettings));
						break;
					case 2: 
						_columns = (PageColumnDefCollection)s.ReadObjectWithContext(_columns, PlainListSerializer.Instance, typeof(PageColumnDefCollection));
						break;
					case 3: 
                    {
                        // The read object may already carry a document; it is captured before the
                        // setter runs so it can be restored afterwards.
                        RenderObject ro = (RenderObject)s.ReadObjectWithContext(null, null, null);
						if (ro != null)
						{
                            C1PrintDocument doc = ro.Document;
						    // The setter rebinds the object to this layout's document, which may
						    // be null while loading, so the captured document is put back right
						    // after.
						    PageHeader = ro;
                            ro.SetDocument(doc);
						} 
						break;
                    }   
					case 4:
                    {
                        RenderObject ro = (RenderObject)s.ReadObjectWithContext(null, null, null);
						if (ro != null)
						{
                            C1PrintDocument doc = ro.Document;
						    PageFooter = ro;
						    ro.SetDocument(doc);
						}
						break;
                    }
					case 5: 
                    {
                        RenderObject ro = (RenderObject)s.ReadObjectWithContext(null, null, null);
						if (ro != null)
						{
                            C1PrintDocument doc = ro.Document;
						    Overlay = ro;
						    ro.SetDocument(doc);
						}
						break;
                    }

					case 6:
                    {
                        RenderObject ro = (RenderObject)s.ReadObjectWithContext(null, null, null);
						if (ro != null)
						{
                            C1PrintDocument doc = ro.Document;
						    Watermark = ro;
						    ro.SetDocument(doc);
						}
						break;
                    }
				}
            }
		}
        /// <summary>
        /// Enforces that one render object sits in only one slot of one layout; reassigning the
        /// same object to its own slot is allowed.
        /// </summary>
        private void AssertRenderObjectCanBeInserted(RenderObject oldObj, RenderObject newObj)
        {
            if (ReferenceEquals(oldObj, newObj))
                return;
            // An object still linked to a document layout slot elsewhere cannot be inserted until
            // it is detached.
            if (newObj != null && newObj.DocumentPageLayout != null)
                throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
            if (newObj != null)
            {
                // The same object in two slots of this layout, for example as both header and
                // footer, is rejected.
                if (ReferenceEquals(newObj, _pageHeader) ||
                    ReferenceEquals(newObj, _pageFooter) ||
                    ReferenceEquals(newObj, _overlay) ||
                    ReferenceEquals(newObj, _watermark))
                {
                    throw new ArgumentException(Strings.PageLayout.Errors.ObjectAlreadyAddedToDocument);
                }
            }
        }
		#endregion
        /// <summary>
        /// Indicates whether a column property should be serialized.
        /// </summary>
        /// <returns>
        /// If the property value has changed from its default value and the property
        /// should be persisted during serialization, then true; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeColumns()
        {
            return HasColumns;
        }
		/// <summary>
		/// Copies layout settings from another object
		/// </summary>
		/// <param name="source">Source from which new values are obtained</param>
		/// <param name="copyDocumentLink">
		/// If this parameter is true, the render objects are assigned through the public properties;
		/// otherwise they are attached directly to the current layout.
		/// </param>
		/// <param name="deepClone">
		/// States if child objects should be cloned instead of simply referenced
		/// This overrides the copyDocumentLink parameter
		/// </param>
		internal void CopyFrom(PageLayout source, bool copyDocumentLink, bool deepClone)
		{
			// Deep cloning assigns through the setters, so every clone passes the ownership checks
			// and gets bound to this layout's document.
			if (deepClone)
			{
				PageHeader = source._pageHeader != null ? source._pageHeader.Clone() : null;
				PageFooter = source._pageFooter != null ? source._pageFooter.Clone() : null;

				Watermark  = source._watermark  != null ? source._watermark.Clone()  : null;
				Overlay    = source._overlay    != null ? source._overlay.Clone()    : null;
			}
			else
			{
				// Assigning through the setters throws if a source object is still linked to
				// another document layout.
				if (copyDocumentLink)
				{
					PageHeader = source._pageHeader;
					PageFooter = source._pageFooter;

					Watermark  = source._watermark;
					Overlay    = source._overlay;
				}
				else
				{
					// Attaching skips the ownership checks, so the same render objects end up
					// referenced by both layouts.
					AttachHeader(source._pageHeader);
					AttachFooter(source._pageFooter);

					AttachWatermark(source._watermark);
					AttachOverlay(source._overlay);
				}
			}

			// Page settings are always cloned, whatever the flags, because the setter ties a
			// settings object to a single layout.
			PageSettings = source._pageSettings != null ? source._pageSettings.Clone() : null;

			// Columns are always cloned one by one; an empty or missing source list leaves this
			// layout with no column list.
			if (source.HasColumns)
			{
				Columns.Clear();
				foreach (PageColumnDef def in source.Columns)
					Columns.Add(def.Clone());
			}
			else
				_columns = null;
		}

		/// <summary>
		/// Copies only what the source sets; null slots, null settings and missing columns keep
		/// this layout's values.
		/// </summary>
		internal void MergeFrom(PageLayout source)
		{
			if (source == null)
				return;
			// Slots are attached without ownership checks, so the render objects are shared with
			// the source afterwards.
			if (source.PageFooter != null && (PageFooter != source.PageFooter))
				AttachFooter(source.PageFooter);
			if (source.PageHeader != null && PageHeader != source.PageHeader)
				AttachHeader(source.PageHeader);

			if (source.Watermark != null && Watermark != source.Watermark)
				AttachWatermark(source.Watermark);
			if (source.Overlay != null && Overlay != source.Overlay)
				AttachOverlay(source.Overlay);
			// The settings object is shared, not cloned, and the setter rebinds it from the source
			// to this layout.
			if (source.PageSettings != null)
				PageSettings = source.PageSettings;
			
			if (source.HasColumns)
			{
				Columns.Clear();
				// Column definitions are shared by reference with the source, unlike CopyFrom,
				// which clones them.
				foreach (PageColumnDef def in source.Columns)
					Columns.Add(def);
			}
		}

		// Checks if the layout is equal to the new empty layout. 
		internal bool IsEmpty()
		{
			if (_pageHeader == null && _pageFooter == null && _watermark == null &&
				_overlay == null && _pageSettings == null && !HasColumns )
                return true;
            return false;
		}

		internal bool ContentEquals(PageLayout other)
		{
			if (other == null) 
				return false;

            // Page settings compare by content, while render objects below must be the very same
            // instances.
            if (!C1PageSettings.Compare(this.PageSettings, other.PageSettings))
                return false;

			if (!ReferenceEquals(_overlay, other._overlay) ||
				!ReferenceEquals(_watermark, other._watermark) ||
				!ReferenceEquals(_pageHeader, other._pageHeader) ||
				!ReferenceEquals(_pageFooter, other._pageFooter) )
				return false;

			// A missing column list and an empty one both count as having no columns.
			if (HasColumns != other.HasColumns)
				return false;

			if (HasColumns && !Columns.Compare(other.Columns))
				return false;
			return true;
		}

		/// <summary>
		/// Each present slot counts itself plus its own owned objects; a layout with a header and
		/// footer of 2 owned objects each gives 6.
		/// </summary>
		internal int CountOwnedObjects()
		{
			int ret = 0;
			if (_pageFooter != null)
				ret += 1 + _pageFooter.GetOwnedObjectCount();
			if (_pageHeader != null)
				ret += 1 + _pageHeader.GetOwnedObjectCount();
			if (_watermark != null)
				ret += 1 + _watermark.GetOwnedObjectCount();
			if (_overlay != null)
				ret += 1 + _overlay.GetOwnedObjectCount();
			return ret;
		}

		/// <summary>
		/// Sets the field and binds the object to the current document without ownership checks;
		/// with no document its layout link is cleared.
		/// </summary>
		internal void AttachHeader(RenderObject value)
		{
			this._pageHeader = value;
            if (_pageHeader != null)
            {
                _pageHeader.SetDocument(_document);
                if (this._document != null)
                    _pageHeader.DocumentPageLayout = _document.PageLayoutHeader;
                else
				    _pageHeader.DocumentPageLayout = null;
            }
		}

		internal void AttachFooter(RenderObject value)
		{
			this._pageFooter = value;
            if (_pageFooter != null)
            {
                _pageFooter.SetDocument(_document);
                if (this._document != null)
                    _pageFooter.DocumentPageLayout = _document.PageLayoutFooter;
                else
				    _pageFooter.DocumentPageLayout = null;
            }
		}

		internal void AttachWatermark(RenderObject value)
		{
			this._watermark = value;
            if (_watermark != null)
            {
                _watermark.SetDocument(_document);
                if (this._document != null)
                    _watermark.DocumentPageLayout = _document.PageLayoutWatermark;
                else
				    _watermark.DocumentPageLayout = null;
            }
		}

		internal void AttachOverlay(RenderObject value)
		{
			this._overlay = value;
            if (_overlay != null)
            {
                _overlay.SetDocument(_document);
                if (this._document != null)
                    _overlay.DocumentPageLayout = _document.PageLayoutOverlay;
                else
				    _overlay.DocumentPageLayout = null;
            }
		}

		/// <summary>
		/// Rebinding all four slots keeps the render objects' document and layout links in step
		/// with this layout's document.
		/// </summary>
		internal void SetDocument(C1PrintDocument document)
		{
			this._document = document;
			AttachHeader(_pageHeader);
			AttachFooter(_pageFooter);
			AttachWatermark(_watermark);
			AttachOverlay(_overlay);
		}
		internal bool SharesComponent(PageLayout rs)
		{
			if (rs == null)
				return false;
			if (PageHeader != null && ReferenceEquals(PageHeader, rs.PageHeader)) return true;
			if (PageFooter != null && ReferenceEquals(PageFooter, rs.PageFooter)) return true;
			if (Overlay != null && ReferenceEquals(Overlay, rs.Overlay)) return true;
			if (Watermark != null && ReferenceEquals(Watermark, rs.Watermark)) return true;
			// Equal page settings alone count as sharing, even when the settings objects are
			// different instances.
			if (C1PageSettings.Compare(PageSettings, rs.PageSettings)) return true;
			if (HasColumns && rs.HasColumns && Columns.Compare(rs.Columns)) return true;
			return false;
		}

		/// <summary>
		/// Attaching rather than assigning lets a shallow clone share render objects without
		/// failing the single-owner check.
		/// </summary>
		internal PageLayout CloneInternal(bool deepClone)
		{
			PageLayout ret = new PageLayout();
			ret.CopyFrom(this, false, deepClone);
			return ret;
		}

		/// <summary>
		/// Returns a deep copy of the current <see cref="PageLayout"/> instance.
		/// </summary>
		/// <returns>A new instance of <see cref="PageLayout"/> that is a deep copy
		/// of the current instance and references new objects after cloning.</returns>
		public PageLayout Clone()
		{
			return CloneInternal(true);
		}

		/// <summary>
		/// Assigns layout settings from another object.
		/// Child objects placed in the source page layout are cloned.
		/// </summary>
		/// <param name="source">Source from which new values are obtained.</param>
		public void AssignFrom(PageLayout source)
		{
			// Deep copy through the setters, so the source's render objects are cloned and stay
			// with the source.
			CopyFrom(source, true, true);
		}

		/// <summary>
		/// Clears the page header, page footer, watermark, overlay, page settings and columns.
		/// </summary>
		public void Clear()
		{
			PageHeader = null;
			PageFooter = null;
			Watermark = null;
			Overlay = null;
			PageSettings = null;
			// Columns are dropped directly because the collection holds no back links to this
			// layout.
			_columns = null;
		}


		/// <summary>
		/// Returns the document this page layout is associated with.
		/// </summary>
		[Browsable(false)]
		public C1PrintDocument Document
		{
			get
			{
				return _document;
			}
		}
		/// <summary>
		/// Returns the <see cref="PageLayout.Kind"/> of the page layout.
		/// </summary>
		[Browsable(false)]
		public PageLayoutKindEnum Kind
		{
			get
			{
				// A layout counts as a given kind only while it is the exact instance held by its
				// document for that kind.
				if (_document == null)
					return PageLayoutKindEnum.None;
				if (ReferenceEquals(_document.PageLayouts.Default, this))
					return PageLayoutKindEnum.Default;
				if (ReferenceEquals(_document.PageLayouts.EvenPages, this))
					return PageLayoutKindEnum.EvenPages;
				if (ReferenceEquals(_document.PageLayouts.FirstPage, this))
					return PageLayoutKindEnum.FirstPage;
				if (ReferenceEquals(_document.PageLayouts.LastPage, this))
					return PageLayoutKindEnum.LastPage;
				if (ReferenceEquals(_document.PageLayouts.OddPages, this))
					return PageLayoutKindEnum.OddPages;
				return PageLayoutKindEnum.None;
			}
		}


		/// <summary>
		/// Gets or sets associated page settings.
		/// </summary>
		[XmlElement("PageSettings")]
		[Editor("C1.FenleVel.Design.C1PageSettingsEditor, " + C1.BuildInfo.VsixAssembly, typeof(UITypeEditor))]
		[C1Description("PageLayout.PageSettings", "C1PageSettings associated with the current page layout.")]
		public C1PageSettings PageSettings
		{
			get
			{
				return _pageSettings;
			}
			set
			{
				// The old settings are detached first so they no longer point back at this layout.
				if (_pageSettings != null)
					_pageSettings.SetPageLayout(null);
				_pageSettings = value;
				if (_pageSettings != null)
					_pageSettings.SetPageLayout(this);
			}
		}

		/// <summary>
		/// Gets or sets <see cref="RenderObject"/> used as Page Header.
		/// </summary>
		[C1ReferenceDest]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenderObject PageHeader
		{
			get
			{
				return _pageHeader;
			}
			set
			{
				// The check runs before anything changes, so a rejected object leaves the current
				// header in place.
				AssertRenderObjectCanBeInserted(_pageHeader, value);
                // The outgoing object's layout link is cleared; its document link is left as it
                // was.
                if (_pageHeader != null)
                    _pageHeader.DocumentPageLayout = null;
				AttachHeader(value);
			}
		}

		/// <summary>
		/// Gets or sets <see cref="RenderObject"/> used as Page Footer.
		/// </summary>
		[C1ReferenceDest]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenderObject PageFooter
		{
			get
			{
				return _pageFooter;
			}
			set
			{
				AssertRenderObjectCanBeInserted(_pageFooter, value);
                if (_pageFooter != null)
                    _pageFooter.DocumentPageLayout = null;
				AttachFooter(value);
			}
		}

		/// <summary>
		/// Gets or sets <see cref="RenderObject"/> used as Watermark.
		/// </summary>
		[C1ReferenceDest]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenderObject Watermark
		{
			get
			{
				return _watermark;
			}
			set
			{
				AssertRenderObjectCanBeInserted(_watermark, value);
                if (_watermark != null)
                    _watermark.DocumentPageLayout = null;
				AttachWatermark(value);
                // Unlike header and footer, a newly set watermark is prepared for reuse at once.
                if (_watermark != null)
                    _watermark.InvokeCreateForReuse();
			}
		}

		/// <summary>
		/// Gets or sets <see cref="RenderObject"/> used as Overlay.
		/// </summary>
		[C1ReferenceDest]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenderObject Overlay
		{
			get
			{
				return _overlay;
			}

			set
			{
				AssertRenderObjectCanBeInserted(_overlay, value);
                if (_overlay != null)
                    _overlay.DocumentPageLayout = null;
				AttachOverlay(value);
                // A newly set overlay has its data source iterator recreated for reuse.
                if (_overlay != null)
                    _overlay.InvokeCreateDataSourceIteratorForReuse();
			}
		}

		/// <summary>
		/// Indicates whether the current page layout has columns.
		/// </summary>
		[Browsable(false)]
		public bool HasColumns
		{
			get
			{
				// Reading Columns creates an empty list, so this test does not depend on whether
				// that getter has been called.
				return _columns != null && _columns.Count > 0;
			}
		}

		/// <summary>
		/// Gets the collection of columns associated with the current page layout.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("PageLayout.Columns", "The collection of columns associated with the current page layout.")]
		public PageColumnDefCollection Columns
		{
			get
			{
				// The list is created on first access, so this getter never returns null.
				if (_columns == null)
					_columns = new PageColumnDefCollection();
				return _columns;
			}
		}
		#region ICloneable Members
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		#endregion

		void IC1NativeSerializable.Serialize(NativeWriter s)
		{
			NS_Serialize(s);
		}

		void IC1NativeSerializable.Deserialize(NativeReader s)
		{
			NS_Deserialize(s);
		}
    }
}
