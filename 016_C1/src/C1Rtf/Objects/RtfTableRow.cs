/*
 * Models one RTF table row and its cells. Read consumes tokens up to and including the row-end
 * word: it rewinds each token whose name starts with "cl" and hands it to a new RtfCell parser,
 * and stores every other token as a child. Write discards those children and rebuilds the
 * row-definition control words from the fields. It then emits them, every cell's definition, every
 * cell's borders and the row terminator, and clears the children again. BeforeWrite forwards only
 * to the cells.
 */
using System;
using System.Drawing;

namespace C1.C1Rtf.Objects
{
	internal class RtfTableRow : RtfCellBase
	{
		private RtfCellCollection _cells = null;
		private int	_rowHeight = 255;
		private int	_rowWidth = 100;
		private int _rowGap = 115;
		private int _rowPad = 14;
		

		internal RtfTableRow(Table2 owner) : base(owner)
		{
			_cells = new RtfCellCollection(this);
		}
		/// <summary>
		/// Gives each new cell a cumulative right edge; with three cells of width w the edges are
		/// w, 2w and 3w.
		/// </summary>
		internal RtfTableRow(int cols)
		{
			float right = 0;

			_cells = new RtfCellCollection(this);
			for (int i=0; i<cols; i++)
			{
				RtfCell cell = new RtfCell(this);
				right += cell.Width;
				cell.RightEdge = right;
				_cells.Add(cell);
			}
		}
		internal RtfTableRow(RtfReader br)
		{
			_cells = new RtfCellCollection(this);
			Read(br);
		}
		public int Width 
		{
			get{ return _rowHeight / 20;}
			set { _rowHeight = value * 20; }
		}
		public RtfCellCollection Cells
		{
			get { return _cells; }
		}
		internal int RowIndex
		{
			// Linear search of the owning table's rows; yields -1 when this row is not among them.
			get { return Table.Rows.IndexOf(this); }
		}
		internal Table2 Table
		{
			get {return (Table2)owner;}
		}
		
		// Overrides ------------------------------------------------------------------
		public override void Read(RtfReader br)
		{
			while (br.Position < br.MaxPosition)
			{
				// Saved so that a cell token can be re-read from its start by the RtfCell parser.
				long p = br.Position;
				RtfElement token = ReadItem(br);
				// The row ends at the row word, which is kept as a child; input that runs out
				// first simply ends the loop without it.
				if (token is RtfToken && token.Name.Equals("row"))
				{
					Add(token);
					break;
				}
				if (token is RtfToken && token.Name.StartsWith("cl"))
				{
					br.Position = p;
                    _cells.Add(new RtfCell(br));
				}
				else
				{
					Add(token);
				}
			}
		}
		public override void Write(RtfWriter bw)
		{
			// Drops the tokens kept by Read, so the output depends only on the fields and the
			// cells.
			Clear();
			Add(new RtfControlWord("trowd"));
			Add(new RtfControlWord("trftsWidth3"));
			Add(new RtfNumericControl("trwWidth", _rowWidth));
			if (Table.IsTopLevel)
			{
				Add(new RtfControlWord("trkeep"));
			}
			// Rows whose index is at most NestingLevel are marked as header rows; for example, a
			// level of 1 marks rows 0 and 1.
			if (RowIndex <= Table.NestingLevel)
			{
				Add(new RtfControlWord("trhdr"));
			}
			// Only the horizontal part of the alignment is used; a value outside the nine cases
			// adds no justification word.
			switch(VerticalAlignment) 
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					Add(new RtfControlWord("trql"));
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					Add(new RtfControlWord("trqc"));
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					Add(new RtfControlWord("trqr"));
					break;
			}
			
			//set column gap
			Add(new RtfNumericControl("trgaph", 10));

			WriteBorder("");
			WriteBorder("");
			WriteBorder("");
			WriteBorder("");

			//set cell spacing
			if (_rowPad > 0)
			{
				// Integer halving splits the spacing across both sides, so the initial 14 gives 7
				// per side, and an odd 15 would also give 7.
				Add(new RtfNumericControl("trspdl", _rowPad / 2));
				Add(new RtfNumericControl("trspdfl", 3));
				Add(new RtfNumericControl("trspdt", _rowPad/ 2));
				Add(new RtfNumericControl("trspdft", 3));
				Add(new RtfNumericControl("trspdb", _rowPad / 2));
				Add(new RtfNumericControl("trspdfb", 3));
				Add(new RtfNumericControl("trspdr", _rowPad / 2));
				Add(new RtfNumericControl("trspdfr", 3));
			}

			//set cell padding
			Add(new RtfNumericControl("trpaddl", _rowGap / 2));
			Add(new RtfNumericControl("trpaddr", _rowGap / 2));
			Add(new RtfNumericControl("trpaddfl", 3));
			Add(new RtfNumericControl("trpaddfr", 3));

			//write the table row content
			base.Write(bw);
			// Every cell definition is written before any cell's border output.
			for (int i = 0; i < _cells.Count; i++)
			{
				_cells[i].Write(bw);
			}
			for (int i = 0; i < _cells.Count; i++)
			{
				_cells[i].WriteBorders(bw);
			}
			bw.Write(' ');
			new RtfControlWord("row").Write(bw);

			//clear memory
			this.Clear();
		}
		public override void BeforeWrite(C1.C1Rtf.RtfDocument document)
		{
			// Does not call the base implementation; only the cells are prepared.
			for (int i = 0; i < _cells.Count; i++)
			{
				_cells[i].BeforeWrite(document);
			}
		}
		public override string ToString()
		{
			return base.ToString();
		}
	}
}
