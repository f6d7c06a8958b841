using System;
using C1.FenleVelClient.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml.Schema;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Represents the layout of pages inside of a C1.Win.TalleRen.BeldaTor.
	/// </summary>
	internal class PageLayout : ICloneable
	{
		private C1PrintDocument m_document;
		private C1PageSettings m_pageSettings;
		private PageColumnDefCollection m_columns;
		private RenderObject m_header;
		private RenderObject m_footer;
		private RenderObject m_overlay;
		private RenderObject m_watermark;

		/// <summary>
		/// Initializes a new instance of the PageLayout class.
		/// </summary>
		public PageLayout()
		{}

		/// <summary>
		/// Initializes a new instance of the PageLayout class.
		/// </summary>
		/// <param name="pageSettings">A C1.Win.TalleRen.PageSettings object that specifies the 
		/// page settings.</param>
		public PageLayout(C1PageSettings pageSettings)
		{
			m_pageSettings = pageSettings;
		}

		/// <summary>
		/// Initializes a new instance of the PageLayout class.
		/// </summary>
		/// <param name="pageSettings">A C1.Win.TalleRen.PageSettings object that specifies the 
		/// page settings.</param>
		/// <param name="columns">Array of C1.Win.TalleRen.PageColumnDef objects (one object per 
		/// column on the page).</param>
		public PageLayout(C1PageSettings pageSettings, params PageColumnDef[] columns)
		{
			m_pageSettings = pageSettings;
			if (columns != null && columns.Length > 0)
			{
				m_columns = new PageColumnDefCollection();
				foreach (PageColumnDef col in columns)
				{
					m_columns.Add(col);
				}
			}
		}

		#region obj setup / copy
		/// <summary>
		/// Rejects an object that already has an owner or already fills another slot of this
		/// layout, so one render object is never shared between slots. Reassigning the same object
		/// to its own slot is a no-op.
		/// </summary>
		private void CheckObjectUse(RenderObject oldObj, RenderObject newObj)
		{
			if (oldObj == newObj)
				return;
			if (newObj != null && newObj.OwnerInt != null)
				throw new System.ArgumentException("Object already added to the document.");

			if (newObj != null)
			{
				if (newObj == m_header || newObj == m_footer
					|| newObj == m_overlay || newObj == m_watermark)
					throw new System.ArgumentException("Object already added to the document.");
			}
		}

		#endregion
		protected bool ShouldSerializeColumns()
		{
			return this.HasColumns;
		}

		#region layout setup/compare
		/// <summary>
		/// With clone set, copies of the render objects are stored; with link set, the same
		/// instances go through the property setters and their ownership checks; with neither, the
		/// fields are assigned directly and the ownership checks are skipped.
		/// </summary>
		internal void SetFromLayout(PageLayout layout, bool link, bool clone)
		{
			if (clone)
			{
				// Clone takes precedence over link when both are true, which is the combination
				// the public SetFromLayout overload passes.
				PageHeader = (layout.m_header != null) ? layout.m_header.Clone() : null;
				PageFooter = (layout.m_footer != null) ? layout.m_footer.Clone() : null;
				Watermark = (layout.m_watermark != null) ? layout.m_watermark.Clone() : null;
				Overlay = (layout.m_overlay != null) ? layout.m_overlay.Clone() : null;
			}
			else if (link)
			{
				PageHeader = layout.m_header;
				PageFooter = layout.m_footer;
				Watermark = layout.m_watermark;
				Overlay = layout.m_overlay;
			}
			else 
			{
				SetHeader(layout.m_header);
				SetFooter(layout.m_footer);
				SetWatermark(layout.m_watermark);
				SetOverlay(layout.m_overlay);
			}

			// Page settings are always cloned, whatever the flags, so two layouts never share one
			// settings object and its back-reference to its layout.
			PageSettings = (layout.m_pageSettings != null) ? layout.m_pageSettings.Clone() : null;
			// Columns are replaced only when the source has some; otherwise this layout's columns
			// are dropped rather than kept.
			if (layout.HasColumns)
			{
				Columns.Clear();
				foreach (PageColumnDef pcd in layout.Columns)
				{
					Columns.Add(pcd.Clone());
				}
			}
			else 
				m_columns = null;
		}

		/// <summary>
		/// Copies the specified layout into the current object.
		/// Null properties are skipped.
		/// </summary>
		/// <param name="layout">The layout to copy from.</param>
		internal void LayoutUnion(PageLayout layout)
		{
			if (layout == null)
				return;

			// The identity check skips reassigning a part this layout already holds.
			if (layout.PageFooter != null && this.PageFooter != layout.PageFooter)
				SetFooter(layout.PageFooter);
			if (layout.PageHeader != null && this.PageHeader != layout.PageHeader)
				SetHeader(layout.PageHeader);
			if (layout.Watermark != null && this.Watermark != layout.Watermark)
				SetWatermark(layout.Watermark);
			if (layout.Overlay != null && this.Overlay != layout.Overlay)
				SetOverlay(layout.Overlay);
			// The settings object itself is shared, and the setter moves its layout back-reference
			// to this layout.
			if (layout.PageSettings != null)
				this.PageSettings = layout.PageSettings;
			if (layout.HasColumns)
			{
				Columns.Clear();
				foreach (PageColumnDef pcd in layout.Columns)
				{
					Columns.Add(pcd);
				}
			}

		}


		internal bool IsEmpty()
		{
			return m_header == null && m_footer == null
				&& m_watermark == null && m_overlay == null
				&& m_pageSettings == null && !this.HasColumns;
		}

		/// <summary>
		/// Render objects are compared by reference, page settings by value, and columns by value
		/// only when both sides have them.
		/// </summary>
		internal bool IsEqual(PageLayout other)
		{
			if (other == null)
				return false;

			if (!C1PageSettings.IsEqual(PageSettings, other.PageSettings))
				return false;
			if (m_overlay != other.m_overlay || m_watermark != other.m_watermark
				 || m_header != other.m_header || m_footer != other.m_footer)
				return false;
			// A layout with no columns and one with an empty collection both report HasColumns
			// false, so they compare equal.
			if (HasColumns ^ other.HasColumns)
				return false;
			if (HasColumns && !Columns.IsEqual(other.Columns))
				return false;
			return true;
		}


		/// <summary>
		/// Each present part counts one extra on top of the fonts its render object reports.
		/// </summary>
		internal int GetFontCount()
		{
			int count = 0;
			if (m_footer != null)
				count += 1 + m_footer.GetFontCount();
			if (m_header != null)
				count += 1 + m_header.GetFontCount();
			if (m_watermark != null)
				count += 1 + m_watermark.GetFontCount();
			if (m_overlay != null)
				count += 1 + m_overlay.GetFontCount();
			return count;
		}



		/// <summary>
		/// Assigns without the CheckObjectUse test, and the owner becomes the current document,
		/// which may be null before the layout is attached.
		/// </summary>
		internal void SetHeader(RenderObject obj)
		{
			m_header = obj;
			if (m_header != null)
				m_header.SetOwner(this.m_document);
		}

		internal void SetFooter(RenderObject obj)
		{
			m_footer = obj;
			if (m_footer != null)
				m_footer.SetOwner(this.m_document);
		}

		internal void SetWatermark(RenderObject obj)
		{
			m_watermark = obj;
			if (m_watermark != null)
				m_watermark.SetOwner(this.m_document);
		}

		internal void SetOverlay(RenderObject obj)
		{
			m_overlay = obj;
			if (m_overlay != null)
				m_overlay.SetOwner(this.m_document);
		}

		/// <summary>
		/// Re-applies the document owner to every part. A null document detaches the parts, as the
		/// layout collection does when it replaces a layout.
		/// </summary>
		internal void SetListener(C1PrintDocument doc)
		{
			m_document = doc;
			SetHeader(m_header);
			SetFooter(m_footer);
			SetWatermark(m_watermark);
			SetOverlay(m_overlay);

		}

		/// <summary>
		/// Compares this object to another and returns true if two objects context the same 
		/// values in at least one of the properties (PageHeader, PageFooter, Overlay,
		/// Watermark, PageSettings, Columns).
		/// </summary>
		/// <param name="other">C1.Win.TalleRen.PageLayout object to compare with.</param>
		/// <returns>Returns true if two objects context the same values in at least one 
		/// of the properties.</returns>
		internal bool HasEqualParts(PageLayout other)
		{
			if (other == null)
				return false;
			if (PageHeader != null && PageHeader == other.PageHeader)
				return true;
			if (PageFooter != null && PageFooter == other.PageFooter)
				return true;
			if (Overlay != null && Overlay == other.Overlay)
				return true;
			if (Watermark != null && Watermark == other.Watermark)
				return true;
			// Two null page settings count here as an equal part, unless C1PageSettings.IsEqual
			// treats nulls otherwise.
			if (C1PageSettings.IsEqual(this.PageSettings, other.PageSettings))
				return true;
			if (this.HasColumns && other.HasColumns && Columns.IsEqual(other.Columns))
				return true;
			return false;
		}

		/// <summary>
		/// Makes a copy of the PageLayout object.
		/// </summary>
		/// <param name="clone">True if clones of RenderObjects (Watermark, Overlay, PageHeader, 
		/// PageFooter) should be created.</param>
		/// <returns>Returns a copy of the PageLayout object.</returns>
		internal PageLayout Clone(bool clone)
		{
			// A fresh layout has no document, so the copied parts are owned by null until the copy
			// is attached.
			PageLayout ret = new PageLayout();
			ret.SetFromLayout(this, false, clone);
			return ret;
		}

		/// <summary>
		/// Makes a deep copy of the PageLayout object.
		/// </summary>
		/// <returns>Returns a deep copy of the PageLayout object.</returns>
		public PageLayout Clone()
		{
			return Clone(true);
		}

		/// <summary>
		/// Copies clones of the specified layout's content into the current object.
		/// </summary>
		/// <param name="layout">The layout to copy from.</param>
		public void SetFromLayout(PageLayout layout)
		{
			SetFromLayout(layout, true, true);
		}

		/// <summary>
		/// Clears the layout by setting all properties to null.
		/// </summary>
		public void Clear()
		{
			// The property setters are used so the old parts lose their owner and the old page
			// settings lose their back-reference.
			PageHeader = null;
			PageFooter = null;
			Watermark = null;
			Overlay = null;
			PageSettings = null;
			m_columns = null;
		}
		#endregion


		#region properties
		/// <summary>
		/// Document that owns the PageLayout object.
		/// </summary>
		[Browsable(false)]
		public C1PrintDocument Document
		{
			get { return m_document; }
		}

		/// <summary>
		/// Gets the kind of this layout within the owning document.
		/// </summary>
		[Browsable(false)]
		public PageLayoutKindEnum Kind
		{
			get
			{
				if (m_document == null)
					return PageLayoutKindEnum.None;
				// Checked in this order; a layout assigned to several kinds reports the first one
				// matched.
				if(m_document.PageLayouts.Default == this)
					return PageLayoutKindEnum.Default;
				if (m_document.PageLayouts.EvenPages == this)
					return PageLayoutKindEnum.EvenPages;
				if (m_document.PageLayouts.FirstPage == this)
					return PageLayoutKindEnum.FirstPage;
				if (m_document.PageLayouts.LastPage == this)
					return PageLayoutKindEnum.LastPage;
				if (m_document.PageLayouts.OddPages == this)
					return PageLayoutKindEnum.OddPages;
				return PageLayoutKindEnum.None;
			}
		}

		/// <summary>
		/// A C1.Win.TalleRen.PageSettings object that specifies the page settings.
		/// </summary>
		[C1SerializeContent()]
		public C1PageSettings PageSettings
		{
			get { return m_pageSettings; }
			set
			{
				// Clears the back-reference on the previous settings before linking the new ones,
				// so only one layout points at a settings object.
				if (m_pageSettings != null)
					m_pageSettings.SetPageLayout(null);
				m_pageSettings = value;
				if (m_pageSettings != null)
					m_pageSettings.SetPageLayout(this);
			}
		}

		/// <summary>
		/// A C1.Win.TalleRen.RenderObject object that specifies the content on the top of the rendered page.
		/// </summary>
		[C1ReferenceDest()]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public RenderObject PageHeader
		{
			get { return m_header; }
			set
			{
				// The check runs before the old header is released, so an invalid value throws and
				// leaves the current header attached.
				CheckObjectUse(m_header, value);
				if (m_header != null)
					m_header.OwnerInt = null;
				SetHeader(value);
			}
		}

		/// <summary>
		/// A C1.Win.TalleRen.RenderObject object that specifies the content on the bottom 
		/// of the rendered page.
		/// </summary>
		[C1ReferenceDest()]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public RenderObject PageFooter
		{
			get { return m_footer; }
			set
			{
				CheckObjectUse(m_footer, value);
				if (m_footer != null)
					m_footer.OwnerInt = null;
				SetFooter(value);
			}
		}

		/// <summary>
		/// A C1.Win.TalleRen.RenderObject object that specifies the content set as the 
		/// background of the rendered page.
		/// </summary>
		[C1ReferenceDest()]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public RenderObject Watermark
		{
			get { return m_watermark; }
			set
			{
				CheckObjectUse(m_watermark, value);
				if (m_watermark != null)
					m_watermark.OwnerInt = null;
				SetWatermark(value);
				// Unlike the header and footer, a new watermark triggers a repaint.
				if (m_watermark != null)
					m_watermark.PaintChanged();
			}
		}

		/// <summary>
		/// A C1.Win.TalleRen.RenderObject object that specifies the content set on the top of 
		/// the rendered content.
		/// </summary>
		[C1ReferenceDest()]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public RenderObject Overlay
		{
			get { return m_overlay; }
			set
			{
				CheckObjectUse(m_overlay, value);
				if (m_overlay != null)
					m_overlay.OwnerInt = null;
				SetOverlay(value);
				// A new overlay triggers a redraw.
				if (m_overlay != null)
					m_overlay.RedrawInt();
			}
		}

		/// <summary>
		/// Gets a System.Boolean value that
		/// indicates whether the Columns property is set.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool HasColumns
		{
			get
			{
				// An empty collection counts as no columns.
				return m_columns != null && m_columns.Count > 0;
			}
		}

		/// <summary>
		/// A C1.Win.TalleRen.PageColumnDefCollection
		/// object that specifies the page columns.
		/// </summary>
		[C1SerializeContent()]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PageColumnDefCollection Columns
		{
			get
			{
				// The getter creates the collection on demand, so reading Columns makes m_columns
				// non-null; use HasColumns to test for columns without doing that.
				if (m_columns == null)
					m_columns = new PageColumnDefCollection();
				return m_columns;
			}
		}


		#endregion
		#region ICloneable
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion

	}
}
