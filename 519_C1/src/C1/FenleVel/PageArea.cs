/*
 * Builds a resolved page as a tree of rectangular areas. A ResolvedPage owns a header, a footer
 * and a body (PageAreaBody), and the body receives the PageColumn objects; each ChildPageArea
 * keeps a reference back to its parent area. ResolvePageLayout takes the paper size from
 * PageSettings, subtracts the margins, measures columns with GetMinWidthWithoutMargins and
 * measures header and footer heights by laying out their render fragments. It then sets the bounds
 * of the page, header, footer, body and columns in that order. On native read, each area takes its
 * parent or page from the reader's ContextDocument before the base class reads the rest.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;

using C1.FenleVel.Localization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;
#endregion // using directives

namespace C1.FenleVel
{
	#region Class PageArea
	/// <summary>
	/// pagearea
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class PageArea : PageAreaBase
	{
		internal PageArea()
		{
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Get the number of column of this area
		/// </summary>
		public virtual int ColumnCount
		{
			// Areas without columns report zero; an area that holds columns overrides this
			// together with the indexer.
			get { return 0; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Get the specified PageColumn
		/// </summary>
		public virtual PageColumn this[int index] 
		{
			// Every index is rejected here, so callers must check ColumnCount first, which is zero
			// for this base class.
			get { throw new ArgumentException("index"); }
		}
	}
	#endregion 
	//-------------------------------------------------------------------------
	#region Class ChildPageArea
	/// <summary>
	/// The child class of PageArea
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ChildPageArea : PageArea
	{
		//---------------------------------------------------------------------
		[C1ParentReference]
		PageArea m_parent = null;
		//---------------------------------------------------------------------
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int ChildTagBase = 1001;
		//---------------------------------------------------------------------
		internal ChildPageArea()
		{
		}
		//---------------------------------------------------------------------
		public ChildPageArea(PageArea parent)
		{
			// Header, footer, body and columns pass their owner here, and both Parent and
			// ResolvedPage depend on it.
			m_parent = parent;
		}
		//---------------------------------------------------------------------
		internal override void NS_Serialize(NativeWriter s)
		{
			base.NS_Serialize(s);
		}
		//---------------------------------------------------------------------
		internal override void NS_Deserialize(NativeReader s)
		{
			// NS_Serialize writes nothing for the parent, so it is restored from the reader's
			// ContextDocument. That context must be the owning PageArea when this runs, otherwise
			// the cast throws.
			m_parent = (PageArea)s.DocSerializer.ContextDocument;
			base.NS_Deserialize(s);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 取得ChildPageArea对应的ResolvedPage
		/// </summary>
		public ResolvedPage ResolvedPage
		{
			get
			{
				// Walks up the parent chain. A ResolvedPage parent ends the walk, a ChildPageArea
				// parent recurses, and any other parent, or none, yields null.
				ResolvedPage p = m_parent as ResolvedPage;
				if (p != null)
				{
					return p;
				}
				ChildPageArea c = m_parent as ChildPageArea;
				if (c == null)
				{
					return null;
				}
				return c.ResolvedPage;
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 当前关联的页面
		/// </summary>
		public override C1Page Page
		{
			// Requires the parent chain to reach a ResolvedPage, because ResolvedPage.Page is read
			// without a null check.
			get { return ResolvedPage.Page; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 取得父块
		/// </summary>
		public PageArea Parent
		{
			get { return m_parent; }
		}
	}
	#endregion 
	//-------------------------------------------------------------------------
	#region Class ResolvedPage
	/// <summary>
	/// Resolved page ,with 1 page header and 1 page footer and page body in it
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ResolvedPage : PageArea
	{
		//---------------------------------------------------------------------
		[C1ParentReference]
		C1Page m_page;
		//---------------------------------------------------------------------
		[XmlElement("Header")]
		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		ChildPageArea _header = null;
		//---------------------------------------------------------------------
		[XmlElement("Footer")]
		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		ChildPageArea _footer = null;
		//---------------------------------------------------------------------
		[XmlElement("Body")]
		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		PageAreaBody _body = null;
		//---------------------------------------------------------------------
		[XmlAttribute("FullWidth")]
		double _fullWidth;
		//---------------------------------------------------------------------
		[XmlAttribute("FullHeight")]
		double _fullHeight;

		//---------------------------------------------------------------------
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int ResolvedTagBase = 1001;
		/// <summary>
		/// Native tags for the five persisted values, matched again in NS_DeserializeProp; they
		/// start at 1001, the same value as ResolvedTagBase.
		/// </summary>
		const int NSP_HEADER = 1001;
		const int NSP_FOOTER = 1002;
		const int NSP_BODY = 1003;
		const int NSP_FULLWIDTH = 1004;
		const int NSP_FULLHEIGHT = 1005;

		//---------------------------------------------------------------------
		internal ResolvedPage()
		{
		}
		//---------------------------------------------------------------------
		public ResolvedPage(C1Page page)
		{
			// A page built this way always has a header, a footer and a body, each with this page
			// as parent. The internal constructor leaves them null until deserialization fills
			// them.
			m_page = page;
			_header = new ChildPageArea(this);
			_footer = new ChildPageArea(this);
			_body = new PageAreaBody(this);
		}
		//---------------------------------------------------------------------
		internal override void NS_Serialize(NativeWriter s)
		{
			// The base data is written first, then the three child areas and then the two sizes;
			// NS_DeserializeProp picks fields by tag rather than by position.
			base.NS_Serialize(s);
			s.SerializeVerEx(NSP_HEADER, _header, true, false);
			s.SerializeVerEx(NSP_FOOTER, _footer, true, false);
			s.SerializeVerEx(NSP_BODY, _body, true, false);
			s.SerializeV(NSP_FULLWIDTH, _fullWidth);
			s.SerializeV(NSP_FULLHEIGHT, _fullHeight);
		}
		//---------------------------------------------------------------------
		internal override void NS_Deserialize(NativeReader s)
		{
			// The owning C1Page comes from the reader's context and is set before
			// base.NS_Deserialize, so Page is available for the rest of the read.
			m_page = (C1Page)s.DocSerializer.ContextDocument;
			base.NS_Deserialize(s);
		}
		//---------------------------------------------------------------------
		internal override void NS_DeserializeProp(NativeReader s)
		{
			switch (s.Prop)
			{
			case NSP_HEADER:
				_header = (ChildPageArea)s.DeserializeWithVer(_header, null, typeof(ChildPageArea));
				break;
			case NSP_FOOTER:
				_footer = (ChildPageArea)s.DeserializeWithVer(_footer, null, typeof(ChildPageArea));
				break;
			case NSP_BODY:
				_body = (PageAreaBody)s.DeserializeWithVer(_body, null, typeof(PageAreaBody));
				break;
			case NSP_FULLWIDTH:
				_fullWidth = s.DeserializeDouble();
				break;
			case NSP_FULLHEIGHT:
				_fullHeight = s.DeserializeDouble();
				break;
			default:
				// Tags not known here are handed to the base class.
				base.NS_DeserializeProp(s);
				break;
			}
		}

		/// <summary>
		/// Holds one column's width and the spacing that follows it. A Width of double.MaxValue
		/// marks a column whose width GetMinWidthWithoutMargins has not yet resolved.
		/// </summary>
		class ColumnMeasure
		{
			public double Width;
			public double Spacing;
			//-----------------------------------------------------------------
			public ColumnMeasure() { }
			public ColumnMeasure(double width, double spacing)
			{
				Width = width;
				Spacing = spacing;
			}
		}
		//---------------------------------------------------------------------
		double GetMinWidthWithoutMargins(double bodyWidth, PageColumnDefCollection cols, List<ColumnMeasure> colInfos)
		{
			// Fills colInfos with one measure per kept column and returns their total width
			// including the inner spacing. With no column definitions, there is a single column as
			// wide as bodyWidth with no spacing.
			if (cols == null || cols.Count == 0)
			{
				colInfos.Add(new ColumnMeasure(bodyWidth, 0));
			}
			else
			{
				// sumSpacing collects the spacings between columns and every absolute width, so it
				// is the width already taken. The last column's spacing is left out because
				// nothing follows it.
				double sumSpacing = 0;
				int noResolvableCols = 0;
				for (int i = 0; i < cols.Count; i++)
				{
					PageColumnDef defCol = cols[i];
					ColumnMeasure info = new ColumnMeasure();
					colInfos.Add(info);
					LengthAbs spacing = defCol.Spacing.AsUnit as LengthAbs;
					// A spacing that is not absolute falls back to PageColumnDef.c_DefSpacing,
					// with a warning.
					if (spacing == null)
					{
						spacing = PageColumnDef.c_DefSpacing;
						Document.AddWarning(GenerateErrorEnum.ResolvingDimension, null,
							String.Format(Strings.PageArea.Errors.ColumnSpacingNotAbs, defCol.Spacing, PageColumnDef.c_DefSpacing));
					}
					info.Spacing = Document.GetLengthAbsValue(spacing, Document.Style, Page);
					if (i < cols.Count - 1)
						sumSpacing += info.Spacing;

					LengthBase w = defCol.Width.AsUnit;
					if (w.IsAbs)
					{
						info.Width = Document.GetLengthAbsValue((LengthAbs)w, Document.Style, Page);
                        sumSpacing += info.Width;
                    }
					else
					{
						// Auto widths are expected here. Any other non-absolute width also gets a
						// warning, and both kinds are marked unresolved so they can share the
						// remaining width later.
						if (!w.IsAuto)
							Document.AddWarning(GenerateErrorEnum.ResolvingDimension, null,
								String.Format(Strings.PageArea.Errors.ColumnWidth, w));
						info.Width = double.MaxValue;
						noResolvableCols++;
					}
				}
				// Shares the remaining width equally among the unresolved columns. Example:
				// bodyWidth 600, a first column of absolute width 200 with spacing 10, and an auto
				// second column. sumSpacing is 210 and avgLength is (600 - 210) / 1 = 390, so the
				// widths are 200 and 390 and the result is 200 + 10 + 390 = 600.
				while (noResolvableCols > 0)
				{
					double avgLength;
					// When Document.FC.G(sumSpacing, bodyWidth) holds, avgLength is 0.
					if (Document.FC.G(sumSpacing, bodyWidth))
						avgLength = 0;
					else
						avgLength = (bodyWidth - sumSpacing) / noResolvableCols;
					for (int i = 0; i < colInfos.Count; i++)
					{
						bool noResolved = Document.FC.EQ(colInfos[i].Width, double.MaxValue);
						// A zero-width column, or an unresolved column when avgLength is 0, is
						// dropped together with its spacing, and the while loop then computes a
						// new average. With no room left, every unresolved column is therefore
						// removed one at a time.
						if (Document.FC.EQ(colInfos[i].Width, 0) || (noResolved && Document.FC.EQ(avgLength, 0)))
						{
							sumSpacing -= colInfos[i].Spacing;
							if (noResolved)
								noResolvableCols--;
							colInfos.RemoveAt(i);
							break;
						}
						if (noResolved)
						{
							colInfos[i].Width = avgLength;
							sumSpacing += avgLength;
							noResolvableCols--;
						}
					}
				}
				// If every column was dropped, falls back to one full-width column.
				if (colInfos.Count <= 0)
					colInfos.Add(new ColumnMeasure(bodyWidth, 0));
			}
			// The total is every column's width plus the spacing after each column except the
			// last.
			double width = colInfos[colInfos.Count - 1].Width;
			for (int i = 0; i < colInfos.Count - 1; i++)
			{
				width += colInfos[i].Width + colInfos[i].Spacing;
			}
			return width;
		}
		//---------------------------------------------------------------------
		double _CalcHeaderFooterHeight(double width, HeaderFooterSectionBase frag, out RenderFragment renFrag)
		{
			// Lays out the section's fragment at the given width and returns its resolved height.
			// A section that yields no fragment takes no height, and renFrag is then null.
			renFrag = frag.CreateFragment();
			if (renFrag == null)
				return 0;
			// Links the section to this page before ResolveLayout runs.
			frag.ResolvedPage = this;
			FragmentResolvedInfo info = renFrag.RenderObject.InternalResolvedInfo;
			// The width is fixed first, so ResolveLayout computes the height for that width.
			info.SetDim(RefDim.Width, width);
			renFrag.ResolveLayout();
			return info.GetDim(RefDim.Height);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Clear all temporary information of document. 
		/// When the PageArea clears it's temporary data, it should also clear child temporary data.
		/// </summary>
		internal override void InternalClearTemporaryInfo()
		{
			// Resets all three child areas and assumes none of them is null.
			_header.ResetTemporaryInfo();
			_footer.ResetTemporaryInfo();
			_body.ResetTemporaryInfo();
		}
		//---------------------------------------------------------------------
		internal void ResolvePageLayout(out RenderFragment rfHeader, out RenderFragment rfFooter)
		{
			// The paper size comes from the printer when UsePrinterPaperSize is set, with width
			// and height swapped for landscape. Otherwise it comes from PageSettings.Width and
			// Height, which must be absolute lengths for the casts to succeed.
			if (PageSettings.UsePrinterPaperSize)
			{
				_fullWidth = Document.PrinterPaperWidth;
				_fullHeight = Document.PrinterPaperHeight;
				if (PageSettings.Landscape)
				{
					Utils.Swap(ref _fullWidth, ref _fullHeight);
				}
			}
			else
			{
				_fullWidth = Document.GetLengthAbsValue((LengthAbs)PageSettings.Width.AsUnit, Document.Style, Page);
				_fullHeight = Document.GetLengthAbsValue((LengthAbs)PageSettings.Height.AsUnit, Document.Style, Page);
			}
			// The margins must also be absolute lengths; each is converted with the document style
			// in the context of this page.
			double l = Document.GetLengthAbsValue((LengthAbs)PageSettings.LeftMargin.AsUnit, Document.Style, Page);
			double t = Document.GetLengthAbsValue((LengthAbs)PageSettings.TopMargin.AsUnit, Document.Style, Page);
			double r = Document.GetLengthAbsValue((LengthAbs)PageSettings.RightMargin.AsUnit, Document.Style, Page);
			double b = Document.GetLengthAbsValue((LengthAbs)PageSettings.BottomMargin.AsUnit, Document.Style, Page);
			// total width of the column area
			double width = _fullWidth - l - r;
			// get the width of body area
			List<ColumnMeasure> colInfos = new List<ColumnMeasure>();
			// Column widths come from the current page layout. colInfos is filled here and used at
			// the end to place the PageColumn objects.
			double bodyWidth = GetMinWidthWithoutMargins(width, Page.Document.CurrentPageLayout.Columns, colInfos);
			// get the width of header and footer ,when document CompatibilityOptions.HeaderFooterWidthAsTotalColumnWidth is true
			// ,the width of header and footer is the total column width
			if (Document.CompatibilityOptions.HeaderFooterWidthAsTotalColumnWidth)
				width = bodyWidth;
			// the whole page area
			this._SetBounds(l, t, width, _fullHeight - t - b);
			// get the header area
			_header._SetBounds(l, t, width, 0);
			// get the footer area
			_footer._SetBounds(l, 0, width, 0);
			// get the body area
			_body._SetBounds(l, 0, width, 0);

			// The header and footer already have their width at this point, and their heights are
			// measured at that width. The bounds set above are then set again with the measured
			// heights. Example: full height 1100, top and bottom margins 50, header 30 and footer
			// 20 give a header top of 50, a footer top of 1030, a body top of 80 and a body height
			// of 950.
			double hHeight = _CalcHeaderFooterHeight(width, Document.CurrentPageHeader, out rfHeader);
			double fHeight = _CalcHeaderFooterHeight(width, Document.CurrentPageFooter, out rfFooter);
			// get the whole page area
			this._SetBounds(l, t, width, _fullHeight - t - b);
			// get the header area
			_header._SetBounds(l, t, width, hHeight);
			// get the footer area
			_footer._SetBounds(l, _fullHeight - b - fHeight, width, fHeight);
			// get the body area
			_body._SetBounds(l, t + hHeight, width, _fullHeight - t - b - hHeight - fHeight);

			// Columns start at the left margin and span the body's full height. Each next column
			// starts after the previous column's width plus its spacing.
			double x = l;
			PageColumn[] cols = new PageColumn[colInfos.Count];
			for (int i = 0; i < cols.Length; i++)
			{
				cols[i] = new PageColumn(_body);
				cols[i]._SetBounds(x, _body.Bounds.Top, colInfos[i].Width, _body.Bounds.Height);
				x += colInfos[i].Width + colInfos[i].Spacing;
			}
			_body._SetColumns(cols);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 当前关联的页面
		/// </summary>
		public override C1Page Page
		{
			get { return m_page; }
		}
		
		/// <summary>
		/// Gets the page settings of the page.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1PageSettings PageSettings
		{
			get { return Page.PageSettings; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Get the children page header
		/// </summary>
		public ChildPageArea Header
		{
			get { return _header; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Get the children page footer
		/// </summary>
		public ChildPageArea Footer
		{
			get { return _footer; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Get the children page body
		/// </summary>
		public PageAreaBody Body
		{
			get { return _body; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Get the full page width 
		/// </summary>
		public double FullWidth
		{
			get { return _fullWidth; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Get the full page height
		/// </summary>
		public double FullHeight
		{
			get { return _fullHeight; }
		}
		//---------------------------------------------------------------------

	}
	#endregion 
	//-------------------------------------------------------------------------
	#region Class PageColumn
	/// <summary>
	/// The PageColumn class
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageColumn : ChildPageArea
	{
		//-------------------------------------------------------------
		internal PageColumn()
		{
		}
		//-------------------------------------------------------------
		public PageColumn(PageArea parent) : base(parent) {}
		//-------------------------------------------------------------
		public int Index
		{
			// The position is looked up in the parent body on every call rather than stored.
			get { return Parent.IndexOfColumn(this); ; }
		}
		//-------------------------------------------------------------
		public new PageAreaBody Parent
		{
			// Hides ChildPageArea.Parent. The cast requires the parent to be a PageAreaBody, which
			// is what ResolvePageLayout passes.
			get { return (PageAreaBody)base.Parent; }
		}
		//-------------------------------------------------------------
		public bool IsLast
		{
			// Compares by reference with the body's last column, so the body needs at least one
			// column.
			get { return object.ReferenceEquals(Parent[Parent.ColumnCount - 1], this); }
		}
		//-------------------------------------------------------------
		public bool IsFirst
		{
			get { return object.ReferenceEquals(Parent[0], this); }
		}
		//-------------------------------------------------------------
		public PageColumn Next
		{
			get
			{
				int index = Index;
				// Returns no next column at the end of the body.
				if (index >= Parent.ColumnCount - 1)
				{
					return null;
				}
				return Parent[index + 1];
			}
		}
		//-------------------------------------------------------------
		public PageColumn Prev
		{
			get
			{
				int index = Index;
				// Returns no previous column when the index is 0 or below.
				if (index <= 0)
				{
					return null;
				}
				return Parent[index - 1];
			}
		}
		//-------------------------------------------------------------
	}
	#endregion 
}
