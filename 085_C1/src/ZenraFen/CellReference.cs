/*
 * Converts between A1-style text such as "$B$3" and zero-based row and column indexes, each with a
 * relative or absolute flag. The string constructor splits the text into letters and digits, turns
 * the letters into a column with ColumnNumber and the digits into a row, and ToString reverses
 * this with ColumnLetters. ShiftReference and ToR1C1 translate to and from R1C1 text, where
 * bracketed numbers are offsets from a base cell. A part missing from the text is kept as -1 and
 * left out of ToString.
 */
using System;
using System.Text;

namespace C1.ZenraFen
{
    internal class CellReference
    {
        /// <summary>
        /// -1 marks a part absent from the text, such as the row of "B" alone; ToString skips
        /// negative parts.
        /// </summary>
        private int _row = -1, _col = -1;
        private ReferenceType _rowrel = ReferenceType.Relative, _colrel = ReferenceType.Relative;

        public CellReference(String s)
        {
            String[] r = SplitRef(s);
            String part = r[0];
            int len = part.Length;
            char[] a = part.ToCharArray();
            // A leading '$' marks the part as absolute and only counts when something follows it.
            if (len > 1 && a[0] == '$')
            {
                _colrel = ReferenceType.Absolute;
                part = part.Substring(1);
            }
            if (part.Length > 0)
            {
                _col = ColumnNumber(part);
            }


            part = r[1];
            len = part.Length;
            a = part.ToCharArray();
            if (len > 1 && a[0] == '$')
            {
                _rowrel = ReferenceType.Absolute;
                part = part.Substring(1);
            }
            if (part.Length > 0)
            {
                // Rows are 1-based in the text, so "3" is stored as 2.
                _row = Convert.ToInt32(part) - 1;
            }
        }

        public CellReference(int row, int col)
        {
            _row = row;
            _col = col;
        }
        public CellReference(int row, int col, ReferenceType rRef, ReferenceType cRef)
        {
            _row = row;
            _col = col;
            _rowrel = rRef;
            _colrel = cRef;
        }

        public int RowIndex
        {
            get { return _row; }
            set { _row = value; }
        }

        public int ColumnIndex
        {
            get { return _col; }
            set { _col = value; }
        }

        public ReferenceType RowReferenceType
        {
            get { return _rowrel; }
            set { _rowrel = value; }
        }

        public ReferenceType ColumnReferenceType
        {
            get { return _colrel; }
            set { _colrel = value; }
        }

        public static string ShiftReference(string base_, int offsetRow, int offsetCol)
        {

            int row, col;
            // Searching from position 1 skips the leading 'R'; for "R[1]C[2]" c is 4.
            int c = base_.IndexOf('C', 1);
            StringBuilder sb = new StringBuilder();
            // A bracketed number is an offset added to the shift, and a plain number is an
            // absolute 1-based index made zero-based. Example: "R[1]C[2]" with offsetRow 4 and
            // offsetCol 3 gives column 5 ("F") and row 5, written "F6"; "R3C4" gives "$D$3".
            if (IsRelative(base_.Substring(c + 1), out col))
            {
                col += offsetCol;
            }
            else
            {
                sb.Append('$');
                col--;
            }
            sb.Append(ColumnLetters(col));
            if (IsRelative(base_.Substring(1, c - 1), out row))
            {
                row += offsetRow;
            }
            else
            {
                sb.Append('$');
                row--;
            }
            sb.Append(row + 1); // +1 to from 0-based to 1-based
            return sb.ToString();
        }



        public string ToR1C1(int row, int col)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('R');
            if (this.RowReferenceType == ReferenceType.Relative)
            {
                sb.Append('[');
                // A relative part is written as its distance from the base cell, and a zero
                // distance as empty brackets: a cell on row 4 seen from row 2 gives "R[2]", and
                // the same row gives "R[]".
                int relRowIndex = _row - row;
                if (relRowIndex != 0)
                {
                    sb.Append(relRowIndex);
                }
                sb.Append(']');
            }
            else
            {
                sb.Append((this._row + 1).ToString());
            }
            sb.Append('C');
            if (this.ColumnReferenceType == ReferenceType.Relative)
            {
                sb.Append('[');
                int relColIndex = _col - col;
                if (relColIndex != 0)
                {
                    sb.Append(relColIndex);
                }
                sb.Append(']');
            }
            else
            {
                sb.Append((_col + 1).ToString());
            }
            return sb.ToString();
        }


        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (_col >= 0)
            {
                if (_colrel == ReferenceType.Absolute)
                {
                    sb.Append('$');
                }
                sb.Append(CellReference.ColumnLetters(_col));
            }

            if (_row >= 0)
            {
                if (_rowrel == ReferenceType.Absolute)
                {
                    sb.Append('$');
                }
                sb.Append((_row + 1).ToString());
            }
            return sb.ToString();
        }

        private static string[] SplitRef(string s)
        {
            string[] r = new string[2];

            char[] a = s.ToCharArray();
            int i;
            bool part1 = true;
            for (i = 0; i < a.Length; i++)
            {
                // The letters end at the first digit, or at a '$' that is past the first character
                // or directly followed by a digit: "$B$3" splits into "$B" and "$3", "A1" into "A"
                // and "1", and "$1" into "" and "$1".
                if (Char.IsDigit(a[i]) || (a[i] == '$' && (!part1 || (i + 1 < a.Length && Char.IsDigit(a[i + 1])))))
                {
                    break;
                }
                else
                {
                    part1 = false;
                }
            }

            r[0] = s.Substring(0, i);
            r[1] = s.Substring(i);

            return r;
        }

        private static bool IsRelative(String s, out int n)
        {
            bool isrel = false;

            if (s[0] == '[')
            {
                isrel = true;
                // The brackets are stripped; empty brackets give 0.
                s = s.Substring(1, s.Length - 2);
            }

            n = s.Length == 0 ? 0 : Convert.ToInt32(s);

            return isrel;
        }


        internal static String ColumnLetters(int index)
        {
            int i = index;

            StringBuilder reverseColumnName = new StringBuilder();
            Char ach;

            while (true)
            {
                // Bijective base 26: each step takes a letter, divides by 26 and subtracts one
                // before the next letter, so 0 gives "A", 25 gives "Z" and 26 gives "AA".
                ach = (char)((i % 26) + 0x41);
                reverseColumnName.Insert(0, ach);
                i = i / 26;
                if (i == 0)
                {
                    break;
                }
                else
                {
                    i--;
                }
            }

            return reverseColumnName.ToString();
        }


        internal static int ColumnNumber(String columnName)
        {
            int len = columnName.Length;
            int col = 0;
            int multiplier = 1;

            for (int i = len - 1; i > -1; i--)
            {
                int colLetterIndex = Convert.ToInt32(columnName[i]);
                // Each letter counts its code minus 64 ('A' is 1) times a power of 26, and the
                // total is made zero-based: "AA" is 1*26 + 1 - 1 = 26.
                col += (colLetterIndex - 64) * multiplier;
                multiplier *= 26;
            }

            return col - 1;
        }
    }
}
