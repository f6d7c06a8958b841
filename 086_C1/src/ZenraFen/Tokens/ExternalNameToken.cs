/*
 * Memory-area token of seven bytes: header, a 32-bit value kept in m_subExpressionLength, and a
 * 16-bit value exposed as NameIndex. It contributes no text to a rendered formula.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// The class of PtgMemArea.
    /// </summary>
    internal class ExternalNameToken : RecordTokenBase
    {
        int m_subExpressionLength = 0;
        int m_cce = 0;

        public ExternalNameToken(Workbook doc)
            : base(doc)
		{
			SetArrayType(ParamClass.Value);
		}

        public int NameIndex
        {
            get
            {
                return m_cce;
            }
            set
            {
                m_cce = value;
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
                return TokenKind.MemArea;
            }
        }

		public override void Read(System.IO.BinaryReader reader)
        {
			base.Read(reader);
            m_subExpressionLength = reader.ReadInt32();
            // NameIndex is backed by m_cce, so reading sets it directly.
            m_cce = reader.ReadInt16();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
			// The header byte is written from ArrayType here rather than through base.Write. The
			// 32-bit and 16-bit values follow in the order Read consumes them.
			writer.Write(ArrayType);
            writer.Write(m_subExpressionLength);
            writer.Write((Int16)m_cce);
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
