/*
 * Groups cell ranges with the rules that apply to them, and reads or writes the CONDFMT header
 * that comes before those rules' CF records. Read takes the rule count and the ranges but creates
 * only empty rules, which the owning collection fills from the CF records that follow. Clone
 * copies ranges and rules into a fresh block, and RuleCollection.Clone copies rules under a new
 * owner.
 */
using System;
using System.Collections.ObjectModel;

namespace C1.ZenraFen
{
    internal class RuleCollection : System.Collections.ObjectModel.Collection<ConditionalFormatRule>
    {
        private ConditionalFormatting _parent;
        
        internal RuleCollection(ConditionalFormatting parent)
        {
            Owner = parent;
        }

        public ConditionalFormatting Owner
        {
            get { return _parent; }
            private set { _parent = value; }
        }

        internal RuleCollection Clone(ConditionalFormatting parent)
        {
            RuleCollection cln = new RuleCollection(parent);
            foreach (ConditionalFormatRule cond in this)
            {
                cln.Add(cond.Clone());
            }

            return cln;
        }
    }

    internal class ConditionalFormatting
    {
        #region members
        private RuleCollection _rules;
        private CellRangeList _cellRanges;
        #endregion

        #region ctor
        public ConditionalFormatting()
        {
            // Each block gets its own rule and range lists, with this block as their owner.
            Rules = new RuleCollection(this);
            Ranges = new CellRangeList(this);
        }
        #endregion

        public RuleCollection Rules
        {
            get { return _rules; }
            private set { _rules = value; }
        }

        public CellRangeList Ranges
        {
            get { return _cellRanges; }
            private set { _cellRanges = value; }
        }

        /// <summary>
        /// Rule copies are shallow, so cloned rules share formatting block objects with the
        /// originals.
        /// </summary>
        public ConditionalFormatting Clone()
        {
            ConditionalFormatting cln = new ConditionalFormatting();
            foreach (CellRange3 range in this.Ranges)
            {
                cln.Ranges.Add(range.Clone());
            }
            foreach (ConditionalFormatRule rule in Rules)
            {
                cln.Rules.Add(rule.Clone());
            }

            return cln;
        }

        /// <summary>
        /// Returns the smallest range that encloses every range: rows 1 to 2, columns 1 to 2
        /// combined with rows 5 to 6, columns 4 to 5 gives rows 1 to 6, columns 1 to 5. An empty
        /// list would leave MaxValue and MinValue bounds, and Write returns before that can happen.
        /// </summary>
        private static CellRange3 GetBounds(CellRangeList ranges)
        {
            int minRow = int.MaxValue;
            int maxRow = int.MinValue;
            int minCol = int.MaxValue;
            int maxCol = int.MinValue;
            foreach (CellRange3 range in ranges)
            {
                minRow = Math.Min(minRow, range.MinRow);
                maxRow = Math.Max(maxRow, range.MaxRow);
                minCol = Math.Min(minCol, range.MinCol);
                maxCol = Math.Max(maxCol, range.MaxCol);
            }
            return new CellRange3(minRow, minCol, maxRow, maxCol);
        }

        internal void Read(BiffReader br)
        {
            ushort ruleCount = br.ReadUInt16();
            ushort flags = br.ReadUInt16();
            // Bit 0 of the flags becomes the range list's dirty state, and Write stores it back in
            // the same bit.
            Ranges.SetDirty((flags & 1) == 1);
            new CellRange3(br); // enclosing range, recomputed when writing
            ushort rangeCount = br.ReadUInt16();
            for (int i = 0; i < rangeCount; i++)
            {
                Ranges.Add(new CellRange3(br));
            }
            for (int i = 0; i < ruleCount; i++)
            {
                Rules.Add(new ConditionalFormatRule());
            }
        }

        internal void Write(BiffWriter wr, int index)
        {
            // Nothing is written for a block without ranges or without rules.
            if (Ranges.Count == 0 || Rules.Count == 0)
            {
                return;
            }

            CellRange3 bounds = GetBounds(Ranges);
            wr.BeginRecord(RecordType.ID_CONDFMT);
            wr.WriteUInt16((ushort)Rules.Count);
            int flags = 0;
            if (Ranges.IsDirty)
            {
                flags |= 1;
            }
            // The index plus one goes into the bits above bit 0: index 0 with a dirty list gives
            // 3, and index 2 with a clean list gives 6.
            flags |= (index + 1) << 1;
            wr.WriteUInt16((ushort)flags);
            bounds.WriteTo(wr);
            wr.WriteUInt16((ushort)Ranges.Count);
            foreach (CellRange3 range in Ranges)
            {
                range.WriteTo(wr);
            }
            wr.EndRecord();
        }
    }
}
