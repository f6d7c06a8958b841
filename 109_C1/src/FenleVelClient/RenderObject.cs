/*
 * Base class for the nodes of a print document's render tree. It holds position, size, split
 * behavior, breaks, style, anchors, hyperlink and a lazily created children collection, and links
 * each node to its container and document. The constructor records the document and calls
 * InitSerializeDefaults, whose virtual default getters let derived types choose their defaults;
 * the ShouldSerialize methods compare against the same getters, so only changed values are
 * written. When a child enters Children, the collection callbacks push the document down its
 * subtree and fire the insert hooks, and style lookups climb through Parent up to the document.
 * Clone builds a new instance through the public constructor that takes a C1PrintDocument and
 * fills it with CopyFromInternal, which derived types extend.
 */
namespace C1.FenleVelClient
{
	using System;
	using System.ComponentModel;
	using System.Reflection;
	using System.Xml.Serialization;
	using C1.FenleVelClient.Serialization;

	[C1ClassSerialization(true)]
	abstract internal class RenderObject :
		IStyleOwner,
		ICollectionOwner,
		IOwnedCollectionItem,
		IDocumentLocation
	{
		#region Constants
		internal const int RF_DefaultFlags = 0;
		internal const StackingRulesEnum DefaultStacking = StackingRulesEnum.BlockTopToBottom;
		internal const BreakEnum DefaultBreakBefore = BreakEnum.None;
		internal const BreakEnum DefaultBreakAfter = BreakEnum.None;
		internal const VisibilityEnum DefaultVisibility = VisibilityEnum.Visible;
		/// <summary>
		/// Bits in m_Flags: vertical split is 1, horizontal split is 2, and the two repeat-border
		/// flags are 4 and 8. RF_FirstDerivedFlag is 16, the next bit after these four.
		/// </summary>
		internal const int RF_CanSplitVert = 1;
		internal const int RF_CanSplitHorz = 2;
		internal const int RF_RepeatBordersHorz = 4;
		internal const int RF_RepeatBordersVert = 8;
		internal const int RF_FirstDerivedFlag = 16;
		#endregion

		#region Constructors
		#region Constructors
		public RenderObject() : this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderObject(C1PrintDocument doc)
		{
			m_Document = doc;
			// This is a virtual call from the constructor, so overrides of the default getters run
			// before a derived constructor body and must not depend on fields that body sets.
			InitSerializeDefaults();
		}
		#endregion
		#endregion

		#region Serialization control
		#region Serialization control
		private string m_Name = string.Empty;
		[XmlAttribute("Flags")]
		private int SerializeFlags
		{
			get
			{
				return m_Flags;
			}
			set
			{
				// This runs when Flags is read back. A split bit that differs from the type's
				// default flags rewrites the matching split behavior. For example, RenderArea's
				// default is 3; a value of 1 clears the horizontal bit, so m_SplitHorzBehavior
				// becomes Never while the vertical behavior is left as it is.
				int oldflags = GetSerializeDefaultFlags();
				if ((value & RF_CanSplitHorz) != (oldflags & RF_CanSplitHorz))
					if ((value & RF_CanSplitHorz) == 0)
						m_SplitHorzBehavior = SplitBehaviorEnum.Never;
					else
						m_SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;

				if ((value & RF_CanSplitVert) != (oldflags & RF_CanSplitVert))
					if ((value & RF_CanSplitVert) == 0)
						m_SplitVertBehavior = SplitBehaviorEnum.Never;
					else
						m_SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
				
				// The whole value is stored after the split behaviors are adjusted, so
				// repeat-border bits and derived bits are kept too.
				m_Flags = value;
			}
		}
		protected virtual bool ShouldSerializeFlags()
		{
			// Flags is written only when it differs from the type's default, for example 3 for
			// RenderArea and 0 for the base class.
			return m_Flags != GetSerializeDefaultFlags();
		}

		[XmlAttribute("X")]
		private Unit m_X = Unit.Auto;
		[XmlAttribute("Y")]
		private Unit m_Y = Unit.Auto;

		protected virtual bool ShouldSerializeName()
		{
			// Null and empty names are not written.
			return m_Name != null && m_Name.Length > 0;
		}
		protected virtual bool ShouldSerializeX()
		{
			return !m_X.IsAuto;
		}
		protected virtual bool ShouldSerializeY()
		{
			return !m_Y.IsAuto;
		}

		[XmlAttribute("Width")]
		private Unit m_Width;
		[XmlAttribute("Height")]
		private Unit m_Height;
		protected virtual bool ShouldSerializeWidth()
		{
			// Compared with GetDefaultWidth rather than Auto, so a derived default such as the
			// RenderArea width is not written.
			return !m_Width.Equals(GetDefaultWidth());
		}
		protected virtual bool ShouldSerializeHeight()
		{
			return !m_Height.Equals(GetDefaultHeight());
		}

		[XmlAttribute("SplitVertBehavior")]
		private SplitBehaviorEnum	m_SplitVertBehavior;
		[XmlAttribute("SplitHorzBehavior")]
		private SplitBehaviorEnum	m_SplitHorzBehavior;
		protected virtual bool ShouldSerializeSplitVertBehavior()
		{
			return m_SplitVertBehavior != GetDefSplitVertBehavior();
		}
		protected virtual bool ShouldSerializeSplitHorzBehavior()
		{
			return m_SplitHorzBehavior != GetDefSplitHorzBehavior();
		}

		[XmlElement("Style")]
		[C1ReferenceDest]
		private Style m_Style = null;
		protected virtual bool ShouldSerializeStyle()
		{
			// A style is written if it has any values set or has child styles; a style created on
			// read but never changed is skipped.
			return m_Style != null && (!m_Style.IsEmpty() || m_Style.ChildCount > 0);
		}

		[XmlElement("Children")]
		[C1CollectionSerialization(false, true)]
		private RenderObjectCollection m_Children = null;
		protected virtual bool ShouldSerializeChildren()
		{
			// An empty collection that was created but never filled is not written.
			return HasChildren;
		}


		protected virtual void InitSerializeDefaults()
		{
			// Loads all five values from the virtual getters, so a fresh object fails the
			// ShouldSerialize checks for width, height, flags and both split behaviors.
			m_Width = GetDefaultWidth();
			m_Height = GetDefaultHeight();
			m_Flags = GetSerializeDefaultFlags();
			m_SplitVertBehavior = GetDefSplitVertBehavior();
			m_SplitHorzBehavior = GetDefSplitHorzBehavior();
		}
		protected virtual Unit GetDefaultWidth()
		{
			return Unit.Auto;
		}
		protected virtual Unit GetDefaultHeight()
		{
			return Unit.Auto;
		}
		protected virtual int GetSerializeDefaultFlags()
		{
			return RF_DefaultFlags;
		}
		protected virtual SplitBehaviorEnum GetDefSplitHorzBehavior()
		{
			return SplitBehaviorEnum.Never;
		}
		protected virtual SplitBehaviorEnum GetDefSplitVertBehavior()
		{
			return SplitBehaviorEnum.Never;
		}
		#endregion
		#endregion



		#region RenderObject uses m_Flags like this
		protected bool GetFlag(int flagMask)
		{
			// m_Flags wraps m_FlagBits, so GetFlag and SetFlag act on the same integer, and that
			// integer is what the Flags attribute serializes.
			return C1.FenleVelClient.Bits.GetBit(m_Flags,  flagMask);
		}
		protected void SetFlag(int flagMask, bool val)
		{
			C1.FenleVelClient.Bits.SetBit(ref m_FlagBits,  flagMask,  val);
		}
		#endregion


		#region Properties to handle by derived classes
		protected virtual Unit GetWidth()
		{
			// The public Width and Height properties route through these virtuals, but
			// serialization, CopyFromInternal and the NoFitZ methods use the fields directly.
			return m_Width;
		}
		protected virtual void SetWidth(Unit val)
		{
			m_Width = val;
		}
		protected virtual Unit GetHeight()
		{
			return m_Height;
		}
		protected virtual void SetHeight(Unit val)
		{
			m_Height = val;
		}
		protected virtual void SetSplitVertBehavior(SplitBehaviorEnum val)
		{
			// The SplitVertBehavior and SplitHorzBehavior setters go through these virtuals; the
			// obsolete CanSplit setters and the Flags setter write the fields directly.
			m_SplitVertBehavior = val;
		}
		protected virtual void SetSplitHorzBehavior(SplitBehaviorEnum val)
		{
			m_SplitHorzBehavior = val;
		}
		#endregion


		#region ICollectionOwner, IOwnedCollectionItem implementation (virtuals)
		/// <summary>
		/// These hooks are called on the parent when a child is added to or removed from Children.
		/// The matching Complete methods are then called on the child, with the parent as the
		/// argument.
		/// </summary>
		protected internal virtual void OnInsert(RenderObject obj)
		{
		}

		protected internal virtual void OnRemove(RenderObject obj)
		{
		}

		protected internal virtual void OnInsertComplete(RenderObject obj)
		{
		}

		protected internal virtual void OnRemoveComplete(RenderObject obj)
		{
		}
		#endregion

		#region Called by style mechanism
		/// <summary>
		/// Style lookups from a child arrive here with the child and a value index. Returning null
		/// means this parent supplies no value.
		/// </summary>
		virtual protected object GetDefaultValue(RenderObject child, int index)
		{
			return null;
		}
		virtual protected object GetAmbientValue(RenderObject child, int index)
		{
			return null;
		}
		#endregion

		#region Styles support
		virtual protected bool CareAboutInheritedStyles()
		{
			// CopyFromInternal copies children only while this returns true.
			return true;
		}
		#endregion

		#region Helpers used internally by the code
		private int m_FlagBits;

		protected int m_Flags
		{
			get
			{
				return m_FlagBits;
			}
			set
			{
				m_FlagBits = value;
			}
		}

		internal bool IsRenderInvisible()
		{
			// Walks from this object up through every ancestor. Collapse on any of them makes the
			// object count as invisible; other visibility values do not.
			for (RenderObject rt = this; rt != null; rt = rt.Parent)
				if (rt.Visibility == VisibilityEnum.Collapse)
					return true;
			return false;
		}

		internal void NoFitZPrepare()
		{
			// A ZOrder still at 0 becomes int.MinValue here and int.MaxValue in NoFitZAfter,
			// placing the object at one extreme of the ordering. An explicitly set ZOrder is kept.
			if (m_ZOrder == 0)
				m_ZOrder = int.MinValue;

			// Only when position and size are all at their defaults is the object given auto
			// position and stretched to its parent's width and height.
			if (!ShouldSerializeX() &&
				!ShouldSerializeY() &&
				!ShouldSerializeWidth() &&
				!ShouldSerializeHeight())
			{
				m_X = Unit.Auto;
				m_Y = Unit.Auto;
				m_Width = Unit.Parent;
				m_Height = Unit.ParentHeight;
			}
		}
		internal void NoFitZAfter()
		{
			// Same as NoFitZPrepare, except that an unset ZOrder becomes int.MaxValue.
			if (m_ZOrder == 0)
				m_ZOrder = int.MaxValue;

			if (!ShouldSerializeX() &&
				!ShouldSerializeY() &&
				!ShouldSerializeWidth() &&
				!ShouldSerializeHeight())
			{
				m_X = Unit.Auto;
				m_Y = Unit.Auto;
				m_Width = Unit.Parent;
				m_Height = Unit.ParentHeight;
			}
		}

		internal void SetDocumentRecursive(C1PrintDocument doc)
		{
			// The child insert and replace callbacks use this, so a new subtree takes its parent's
			// document.
			m_Document = doc;
			if (HasChildren)
				foreach (RenderObject r in m_Children)
					r.SetDocumentRecursive(doc);
		}

		internal virtual void GatherStylesRecursive(C1.FenleVelClient.C1PrintDocument.GatherStyleInfo info)
		{
			// Collects this object's style, the styles of its before and after layout changes, and
			// recursively those of all children. A missing style is not created.
			if (m_Style != null)
				info.AddStyle(m_Style);
			if (m_LayoutChangeBefore != null)
				m_LayoutChangeBefore.GatherStyles(info);
			if (m_LayoutChangeAfter != null)
				m_LayoutChangeAfter.GatherStyles(info);
			if (HasChildren)
				foreach (RenderObject r in this.Children)
					r.GatherStylesRecursive(info);
		}

		internal virtual Unit GetLogicalWidth()
		{
			// Collapsed objects report Unit.Empty. An object in a table cell whose width is Parent
			// or ParentWidth gets Auto only if every column it spans repeats. For example, if it
			// spans columns 2 and 3 and column 3 does not repeat, Width is returned.
			if (IsRenderInvisible())
				return Unit.Empty;

			if (m_TableCell == null)
				return Width;

			if (!Width.IsParentWidth && !Width.IsParent)
				return Width;

			for (int i = 0; i < m_TableCell.SpanCols; i++)
				if (!m_TableCell.Table.Cols.GetRepeat(m_TableCell.Col+i))
					return Width;

			return Unit.Auto;
		}

		internal virtual Unit GetLogicalHeight()
		{
			// Mirrors GetLogicalWidth for rows: the result is Auto only when the height is Parent
			// or ParentHeight and every spanned row repeats.
			if (IsRenderInvisible())
				return Unit.Empty;

			if (m_TableCell == null)
				return Height;

			if (!Height.IsParentHeight && !Height.IsParent)
				return Height;

			for (int i = 0; i < m_TableCell.SpanRows; i++)
				if (!m_TableCell.Table.Rows.GetRepeat(m_TableCell.Row+i))
					return Height;

			return Unit.Auto;
		}

		internal Unit ActualWidth
		{
			get
			{
				return GetLogicalWidth();
			}
		}

		internal Unit ActualHeight
		{
			get
			{
				return GetLogicalHeight();
			}
		}

		internal IRenderObjectContainer OwnerInt
		{
			get
			{
				return m_Owner;
			}
			set
			{
				m_Owner = value;
			}
		}
		internal TableCell TableCellInt
		{
			get
			{
				return m_TableCell;
			}
			set
			{
				m_TableCell = value;
			}
		}

		#endregion
	
		#region Copy RenderObjects
		public void CopyFrom(RenderObject whatCopy, bool copyStyle, bool copyChildren)
		{
			CopyFrom(whatCopy, copyStyle, copyChildren,
				true, true);
		}

		public void CopyFrom(RenderObject whatCopy, bool copyStyle, bool copyChildren, 
			bool copyAnchors, bool copyHyperlink)
		{
			// The public copy methods never copy the name and always pass
			// copyChangePageNumberCounter as true.
			CopyFromInternal(whatCopy, copyStyle, copyChildren,
				copyAnchors, copyHyperlink, false, true);
		}

		public virtual void CopyFromInternal(RenderObject whatCopy, bool copyStyle, bool copyChildren, 
			bool copyAnchors, bool copyHyperlink, bool copyName, bool copyChangePageNumberCounter)
		{
			// Plain fields, including the table cell reference and the user data, are copied
			// whatever flags are passed.
			m_UserData = whatCopy.m_UserData;
			m_Flags = whatCopy.m_Flags;
			m_Stacking = whatCopy.m_Stacking;
			m_X = whatCopy.m_X;
			m_Y = whatCopy.m_Y;
			m_Width = whatCopy.m_Width;
			m_Height = whatCopy.m_Height;
			m_TableCell = whatCopy.m_TableCell;
			m_ZOrder = whatCopy.m_ZOrder;
			m_PageNumberingChange = whatCopy.m_PageNumberingChange;

			m_SplitHorzBehavior = whatCopy.m_SplitHorzBehavior;
			m_SplitVertBehavior = whatCopy.m_SplitVertBehavior;
			m_Visibility = whatCopy.m_Visibility;

			// The name goes through the property setter, so an owner is told about the new name.
			if (copyName)
				Name = whatCopy.Name;

			// Layout changes are cloned so the copy does not share them with the source; a null in
			// the source clears ours.
			if (whatCopy.m_LayoutChangeBefore != null)
				m_LayoutChangeBefore = (LayoutChangeBase)whatCopy.m_LayoutChangeBefore.Clone();
			else
				m_LayoutChangeBefore = null;

			if (whatCopy.m_LayoutChangeAfter != null)
				m_LayoutChangeAfter = (LayoutChangeBase)whatCopy.m_LayoutChangeAfter.Clone();
			else
				m_LayoutChangeAfter = null;

			// The style copy is controlled by copyStyle;
			// copyStyle is also forwarded to the children's clones.
			if (copyStyle)
			{
				// A source without a style clears ours; when copyStyle is false our style is left
				// untouched.
				if (whatCopy.m_Style != null)
					Style.CopyFrom(whatCopy.Style);	// create our own Style anyway
				else
					m_Style = null;
			}

			if (copyAnchors)
			{
				// Source anchors are appended to our Anchors; when the source has none, ours is
				// set to null.
				if (whatCopy.HasAnchors)
				{
					foreach ( C1Anchor anchor in whatCopy.Anchors )
						Anchors.Add(anchor);
				}
				else
					m_Anchors = null;
			}

			if (copyHyperlink)
			{
				if (whatCopy.m_Hyperlink != null)
					m_Hyperlink = (C1Hyperlink)whatCopy.m_Hyperlink.Clone();
				else
					m_Hyperlink = null;
			}

			// Children are cloned with the same flags, so the whole subtree is copied. The step is
			// skipped entirely when CareAboutInheritedStyles returns false.
			if (copyChildren && CareAboutInheritedStyles())
			{
				if (whatCopy.HasChildren)
				{
					foreach (RenderObject r in whatCopy.Children)
						Children.Add(r.Clone(copyStyle, copyChildren,
							copyAnchors, copyHyperlink, copyName, copyChangePageNumberCounter));
				}
				else
					m_Children = null;
			}
		}

		// ...but with children
		public void CopyFromWithChildren(RenderObject whatCopy)
		{
			CopyFrom(whatCopy, true, true, 
				true, true);
		}

		public RenderObject Clone()
		{
			// Through the four-flag overload this copies everything except the name.
			return Clone(true, true, true, true);
		}

		// full copy
		public RenderObject Clone(bool copyStyle, bool copyChildren,
			bool copyAnchors, bool copyHyperlink,
			bool copyName, bool copyChangePageNumberCounter)
		{
			// invoke .ctor(doc) via reflection
			RenderObject r = (RenderObject)GetType().GetConstructor(
				BindingFlags.Public | BindingFlags.Instance, 
				null, 
				new Type[] { typeof(C1PrintDocument) }, 
				null 
				).Invoke(new object[] { m_Document });
			// The new object comes from the type's public constructor taking a C1PrintDocument,
			// found by reflection. Every concrete derived type therefore needs that constructor,
			// because otherwise GetConstructor returns null and the Invoke call fails. The clone
			// gets this object's document but no owner.
			r.CopyFromInternal(this, copyStyle, copyChildren,
				copyAnchors, copyHyperlink, copyName, copyChangePageNumberCounter);
			return r;
		}

		public RenderObject Clone(bool copyStyle, bool copyChildren,
			bool copyAnchors, bool copyHyperlink)
		{
			return Clone(copyStyle, copyChildren,
				copyAnchors, copyHyperlink, false, true);
		}

		public RenderObject Clone(bool copyStyle, bool copyChildren)
		{
			return Clone(copyStyle, copyChildren,
				true, true);
		}

		public int GetRenderObjectRecusiveCount()
		{
			// Counts descendants but not this object. For example, one child that has two children
			// of its own gives 1 + 2 = 3. Objects in the page layouts of before and after page
			// breaks are added as well.
			int count = 0;

			// count layout changes (page counters)
			LayoutChangeNewPage lcnp = m_LayoutChangeBefore as LayoutChangeNewPage;
			if (lcnp != null && lcnp.PageLayout != null)
				count += lcnp.PageLayout.GetRenderObjectsCountRecursive();
			lcnp = m_LayoutChangeAfter as LayoutChangeNewPage;
			if (lcnp != null && lcnp.PageLayout != null)
				count += lcnp.PageLayout.GetRenderObjectsCountRecursive();

			// children
			if (HasChildren)
				foreach (RenderObject ro in this.Children)
					count += 1 + ro.GetRenderObjectRecusiveCount();	// 1 + repeats for deep levels
			return count;
		}

		public int GetStylesCount()
		{
			// Only the children's styles are counted; this object's own style is not included.
			int res = 0;
			if (HasChildren)
				res += Children.GetStylesCount();
			return res;
		}
		#endregion


		#region Properties Implementation



		#region public properties
		public C1PrintDocument Document
		{
			get
			{
				return m_Document;
			}
		}

		public bool HasChildren
		{
			get
			{
				// Unlike Children, this does not create the collection.
				return m_Children != null && m_Children.Count > 0;
			}
		}
		public RenderObjectCollection Children
		{
			get
			{
				// Created on first read; the insert and remove callbacks react only to this
				// instance.
				if (m_Children == null)
					m_Children = new RenderObjectCollection(this);
				return m_Children;
			}
		}

		public StackingRulesEnum Stacking
		{
			get
			{
				return m_Stacking;
			}
			set
			{
				m_Stacking = value;
			}
		}

		/// <summary>
		/// Defines behavior when rendering is writing to page and
		/// object being rendered can't fit to page size vertically.
		/// </summary>
		public SplitBehaviorEnum SplitVertBehavior
		{
			get
			{
				return m_SplitVertBehavior;
			}
			set
			{
				SetSplitVertBehavior(value);
			}
		}
		/// <summary>
		/// Defines behavior when rendering is writing to page and
		/// object being rendered can't fit to page size horizontally.
		/// </summary>
		public SplitBehaviorEnum SplitHorzBehavior
		{
			get
			{
				return m_SplitHorzBehavior;
			}
			set
			{
				SetSplitHorzBehavior(value);
			}
		}

		[Obsolete("Use SplitHorzBehavior instead")]
		public bool CanSplitHorz
		{
			get
			{
				// True for the three splitting behaviors; any other value reads as false.
				return (m_SplitHorzBehavior == SplitBehaviorEnum.SplitIfLarge ||
					m_SplitHorzBehavior == SplitBehaviorEnum.SplitIfNeeded ||
					m_SplitHorzBehavior == SplitBehaviorEnum.SplitNewPage);
			}
			set
			{
				// Writes the field directly, bypassing SetSplitHorzBehavior.
				m_SplitHorzBehavior = value ? SplitBehaviorEnum.SplitIfNeeded : SplitBehaviorEnum.Never;
			}
		}
		[Obsolete("Use SplitVertBehavior instead")]
		public bool CanSplitVert
		{
			get
			{
				return (m_SplitVertBehavior == SplitBehaviorEnum.SplitIfLarge ||
					m_SplitVertBehavior == SplitBehaviorEnum.SplitIfNeeded ||
					m_SplitVertBehavior == SplitBehaviorEnum.SplitNewPage);
			}
			set
			{
				// Writes the field directly, bypassing SetSplitVertBehavior.
				m_SplitVertBehavior = value ? SplitBehaviorEnum.SplitIfNeeded : SplitBehaviorEnum.Never;
			}
		}

		public int ZOrder
		{
			get
			{
				return m_ZOrder;
			}
			set
			{
				m_ZOrder = value;
			}
		}

		public Unit X
		{
			get
			{
				return m_X;
			}
			set
			{
				// A plain Auto value passes; any other expression built on Auto throws.
				if (!value.IsAuto && value.DependsOnAuto)
					throw new Exception(string.Format("{0} can't be used as coordinate of object because it uses 'Auto' expression.", value));
				m_X = value;
			}
		}
		public Unit Y
		{
			get
			{
				return m_Y;
			}
			set
			{
				if (!value.IsAuto && value.DependsOnAuto)
					throw new Exception(string.Format("{0} can't be used as coordinate of object because it uses 'Auto' expression.", value));
				m_Y = value;
			}
		}
		public Unit Width
		{
			get
			{
				return GetWidth();
			}
			set
			{
				SetWidth(value);
			}
		}
		public Unit Height
		{
			get
			{
				return GetHeight();
			}
			set
			{
				SetHeight(value);
			}
		}

		public BreakEnum BreakBefore
		{
			get
			{
				// Any layout change that is neither a new line nor a new column, including a
				// custom LayoutChangeBase, reads as a page break.
				if (m_LayoutChangeBefore == null)
					return BreakEnum.None;
				else if (m_LayoutChangeBefore is LayoutChangeNewLine)
					return BreakEnum.Line;
				else if (m_LayoutChangeBefore is LayoutChangeNewColumn)
					return BreakEnum.Column;
				else
					return BreakEnum.Page;
			}
			set
			{
				// Each set replaces the layout change object, so settings on the previous one are
				// lost. None and unlisted values clear it.
				switch (value)
				{
				case BreakEnum.Line:
					m_LayoutChangeBefore = new LayoutChangeNewLine();
					break;
				case BreakEnum.Column:
					m_LayoutChangeBefore = new LayoutChangeNewColumn();
					break;
				case BreakEnum.Page:
					m_LayoutChangeBefore = new LayoutChangeNewPage();
					break;
				default:
					m_LayoutChangeBefore = null;
					break;
				}
			}
		}
		public BreakEnum BreakAfter
		{
			get
			{
				if (m_LayoutChangeAfter == null)
					return BreakEnum.None;
				else if (m_LayoutChangeAfter is LayoutChangeNewLine)
					return BreakEnum.Line;
				else if (m_LayoutChangeAfter is LayoutChangeNewColumn)
					return BreakEnum.Column;
				else
					return BreakEnum.Page;
			}
			set
			{
				switch (value)
				{
				case BreakEnum.Line:
					m_LayoutChangeAfter = new LayoutChangeNewLine();
					break;
				case BreakEnum.Column:
					m_LayoutChangeAfter = new LayoutChangeNewColumn();
					break;
				case BreakEnum.Page:
					m_LayoutChangeAfter = new LayoutChangeNewPage();
					break;
				default:
					m_LayoutChangeAfter = null;
					break;
				}
			}
		}
		public LayoutChangeBase LayoutChangeBefore
		{
			get
			{
				return m_LayoutChangeBefore;
			}
			set
			{
				// The assigned object is bound to this object's current document, which may be
				// null.
				m_LayoutChangeBefore = value;
				if (m_LayoutChangeBefore != null)
					m_LayoutChangeBefore.SetDocument(Document);
			}
		}
		public LayoutChangeBase LayoutChangeAfter
		{
			get
			{
				return m_LayoutChangeAfter;
			}
			set
			{
				m_LayoutChangeAfter = value;
				if (m_LayoutChangeAfter != null)
					m_LayoutChangeAfter.SetDocument(Document);
			}
		}

		public Style Style
		{
			get
			{
				// Created on first read through Style.CreateForOwner, so reading Style on an
				// object that had none gives it one.
				if (m_Style == null)
					m_Style = Style.CreateForOwner(this);
				return m_Style;
			}
		}

		[XmlAttribute("Name")]
		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				if (m_Name == value)
					return;
				// A null or empty name, or any name on an object without an owner, is stored
				// without telling the owner. Null is stored as an empty string.
				if (value == null || value.Length == 0 || m_Owner == null)
				{
					if (value == null)
						m_Name = string.Empty;
					else
						m_Name = value;
					return;
				}
				// The owner is told before the field changes, so it still sees the old name; if
				// the call throws, the name stays unchanged.
				m_Owner.UpdateRenderObjectName(this, value);
				m_Name = value;
			}
		}

		public bool RepeatBordersHorz
		{
			get
			{
				// Stored as bits 4 and 8 of m_Flags, so these values are serialized through Flags.
				return GetFlag(RF_RepeatBordersHorz);
			}
			set
			{
				SetFlag(RF_RepeatBordersHorz,  value);
			}
		}
		public bool RepeatBordersVert
		{
			get
			{
				return GetFlag(RF_RepeatBordersVert);
			}
			set
			{
				SetFlag(RF_RepeatBordersVert,  value);
			}
		}

		public PageNumberingChange PageNumberingChange
		{
			get
			{
				return m_PageNumberingChange;
			}
			set
			{
				m_PageNumberingChange = value;
			}
		}

		public C1Hyperlink Hyperlink
		{
			get
			{
				return m_Hyperlink;
			}
			set
			{
				m_Hyperlink = value;
			}
		}
		public C1AnchorCollection Anchors
		{
			get
			{
				if (m_Anchors == null)
					m_Anchors = new C1AnchorCollection();
				return m_Anchors;
			}
		}
		public bool HasAnchors
		{
			get
			{
				return m_Anchors != null && m_Anchors.Count > 0;
			}
		}

		public TableCell TableCell
		{
			get
			{
				return TableCellInt;
			}
		}

		/// <summary>
		/// Another object with the same parent which is kept together with this object.
		/// </summary>
		/// <remarks>
		/// <para>The value of KeepTogether must be a pointer to some object other than RenderObject itself.</para>
		/// </remarks>
		public RenderObject KeepTogether
		{
			get
			{
				return m_KeepTogether;
			}
			set
			{
				if (m_KeepTogether == value)
					return;
				if (value != null)
				{
					if (value == this)
						throw new ArgumentException("KeepTogether property can't be set to this.");
					// Both objects must have the same Parent, so two unattached objects, each with
					// a null Parent, pass this check.
					if (value.Parent != Parent)
						throw new ArgumentException("Object specified in KeepTogether property should has some parent as this object.");
				}
				m_KeepTogether = value;
			}
		}

		public VisibilityEnum Visibility
		{
			get
			{
				return m_Visibility;
			}
			set
			{
				m_Visibility = value;
			}
		}
		#endregion

		#region low access public properties
		public object UserData
		{
			get
			{
				return m_UserData;
			}
			set
			{
				m_UserData = value;
			}
		}

		public RenderObjectCollection Collection
		{
			get
			{
				// Null when the owner is some other kind of IRenderObjectContainer.
				return m_Owner as RenderObjectCollection;
			}
		}

		public int IndexInOwner
		{
			get
			{
				// Returns -1 when the object is in no container.
				if (m_Owner != null)
					return m_Owner.IndexOf(this);
				return -1;
			}
		}

		/// <summary>
		/// Parent RenderObject (which Children collection this RenderObject in).
		/// </summary>
		public RenderObject Parent
		{
			get
			{
				// Parent is derived from the owner on each read, so it follows the object's
				// current container.
				if (m_Owner != null)
					return m_Owner.RenderObject;
				return null;
			}
		}
		#endregion
		#endregion


		#region Descendants access support
		void ICollectionOwner.OnInserting(object sender)
		{
		}

		void ICollectionOwner.OnRemoving(object sender)
		{
		}

		void ICollectionOwner.OnInserting(object sender, int index, object o)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object o)
		{
			// Only changes to this object's own Children are handled. The new child first takes
			// this document across its subtree, then this parent's OnInsert runs, then the child's
			// OnInsertComplete.
			if (sender == m_Children)
			{
				RenderObject obj = (RenderObject)o;
				obj.SetDocumentRecursive(m_Document);
				OnInsert(obj);
				obj.OnInsertComplete(this);
			}
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object o)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object o)
		{
			// Removal runs this parent's OnRemove and then the child's OnRemoveComplete; the
			// child's document is left as it is.
			if (sender == m_Children)
			{
				RenderObject obj = (RenderObject)o;
				OnRemove(obj);
				obj.OnRemoveComplete(this);
			}
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		/// <summary>
		/// Replacing an item runs the remove notifications for the replaced object and the insert
		/// notifications for the new object.
		/// </summary>
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
			if (sender == m_Children)
			{
				RenderObject oldObj = (RenderObject)oldValue;
				OnRemove(oldObj);
				oldObj.OnRemoveComplete(this);
				RenderObject obj = (RenderObject)newValue;
				// As in OnInsert, the new object gets this document before the insert hooks run.
				obj.SetDocumentRecursive(m_Document);
				OnInsert(obj);
				obj.OnInsertComplete(this);
			}
		}
		#endregion

		#region Owner-Owned (Collection-Item) Implementation
		/// <summary>
		/// Parent, Collection, IndexInOwner and renaming all go through this container reference.
		/// </summary>
		[C1ParentReference]
		IRenderObjectContainer m_Owner;
		[XmlAttribute("Document")]
		[C1Reference]
		C1PrintDocument m_Document;
		[C1CheckSerializable]
		[C1IgnoreDeserializeError]
		[XmlElement("UserData")]
		[C1TypeSerialization(C1TypeSerializationEnum.AvailableTypes)]
		object m_UserData;

		Style IStyleOwner.Style
		{
			get
			{
				return Style;
			}
		}

		IStyleOwner IStyleOwner.AmbientParent
		{
			get
			{
				RenderObject parent = Parent;
				// A root object takes its ambient style values from its document.
				if (parent == null)
					return m_Document;
				return parent;
			}
		}

		Dictionary IStyleOwner.Dictionary
		{
			get
			{
				return Document != null ? Document.Dictionary : null;
			}
		}

		EmbeddedFontCollection IStyleOwner.EmbeddedFonts
		{
			get
			{
				return Document != null ? Document.EmbeddedFonts : null;
			}
		}

		object IStyleOwner.DefaultValue(int index)
		{
			return null;
		}

		object IStyleOwner.AmbientValue(int index)
		{
			// Ambient and parent values are both asked of the parent, passing this object as the
			// child; with no parent the value is null.
			RenderObject p = Parent;
			return p != null ? p.GetAmbientValue(this, index) : null;
		}

		object IStyleOwner.ParentValue(int index)
		{
			RenderObject parent = Parent;
			return parent != null ? parent.GetDefaultValue(this, index) : null;
		}

		object IOwnedCollectionItem.Owner
		{
			get
			{
				return m_Owner;
			}
			set
			{
				m_Owner = (IRenderObjectContainer)value;
			}
		}
		#endregion

		#region Private Implementation
		[XmlAttribute("Stacking")]
		[DefaultValue(StackingRulesEnum.BlockTopToBottom)]
		private StackingRulesEnum m_Stacking;

		[XmlAttribute("TableCell")]
		[C1Reference]
		private TableCell m_TableCell;

		/// <summary>
		/// Zero means unset: NoFitZPrepare and NoFitZAfter only replace a 0.
		/// </summary>
		[XmlAttribute("ZOrder")]
		[DefaultValue(0)]
		private int m_ZOrder = 0;

		[XmlElement("LayoutChangeBefore")]
		private LayoutChangeBase m_LayoutChangeBefore;
		[XmlElement("LayoutChangeAfter")]
		private LayoutChangeBase m_LayoutChangeAfter;
		[XmlAttribute("PageNumberingChange")]
		private PageNumberingChange m_PageNumberingChange;

		[XmlElement("Hyperlink")]
		[C1SerializeContent]
		private C1Hyperlink m_Hyperlink = null;

		[XmlElement("Anchors")]
		[C1CollectionSerialization(false, true)]
		private C1AnchorCollection m_Anchors = null;

		[XmlAttribute("KeepTogether")]
		[C1Reference]
		private RenderObject m_KeepTogether = null;

		[XmlAttribute("Visibility")]
		[DefaultValue(VisibilityEnum.Visible)]
		private VisibilityEnum m_Visibility;
		#endregion
	}
}
