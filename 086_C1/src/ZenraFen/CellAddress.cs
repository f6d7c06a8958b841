/*
 * Parses and formats single cell references in A1 style. Row and column are kept zero-based, each
 * with its own absolute or relative flag. The string constructor splits the letters from the
 * digits with parse, strips a leading '$' from each part and converts both parts to zero-based
 * indexes. ToString rebuilds the A1 text, ToR1C1 writes R1C1 text relative to a base cell, and
 * ShiftAddress turns R1C1 text back into A1 text.
 */
using System;

namespace C1.ZenraFen
{
	#region RefA

	internal class CellAddress
	{
		/// <summary>
		/// A value of -1 means that part of the reference is absent, as with "B" or "7"; ToString
		/// then skips that part.
		/// </summary>
		private int _row = -1;
		private int _col = -1;
		private ReferenceFlag _rowRel = ReferenceFlag.Relative;
		private ReferenceFlag _colRel = ReferenceFlag.Relative;

		public CellAddress(string address)
		{
			string[] addrs = parse(address);

			var rawCol = addrs[0];
			var rawRow = addrs[1];

			// The length test keeps a lone "$" from being stripped to an empty string.
			if (rawCol.Length > 1 && rawCol[0] == '$')
			{
				this._colRel = ReferenceFlag.Absolute;
				rawCol = rawCol.Substring(1);
			}

			if (rawCol.Length > 0)
				this._col = FromColumnName(rawCol);

			if (rawRow.Length > 1 && rawRow[0] == '$')
			{
				this._rowRel = ReferenceFlag.Absolute;
				rawRow = rawRow.Substring(1);
			}

			if (rawRow.Length > 0)
				this._row = Convert.ToInt32(rawRow) - 1;
		}

		public CellAddress(int row, int col)
		{
			this._row = row;
			this._col = col;
		}

		public CellAddress(int row, int col, ReferenceFlag rowRel, ReferenceFlag colRel)
		{
			this._row = row;
			this._col = col;
			this._rowRel = rowRel;
			this._colRel = colRel;
		}

		public int Row
		{
			get { return this._row; }
			set { this._row = value; }
		}
		public int Column
		{
			get { return this._col; }
			set { this._col = value; }
		}

		public ReferenceFlag RowStyle
		{
			get { return this._rowRel; }
			set { this._rowRel = value; }
		}

		public ReferenceFlag ColumnStyle
		{
			get { return this._colRel; }
			set { this._colRel = value; }
		}

		public static string ShiftAddress(string rR, int row, int col)
		{
			// The search starts after the leading 'R'. Example: "R[1]C[-1]" with row 2 and col 3
			// gives column index 2 ("C") and row index 3, so the result is "C4".
			var chIx = rR.IndexOf('C', 1);
			var sb = new System.Text.StringBuilder();

			int colR;
			if (parseStr(rR.Substring(chIx + 1), out colR))
				colR += col;
			else
			{
				sb.Append('$');
				colR--;
			}

			sb.Append(ToColumnName(colR));

			int rowR;
			if (parseStr(rR.Substring(1, chIx - 1), out rowR))
				rowR += row;
			else
			{
				sb.Append('$');
				rowR--;
			}

			sb.Append(rowR + 1);

			return sb.ToString();
		}

		public string ToR1C1(int row, int col)
		{
			var sb = new System.Text.StringBuilder();
			sb.Append('R');
			if (this._rowRel == ReferenceFlag.Relative)
			{
				sb.Append('[');
				// Relative parts give the offset from the base cell and leave out zero. A row of 4
				// with base row 2 gives "R[2]", and a row of 2 gives "R[]".
				var r = _row - row;
				if (r != 0) sb.Append(r);
				sb.Append(']');
			}
			else
				sb.Append(_row + 1);

			sb.Append('C');

			if (this._colRel == ReferenceFlag.Relative)
			{
				sb.Append('[');
				var c = _col - col;
				if (c != 0) sb.Append(c);
				sb.Append(']');
			}
			else
				sb.Append(_col + 1);

			return sb.ToString();
		}

		#region implementation

		/// <summary>
		/// Возвращает ссылку на ячейку в формате A1
		/// </summary>
		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			if (this._col >= 0)
			{
				if (this._colRel == ReferenceFlag.Absolute)
					sb.Append('$');

				sb.Append(ToColumnName(this._col));
			}

			if (this._row >= 0)
			{
				if (this._rowRel == ReferenceFlag.Absolute)
					sb.Append('$');

				sb.Append((this._row + 1).ToString());
			}

			return sb.ToString();
		}

		/// <summary>
		/// Splitting stops at the first digit, or at a '$' that is not the first character or is
		/// followed by a digit. So "$B$3" splits into "$B" and "$3".
		/// </summary>
		private static string[] parse(string address)
		{
			string[] rtn = new string[2];

			var charA = address.ToCharArray();

			int india = 0;
			bool first = true;
			for (; india < charA.Length; india++)
			{
				if (char.IsDigit(charA[india]) ||
					(charA[india] == '$' && (!first || (india + 1 < charA.Length && char.IsDigit(charA[india + 1])))))
					break;

				first = false;
			}

			rtn[0] = address.Substring(0, india);
			rtn[1] = address.Substring(india);

			return rtn;
		}

		/// <summary>
		/// Returns true for the bracketed, relative form. An empty value such as "[]" parses as 0.
		/// </summary>
		private static bool parseStr(string s, out int ix)
		{
			var rtn = false;
			if (s[0] == '[')
			{
				rtn = true;
				s = s.Substring(1, s.Length - 2);
			}

			ix = s.Length == 0 ? 0 : Convert.ToInt32(s);
			return rtn;
		}

		/// <summary>
		/// Converts a zero-based index to letters. Example: 27 gives 'B', then 0 gives 'A', so the
		/// result is "AB".
		/// </summary>
		internal static string ToColumnName(int nix)
		{
			var ix = nix;
			var sb = new System.Text.StringBuilder();
			do
			{
				char ch = (char)(ix % 26 + 65);
				sb.Insert(0, new string(ch, 1));
				ix = ix / 26;
				if (ix == 0) break;

				ix--;
			} while (true);

			return sb.ToString();
		}

		/// <summary>
		/// Expects uppercase letters. "AB" gives 1*26 + 2 - 1 = 27.
		/// </summary>
		internal static int FromColumnName(string ch)
		{
			var len = ch.Length;
			int rtn = 0;
			int m = 1;
			for (var ix = len - 1; ix > -1; ix--)
			{
				var i = Convert.ToInt32(ch[ix]);
				rtn = rtn + ((i - 64) * m);
				m *= 26;
			}

			return rtn - 1;
		}

		#endregion
	}

	#endregion
}
