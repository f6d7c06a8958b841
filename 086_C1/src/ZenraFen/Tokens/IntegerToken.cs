/*
 * Token carrying a 16-bit value after the header byte, three bytes in all. It uses the Value
 * parameter class, reports its kind as Paren, and adds no text to a rendered formula.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// A token carrying a 16-bit value.
    /// </summary>
    internal class IntegerToken : RecordTokenBase
    {
        int m_value;

        public IntegerToken(Workbook doc)
            : this(doc, 0)
        {
        }

        public IntegerToken(Workbook doc, int value)
            : base(doc)
        {
			SetArrayType(ParamClass.Value);
            m_value = value;
        }

        public int Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        public override int TokenSize
        {
            get
            {
                return 3;
            }
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.Paren;
            }
        }

		public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            // The 16-bit word is sign-extended, so 0xFFFF comes back as -1.
            m_value = reader.ReadInt16();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
			writer.Write(ArrayType);
            // Values outside the Int16 range wrap in this cast; for example, 40000 is written as
            // -25536.
            writer.Write((Int16)m_value);
        }

        public override string ToString()
        {
            return string.Empty;
		}
	}
}
