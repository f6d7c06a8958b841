/*
 * Name token of seven bytes: the header byte written by HeaderTokenBase, two 16-bit indexes and
 * two zero bytes. RowIndex selects an entry of the workbook's ExternalSheets list, which Cells
 * expands into the sheets it spans. ColumnIndex is a one-based index into FilterBlocks, and
 * ToString uses it to produce the name text.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// The class of the external name token.
    /// </summary>
    internal class TableRangeToken : HeaderTokenBase
    {
        int m_nIndex;
        int m_sheetIndex;

        public TableRangeToken(Workbook doc)
            : base(doc)
        {
            SetArrayType(ParamClass.Reference);
            // -1 marks both indexes as unset; Cells then returns an empty array and ToString
            // returns empty text.
            RowIndex = -1;
            ColumnIndex = -1;
        }
        public TableRangeToken(Workbook doc, int index, int sheetIndex)
            : this(doc)
        {
            RowIndex = index;
            // The zero-based argument is stored plus one, because ToString reads ColumnIndex as
            // one-based.
            ColumnIndex = sheetIndex + 1;
        }

        public int RowIndex
        {
            get
            {
                return m_nIndex;
            }
            set
            {
                m_nIndex = value;
            }
        }

        public int ColumnIndex
        {
            get
            {
                return m_sheetIndex;
            }
            set
            {
                m_sheetIndex = value;
            }
        }

        public Worksheet[] Cells
        {
            get
            {
                List<Worksheet> list = new List<Worksheet>();

                if ((RowIndex >= 0) && (RowIndex < Doc.ExternalSheets.Count))
                {
                    SheetRange xti = Doc.ExternalSheets[RowIndex];

                    // Start and End are both inclusive, so an entry spanning sheets 1 to 3 yields
                    // three worksheets.
                    for (int i = xti.Start; i <= xti.End; ++i)
                        list.Add(Doc.Sheets[i]);
                }

                return list.ToArray();
            }
        }

        public override int TokenSize
        {
            get
            {
                return 7;
            }
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.Name;
            }
        }

        public override void Read(System.IO.BinaryReader reader)
        { 
			base.Read(reader);

            this.RowIndex = (int)reader.ReadUInt16();
            this.ColumnIndex = (int)reader.ReadUInt16();
            // Two trailing bytes are skipped, matching the two zeros Write emits.
            reader.BaseStream.Position += 2;
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
			base.Write(writer);
            writer.Write((UInt16)this.RowIndex);
            writer.Write((UInt16)this.ColumnIndex);
            writer.Write((UInt16)0);
        }

        public override string ToString()
        {
            if (ColumnIndex > 0 && ColumnIndex <= Doc.FilterBlocks.Count)
                return Doc.FilterBlocks[ColumnIndex - 1].GetNameString();
            return string.Empty;
        }
    }
}
