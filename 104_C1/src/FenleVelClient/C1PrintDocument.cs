/*
 * Holds the per-page layout data of a print document and an outline tree, and gives each a native
 * serialization keyed by property ids. PageLayout bundles page settings, a list of column
 * definitions and four render objects: page header, page footer, overlay and watermark. Its
 * property setters require that a render object has no owner and sits in only one slot, while the
 * Set* helpers and SetDocument attach objects to the layout's document without that check.
 * AssignFrom, Clone and MixWith copy or merge layouts, choosing between deep clones and shared
 * instances. OutlineNode builds a tree through OutlineNodeCollection, where each node's collection
 * is owned either by another node or by the document; Level, TopParent and Document walk upward
 * through that chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using SmartAssembly.Attributes;
using SM = System.Math;

using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	/// <summary>
	/// A layout counts as empty (IsEmpty) when every slot is null and it has no columns. MixWith
	/// treats these null slots as "not set" when laying another layout over this one.
	/// </summary>
	[DoNotObfuscate]
	[C1ClassSerialization(true)]
	internal class PageLayout : ICloneable, IC1NativeSerializable 
	{
		/// <summary>
		/// This is the document the render objects get attached to. It changes only through
		/// SetDocument, and both the Set* helpers and Kind read it.
		/// </summary>
		private C1PrintDocument			m_document;
		private C1PageSettings			m_pageSettings;
		private PageColumnDefCollection m_pageColumnDef;
		/// <summary>
		/// These are the four render-object slots. CheckChildObject keeps one instance from filling
		/// two of them at once.
		/// </summary>
		private RenderObject			m_pageHeader;
		private RenderObject			m_pageFooter;
		private RenderObject			m_overlay;
		private RenderObject			m_watermark;

#pragma warning disable 1591 // Missing XML comment for publicly visible type or member
		/// <summary>
		/// These are the property ids written to the native stream, and the reader switches on
		/// them. Data written earlier reads back only while these numbers stay the same. Ids the
		/// switch does not know are ignored.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		private const int NS_pidPageSettings = 1;
		private const int NS_pidColumns = 2;
		private const int NS_pidPageHeader = 3;
		private const int NS_pidPageFooter = 4;
		private const int NS_pidOverlay = 5;
		private const int NS_pidWatermark = 6;
#pragma warning restore 1591
		#region Ctor + serialization
		/// <summary>
		/// Leaves every slot null, so the new layout starts empty.
		/// </summary>
		public PageLayout()
		{
		}
		public PageLayout(C1PageSettings pageSettings)
		{
			m_pageSettings = pageSettings;
		}
		/// <summary>
		/// The column list is allocated only when at least one definition is passed. A null or
		/// empty array leaves m_pageColumnDef null, so HasColumns stays false. The definitions are
		/// added as given, not cloned.
		/// </summary>
		public PageLayout(C1PageSettings pageSettings, params PageColumnDef[] columns)
		{
			m_pageSettings = pageSettings;
			if (columns != null && columns.Length > 0)
			{
				m_pageColumnDef = new PageColumnDefCollection();
				foreach (PageColumnDef column in columns)
				{
					m_pageColumnDef.Add(column);
				}
			}
		}

		/// <summary>
		/// Null slots and an empty column list are not written, so on reading, the matching fields
		/// keep whatever they held before. Page settings and columns are written before the four
		/// render objects.
		/// </summary>
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteObjectPropIfNotNull(NS_pidPageSettings, m_pageSettings, false, false);
			writer.WriteListPropIfNotEmpty(NS_pidColumns, m_pageColumnDef, ListItemsNoReferencedSerializer.Instance, false);
			writer.WriteObjectPropIfNotNull(NS_pidPageHeader, m_pageHeader, true, true);
			writer.WriteObjectPropIfNotNull(NS_pidPageFooter, m_pageFooter, true, true);
			writer.WriteObjectPropIfNotNull(NS_pidOverlay, m_overlay, true, true);
			writer.WriteObjectPropIfNotNull(NS_pidWatermark, m_watermark, true, true);
		}
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// Reads properties until the reader reports none are left, passing each one to
			// NS_DeserializeProp.
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			RenderObject o;
			C1PrintDocument d;
			switch (reader.PropId)
			{
				case NS_pidPageSettings:
					// The value is assigned through the property, so the settings object is linked
					// back to this layout.
					PageSettings = (C1PageSettings)reader.ReadObject(m_pageSettings, null, typeof(C1PageSettings));
					break;
				case NS_pidColumns:
					m_pageColumnDef = (PageColumnDefCollection)reader.ReadObject(m_pageColumnDef, ListItemsNoReferencedSerializer.Instance, typeof(PageColumnDefCollection));
					break;

				case NS_pidPageHeader:
					// The object's Document as read is saved first, because the property setter
					// attaches the object to this layout's document. Restoring it afterwards lets
					// the object keep the document it was read with. The setter also runs
					// CheckChildObject, which throws if the object already has an owner.
					o = (RenderObject)reader.ReadObject(null, null, null);
					if (o != null)
					{
						d = o.Document;
						PageHeader = o;
						o.SetDocument(d);
					}
					break;
				case NS_pidPageFooter:
					o = (RenderObject)reader.ReadObject(null, null, null);
					if (o != null)
					{
						d = o.Document;
						PageFooter = o;
						o.SetDocument(d);
					}
					break;
				case NS_pidOverlay:
					o = (RenderObject)reader.ReadObject(null, null, null);
					if (o != null)
					{
						d = o.Document;
						Overlay = o;
						o.SetDocument(d);
					}
					break;
				case NS_pidWatermark:
					o = (RenderObject)reader.ReadObject(null, null, null);
					if (o != null)
					{
						d = o.Document;
						Watermark = o;
						o.SetDocument(d);
					}
					break;
			}
		}
		#endregion Ctor + serialization

		#region Internal
		/// <summary>
		/// Throws when the new object already has an owner (OwnerInt set) or already fills any of
		/// this layout's four slots, even a different one. Reassigning the same instance, or
		/// assigning null, passes. Example: setting PageFooter to the current header throws, but
		/// setting PageHeader to itself returns at once.
		/// </summary>
		private void CheckChildObject(RenderObject orgChild, RenderObject newChild)
		{
			if (orgChild == newChild)
				return;
			if (newChild != null && newChild.OwnerInt != null)
				throw new ArgumentException("Object already added to the document.");
			if (newChild != null)
			{
				if (newChild == m_overlay || newChild == m_pageFooter ||
					newChild == m_pageHeader || newChild == m_watermark)
				{
					throw new ArgumentException("Object already added to the document.");
				}
			}
		}
		/// <summary>
		/// This is the designer serialization hook for Columns: they are written only when at least
		/// one definition exists.
		/// </summary>
		[DoNotObfuscate]
		protected bool ShouldSerializeColumns()
		{
			return HasColumns;
		}
		/// <summary>
		/// Page settings are always cloned and columns are always deep-copied; only the render
		/// objects depend on the flags. When cloneNestedObjects is true, clones go through the
		/// checking setters. Otherwise checkRenderObjects chooses between the setters, which throw
		/// on objects that already have an owner, and the Set* helpers, which share the source's
		/// instances with no check.
		/// </summary>
		internal void AssignFrom(PageLayout source, bool checkRenderObjects, bool cloneNestedObjects)
		{
			if (cloneNestedObjects)
			{
				PageHeader = source.m_pageHeader != null ? source.m_pageHeader.Clone() : null;
				PageFooter = source.m_pageFooter != null ? source.m_pageFooter.Clone() : null;
				Watermark = source.m_watermark != null ? source.m_watermark.Clone() : null;
				Overlay = source.m_overlay != null ? source.m_overlay.Clone() : null;
			}
			else
			{
				if (checkRenderObjects)
				{
					PageHeader = source.m_pageHeader;
					PageFooter = source.m_pageFooter;
					Watermark = source.m_watermark;
					Overlay = source.m_overlay;
				}
				else
				{
					SetPageHeader(source.m_pageHeader);
					SetPageFooter(source.m_pageFooter);
					SetWatermark(source.m_watermark);
					SetOverlay(source.m_overlay);
				}
			}
			PageSettings = (source.m_pageSettings != null) ? source.m_pageSettings.Clone() : null;
			// When the source has no columns, the field goes back to null instead of being
			// cleared, which returns it to the unallocated state.
			if (source.HasColumns)
			{
				Columns.Clear();
				foreach (PageColumnDef c in source.Columns)
				{
					Columns.Add(c.Clone());
				}
			}
			else
			{
				m_pageColumnDef = null;
			}
		}
		#endregion Internal
		/// <summary>
		/// Lays only the non-null parts of pageLayout over this layout and keeps the rest. Unlike
		/// AssignFrom, nothing is cloned: render objects, page settings and column definitions are
		/// shared with pageLayout. The Set* helpers used here skip ownership checks. A null
		/// argument does nothing.
		/// </summary>
		internal void MixWith(PageLayout pageLayout)
		{
			if (pageLayout == null)
				return;
			if (pageLayout.PageFooter != null && PageFooter != pageLayout.PageFooter)
				SetPageFooter(pageLayout.PageFooter);
			if (pageLayout.PageHeader != null && PageHeader != pageLayout.m_pageHeader)
				SetPageHeader(pageLayout.PageHeader);
			if (pageLayout.Watermark != null && Watermark != pageLayout.m_watermark)
				SetWatermark(pageLayout.Watermark);
			if (pageLayout.Overlay != null && Overlay != pageLayout.m_overlay)
				SetOverlay(pageLayout.Overlay);
			// The property setter links the shared settings object to this layout through
			// SetPageLayout.
			if (pageLayout.PageSettings != null)
				PageSettings = pageLayout.PageSettings;
			// Existing columns are replaced as a whole, not merged.
			if (pageLayout.HasColumns)
			{
				Columns.Clear();
				foreach (PageColumnDef c in pageLayout.Columns)
				{
					Columns.Add(c);
				}
			}
		}
		internal bool IsEmpty()
		{
			return (m_pageHeader == null && m_pageFooter == null && m_watermark == null && m_overlay == null && m_pageSettings == null && !HasColumns);
		}
		/// <summary>
		/// Page settings are compared by value through C1PageSettings.Compare, render objects by
		/// reference, and columns by value in order. The XOR returns false when exactly one side
		/// has columns; when neither does, the columns count as equal.
		/// </summary>
		internal bool Compare(PageLayout other)
		{
			if (other == null)
				return false;
			if (!C1PageSettings.Compare(PageSettings, other.PageSettings))
				return false;
			if (m_overlay != other.m_overlay || m_watermark != other.m_watermark || m_pageHeader != other.m_pageHeader || m_pageFooter != other.m_pageFooter)
				return false;
			if (HasColumns ^ other.HasColumns)
				return false;
			return (!HasColumns || Columns.Compare(other.Columns));
		}
		/// <summary>
		/// Counts each non-null slot plus the objects that slot owns. Example: a header owning 2
		/// objects and a footer owning none give (1+2)+(1+0) = 4.
		/// </summary>
		internal int GetOwnedObjectCount()
		{
			int iResult = 0;
			if (m_pageFooter != null)
				iResult = iResult + 1 + m_pageFooter.GetOwnedObjectCount();
			if (m_pageHeader != null)
				iResult = iResult + 1 + m_pageHeader.GetOwnedObjectCount();
			if (m_watermark != null)
				iResult = iResult + 1 + m_watermark.GetOwnedObjectCount();
			if (m_overlay != null)
				iResult = iResult + 1 + m_overlay.GetOwnedObjectCount();
			return iResult;
		}
		/// <summary>
		/// Stores the value and attaches it to m_document. It does not check ownership or clear the
		/// old object's owner; the public PageHeader setter adds both. The other three Set* helpers
		/// follow the same pattern.
		/// </summary>
		internal void SetPageHeader(RenderObject value)
		{
			m_pageHeader = value;
			if (m_pageHeader != null)
			{
				m_pageHeader.SetDocument(m_document);
			}
		}
		internal void SetPageFooter(RenderObject value)
		{
			m_pageFooter = value;
			if (m_pageFooter != null)
			{
				m_pageFooter.SetDocument(m_document);
			}
		}
		internal void SetWatermark(RenderObject value)
		{
			m_watermark = value;
			if (m_watermark != null)
			{
				m_watermark.SetDocument(m_document);
			}
		}
		internal void SetOverlay(RenderObject value)
		{
			m_overlay = value;
			if (m_overlay != null)
			{
				m_overlay.SetDocument(m_document);
			}
		}
		/// <summary>
		/// Call this whenever the layout moves to another document, so every existing slot is
		/// reattached. The Set* helpers skip null slots.
		/// </summary>
		internal void SetDocument(C1PrintDocument doc)
		{
			m_document = doc;
			SetPageHeader(m_pageHeader);
			SetPageFooter(m_pageFooter);
			SetWatermark(m_watermark);
			SetOverlay(m_overlay);
		}
		/// <summary>
		/// Returns true when the two layouts share any non-null render object by reference, when
		/// C1PageSettings.Compare calls their page settings equal, or when both have equal
		/// non-empty column lists.
		/// </summary>
		internal bool HasFieldsFrom(PageLayout otherPageLayout)
		{
			if (otherPageLayout == null)
				return false;
			if (PageHeader != null && PageHeader == otherPageLayout.PageHeader)
				return true;
			if (PageFooter != null && PageFooter == otherPageLayout.PageFooter)
				return true;
			if (Overlay != null && Overlay == otherPageLayout.Overlay)
				return true;
			if (Watermark != null && Watermark == otherPageLayout.Watermark)
				return true;
			if (C1PageSettings.Compare(PageSettings, otherPageLayout.PageSettings))
				return true;
			if (HasColumns && otherPageLayout.HasColumns && Columns.Compare(otherPageLayout.Columns))
				return true;
			return false;
		}
		/// <summary>
		/// With cloneNestedObjects false, the copy shares the render objects through the unchecked
		/// Set* helpers, while page settings and columns are still copied.
		/// </summary>
		internal PageLayout Clone(bool cloneNestedObjects)
		{
			PageLayout result = new PageLayout();
			result.AssignFrom(this, false, cloneNestedObjects);
			return result;
		}
		/// <summary>
		/// Makes a full deep copy: render objects, page settings and column definitions are all
		/// cloned.
		/// </summary>
		public PageLayout Clone()
		{
			return Clone(true);
		}
		/// <summary>
		/// Deep-copies source into this layout through the checking setters, which release the
		/// render objects this layout held before.
		/// </summary>
		public void AssignFrom(PageLayout source)
		{
			AssignFrom(source, true, true);
		}
		/// <summary>
		/// Goes through the property setters so the old render objects have OwnerInt reset and the
		/// old page settings are unlinked from this layout.
		/// </summary>
		public void Clear()
		{
			PageHeader = null;
			PageFooter = null;
			Watermark = null;
			Overlay = null;
			PageSettings = null;
			m_pageColumnDef = null;
		}

		[Browsable(false)]
		public C1PrintDocument Document
		{
			get
			{
				return m_document;
			}
		}

		/// <summary>
		/// Finds which slot of the document's PageLayouts holds this instance, testing Default,
		/// EvenPages, FirstPage, LastPage and OddPages in that order. If one layout fills several
		/// slots, the first match wins. With no document, or no match, the result is None.
		/// </summary>
		[Browsable(false)]
		public PageLayoutKindEnum Kind
		{
			get
			{
				if (m_document == null)
					return PageLayoutKindEnum.None;
				else if (m_document.PageLayouts.Default == this)
					return PageLayoutKindEnum.Default;
				else if (m_document.PageLayouts.EvenPages == this)
					return PageLayoutKindEnum.EvenPages;
				else if (m_document.PageLayouts.FirstPage == this)
					return PageLayoutKindEnum.FirstPage;
				else if (m_document.PageLayouts.LastPage == this)
					return PageLayoutKindEnum.LastPage;
				else if (m_document.PageLayouts.OddPages == this)
					return PageLayoutKindEnum.OddPages;
				return PageLayoutKindEnum.None;
			}
		}

		/// <summary>
		/// Keeps a two-way link: the outgoing settings are unlinked from this layout before the new
		/// ones are linked to it.
		/// </summary>
		[XmlElement("PageSettings")]
		public C1PageSettings PageSettings
		{
			get
			{
				return m_pageSettings;
			}
			set
			{
				if (m_pageSettings != null)
					m_pageSettings.SetPageLayout(null);
				m_pageSettings = value;
				if (m_pageSettings != null)
					m_pageSettings.SetPageLayout(this);
			}
		}

		/// <summary>
		/// The setter validates the value, releases the previous header by clearing its OwnerInt,
		/// and then attaches the new one to the document. Null is allowed and empties the slot.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		[C1ReferenceDest]
		public RenderObject PageHeader
		{
			get
			{
				return m_pageHeader;
			}
			set
			{
				CheckChildObject(m_pageHeader, value);
				if (m_pageHeader != null)
				{
					m_pageHeader.OwnerInt = null;
				}
				SetPageHeader(value);
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		[C1ReferenceDest]
		public RenderObject PageFooter
		{
			get
			{
				return m_pageFooter;
			}
			set
			{
				CheckChildObject(m_pageFooter, value);
				if (m_pageFooter != null)
				{
					m_pageFooter.OwnerInt = null;
				}
				SetPageFooter(value);
			}
		}
		[C1ReferenceDest, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public RenderObject Watermark
		{
			get
			{
				return m_watermark;
			}
			// Follows the same steps as PageHeader, then calls InitAsWaterMark on a non-null
			// value. The unchecked SetWatermark path, used by MixWith and the shallow Clone, does
			// not make that call.
			set
			{
				CheckChildObject(m_watermark, value);
				if (m_watermark != null)
				{
					m_watermark.OwnerInt = null;
				}
				SetWatermark(value);
				if (m_watermark != null)
					m_watermark.InitAsWaterMark();
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1ReferenceDest, Browsable(false)]
		public RenderObject Overlay
		{
			get
			{
				return m_overlay;
			}
			// Works like Watermark, but calls InitAsOverlay on the new object.
			set
			{
				CheckChildObject(m_overlay, value);
				if (m_overlay != null)
				{
					m_overlay.OwnerInt = null;
				}
				SetOverlay(value);
				if (m_overlay != null)
					m_overlay.InitAsOverlay();
			}
		}
		/// <summary>
		/// Answers without allocating, unlike the Columns getter.
		/// </summary>
		[Browsable(false)]
		public bool HasColumns
		{
			get
			{
				return m_pageColumnDef != null && m_pageColumnDef.Count > 0;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		public PageColumnDefCollection Columns
		{
			// The first read creates an empty collection, so this getter never returns null. The
			// new empty collection still leaves HasColumns false.
			get
			{
				if (m_pageColumnDef == null)
				{
					m_pageColumnDef = new PageColumnDefCollection();
				}
				return m_pageColumnDef;
			}
		}

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
	}

	/// <summary>
	/// Defines one page column by its width, auto by default, and its spacing, 5 mm by default. The
	/// constructors store units directly and skip the checks made by the Width and Spacing setters.
	/// </summary>
	[Serializable, TypeConverter(typeof(PageColumnDef.TypeConverter2))]
	[C1ClassSerialization(true, true)]
	[DoNotObfuscateType]
	internal class PageColumnDef : ICloneable, IC1NativeSerializable
	{
		/// <summary>
		/// These defaults are shared by the field initializers, the ShouldSerialize methods and
		/// NS_Serialize.
		/// </summary>
		internal static LengthAuto c_DefWidth = LengthBase.Auto;
		internal static LengthAbs c_DefSpacing = new LengthAbs(5d, UnitTypeEnum.Mm);

#pragma warning disable 1591 // Missing XML comment for publicly visible type or member
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		private const int c_pidWidth = c_pidFirst + 0;
		private const int c_pidSpacing = c_pidFirst + 1;
#pragma warning restore 1591

		private Unit _width = c_DefWidth;
		private Unit _spacing = c_DefSpacing;

        #region TypeConverter(s)
        #region TypeConverter2
        /// <summary>
        /// Lets designer serialization rebuild a column as a call to the (string, string)
        /// constructor, passing Width and Spacing as strings. If that constructor cannot be found,
        /// it falls back to the base converter.
        /// </summary>
        public class TypeConverter2 : TypeConverter
        {
            public override bool CanConvertTo(
                                               ITypeDescriptorContext context,
                                               Type type)
            {
                if (type == typeof(InstanceDescriptor))
                    return true;
                else
                    return base.CanConvertTo(context, type);
            }
            public override object ConvertTo(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value,
                Type type)
            {

                if (type == typeof(InstanceDescriptor))
                {
                    PageColumnDef o = (PageColumnDef)value;

                    System.Reflection.ConstructorInfo ci = typeof(PageColumnDef).GetConstructor(new Type[] { typeof(string), typeof(string) });

                    if (ci != null)
                        return new InstanceDescriptor(ci, new object[] { o.Width.ToString(), o.Spacing.ToString() });
                }
                return base.ConvertTo(context, culture, value, type);
            }
        }
        #endregion TypeConverter2
        #endregion TypeConverter(s) 

        #region ctor - serialization
		public PageColumnDef()
		{
		}

        /// <summary>
        /// Parses both strings into Unit values. Unlike the property setters, it does not check
        /// that the width is auto or absolute, or that the spacing is absolute.
        /// </summary>
        public PageColumnDef(string width, string spacing)
        {
            _width = new Unit(width);
            _spacing = new Unit(spacing);
        }

        public PageColumnDef(Unit width, Unit spacing)
        {
            _width = width;
            _spacing = spacing;
        }
		/// <summary>
		/// Each value is written together with its default. On reading, properties are matched by
		/// id, not by position.
		/// </summary>
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteStructProp<Unit>(c_pidWidth, _width, c_DefWidth);
			writer.WriteStructProp<Unit>(c_pidSpacing, _spacing, c_DefSpacing);
		}
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidWidth:
					// Reads into the existing field by reference, so a property missing from the
					// stream keeps the default from the field initializer.
					reader.ReadStruct<Unit>(ref _width);
					break;
				case c_pidSpacing:
					reader.ReadStruct<Unit>(ref _spacing);
					break;
			}
		}
        #endregion ctor - serialization

		#region privates, internals
		[DoNotObfuscate]
		protected bool ShouldSerializeWidth()
		{
			return (!_width.Equals(c_DefWidth));
		}
		[DoNotObfuscate]
		protected bool ShouldSerializeSpacing()
		{
			return (!_spacing.Equals(c_DefSpacing));
		}
		#endregion

        #region publics
		/// <summary>
		/// Builds a new definition and copies both fields into it through AssignFrom.
		/// </summary>
		public PageColumnDef Clone()
		{
			PageColumnDef result = new PageColumnDef();
			result.AssignFrom(this);
			return result;
		}

		public void AssignFrom(PageColumnDef source)
		{
            _width = source._width;
            _spacing = source._spacing;
		}

		/// <summary>
		/// Compares both units by value; other must not be null.
		/// </summary>
		public bool Compare(PageColumnDef other)
		{
			return (Width == other.Width && Spacing == other.Spacing);
		}
        #endregion publics

		#region Props
		[XmlAttribute("Width")]
		public Unit Width
		{
			get 
			{ 
				return _width;
			}
			// Rejects any width that is neither absolute nor auto.
			set
			{
				if (!value.IsAbs && !value.IsAuto)
					throw new ArgumentException("The column's width should be specified as auto or in absolute units.");
				_width = value;
			}
		}

		[XmlAttribute("Spacing")]
		public Unit Spacing
		{
			get 
			{ 
				return _spacing;
			}
			// Spacing must be absolute; auto is rejected as well.
			set
			{
				if (!value.IsAbs)
					throw new ArgumentException("The column's spacing should be specified in absolute units.");
				_spacing = value;
			}
		}
		#endregion Props

		object ICloneable.Clone()
		{
			return Clone();
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

	}

	/// <summary>
	/// Typed accessors over untyped storage. Every member works on InnerList, which in
	/// CollectionBase bypasses the OnInsert, OnRemove and OnSet hooks.
	/// </summary>
	[Serializable]
	[DoNotObfuscate]
	internal class PageColumnDefCollection : System.Collections.CollectionBase
	{
		internal PageColumnDefCollection() { }

		/// <summary>
		/// Returns the new item's index, which is the last position. Example: adding to a
		/// collection of 2 returns 2.
		/// </summary>
		public int Add(PageColumnDef pageColumnDef)
		{
			InnerList.Add(pageColumnDef);
			return InnerList.Count - 1;
		}

		public int Add(Unit columnWidth, Unit columnSpacing)
        {
            return Add(new PageColumnDef(columnWidth, columnSpacing));
        }

		/// <summary>
		/// Adds a definition with the default auto width and 5 mm spacing.
		/// </summary>
		public int Add()
		{
			return Add(new PageColumnDef());
		}

		public void Insert(int index, PageColumnDef pageColumnDef)
		{
			InnerList.Insert(index, pageColumnDef);
		}

		public void Remove(PageColumnDef pageColumnDef)
		{
			InnerList.Remove(pageColumnDef);
		}

		public int IndexOf(PageColumnDef pageColumnDef)
		{
			return InnerList.IndexOf(pageColumnDef);
		}

		/// <summary>
		/// Order-sensitive comparison by value: the collections are equal only with the same count
		/// and pairwise equal definitions. other must not be null.
		/// </summary>
		public bool Compare(PageColumnDefCollection other)
		{
			if (Count != other.Count) return false;
			for (int i = 0; i < Count; i++)
			{
				if (!this[i].Compare(other[i]))
					return false;
			}
			return true;
		}

		public PageColumnDef this[int index]
		{
			get {return (PageColumnDef)InnerList[index];}
			set 
			{
				InnerList[index] = value;
			}
		}

	}

	// the typed collection
	[DoNotObfuscate]
	internal class OutlineNodeCollection: OwnedCollection
	{
		/// <summary>
		/// A typed wrapper over OwnedCollection that GetItemType limits to OutlineNode. The owner
		/// passed here is what a node's Parent and Document later read back.
		/// </summary>
		internal OutlineNodeCollection() : base()
		{
		}
		internal OutlineNodeCollection(ICollectionOwner owner) : base(owner)
		{
		}
		protected internal override Type GetItemType()
		{
			return typeof(OutlineNode);
		}
		public int Add(OutlineNode node)
		{
			return AddInt(node);
		}

		/// <summary>
		/// These overloads build the node and then go through Add(OutlineNode).
		/// </summary>
		public int Add(string caption)
		{
			return Add(new OutlineNode(caption));
		}

		public int Add(string caption, IDocumentLocation location)
		{
			return Add(new OutlineNode(caption, location));
		}

        public int Add(string caption, C1LinkTarget linkTarget)
        {
            return Add(new OutlineNode(caption, linkTarget));
        }

		public int Add(string caption, IDocumentLocation location, System.Drawing.Icon icon)
		{
			return Add(new OutlineNode(caption, location, icon));
		}

		public void Remove(OutlineNode node)
		{
			RemoveInt(node);
		}

		public OutlineNode this[int index]
		{
			get 
			{ 
				return (OutlineNode)GetByIndex(index);
			}
			set 
			{
				SetByIndex(index, value);
			}
		}
	}

	#region OutlineNode
	/// <summary>
	/// One entry of the outline tree: a caption, an optional link target, an icon link and a
	/// Generated flag, with an optional collection of child nodes.
	/// </summary>
	[C1ClassSerialization(true)]
	[DoNotObfuscate]
	internal class OutlineNode : ICollectionOwner, IOwnedCollectionItem, IDictionaryItemLinkOwner, ICloneable, IC1NativeSerializable
	{
		#region Fields
		/// <summary>
		/// This is the collection the node sits in, not the parent node. Parent derives the node
		/// from that collection's owner.
		/// </summary>
		[C1ParentReference]
		private OutlineNodeCollection	m_parent;
		[XmlElement("Children"), C1CollectionSerialization(false, true), C1TypeSerialization(C1TypeSerializationEnum.None)]
		private OutlineNodeCollection	m_children;
		[XmlElement("LinkTarget")]
		private C1LinkTarget			m_linkTarget;
		[XmlAttribute("Caption")]
		private string					m_caption;
		[XmlElement("Icon"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private DictionaryIconLink		m_iconInfo;
		[XmlAttribute("Generated"), DefaultValue(false)]
		private bool					m_bGenerated = false;
		#endregion Fields

        #region ctor - serialization
#pragma warning disable 1591 // Missing XML comment for publicly visible type or member
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		private const int c_pidChild   = c_pidFirst + 0;
		private const int c_pidLinkTarget = c_pidFirst + 1;
		private const int c_pidCaption = c_pidFirst + 2;
		private const int c_pidIconInfo = c_pidFirst + 3;
		private const int c_pidGenerated = c_pidFirst + 4;
#pragma warning restore 1591
		/// <summary>
		/// The icon link receives this node as its owner. The node answers that owner's Dictionary
		/// request from its Document.
		/// </summary>
		public OutlineNode() 
		{
			m_iconInfo = new DictionaryIconLink(this);
		}

		public OutlineNode(string caption) : this()
		{
			m_caption = caption;
			m_linkTarget = null;
		}

		/// <summary>
		/// Wraps the location in a C1LinkTargetDocumentLocation, the same wrapper the obsolete
		/// Location property reads.
		/// </summary>
		public OutlineNode(string caption, IDocumentLocation location): this()
		{
			m_caption = caption;
			m_linkTarget = new C1LinkTargetDocumentLocation(location);
		}

        public OutlineNode(string caption, C1LinkTarget linkTarget)
            : this()
        {
            m_caption = caption;
            m_linkTarget = linkTarget;
        }

        public OutlineNode(string caption, IDocumentLocation location, System.Drawing.Icon icon)
            : this(caption, location)
        {
            m_iconInfo.Icon = icon;
        }
		/// <summary>
		/// Children and caption are skipped when empty. The link target and icon link are skipped
		/// only when null, and the constructor always creates the icon link.
		/// </summary>
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteListPropIfNotEmpty(c_pidChild, m_children, OwnedCollectionBaseSerializer.Instance, false);
			writer.WriteObjectPropIfNotNull(c_pidLinkTarget, m_linkTarget, false, true);
			writer.WriteStringPropIfNotEmpty(c_pidCaption, m_caption);
			writer.WriteObjectPropIfNotNull(c_pidIconInfo, m_iconInfo, false, false);
			writer.WriteBoolProp(c_pidGenerated, m_bGenerated, false);
		}
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// The parent collection comes from the serializer context, not from the stream.
			m_parent = (OutlineNodeCollection)reader.Serializer.ParentObject;
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidChild:
					m_children = (OutlineNodeCollection)reader.ReadObject(m_children, OwnedCollectionBaseSerializer.Instance, typeof(OutlineNodeCollection));
					break;
				case c_pidLinkTarget:
					m_linkTarget = (C1LinkTarget)reader.ReadObject(m_linkTarget, null, null);
					break;
				case c_pidCaption:
					m_caption = reader.ReadString();
					break;
				case c_pidIconInfo:
					// Reads into the existing icon link instead of replacing it, so the link
					// created with this node as owner stays in place.
					reader.ReadObject(m_iconInfo, null, null);
					break;
				case c_pidGenerated:
					m_bGenerated = reader.ReadBool();
					break;
			}
		}

		/// <summary>
		/// This is the XML view of the link target. Reading yields the location when the target
		/// wraps one and null otherwise. Setting always wraps the value in a new document-location
		/// target, even when the value is null.
		/// </summary>
		[XmlAttribute("Location"), C1Reference]
		private IDocumentLocation SerializeLocation
		{
			get
			{
				var loc = m_linkTarget as C1LinkTargetDocumentLocation;
				if (loc != null)
					return loc.DocumentLocation;
				return null;
			}
			set
			{
				m_linkTarget = new C1LinkTargetDocumentLocation(value);
			}
		}
		/// <summary>
		/// This designer hook always returns false, which keeps the obsolete Location property out
		/// of designer serialization.
		/// </summary>
		[DoNotObfuscate]
		private bool ShouldSerializeLocation()
		{
			return false;
		}

		internal bool Generated
		{
			get { return m_bGenerated; }
			set { m_bGenerated = value; }
		}

		#region Clone
		/// <summary>
		/// Makes a shallow copy. The link target instance is shared and the icon data is copied.
		/// Children and the parent collection are not carried over, so the clone starts detached
		/// and has no children.
		/// </summary>
		public OutlineNode Clone()
		{
			var clone = new OutlineNode();
			clone.m_linkTarget = m_linkTarget;
			clone.m_caption = m_caption;
			clone.m_iconInfo.AssignFrom(m_iconInfo);
			clone.m_bGenerated = m_bGenerated;
			return clone;
		}
		#endregion Clone
        #endregion ctor - serialization


        #region TOC
        #region Public properties
        public C1LinkTarget LinkTarget
        {
            get
            {
                return m_linkTarget;
            }
            set
            {
                m_linkTarget = value;
            }
        }

		public OutlineNodeCollection Owner
		{
			get
			{
				return m_parent;
			}
		}

		public OutlineNode Parent
		{
			get
			{
				if (m_parent != null)
					return m_parent.Owner as OutlineNode;
				else
					return null;
			}
		}
		/// <summary>
		/// Counts the steps up to the top node. A node whose collection has no node as owner is
		/// level 0, its child is level 1, and a grandchild is level 2.
		/// </summary>
		public int Level
		{
			get
			{
				int iResult = 0;
				OutlineNode node = this;
				while (node.Parent != null)
				{
					node = node.Parent;
					++iResult;
				}
				return iResult;
			}
		}
		
        [Obsolete("Use LinkTarget instead.")]
		public IDocumentLocation Location
		{
			get
			{
				var loc = m_linkTarget as C1LinkTargetDocumentLocation;
				if (loc != null)
					return loc.DocumentLocation;
				return null;
			}
			set
			{
				m_linkTarget = new C1LinkTargetDocumentLocation(value);
			}
		}
		public string Caption
		{
			get
			{
				return m_caption;
			}
			set
			{
				m_caption = value;
			}
		}

		public System.Drawing.Icon Icon
		{
			get
			{
				return m_iconInfo.Icon;
			}
			set
			{
				m_iconInfo.Icon = value;
			}
		}
		public string IconName
		{
			get
			{
				return m_iconInfo.ItemName;
			}
			set
			{
				m_iconInfo.ItemName = value;
			}
		}

		public OutlineNodeCollection Children
		{
			get
			{
				if (m_children == null)
				{
					m_children = new OutlineNodeCollection(this);
				}
				return m_children;
			}
		}

		public bool HasChildren
		{
			get
			{
				return m_children != null && m_children.Count > 0;
			}
		}
		/// <summary>
		/// Returns the topmost ancestor node, or null when this node is itself at the top; it never
		/// returns this.
		/// </summary>
		public OutlineNode TopParent
		{
			get
			{
				OutlineNode node;

				node = Parent;
				if (node == null)
					return null;
				while (node.Parent != null)
					node = node.Parent;
				return node;
			}
		}

		/// <summary>
		/// For a top node, the document is the owner of its own collection; otherwise it is the
		/// owner of the top ancestor's collection. Example: in doc → A → B, B's TopParent is A,
		/// A.Owner is the document's collection, and that collection's Owner is the document. The
		/// result is null when the chain does not reach a document.
		/// </summary>
		public C1PrintDocument Document
		{
			get
			{
				OutlineNode parentNode = TopParent;
				if (parentNode == null)
				{
					return (m_parent == null) ? null : m_parent.Owner as C1PrintDocument;
				}
				else
				{
					return (parentNode.Owner != null) ? parentNode.Owner.Owner as C1PrintDocument : null;
				}
			}
		}

		#endregion Public properties
        #endregion TOC
		#region ICollectionOwner Members
		/// <summary>
		/// This is assigned from outside through the interface. A non-null value that is not an
		/// OutlineNodeCollection makes the cast throw.
		/// </summary>
		object IOwnedCollectionItem.Owner
		{
			get
			{
				return m_parent;
			}
			set
			{
				m_parent = (OutlineNodeCollection)value;
			}
		}
		/// <summary>
		/// The node takes no action on these collection change notifications, so these handlers are
		/// empty.
		/// </summary>
		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		#endregion

		#region IDictionaryItemLinkOwner Members

		/// <summary>
		/// Resolves the dictionary through Document on each call. A node that is not attached to a
		/// document returns null.
		/// </summary>
		Dictionary IDictionaryItemLinkOwner.Dictionary
		{
			get
			{
				if (Document == null)
					return null;
				return Document.Dictionary;
			}
		}

		#endregion

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

	}
	#endregion OutlineNode
}
