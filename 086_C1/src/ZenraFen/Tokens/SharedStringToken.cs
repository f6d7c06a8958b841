/*
 * Defined-name token of five bytes: header, a 16-bit name index and two zero bytes. The index is
 * one-based into the workbook's DefinedNames list. ToString renders the name, quoted when needed,
 * or nothing when the index is out of range.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// The class of the defined name token.
    /// </summary>
    internal class SharedStringToken : RecordTokenBase
    {
        int m_index;

        /// <summary>
        /// Defaults to index -1 with the reference class; that index renders as empty text and is
        /// written as 0xFFFF.
        /// </summary>
        public SharedStringToken(Workbook doc)
            : this(doc, -1, ParamClass.Reference)
        {
        }

        public SharedStringToken(Workbook doc, int index)
            : this(doc, index, ParamClass.Reference)
        {
        }

        public SharedStringToken(Workbook doc, int index, ParamClass paType)
            : base(doc)
        {
            this.StringIndex = index;
            this.SetArrayType(paType);
        }

        public int StringIndex
        {
            get
            {
                return m_index;
            }
            set
            {
                m_index = value;
            }
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.NameX;
            }
        }

        public override int TokenSize
        {
            get
            {
                return 5;
            }
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);

            this.StringIndex = (int)reader.ReadUInt16();
            // The two trailing bytes are skipped, and Write emits them as zeros.
            reader.BaseStream.Position += 2;
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write((UInt16)this.StringIndex);
            writer.Write((UInt16)0);
        }

        public override string ToString()
        {
            // Index 1 names the first entry, so 0, negative values and values above the count
            // yield an empty string.
            if (m_index > 0 && m_index <= Doc.DefinedNames.Count)
                return CellRange4.QuoteIfNeeded(Doc.DefinedNames[m_index - 1].Name);
            return string.Empty;
        }
    }
}
