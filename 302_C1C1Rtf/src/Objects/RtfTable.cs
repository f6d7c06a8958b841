/*
 * Holds a table as rows of cells, converts it to and from RTF, and rebuilds a regular column grid
 * after reading. Read hands the rows to the row collection, then AfterRead merges the cells' right
 * edges into one sorted list of column boundaries, pads short rows, turns cells that span several
 * boundaries into merged cells, links vertical merges to the cell above, and gives explicit widths
 * to cells whose width stands out in their row. BeforeWrite copies the table's borders onto rows
 * that lack their own before the rows prepare themselves. A table inside a cell is read by
 * NestedRead and written by NestedWrite with the nested-table keywords.
 */
using System;
using System.Xml;
using System.Collections.Generic;
namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// 文檔中表格，表格中包含了DocumentFormat也是可行的。
	/// </summary>
	public class RtfTable : RtfBorderObject, IDocumentContent, IContent
	{
		#region Fields
		private RtfRowCollection _rows;
		private bool _cellsFitPage;
		private bool _contentMerge;
		private int _lastHeaderRow;
		private int _columnCount;
		#endregion
		#region Constructor
		/// <summary>
		/// 初始化一個具有指定行列數的表格
		/// </summary>
		/// <param name="rows">行數</param>
		/// <param name="cols">列數</param>
		public RtfTable(int rows, int cols)
		{
			// Init only sets flags, so calling it before the row collection exists is harmless
			// here.
			this.Init();
			_rows = new RtfRowCollection(this);
			for (int index = 0; index < rows; index++)
			{
				_rows.Add(new RtfRow(this.Rows, cols));
			}
			_columnCount = cols;
		}
		internal RtfTable(RtfObject owner)
			: base(owner)
		{
			_rows = new RtfRowCollection(this);
			this.Init();
		}
		#endregion

		#region Methods
		private void Init()
		{
			_cellsFitPage = false;
			// A value of -1 means the table has no header row.
			_lastHeaderRow = -1;
		}
		#endregion

		#region Properties
		/// <summary>
		/// 設置單元格與頁邊距是否一樣寬
		/// </summary>
		public bool IsCellsFitPage
		{
			get
			{
				return _cellsFitPage;
			}
			set
			{
				_cellsFitPage = value;
			}
		}
		/// <summary>
		/// 設置表格是否合併內容
		/// </summary>
		public bool IsContentMerge
		{
			get
			{
				return _contentMerge;
			}
			set
			{
				_contentMerge = value;
			}
		}
		/// <summary>
		/// 獲取或設置最後一個頭行號
		/// </summary>
		public int LastHeaderRow
		{
			get
			{
				return _lastHeaderRow;
			}
			set
			{
				_lastHeaderRow = value;
			}
		}
		/// <summary>
		/// 在讀取文檔時用于確定是否所有行都是同樣的列數，用于內部使用
		/// </summary>
		public int ColumnCount
		{
			get
			{
				return _columnCount;
			}
			internal set
			{
				_columnCount = value;
			}
		}
		/// <summary>
		/// 獲取文檔中包含的行
		/// </summary>
		public RtfRowCollection Rows
		{
			get
			{
				return _rows;
			}
		}
		/// <summary>
		/// 獲取指定行列處的單元格，單元格如果被合併，後續單元格不會被返回，例如a1:r2，那麼c1是null值
		/// </summary>
		/// <param name="row">行索引</param>
		/// <param name="col">列索引</param>
		/// <returns>指定位置的單元格</returns>
		public RtfCell this[int row, int col]
		{
			get
			{
				// A row or column index at or past the end returns null rather than throwing.
				if (row < _rows.Count)
					if (col < _rows[row].Cells.Count)
						return _rows[row].Cells[col];
				return null;
			}
		}

		internal int NestedLevel
		{
			get
			{
				// Adds 1 to the count GetCountOwners gives for RtfTable owners, so this table
				// counts toward its own level.
				return 1 + GetCountOwners(typeof(RtfTable));
			}
		}
		#endregion

		#region Override Methods
		internal override void Read(RtfReader reader)
		{
			_rows.Read(reader);
			// AfterRead needs every row and cell already read, because it works from the cells'
			// right edges.
			AfterRead();
		}
		internal override void Write(RtfWriter writer)
		{
			// A table owned by a cell must use the nested keyword form, not the plain row output.
			if (CellOwner != null)//嵌套表格
			{
				this.NestedWrite(writer);
				return;
			}
			_rows.Write(writer);
		}
		internal override void Read(XmlReader reader)
		{

		}
		internal override void Write(XmlWriter writer)
		{
		}
		/// <summary>
		/// 獲取一個值表示是否有內容可供寫入
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return _rows == null || _rows.Count == 0;
			}
		}
		#endregion

		#region override methods
		internal override void Reset()
		{
			base.Reset();
			_rows.Clear();
			this.Init();
		}
		internal override void BeforeWrite(C1RtfDocument document)
		{
			for (int index = 0; index < _rows.Count; index++)
			{
				// A row border of width 0 counts as unset and takes the table's border. The top
				// border goes only to the first row, the bottom only to the last, and left and
				// right go to every such row.
				RtfRow row = _rows[index];
				//只有在一個完整的表格中邊框設置才會起作用
				if (index == 0 && row.TopBorderWidth == 0)
				{
					row.TopBorderColor = this.TopBorderColor;
					row.TopBorderStyle = this.TopBorderStyle;
					row.TopBorderWidth = this.TopBorderWidth;
				}
				if (row.LeftBorderWidth == 0)
				{
					row.LeftBorderColor = this.LeftBorderColor;
					row.LeftBorderStyle = this.LeftBorderStyle;
					row.LeftBorderWidth = this.LeftBorderWidth;
				}
				if (row.RightBorderWidth == 0)
				{
					row.RightBorderColor = this.RightBorderColor;
					row.RightBorderStyle = this.RightBorderStyle;
					row.RightBorderWidth = this.RightBorderWidth;
				}
				if (index == _rows.Count - 1 && row.BottomBorderWidth == 0)
				{
					row.BottomBorderColor = this.BottomBorderColor;
					row.BottomBorderStyle = this.BottomBorderStyle;
					row.BottomBorderWidth = this.BottomBorderWidth;
				}
			}
			// Runs after the copying so the rows prepare with the inherited borders.
			_rows.BeforeWrite(document);
		}
		#endregion
		const float cellSpacePrecision = 0.25f;
		internal void AfterRead()
		{
			// Collects the distinct right edges, which become the column boundaries.
			List<float> r = new List<float>();
			//從實測效果來看，word的表格最小列寬0.25cm，間隔小于此值將使用同一列寬
			//關閉Rtf編輯工具的小數顯示，看實際效果來看，導出的0.07cm其實還是0.25cm
			float precision = cellSpacePrecision;
			int rc = _rows.Count;
			int maxColumnCount = 0;
			for (int rw = 0; rw < rc; rw++)
			{
				int ccc = _rows[rw].Cells.Count;
				maxColumnCount = Math.Max(maxColumnCount, ccc);
				for (int cc = 0; cc < ccc; cc++)
				{
					RtfCell cell = _rows[rw].Cells[cc];
					if (cell.ReadMerge == RtfMergeCellEnum.HorizontalFirst)
						continue; // cross column first cell means merging with the next column
					bool existing = false;
					foreach (float rrr in r)
					{
						float right = (float)rrr;
						// Edges closer than the precision are one boundary, and the first seen is
						// kept; for example 5.0 and 5.1 differ by 0.1, so only 5.0 is stored.
						if (Math.Abs(right - cell.RightInternal) < precision)
						{
							existing = true;
							break;
						}
					}
					if (!existing)
						r.Add(cell.RightInternal);
				}
			}
			r.Sort();
			// Rows with rights 5,10 and 3,6,10 give the boundaries 3,5,6,10, so there are 4
			// columns although no row has more than 3 cells.
			_columnCount = maxColumnCount = Math.Max(maxColumnCount, r.Count);
			// With fewer boundaries than cells in the widest row, the last boundary is repeated so
			// every column index has one.
			while (r.Count < maxColumnCount)
				r.Add(r[r.Count - 1]);
			for (int rw = 0; rw < rc; rw++)
			{
				RtfRow rrr = (RtfRow)_rows[rw];
				int cc = _rows[rw].Cells.Count;
				// Padding cells take their column's boundary as the right edge and the gap from
				// the previous boundary as their width.
				for (int c = cc; c < maxColumnCount; c++)
				{
					//追加應該有的表格(不存在的表格)
					RtfCell cell = new RtfCell(rrr.Cells);
					cell.RightInternal = r[c];
					cell.WidthInternal = cell.RightInternal - r[c - 1];
					rrr.Cells.Add(cell);
				}
				for (int c0 = 0; c0 < maxColumnCount; c0++)
				{
					RtfCell cell = rrr.Cells[c0];
					RtfMergeCellEnum rme = cell.ReadMerge;
					if (cell.IsVisible)
					{
						//水平單元格應合并
						int ce = c0;
						// Finds the boundary that matches the cell's right edge. With boundaries
						// 3,5,6,10 and a cell at column 1 whose right is 10, ce is 3, two cells
						// are inserted after it, and it spans 3 columns.
						for (; Math.Abs((float)r[ce] - cell.RightInternal) >= precision; ce++)
						{
							C1RtfDocument.RtfTest(ce < maxColumnCount);
						}
						for (int cx = c0; cx < ce; cx++)
						{
							rrr.Cells.Insert(c0 + 1, new RtfCell(rrr.Cells));
						}
						int mc = ce - c0 + 1;
						cell.SetMerged(1, mc);
						if (mc > 1)
						{
							float csw = rrr.LeftCellSpacing + rrr.RightCellSpacing;
							// Splits the width evenly after taking out the spacing between the
							// parts; width 7, spacing 0.5 and 3 columns give (7 - 1.0) / 3 = 2
							// each.
							float width = (cell.WidthInternal - csw * (mc - 1)) / mc;
							for (int x = 0; x < mc; x++)
							{
								rrr.Cells[c0 + x].WidthInternal = width;
							}
						}
					}
					// Walks up past hidden cells to the nearest visible cell in this column and
					// stretches its row span to reach this row; a visible cell two rows up gets a
					// span of 3.
					if (rme == RtfMergeCellEnum.VerticalPrevious)
					{
						//之前的垂直單元格
						int up = 1;
						while (_rows[rw - up].Cells[c0].IsVisible == false)
						{
							C1RtfDocument.RtfTest((up < rw));
							up++;
						}
						RtfCell cu = _rows[rw - up].Cells[c0];
						C1RtfDocument.RtfTest((cell.MergedColumns == cu.MergedColumns));
						cu.SetMerged(up + 1, cu.MergedColumns);
					}
				}
				// Largest number of other cells in this row that share any one cell's width within
				// the precision.
				int maxEqualCount = 0;
				for (int c1 = 0; c1 < maxColumnCount; c1++)
				{
					RtfCell cell = rrr.Cells[c1];
					float width = cell.WidthInternal;
					int equal = 0;
					for (int c2 = 0; c2 < maxColumnCount; c2++)
					{
						if ((c2 != c1) && (Math.Abs(width - rrr.Cells[c2].WidthInternal) < precision))
						{
							equal++;
						}
					}
					maxEqualCount = Math.Max(equal, maxEqualCount);
				}
				for (int c3 = 0; c3 < maxColumnCount; c3++)
				{
					RtfCell cell = rrr.Cells[c3];
					float width = cell.WidthInternal;
					int same = 0;
					int samex = 0;
					for (int c4 = 0; c4 < maxColumnCount; c4++)
					{
						if (c4 != c3)
						{
							if (rrr.Cells[c4].IsFixedWidth)
							{
								samex++;
								continue;
							}
							if (Math.Abs(width - rrr.Cells[c4].WidthInternal) < precision)
							{
								same++;
							}
						}
					}
					// Fixed-width neighbours are left out of the match count. With widths 2,2,2,4
					// and none fixed, the 4 gets an explicit Width because nothing matches it,
					// while each 2 matches two others, equal to the largest match count, and stays
					// unset.
					if (same <= (maxColumnCount / 2) && !(samex == (maxColumnCount - 1)))
					{
						if ((same == 0 || same < maxEqualCount))
						{
							cell.Width = width;
						}
					}
				}
			}
		}
		/// <summary>
		/// Builds one row per pass from cells ended by "nestcell", until "row", "trowd" or
		/// "nesttableprops" ends the cell list. The row then reads its own properties, and rows
		/// with no complete cells are dropped.
		/// </summary>
		internal void NestedRead(RtfReader reader)
		{
			int ownerDepth = reader.Depth;
			do
			{
				RtfRow row = new RtfRow(_rows);
				bool deal = true;
				int skipDepth = int.MaxValue;
				while (deal)
				{
					// Everything inside a "nonesttables" group is skipped, since skipDepth holds
					// that group's depth.
					if (reader.Name == "nestrow" || reader.Depth >= skipDepth || reader.IsGroupOrSpace)
					{
						if (!reader.Read())
							return;
						continue;
					}
					if (reader.Name == "nonesttables")
					{
						skipDepth = reader.Depth;
						if (!reader.Read())
							return;
						continue;
					}
					int pos = reader.Position;
					skipDepth = int.MaxValue;
					RtfCell cell = new RtfCell(row.Cells);
					cell.ReadContent(reader);
					if (reader.ElementType == RtfElementType.NameAttribure)
					{
						switch (reader.Name)
						{
							case "row":
							case "trowd":
								deal = false;
								continue;
							case "nesttableprops":
								while (reader.Name == "nesttableprops" || reader.Name == "trowd")
								{
									reader.Read();
								}
								reader.Repeat();
								deal = false;
								continue;
							case "nestcell":
								row.Cells.Add(cell);
								reader.Read();
								continue;
							case "cell":
								// A plain "cell" belongs to the enclosing table, so the position
								// is moved back to before this cell's content and reading stops
								// there.
								reader.SetPosition(pos);
								return;
							default:
								// A keyword above the depth where nested reading began ends the
								// nested table.
								if (reader.Depth < ownerDepth)
									return;
								break;
						}
					}
				}
				int count = row.CompleteCells;
				row.Read(reader);
				if (count > 0)
					_rows.Add(row);
				if (!reader.Read())
					return;
			}
			// Reading goes on to another row only while the next element is a space, a closed
			// group, "trowd" or "nestrow". Anything else is given back to the reader through
			// Repeat.
			while (reader.IsSpace || reader.IsClosedGroup
				|| reader.Name == "trowd" || reader.Name == "nestrow");
			reader.Repeat();
		}

		private void NestedWrite(RtfWriter writer)
		{
			for (int rw = 0; rw < _rows.Count; rw++)
			{
				RtfRow row = _rows[rw];
				int cc = 0;
				while (cc < row.Cells.Count)
				{
					RtfCell cell = row.Cells[cc];
					cell.WriteContent(writer);
					// A hidden cell hands over to the cell it is merged into, so the loop skips
					// all the columns that cell spans; Max keeps the loop advancing when the span
					// is 0.
					if (!cell.IsVisible)
						cell = cell.MergedCell;
					cc += Math.Max(cell.MergedColumns, 1);
				}
				// Each row's properties go into a "nesttableprops" group, followed by a
				// "nonesttables" group that holds only a paragraph mark.
				writer.WriteStartSpecificGroup();
				writer.WriteName("nesttableprops");
				row.Write(writer);
				writer.WriteEndGroup();
				writer.WriteStartGroup();
				writer.WriteName("nonesttables");
				writer.WriteName("par");
				writer.WriteEndGroup();
			}
			RtfInnerContent io = Owner as RtfInnerContent;
			if (io != null)
			{
				// When this table is the last item of its owning content, the following text is
				// marked as inside the enclosing table, and "itap" is written only for a cell
				// depth above 1.
				if (io.GetNext(this) == null)//結束嵌套表格
				{
					writer.WriteName("pard");
					writer.WriteName("intbl");
					int level = Owner.GetCountOwners(typeof(RtfCell));
					if (level > 1)
						writer.WriteNumber("itap", level);
					writer.WriteSpace();
				}
			}
		}
	}
}
