namespace C1.WPF.Excel
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Windows.Media;
	using System.Collections.ObjectModel;

	using C1.WPF.Excel.Tokens;
	using System.IO;

	/// <summary>
	/// Represents the rectangular range in Excel that conditional format applies to.
	/// </summary>
	public class XLRange
	{
		/// <summary>
		/// Initializes new instance of range based on Excel range reference.
		/// </summary>
		/// <param name="areaRef">
		/// Range reference, for example, "A1:C3".
		/// </param>
		public XLRange(string areaRef)
		{
			// RowFirst and ColumnFirst come from the first cell enumerated, and RowLast and
			// ColumnLast from the last one.
			bool first = true;
			AreaReference reference = new AreaReference(areaRef);

			foreach (CellReference cellRef in reference.CellReferences)
			{
				if (first)
				{
					this.RowFirst = this.RowLast = cellRef.Row;
					this.ColumnFirst = this.ColumnLast = cellRef.Column;
				}
				else
				{
					this.RowLast = cellRef.Row;
					this.ColumnLast = cellRef.Column;
				}
				first = false;
			}
		}

		/// <summary>
		/// Initializes new instance of range based on one Excel row and one Excel column.
		/// </summary>
		/// <param name="row">
		/// Index of the first row of the range. Rows start from index 0.
		/// </param>
		/// <param name="col">
		/// Index of the first column of the range. Columns start from index 0.
		/// </param>
		public XLRange(int row, int col)
		{
			this.RowFirst = this.RowLast = row;
			this.ColumnFirst = this.ColumnLast = col;
		}

		/// <summary>
		/// Initializes new instance of range based on one Excel rectangle specified with two row indexes and two column indexes.
		/// </summary>
		/// <param name="rowFirst">
		/// Row index from the first row of the selection. Rows start from index 0.
		/// </param>
		/// <param name="colFirst">
		/// Column index from the first column of the selection. Columns start from index 0.
		/// </param>
		/// <param name="rowLast">
		/// Row index from the last row of the selection. Rows start from index 0.
		/// </param>
		/// <param name="colLast">
		/// Column index from the last column of the selection. Columns start from index 0.
		/// </param>
		public XLRange(int rowFirst, int colFirst, int rowLast, int colLast)
		{
			// The corners are normalized so that First is never greater than Last, whatever order
			// the arguments come in.
			this.RowFirst = Math.Min(rowFirst, rowLast);
			this.RowLast = Math.Max(rowFirst, rowLast);
			this.ColumnFirst = Math.Min(colFirst, colLast);
			this.ColumnLast = Math.Max(colFirst, colLast);
		}

		/// <summary>
		/// Gets index of the first row (counting from zero) of the range.
		/// </summary>
		public int RowFirst { get; private set; }

		/// <summary>
		/// Gets index of the first column (counting from zero) of the range.
		/// </summary>
		public int ColumnFirst { get; private set; }

		/// <summary>
		/// Gets index of the last row (counting from zero) of the range.
		/// </summary>
		public int RowLast { get; private set; }

		/// <summary>
		/// Gets index of the last column (counting from zero) of the range.
		/// </summary>
		public int ColumnLast { get; private set; }

		/// <summary>
		/// Returns a copy of current object.
		/// </summary>
		/// <returns>Copy of the object.</returns>
		public XLRange Clone()
		{
			// A shallow copy is enough because all fields are ints.
			XLRange clone = (XLRange)this.MemberwiseClone();
			return clone;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// The hash comes from object identity while Equals compares the bounds, so two equal
			// ranges can have different hash codes.
			return base.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <param name="obj">
		/// The Object to compare with the current Object.
		/// </param>
		/// <returns>
		/// true if the specified Object is equal to the current Object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (obj is XLRange)
			{
				XLRange other = (XLRange)obj;

				return other.RowFirst == this.RowFirst &&
					other.RowLast == this.RowLast &&
					other.ColumnFirst == this.ColumnFirst &&
					other.ColumnLast == this.ColumnLast;
			}
			else
			{
				// For a non-XLRange object this falls back to reference equality.
				return base.Equals(obj);
			}
		}

		/// <summary>
		/// Converts the XLRange to its equivalent string representation.
		/// </summary>
		/// <returns>The string representation of the value of this instance.</returns>
		public override string ToString()
		{
			AreaReference area;
			CellReference c1 = new CellReference(this.RowFirst, this.ColumnFirst);
			// A single cell is written as one reference, for example "A1", and a larger range as
			// "A1:C3".
			if (this.RowFirst == this.RowLast && this.ColumnFirst == this.ColumnLast)
			{
				area = new AreaReference(c1);
			}
			else
			{
				CellReference c2 = new CellReference(this.RowLast, this.ColumnLast);
				area = new AreaReference(c1, c2);
			}

			return area.ToString();
		}

		internal XLRange(BiffReader br)
		{
			// The order on disk is rows first, then columns, unlike the constructor argument
			// order. The values are 16-bit, so Write truncates any index above 65535.
			this.RowFirst = br.ReadUInt16();
			this.RowLast = br.ReadUInt16();
			this.ColumnFirst = br.ReadUInt16();
			this.ColumnLast = br.ReadUInt16();
		}

		internal void Write(BiffWriter bw)
		{
			bw.Write((ushort)this.RowFirst);
			bw.Write((ushort)this.RowLast);
			bw.Write((ushort)this.ColumnFirst);
			bw.Write((ushort)this.ColumnLast);
		}
	}

	/// <summary>
	/// Represents font specification for formatting in conditional format in Excel.
	/// </summary>
	public sealed class XLFontFormatting
	{
		/// <summary>
		/// Initializes new instance of the font formatting with 400 font weight
		/// and other formatting options by default.
		/// </summary>
		public XLFontFormatting()
		{
			// A height of -1 and the Default marks are the values an unset font starts with.
			this.FontHeight = -1;
			this.FontWeight = 400;
			this.Marks = cfOptionMarks.Default;
		}

		internal string FontName { get; set; }

		/// <summary>
		/// Gets or sets value in Excel specific twips that represents the font size.
		/// </summary>
		public int FontHeight { get; set; }

		/// <summary>
		/// Gets or sets the superscript/subscript option for the font.
		/// </summary>
		public XLEscapementType Escapement { get; set; }

		/// <summary>
		/// Gets or sets the font underlining style.
		/// </summary>
		public XLUnderlineType Underline { get; set; }

		internal XLEscapementType EscapementModified { get; set; }
		
		internal XLUnderlineType UnderlineModified { get; set; }
		
		/// <summary>
		/// Gets or sets the weight of the font. The range is from 0 to 1000.
		/// </summary>
		public int FontWeight { get; set; }
		
		internal int FontWeightModified { get; set; }

		private byte[] NameBuffer
		{
			get
			{
				if (this._nameBuffer == null)
				{
					// With no buffer set, a new 64-byte buffer is returned each time and is not
					// stored. Otherwise the stored buffer is padded or truncated to exactly 64
					// bytes, because Save always writes 64 name bytes.
					return new byte[64];
				}
				
				if (this._nameBuffer.Length != 64)
				{
					byte[] oldBuffer = this._nameBuffer;

					this._nameBuffer = new byte[64];
					Array.Copy(oldBuffer, 0, this._nameBuffer, 0, Math.Min(64, oldBuffer.Length));
				}
				return this._nameBuffer;
			}
			set
			{
				this._nameBuffer = value;
			}
		}

		private cfFontOptions Options { get; set; }
		
		private cfOptionMarks Marks { get; set; }
		
		private byte[] _nameBuffer;

		/// <summary>
		/// Gets or sets the color of font for the conditional formatting.
		/// </summary>
		public Color FontColor { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether font is bold.
		/// </summary>
		public bool Bold
		{
			get
			{
				// Any weight of 700 or more reads as bold. Setting Bold writes exactly 700 or 400,
				// so any other weight is lost.
				return this.FontWeight >= 700;
			}

			set
			{
				this.FontWeight = value ? 700 : 400;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether font is italic.
		/// </summary>
		public bool Italic
		{
			get
			{
				return ((this.Options & cfFontOptions.Italic) != 0);
			}

			set
			{
				if (value)
				{
					this.Options |= cfFontOptions.Italic;
				}
				else
				{
					this.Options &= ~cfFontOptions.Italic;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether font is strikeout.
		/// </summary>
		public bool Strikeout
		{
			get
			{
				return ((this.Options & cfFontOptions.Strikeout) != 0);
			}

			set
			{
				if (value)
				{
					this.Options |= cfFontOptions.Strikeout;
				}
				else
				{
					this.Options &= ~cfFontOptions.Strikeout;
				}
			}
		}

		internal void Load(BiffReader br)
		{
			this.NameBuffer = br.ReadBytes(64);

			this.FontHeight = br.ReadInt32();
			this.Options = (cfFontOptions)br.ReadInt32();
			this.FontWeight = br.ReadUInt16();

			int esc = br.ReadUInt16();
			int und = br.ReadInt32();

			// An escapement or underline value outside 0..9 is read as 0. Save writes 0 back as
			// 255, so 255 on disk loads as 0.
			this.Escapement = (XLEscapementType)((esc < 0 || esc > 9) ? 0 : esc);
			this.Underline = (XLUnderlineType)((und < 0 || und > 9) ? 0 : und);

			int clrIndex = br.ReadInt32();

			br.ReadInt32(); // not used field
			this.Marks = (cfOptionMarks)br.ReadInt32();
			// A negative color index means no color and maps to Transparent. Save turns
			// Transparent back into -1.
			this.FontColor = (clrIndex >= 0) ? XLStyle.ColorFromIndex(clrIndex) : Colors.Transparent;

			this.EscapementModified = (XLEscapementType)br.ReadUInt32();
			this.UnderlineModified = (XLUnderlineType)br.ReadInt32();
			this.FontWeightModified = br.ReadInt32();

			// Trailing fields are skipped here. Save writes the fixed values 1, 0, 0 and (short)1
			// for them.
			br.ReadInt32();
			br.ReadInt32();
			br.ReadInt32();
			br.ReadUInt16();
		}

		internal void Save(BiffWriter bw)
		{
			bw.Write(this.NameBuffer);
			bw.Write(this.FontHeight);
			bw.Write((int)this.Options);
			bw.Write((ushort)this.FontWeight);
			bw.Write((ushort)((this.Escapement == 0) ? (ushort)255 : (ushort)this.Escapement));
			bw.Write((this.Underline == 0) ? 255 : (int)this.Underline);

			int clrIndex = XLStyle.IsTransparent(this.FontColor) ? -1 : XLStyle.IndexFromColor(this.FontColor);
			bw.Write(clrIndex);
			bw.Write(0); // not used field

			// Marks is truncated to its low byte and sign-extended. A marks byte of 0xFF is
			// written as -1.
			bw.Write((int)(sbyte)(byte)this.Marks);
			bw.Write((int)this.EscapementModified);
			bw.Write((int)this.UnderlineModified);
			bw.Write(this.FontWeightModified);
			bw.Write(1);
			bw.Write(0);
			bw.Write(0);
			bw.Write((short)1);
		}
	}

	/// <summary>
	/// Represents border formatting options for conditional format in Excel.
	/// </summary>
	public sealed class XLBorderFormatting
	{
		/// <summary>
		/// Initializes new instance of the border formatting.
		/// </summary>
		public XLBorderFormatting()
		{
		}

		/// <summary>
		/// Gets or sets left border style for conditional formatting.
		/// </summary>
		public XLLineStyleEnum LeftBorder { get; set; }

		/// <summary>
		/// Gets or sets right border style for conditional formatting.
		/// </summary>
		public XLLineStyleEnum RightBorder { get; set; }

		/// <summary>
		/// Gets or sets top border style for conditional formatting.
		/// </summary>
		public XLLineStyleEnum TopBorder { get; set; }

		/// <summary>
		/// Gets or sets bottom border style for conditional formatting.
		/// </summary>
		public XLLineStyleEnum BottomBorder { get; set; }

		/// <summary>
		/// Gets or sets color of the left border in conditional formatting.
		/// </summary>
		public Color LeftColor { get; set; }
		 
		/// <summary>
		/// Gets or sets color of the right border in conditional formatting.
		/// </summary>
		public Color RightColor { get; set; }

		/// <summary>
		/// Gets or sets color of the top border in conditional formatting.
		/// </summary>
		public Color TopColor { get; set; }

		/// <summary>
		/// Gets or sets color of the bottom border in conditional formatting.
		/// </summary>
		public Color BottomColor { get; set; }

		/// <summary>
		/// Gets or sets diagonal border visibility in conditional formatting.
		/// </summary>
		public XLDiagonalFlags Diagonal { get; set; }

		/// <summary>
		/// Gets or sets diagonal border style in conditional formatting.
		/// </summary>
		public XLLineStyleEnum DiagonalStyle { get; set; }

		/// <summary>
		/// Gets or sets diagonal border color in conditional formatting.
		/// </summary>
		public Color DiagonalColor { get; set; }

		internal void Load(BiffReader br)
		{
			uint uk1 = br.ReadUInt32();
			uint uk2 = br.ReadUInt32();

			this.LeftBorder = (XLLineStyleEnum)(byte)(uk1 & 0xF);
			this.RightBorder = (XLLineStyleEnum)(byte)((uk1 & 0xF0) >> 4);
			this.TopBorder = (XLLineStyleEnum)(byte)((uk1 & 0xF00) >> 8);
			this.BottomBorder = (XLLineStyleEnum)(byte)((uk1 & 0xF000) >> 12);

			// The left and right color indexes use 7 bits each, at bits 16 and 23. For example,
			// uk1 = 0x00080000 gives lci = 8.
			int lci = (int)(uk1 & 0x7F0000) >> 16;
			int rci = (int)(uk1 & 0x3F800000) >> 23;
			int tci = (int)uk2 & 0x7F;
			int bci = (int)(uk2 & 0x3F80) >> 7;

			// An index of 0 means no color and maps to Transparent. Save writes Transparent back
			// as 0.
			this.LeftColor = lci > 0 ? XLStyle.ColorFromIndex(lci) : Colors.Transparent;
			this.RightColor = rci > 0 ? XLStyle.ColorFromIndex(rci) : Colors.Transparent;
			this.TopColor = tci > 0 ? XLStyle.ColorFromIndex(tci) : Colors.Transparent;
			this.BottomColor = bci > 0 ? XLStyle.ColorFromIndex(bci) : Colors.Transparent;

			this.DiagonalStyle = (XLLineStyleEnum)(byte)((uk2 & 0x1FC000) >> 14);
			// The diagonal color uses 7 bits (21..27), matching what Save writes.
			int dci = (int)(uk2 & 0xFE00000) >> 21;
			this.DiagonalColor = dci > 0 ? XLStyle.ColorFromIndex(dci) : Colors.Transparent;
		}

		internal void Save(BiffWriter bw)
		{
			int lci = XLStyle.IsTransparent(this.LeftColor) ? 0 : XLStyle.IndexFromColor(this.LeftColor);
			int rci = XLStyle.IsTransparent(this.RightColor) ? 0 : XLStyle.IndexFromColor(this.RightColor);
			int tci = XLStyle.IsTransparent(this.TopColor) ? 0 : XLStyle.IndexFromColor(this.TopColor);
			int bci = XLStyle.IsTransparent(this.BottomColor) ? 0 : XLStyle.IndexFromColor(this.BottomColor);
			int dci = XLStyle.IsTransparent(this.DiagonalColor) ? 0 : XLStyle.IndexFromColor(this.DiagonalColor);

			uint uk1 = (uint)this.LeftBorder;

			uk1 |= (uint)this.RightBorder << 4;
			uk1 |= (uint)this.TopBorder << 8;
			uk1 |= (uint)this.BottomBorder << 12;
			uk1 |= (uint)lci << 16;
			uk1 |= (uint)rci << 23;

			uint uk2 = (uint)tci;

			uk2 |= (uint)bci << 7;
			uk2 |= (uint)this.DiagonalStyle << 14;
			uk2 |= (uint)dci << 21;

			bw.Write(uk1);
			bw.Write(uk2);
		}
	}

	/// <summary>
	/// Represents fill pattern in Excel for the conditional format.
	/// </summary>
	public sealed class XLPatternFormatting
	{
		/// <summary>
		/// Initializes new instance of the pattern formatting option.
		/// </summary>
		public XLPatternFormatting()
		{
		}

		/// <summary>
		/// Gets or sets fill pattern for conditional formatting.
		/// </summary>
		public XLPatternEnum Pattern { get; set; }

		/// <summary>
		/// Gets or sets background color of the fill pattern in conditional formatting.
		/// </summary>
		public Color BackColor { get; set; }

		/// <summary>
		/// Gets or sets foreground color of the fill pattern in conditional formatting.
		/// </summary>
		public Color ForeColor { get; set; }

		internal void Load(BiffReader br)
		{
			ushort pattern = br.ReadUInt16();
			ushort color = br.ReadUInt16();

			// The pattern is kept in the top 6 bits. For example, 0x0400 gives pattern 1.
			this.Pattern = (XLPatternEnum)((pattern & 0xFC00) >> 10);
			// Bits 7..13 hold the background index and bits 0..6 the foreground index. For
			// example, color 0x0408 gives bci = 8 and fci = 8.
			int bci = (color & 0x3F80) >> 7;
			int fci = color & 0x7F;

			this.BackColor = bci > 0 ? XLStyle.ColorFromIndex(bci) : Colors.Transparent;
			this.ForeColor = fci > 0 ? XLStyle.ColorFromIndex(fci) : Colors.Transparent;
		}

		internal void Save(BiffWriter bw)
		{
			int bci = XLStyle.IsTransparent(this.BackColor) ? 0 : XLStyle.IndexFromColor(this.BackColor);
			int fci = XLStyle.IsTransparent(this.ForeColor) ? 0 : XLStyle.IndexFromColor(this.ForeColor);

			ushort pattern = (ushort)((ushort)this.Pattern << 10);
			ushort color = (ushort)fci;

			color |= (ushort)(bci << 7);
			bw.Write(pattern);
			bw.Write(color);
		}
	}

	/// <summary>
	/// Represents the collection of the conditional format ranges.
	/// </summary>
	public class XLConditionalFormattingRangeCollection : Collection<C1.WPF.Excel.XLRange>
	{
		internal XLConditionalFormattingRangeCollection(C1.WPF.Excel.XLConditionalFormatting cf)
		{
			this.ConditionalFormatting = cf;
		}

		/// <summary>
		/// Gets a link to the parent conditional format.
		/// </summary>
		public C1.WPF.Excel.XLConditionalFormatting ConditionalFormatting { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether group needs to be recalculated.
		/// </summary>
		public bool ToughRecalc { get; set; }

		/// <summary>
		/// Converts the XLConditionalFormattingRangeCollection to its equivalent string representation.
		/// </summary>
		/// <returns>The XLConditionalFormattingRangeCollection</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (XLRange re in this)
			{
				if (sb.Length > 0)
				{
					sb.Append(' ');
				}
				sb.Append(re);
			}

			return sb.ToString();
		}
	}

	/// <summary>
	/// Represents single conditional formatting rule in Excel.
	/// </summary>
	public class XLConditionalFormattingRule
	{
		/// <summary>
		/// Initializes new instance of the conditional formatting rule.
		/// </summary>
		public XLConditionalFormattingRule()
		{
			this.Type = XLConditionalFormattingType.CellIs;
		}

		/// <summary>
		/// Gets or sets the type of the conditional formatting rule.
		/// </summary>
		public XLConditionalFormattingType Type { get; set; }

		/// <summary>
		/// Gets or sets the operator for conditional formatting rule.
		/// </summary>
		public XLConditionalFormattingOperator Operator { get; set; }

		/// <summary>
		/// Gets or sets the priority for the rule in Excel (for perform rules stack order).
		/// </summary>
		public int Priority { get; set; }

		/// <summary>
		/// Gets or sets the font formatting for the conditional formatting rule.
		/// </summary>
		public XLFontFormatting Font { get; set; }

		/// <summary>
		/// Gets or sets the border formatting for the conditional formatting rule.
		/// </summary>
		public XLBorderFormatting Border { get; set; }

		/// <summary>
		/// Gets or sets the fill pattern formatting for the conditional formatting rule.
		/// </summary>
		public XLPatternFormatting Pattern { get; set; }

		/// <summary>
		/// Gets or sets the first value (or formula) to evaluate against conditions.
		/// </summary>
		public string FirstFormula { get; set; }

		/// <summary>
		/// Gets or sets the second value (or formula) to evaluate against conditions.
		/// </summary>
		/// <remarks>
		/// This formula is only used in "between" or "not between" conditions.
		/// </remarks>
		public string SecondFormula { get; set; }

		/// <summary>
		/// Gets or sets the string parameter for the color scales cutoff (for example, "Min", "Max" or "LowerPercent20" and so on).
		/// </summary>
		public object Parameter { get; set; }

		/// <summary>
		/// Gets a value indicating whether conditional formatting is empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return this.Font == null
					&& this.Border == null
					&& this.Pattern == null;
			}
		}

		/// <summary>
		/// Returns a copy of current object.
		/// </summary>
		/// <returns>Copy of the object.</returns>
		public XLConditionalFormattingRule Clone()
		{
			// The copy is shallow: Font, Border and Pattern are shared with the original rule.
			XLConditionalFormattingRule clone = (XLConditionalFormattingRule)this.MemberwiseClone();
			return clone;
		}

		private static string GetFormulaText(C1XLBook book, byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return string.Empty;
			}

			Stack<Token> stack;

			using (MemoryStream stream = new MemoryStream(data, 0, data.Length))
			{
				using (BinaryReader reader = new BinaryReader(stream))
				{
					stack = BiffFormula.Parse(reader, book, data.Length);
				}
			}

			List<Token> tokens = new List<Token>();
			// Stack.ToArray returns items from top to bottom. Inserting each one at index 0
			// restores the parse order.
			foreach (Token token in stack.ToArray())
			{
				tokens.Insert(0, token);
			}
				
			BiffFormula parser = new BiffFormula(book);

			parser.Tokens = tokens.ToArray();
			string formula = parser.Text;

			return formula;
		}

		private static byte[] GetFormulaData(C1XLBook book, string formula)
		{
			if (string.IsNullOrEmpty(formula))
			{
				return new byte[0];
			}

			BiffFormula parser = new BiffFormula(book);
			parser.Text = formula;
			
			byte[] data = BiffFormula.ToArray(parser.Tokens);
			// The first 2 bytes of the token array are dropped, so only the formula body is
			// stored. The loader likewise reads only sz1 or sz2 bytes with no prefix.
			byte[] formulaData = new byte[data.Length - 2];
			
			Array.Copy(data, 2, formulaData, 0, formulaData.Length);
			return formulaData;
		}

		internal void Load(BiffReader br, XLSheet sheet)
		{
			C1XLBook book = sheet.Book;
			this.Type = (XLConditionalFormattingType)br.ReadByte();
			this.Operator = (XLConditionalFormattingOperator)br.ReadByte();
			int sz1 = br.ReadUInt16();
			int sz2 = br.ReadUInt16();
			uint size = br.Size;
			// The size is captured before the flags are read. It is not used afterwards.
			cfOptionFlags flags = (cfOptionFlags)br.ReadInt32();
			br.ReadInt16();

			if ((flags & cfOptionFlags.font) != 0)
			{
				this.Font = new XLFontFormatting();
				this.Font.Load(br);
			}

			if ((flags & cfOptionFlags.bord) != 0)
			{
				this.Border = new XLBorderFormatting();
				this.Border.Load(br);
			}

			if ((flags & cfOptionFlags.patt) != 0)
			{
				this.Pattern = new XLPatternFormatting();
				this.Pattern.Load(br);
			}

			// The formula bytes come after the optional blocks. sz1 and sz2, read earlier in the
			// header, give their lengths.
			byte[] cfmla1 = br.ReadBytes(sz1);
			byte[] cfmla2 = br.ReadBytes(sz2);

			this.FirstFormula = XLConditionalFormattingRule.GetFormulaText(book, cfmla1);
			this.SecondFormula = XLConditionalFormattingRule.GetFormulaText(book, cfmla2);
		}

		internal void Save(BiffWriter bw, XLSheet sheet)
		{
			int sizesCount = 0;
			C1XLBook book = sheet.Book;
			byte[] cfmla1 = XLConditionalFormattingRule.GetFormulaData(book, this.FirstFormula);
			byte[] cfmla2 = XLConditionalFormattingRule.GetFormulaData(book, this.SecondFormula);
			if (cfmla1.Length > 0)
			{
				sizesCount++;
			}

			if (cfmla2.Length > 0)
			{
				sizesCount++;
			}

			// Flags start with the low bits and bit 31 set. The code below clears only the bits
			// for the parts of the format that are actually used.
			cfOptionFlags flags = (cfOptionFlags)0x803FFFFF;
			if (this.Font != null)
			{
				flags |= cfOptionFlags.font;
			}
				
			if (this.Border != null)
			{
				flags |= cfOptionFlags.bord;
				// When a border is present, the 0x3C00 bits are cleared for every border. The
				// 0xC000 bits are cleared only when a diagonal style or diagonal color is set.
				flags &= (cfOptionFlags)(~((uint)0x3C00));

				if (this.Border.DiagonalStyle != 0 || !XLStyle.IsTransparent(this.Border.DiagonalColor))
				{
					flags &= (cfOptionFlags)(~((uint)0xC000));
				}
			}
				
			if (this.Pattern != null)
			{
				flags |= cfOptionFlags.patt;
				
				if (this.Pattern.Pattern != 0)
				{
					flags &= (cfOptionFlags)(~((uint)0x10000));
				}

				// A foreground that is transparent or pure white (255, 255, 255) leaves the
				// 0x20000 bit set.
				if (!XLStyle.IsTransparent(this.Pattern.ForeColor) &&
					!XLStyle.IsEqual(this.Pattern.ForeColor, 255, 255, 255))
				{
					flags &= (cfOptionFlags)(~((uint)0x20000));
				}

				if (!XLStyle.IsTransparent(this.Pattern.BackColor))
				{
					flags &= (cfOptionFlags)(~((uint)0x40000));
				}
			}
				
			bw.Open(BiffCode.CF);

			// The Type byte is written capped at 2, so any higher type is saved as 2.
			bw.Write((byte)Math.Min(2, (byte)this.Type));
			bw.Write((byte)this.Operator);
			bw.Write((ushort)((cfmla1.Length > 0) ? cfmla1.Length : 0));
			bw.Write((ushort)((cfmla2.Length > 0) ? cfmla2.Length : 0));
			bw.Write((int)flags);
			bw.Write((ushort)0x8002);

			// The flag bits decide which blocks follow. This write order must match the read order
			// in Load: font, border, pattern, then the two formulas.
			if ((flags & cfOptionFlags.font) != 0)
			{
				this.Font.Save(bw);
			}
				
			if ((flags & cfOptionFlags.bord) != 0)
			{
				this.Border.Save(bw);
			}
				
			if ((flags & cfOptionFlags.patt) != 0)
			{
				this.Pattern.Save(bw);
			}

			if (cfmla1.Length > 0)
			{
				bw.Write(cfmla1, 0, cfmla1.Length);
			}

			if (cfmla2.Length > 0)
			{
				bw.Write(cfmla2, 0, cfmla2.Length);
			}

			bw.Close();
		}
	}

	/// <summary>
	/// Represents collection of the conditional formatting rules.
	/// </summary>
	public class XLConditionalFormattingRuleCollection : Collection<C1.WPF.Excel.XLConditionalFormattingRule>
	{
		internal XLConditionalFormattingRuleCollection(C1.WPF.Excel.XLConditionalFormatting cf)
		{
			this.ConditionalFormatting = cf;
		}

		/// <summary>
		/// Gets a link to the parent conditional format.
		/// </summary>
		public C1.WPF.Excel.XLConditionalFormatting ConditionalFormatting { get; private set; }

		internal C1.WPF.Excel.XLConditionalFormattingRuleCollection Clone(C1.WPF.Excel.XLConditionalFormatting cf)
		{
			XLConditionalFormattingRuleCollection clone = new XLConditionalFormattingRuleCollection(cf);
			foreach (XLConditionalFormattingRule rule in this)
			{
				clone.Add(rule.Clone());
			}

			return clone;
		}
	}

	/// <summary>
	/// Represents single conditional formatting in Excel.
	/// </summary>
	public class XLConditionalFormatting
	{
		/// <summary>
		/// Initializes new instance of the conditional formatting object.
		/// </summary>
		public XLConditionalFormatting()
		{
			this.Rules = new XLConditionalFormattingRuleCollection(this);
			this.Ranges = new XLConditionalFormattingRangeCollection(this);
		}

		/// <summary>
		/// Gets or sets the collection of conditional formatting rules associated with the ranges.
		/// </summary>
		public XLConditionalFormattingRuleCollection Rules { get; private set; }

		/// <summary>
		/// Gets or sets the collection of conditional formatting ranges.
		/// </summary>
		public XLConditionalFormattingRangeCollection Ranges { get; private set; }

		/// <summary>
		/// Returns a copy of current object.
		/// </summary>
		/// <returns>Copy of the object.</returns>
		public XLConditionalFormatting Clone()
		{
			// Rules and Ranges are replaced so the clone's collections point back to the clone as
			// their parent and do not share lists with the original.
			XLConditionalFormatting clone = (XLConditionalFormatting)this.MemberwiseClone();

			clone.Rules = new XLConditionalFormattingRuleCollection(clone);
			foreach (XLConditionalFormattingRule rule in this.Rules)
			{
				clone.Rules.Add(rule.Clone());
			}

			clone.Ranges = new XLConditionalFormattingRangeCollection(clone);
			foreach (XLRange range in this.Ranges)
			{
				clone.Ranges.Add(range.Clone());
			}

			return clone;
		}

		private static string GetFormulaText(C1XLBook book, byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return string.Empty;
			}

			System.Collections.Generic.Stack<Token> stack;

			using (MemoryStream stream = new MemoryStream(data, 0, data.Length))
			{
				using (BinaryReader reader = new BinaryReader(stream))
				{
					stack = BiffFormula.Parse(reader, book, data.Length);
				}
			}

			List<Token> tokens = new List<Token>();
			foreach (Token token in stack.ToArray())
			{
				tokens.Insert(0, token);
			}

			BiffFormula parser = new BiffFormula(book);

			parser.Tokens = tokens.ToArray();
			string formula = parser.Text;

			return formula;
		}

		private static byte[] GetFormulaData(C1XLBook book, string formula)
		{
			if (string.IsNullOrEmpty(formula))
			{
				return new byte[0];
			}

			BiffFormula parser = new BiffFormula(book);
			parser.Text = formula;

			List<Token> tokens = new List<Token>();
			// Inserting at index 0 reverses the token order here. This differs from the rule's
			// GetFormulaData, which keeps the order and strips 2 bytes.
			foreach (Token token in parser.Tokens)
			{
				tokens.Insert(0, token);
			}

			byte[] data = BiffFormula.ToArray(tokens.ToArray());
			return data;
		}

		private static XLRange GetCommonRange(XLConditionalFormattingRangeCollection ranges)
		{
			// The sentinels are only valid when the collection is not empty. Save returns before
			// this call when Ranges is empty.
			int rowF = int.MaxValue;
			int rowL = int.MinValue;
			int colF = int.MaxValue;
			int colL = int.MinValue;

			foreach (XLRange range in ranges)
			{
				rowF = Math.Min(rowF, range.RowFirst);
				rowL = Math.Max(rowL, range.RowLast);
				colF = Math.Min(colF, range.ColumnFirst);
				colL = Math.Max(colL, range.ColumnLast);
			}

			return new XLRange(rowF, colF, rowL, colL);
		}

		internal void Load(BiffReader br)
		{
			ushort ruleCount = br.ReadUInt16();
			ushort flags = br.ReadUInt16();
			this.Ranges.ToughRecalc = ((flags & 0x01) == 0x01);
			#pragma warning disable 168
			// The bounding range stored in the record is read only to advance the reader. On save
			// it is rebuilt from Ranges by GetCommonRange.
			XLRange range = new XLRange(br);
			#pragma warning restore 168
			ushort rangeCount = br.ReadUInt16();
			for (int r = 0; r < rangeCount;r++)
			{
				this.Ranges.Add(new XLRange(br));
			}

			// Only placeholders are created here, ruleCount of them. Each is filled later by the
			// next CF record in the stream.
			for (int i = 0; i < ruleCount; i++)
			{
				this.Rules.Add(new XLConditionalFormattingRule());
			}
		}
		
		internal void Save(BiffWriter bw, int index)
		{
			// The caller passes only groups with at least one range and one rule.
			XLRange commonRange = GetCommonRange(this.Ranges);

			bw.Open(BiffCode.CONDFMT);

			bw.Write((ushort)this.Rules.Count);

			int options = 0;
			if (this.Ranges.ToughRecalc) 
			{
				options |= 0x0001;
			}
			
			// The group index starts at 1 and sits above bit 0 (the recalc flag). For example,
			// index 2 with ToughRecalc gives (3 << 1) | 1 = 7.
			options |= (index + 1) << 1;

			bw.Write((ushort)options);
			commonRange.Write(bw);

			bw.Write((ushort)this.Ranges.Count);
			foreach (XLRange range in this.Ranges)
			{
				range.Write(bw);
			}

			bw.Close();
		}
	}

	/// <summary>
	/// Represents the collection of the conditional formattings in Excel sheet.
	/// </summary>
	public class XLConditionalFormattingCollection : Collection<C1.WPF.Excel.XLConditionalFormatting>
	{
		internal XLConditionalFormattingCollection(XLSheet sheet)
		{
			this.Sheet = sheet;
		}

		/// <summary>
		/// Gets a link to the Excel sheet.
		/// </summary>
		public XLSheet Sheet { get; private set; }

		internal XLConditionalFormattingCollection Clone(XLSheet sheet)
		{
			XLConditionalFormattingCollection clone = new XLConditionalFormattingCollection(sheet);
			foreach (XLConditionalFormatting cfg in this)
			{
				clone.Add(cfg.Clone());
			}

			return clone;
		}

		internal void Load(BiffReader br)
		{
			switch (br.Code)
			{
				case BiffCode.CONDFMT:
					// A CONDFMT header record creates the group and its rules as placeholders; the
					// CF records that follow fill those rules in, in order.
					XLConditionalFormatting cond = new XLConditionalFormatting();
					cond.Load(br);
					this.Add(cond);
					break;

				case BiffCode.CF:
					// CF records fill the first still-empty rule of the most recent CONDFMT group.
					// A CF record with no group before it, or with every rule already filled, is
					// skipped.
					if (this.Count > 0)
					{
						XLConditionalFormatting cond2 = this[this.Count - 1];
						foreach (XLConditionalFormattingRule rule in cond2.Rules)
						{
							// IsEmpty is true only while Font, Border and Pattern are all null. A
							// loaded rule that has none of the three stays "empty", so the next CF
							// record loads into that same rule again.
							if (rule.IsEmpty)
							{
								rule.Load(br, this.Sheet);
								break;
							}
						}
					}
					break;
			}
		}

		internal void Save(BiffWriter bw)
		{
			int index = 0;
			foreach (XLConditionalFormatting cond in this)
			{
				// Groups with no rules or no ranges are skipped, as are groups whose first rule has
				// a Type byte above 4. The index only counts groups that are actually written.
				if (cond.Rules.Count == 0 || cond.Ranges.Count == 0 || (byte)(cond.Rules[0].Type) > 4)
				{
					continue;
				}
				
				// The CF records are written right after their CONDFMT header, because the loader
				// attaches each CF record to the most recently read group.
				cond.Save(bw, index++);
				foreach (XLConditionalFormattingRule rule in cond.Rules)
				{
					rule.Save(bw, this.Sheet);
				}
			}
		}
	}
}
