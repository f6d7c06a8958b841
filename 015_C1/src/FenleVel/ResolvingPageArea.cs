/*
 * Lays out one page: ResolvedPage works out the paper size, margins, column widths, and the
 * header, footer and body areas, and splits the body into PageColumn areas. Resolve drives this by
 * calling ResolveColumns to size the columns and ResolveTitle to measure the header and footer,
 * then setting each area's bounds. The public constructor creates the header, footer and body,
 * which are serialized as references. PageColumn finds its position and neighbours through its
 * parent PageAreaBody each time rather than storing them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using C1.FenleVel.Serialization;
using System.ComponentModel;

namespace C1.FenleVel
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ResolvedPage : PageArea
	{
		[C1ParentReference]
		private C1Page _page;
		[XmlElement("Header"), C1ReferenceDest, C1TypeSerialization(C1TypeSerializationEnum.None)]
		private ChildPageArea _header;
		[XmlElement("Footer"), C1ReferenceDest, C1TypeSerialization(C1TypeSerializationEnum.None)]
		private ChildPageArea _footer;
		[XmlElement("Body"), C1ReferenceDest, C1TypeSerialization(C1TypeSerializationEnum.None)]
		private PageAreaBody _body;
		/// <summary>
		/// Full page size including margins; Resolve sets both values.
		/// </summary>
		[XmlAttribute("FullWidth")]
		private double _fullWidth;
		[XmlAttribute("FullHeight")]
		private double _fullHeight;

		/// <summary>
		/// This constructor must be used only for serialization
		/// </summary>
		internal ResolvedPage()
		{
		}

		public ResolvedPage(C1Page page)
			: base()
		{
			_page = page;

			_header = new ChildPageArea(this);
			_footer = new ChildPageArea(this);
			_body = new PageAreaBody(this);
		}

		/// <summary>
		/// Spacing is the gap placed after the column when columns are laid out left to right.
		/// </summary>
		private class ColumnInfo
		{
			public double Width;
			public double Spacing;

			public ColumnInfo()
			{
			}

			public ColumnInfo(double width, double spacing)
			{
				Width = width;
				Spacing = spacing;
			}
		}

		/// <summary>
		/// Resolves page columns.
		/// </summary>
		/// <param name="availableWidth">Total available width for the columns.</param>
		/// <param name="columnsDef">Column definitions.</param>
		/// <param name="columns">Resolved column definitions.</param>
		/// <returns>Requested width of page columns, which can be less then avaliable width (if all columns have
		/// absolute width) or can be greater (if some column has relative width).</returns>
		private double ResolveColumns(double availableWidth, PageColumnDefCollection columnsDef, List<ColumnInfo> columns)
		{
			// With no column definitions, one column spans the whole available width with no
			// spacing.
			if (columnsDef == null || columnsDef.Count == 0)
			{
				columns.Add(new ColumnInfo(availableWidth, 0));
			}
			else
			{
				// occupiedWidth sums every absolute width plus the spacing after each column
				// except the last. Auto columns are marked with double.MaxValue until their share
				// is known.
				double occupiedWidth = 0;
				int autoColumns = 0;
				for (int i = 0; i < columnsDef.Count; i++)
				{
					PageColumnDef columnDef = columnsDef[i];
					ColumnInfo columnInfo = new ColumnInfo();
					columns.Add(columnInfo);

					LengthAbs spacing = columnDef.Spacing.AsUnit as LengthAbs;
					// Spacing must be absolute; any other kind falls back to the default spacing
					// with a warning.
					if (spacing == null)
					{
						spacing = PageColumnDef.c_DefSpacing;
						Document.AddWarning(GenerateErrorEnum.ResolvingDimension, null,
							String.Format(Strings.PageArea.Errors.ColumnSpacingNotAbs, columnDef.Spacing, PageColumnDef.c_DefSpacing));
					}
					columnInfo.Spacing = Document.GetLengthAbsValue(spacing, Document.Style);
					if (i < columnsDef.Count - 1)
						occupiedWidth += columnInfo.Spacing;

					LengthBase width = columnDef.Width.AsUnit;
					if (width.IsAbs)
					{
						columnInfo.Width = Document.GetLengthAbsValue((LengthAbs)width, Document.Style);
						occupiedWidth += columnInfo.Width;
					}
					else
					{
						// Widths that are neither absolute nor auto are warned about and then
						// treated as auto.
						if (!width.IsAuto)
						{
							Document.AddWarning(GenerateErrorEnum.ResolvingDimension, null,
								String.Format(Strings.PageArea.Errors.ColumnWidth, width));
						}
						columnInfo.Width = double.MaxValue;
						autoColumns++;
					}
				}

				// Each pass splits the remaining width evenly among unassigned auto columns. A
				// zero-width column, or an auto column when nothing remains, is removed together
				// with its spacing, and the pass restarts with a recomputed share. Example:
				// available 100, one absolute column of 30, two auto columns, spacings 5: occupied
				// is 30 + 5 + 5 = 40, so each auto column gets (100 - 40) / 2 = 30.
				while (autoColumns > 0)
				{
					double autoWidth;
					if (Document.FC.G(occupiedWidth, availableWidth))
					{
						autoWidth = 0;
					}
					else
					{
						autoWidth = (availableWidth - occupiedWidth) / autoColumns;
					}

					for (int i = 0; i < columns.Count; i++)
					{
						bool isAuto = Document.FC.EQ(columns[i].Width, double.MaxValue);
						if (Document.FC.EQ(columns[i].Width, 0) ||
							(isAuto && Document.FC.EQ(autoWidth, 0)))
						{
							occupiedWidth -= columns[i].Spacing;
							if (isAuto)
								autoColumns--;
							columns.RemoveAt(i);
							break;
						}
						if (isAuto)
						{
							columns[i].Width = autoWidth;
							occupiedWidth += autoWidth;
							autoColumns--;
						}
					}
				}

				// If every column was removed, a single full-width column takes their place.
				if (columns.Count <= 0)
				{
					columns.Add(new ColumnInfo(availableWidth, 0));
				}
			}

			// The result is every width plus every spacing except the last column's; in the
			// example, 30 + 5 + 30 + 5 + 30 = 100. It exceeds the available width when the
			// absolute columns alone are wider.
			double requestedWidth = columns[columns.Count - 1].Width;
			for (int i = 0; i < columns.Count - 1; i++)
			{
				requestedWidth += columns[i].Width + columns[i].Spacing;
			}

			return requestedWidth;
		}

		/// <summary>
		/// Lays out the header or footer content at the given width and returns its height. With no
		/// content, titleFragment is null and the height is 0.
		/// </summary>
		private double ResolveTitle(double availableWidth, DocumentTitle documentTitle, out RenderFragment titleFragment)
		{
			titleFragment = documentTitle.BuildFragmentOfContent();
			if (titleFragment == null)
			{
				return 0;
			}
			documentTitle.CurrentPage = this;
			FragmentResolvedInfo frInfo = titleFragment.RenderObject.ResolvedInfo;

			frInfo.SetDim(RefDim.Width, availableWidth);
			titleFragment.ResolveChildrenLayout();

			return frInfo.GetDim(RefDim.Height);
		}

		#region Controller implementation
		internal override void InternalClearTemporaryInfo()
		{
			_header.ClearTemporaryInfo();
			_footer.ClearTemporaryInfo();
			_body.ClearTemporaryInfo();
		}

		/// <summary>
		/// Geometry is computed in order: paper size, margins, column widths, header and footer
		/// heights, then final area bounds and columns. The header and footer fragments built while
		/// measuring go back to the caller.
		/// </summary>
		internal void Resolve(out RenderFragment header, out RenderFragment footer)
		{
			// Printer paper sizes are swapped for landscape; otherwise the width and height
			// settings are cast to absolute lengths.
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
				_fullWidth = Document.GetLengthAbsValue((LengthAbs)PageSettings.Width.AsUnit, Document.Style);
				_fullHeight = Document.GetLengthAbsValue((LengthAbs)PageSettings.Height.AsUnit, Document.Style);
			}

			double pageX = Document.GetLengthAbsValue((LengthAbs)PageSettings.LeftMargin.AsUnit, Document.Style);
			double pageY = Document.GetLengthAbsValue((LengthAbs)PageSettings.TopMargin.AsUnit, Document.Style);
			double pageRight = Document.GetLengthAbsValue((LengthAbs)PageSettings.RightMargin.AsUnit, Document.Style);
			double pageBottom = Document.GetLengthAbsValue((LengthAbs)PageSettings.BottomMargin.AsUnit, Document.Style);
			double pageWidth = _fullWidth - pageX - pageRight;

			List<ColumnInfo> columns = new List<ColumnInfo>();
			double totalColumnWidth = ResolveColumns(pageWidth, Page.Document.CurrentPageLayout.Columns, columns);

			// With this option the areas take the total column width instead of the width between
			// the margins.
			if (Document.CompatibilityOptions.HeaderFooterWidthAsTotalColumnWidth)
			{
				pageWidth = totalColumnWidth;
			}

			SetBounds(pageX, pageY, pageWidth, _fullHeight - pageY - pageBottom);

			// The areas first get zero heights so they have positions and widths while the header
			// and footer are measured. Their bounds are set again below with the measured heights.
			_header.SetBounds(pageX, pageY, pageWidth, 0);
			_footer.SetBounds(pageX, 0, pageWidth, 0);
			_body.SetBounds(pageX, 0, pageWidth, 0);

			// size header, footer & columns areas
			double headerHeight = ResolveTitle(pageWidth, Document.Header, out header);
			double footerHeight = ResolveTitle(pageWidth, Document.Footer, out footer);

			SetBounds(pageX, pageY, pageWidth, _fullHeight - pageY - pageBottom);

			_header.SetBounds(pageX, pageY, pageWidth, headerHeight);
			// For example, with full height 1100, margins 50 and 50, header 40 and footer 30, the
			// footer starts at 1020 and the body starts at 90 with height 930.
			_footer.SetBounds(pageX, _fullHeight - pageBottom - footerHeight, pageWidth, footerHeight);
			_body.SetBounds(pageX, pageY + headerHeight, pageWidth, _fullHeight - pageY - pageBottom - headerHeight - footerHeight);

			//resolving columns
			double x = pageX;
			// Columns run left to right from the left margin, each advanced by its width plus
			// spacing, and span the body's full height.
			PageColumn[] resolvedColumns = new PageColumn[columns.Count];
			for (int i = 0; i < resolvedColumns.Length; i++)
			{
				resolvedColumns[i] = new PageColumn(_body);
				resolvedColumns[i].SetBounds(x, _body.Bounds.Top, columns[i].Width, _body.Bounds.Height);

				x += columns[i].Width + columns[i].Spacing;
			}
			_body.SetColumns(resolvedColumns);
		}
		#endregion

		#region Public properties

		public override C1Page Page
		{
			get
			{
				return _page;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1PageSettings PageSettings
		{
			get
			{
				return Page.PageSettings;
			}
		}

		/// <summary>
		/// Page header.
		/// </summary>
		public ChildPageArea Header
		{
			get
			{
				return _header;
			}
		}

		/// <summary>
		/// Page footer.
		/// </summary>
		public ChildPageArea Footer
		{
			get
			{
				return _footer;
			}
		}

		/// <summary>
		/// Body of the page. Body may be divided into columns.
		/// </summary>
		public PageAreaBody Body
		{
			get
			{
				return _body;
			}
		}

		/// <summary>
		/// Width of whole page.
		/// </summary>
		public double FullWidth
		{
			get
			{
				return _fullWidth;
			}
		}

		/// <summary>
		/// Height of whole page.
		/// </summary>
		public double FullHeight
		{
			get
			{
				return _fullHeight;
			}
		}

		#endregion
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageColumn : ChildPageArea
	{
		/// <summary>
		/// This constructor is here only for serialization purposes.
		/// </summary>
		internal PageColumn()
		{
		}

		public PageColumn(PageArea parent)
			: base(parent)
		{
		}


		/// <summary>
		/// Index of this column on the page.
		/// </summary>
		public int Index
		{
			get
			{
				// The position is looked up in the parent body on each call.
				return Parent.IndexOfColumn(this);
			}
		}

		/// <summary>
		/// Parent page body area for this column.
		/// </summary>
		public new PageAreaBody Parent
		{
			get
			{
				return (PageAreaBody)base.Parent;
			}
		}

		/// <summary>
		/// Determines if this is the last column on the page.
		/// </summary>
		public bool IsLast
		{
			get
			{
				return Parent[Parent.ColumnCount - 1] == this;
			}
		}

		/// <summary>
		/// Determines if this is the first column on the page.
		/// </summary>
		public bool IsFirst
		{
			get
			{
				return Parent[0] == this;
			}
		}

		/// <summary>
		/// Next column or null if this is the last column.
		/// </summary>
		public PageColumn Next
		{
			get
			{
				int index = Index;
				if (index < Parent.ColumnCount - 1)
					return Parent[index + 1];
				return null;
			}
		}

		/// <summary>
		/// Previous column or null if this is the first column.
		/// </summary>
		public PageColumn Prev
		{
			get
			{
				int index = Index;
				if (index > 0)
					return Parent[index - 1];
				return null;
			}
		}
	}
}
