/*
 * Holds a worksheet's conditional formatting blocks and moves them to and from BIFF records.
 * Reading is driven by record type: each CONDFMT record starts a new block whose rules are created
 * empty, and each later CF record fills the first still-empty rule of the latest block. Writing
 * emits each block's header followed by its rules.
 */
using System;

namespace C1.ZenraFen
{
    internal class ConditionalFormatCollection : System.Collections.ObjectModel.Collection<ConditionalFormatting>
    {
        private Worksheet _sheet;
        
        internal ConditionalFormatCollection(Worksheet sheet)
        {
            Owner = sheet;
        }

        public Worksheet Owner
        {
            get { return _sheet; }
            private set { _sheet = value; }
        }

        internal ConditionalFormatCollection Clone(Worksheet sheet)
        {
            ConditionalFormatCollection coll = new ConditionalFormatCollection(sheet);
            foreach (ConditionalFormatting cf in this)
            {
                coll.Add(cf.Clone());
            }

            return coll;
        }

        internal void Read(BiffReader br)
        {
            switch (br.Type)
            {
                case RecordType.ID_CONDFMT:    // Conditional Formatting Range Information
                    ConditionalFormatting cf = new ConditionalFormatting();
                    cf.Read(br);
                    Add(cf);
                    break;

                case RecordType.ID_CF:          // Conditional Formatting Conditions
                    // A CF record that arrives before any CONDFMT record is ignored.
                    if (Count > 0)
                    {
                        ConditionalFormatting cf2 = this[Count - 1];
                        foreach (ConditionalFormatRule rule in cf2.Rules)
                        {
                            // Rules stay empty until read, so this finds the next free slot; if
                            // every rule is already filled, the CF record is dropped.
                            if (rule.IsEmpty)
                            {
                                rule.Read(br, Owner);
                                break;
                            }
                        }
                    }

                    break;
            }
        }

        internal void Write(BiffWriter wr)
        {
            int i = 0;

            foreach (ConditionalFormatting xlcf in this)
            {
                // Blocks with no rules, or whose first rule's type byte is above 4, are skipped,
                // and skipped blocks do not advance i.
                if (xlcf.Rules.Count == 0 || (byte)xlcf.Rules[0].Type > 4) continue;

                xlcf.Write(wr, i++);

                foreach (ConditionalFormatRule rule in xlcf.Rules)
                {
                    rule.Write(wr, Owner);
                }
            }
        }
    }
}
