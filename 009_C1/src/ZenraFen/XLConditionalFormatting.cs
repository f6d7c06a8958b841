/*
 * Holds one conditional formatting block, meaning a set of rules and the cell ranges they apply
 * to, and reads and writes its CONDFMT header record. Load reads the ranges and adds one empty
 * rule for each rule the header counts. The rules' contents arrive in later CF records, which the
 * owning collection loads into the first empty rule of the last formatting. Save writes only the
 * header, including a bounding range of all ranges, and leaves writing the rules' records to the
 * caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents a conditional formatting.
	/// </summary>
	public class XLConditionalFormatting
    {
        #region Fields (2)

        /// <summary>
        /// Both collections are created by the constructor and replaced only by Clone, so each one
        /// refers back to the formatting that holds it.
        /// </summary>
        private XLConditionalFormattingRuleCollection _rules;
        private XLConditionalFormattingRangeCollection _ranges;

        #endregion
		
		#region Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="XLConditionalFormatting"/> class.
		/// </summary>
		public XLConditionalFormatting()
		{
            Rules = new XLConditionalFormattingRuleCollection(this);
            Ranges = new XLConditionalFormattingRangeCollection(this);
        }

		#endregion
		
		#region Properties (2)

		/// <summary>
		/// Gets the collection of rules in this <see cref="XLConditionalFormatting"/>.
		/// </summary>
		public XLConditionalFormattingRuleCollection Rules
        {
            get { return _rules; }
            private set { _rules = value; }
        }

		/// <summary>
		/// Gets the collection of ranges associated with this <see cref="XLConditionalFormatting"/>.
		/// </summary>
		public XLConditionalFormattingRangeCollection Ranges
        {
            get { return _ranges; }
            private set { _ranges = value; }
        }

        #endregion

        #region Methods (1)

        /// <summary>
		/// Returns a clone of this conditional formatting.
        /// </summary>
        public XLConditionalFormatting Clone()
        {
            // MemberwiseClone copies the collection references, so both collections are rebuilt
            // with the clone as their owner and filled with cloned rules and ranges. Without this
            // step, the original and the copy would share and edit the same lists.
            XLConditionalFormatting cln = (XLConditionalFormatting)MemberwiseClone();
            cln.Rules = new XLConditionalFormattingRuleCollection(cln);
            foreach (XLConditionalFormattingRule rule in Rules)
            {
                cln.Rules.Add(rule.Clone());
            }
            cln.Ranges = new XLConditionalFormattingRangeCollection(cln);
            foreach (XLRange rng in Ranges)
            {
                cln.Ranges.Add(rng.Clone());
            }
            return cln;
        }
		
		#region Privates

        private static string ParseFormula(C1XLBook book, byte[] rgb)
        {
            if (rgb == null || rgb.Length == 0)
                return string.Empty;

            using (MemoryStream ms = new MemoryStream(rgb, 0, rgb.Length))
            {
                using (BinaryReader br = new BinaryReader(ms))
                {
                    // implicit XLS tokens list
                    Stack<Token> xls_tokens = BiffFormula.Parse(br, book, rgb.Length);

                    // prepare to explicit ZenraFen tokens list
                    List<Token> c1_tokens = new List<Token>();
                    foreach (Token token in xls_tokens.ToArray())
                    { c1_tokens.Insert(0, token); }

                    // convert tokens
                    return new BiffFormula(book) {Tokens = c1_tokens.ToArray()}.Text;
                }
            }
        }
        
        private static byte[] ParseFormula(C1XLBook book, string formula)
        {
            if (string.IsNullOrEmpty(formula))
                return new byte[0];

            BiffFormula expr = new BiffFormula(book) {Text = formula};
            // prepare to implicit XLS tokens list
            List<Token> xls_tokens = new List<Token>();
            foreach (Token token in expr.Tokens)
            { xls_tokens.Insert(0, token); }

            return BiffFormula.ToArray(xls_tokens.ToArray());
        }

        private static XLRange BoundingRect(XLConditionalFormattingRangeCollection rngcol)
        {
            // Starting at opposite extremes lets the first range set all four bounds. With no
            // ranges the result would be inverted, which Save avoids by returning early. For
            // example, rows 2–5 with columns 1–3 and rows 4–9 with columns 0–2 give rows 2–9 and
            // columns 0–3.
            int r1 = int.MaxValue;
            int r2 = int.MinValue;
            int c1 = int.MaxValue;
            int c2 = int.MinValue;
            foreach (XLRange rng in rngcol)
            {
                r1 = Math.Min(r1, rng.RowFirst);
                r2 = Math.Max(r2, rng.RowLast);
                c1 = Math.Min(c1, rng.ColumnFirst);
                c2 = Math.Max(c2, rng.ColumnLast);
            }
            return new XLRange(r1, c1, r2, c2);
        }
        
        internal void Load(BiffReader br)
        {
            ushort rules = br.ReadUInt16();
            ushort flags = br.ReadUInt16();
            // Bit 0 of the flags word holds the recalculation setting, the same bit that Save
            // writes.
            Ranges.ToughRecalc = (flags & 1) == 1;
            // The stored bounding range is read only to advance the reader and is then discarded,
            // because Save recomputes it from Ranges.
            new XLRange(br); // unreliable sqref
            ushort count = br.ReadUInt16();
            for (int index = 0; index < count; index++)
            {
                Ranges.Add(new XLRange(br));
            }
            // These placeholder rules have no font, border or pattern, so IsEmpty is true. Each
            // following CF record is loaded into the first such rule of the last formatting in the
            // collection.
            for (int index = 0; index < rules; index++)
            {
                Rules.Add(new XLConditionalFormattingRule());
            }
        }

        internal void Save(BiffWriter bw, int index)
        {
            // Nothing is written for a formatting that has no ranges or no rules.
            if (Ranges.Count == 0 || Rules.Count == 0)
                return;

            XLRange sqref = BoundingRect(Ranges);

            bw.Open(BiffCode.CONDFMT);
            bw.Write((ushort)Rules.Count);
            int flags = 0;
            if (Ranges.ToughRecalc)
                flags |= 0x0001;
            // Bits from 1 upward hold index + 1. For example, index 0 with ToughRecalc set gives
            // flags 1 | 2 = 3.
            flags |= (index + 1) << 1;
            bw.Write((ushort)flags);
            sqref.Write(bw);
            bw.Write((ushort)Ranges.Count);
            foreach (XLRange rng in Ranges)
            {
                rng.Write(bw);
            }
            bw.Close();
        }
        
		#endregion
		#endregion
	}
}
