/*
 * Error-value token of seven bytes: header, four bytes that Read skips and Write sets to zero, and
 * a 16-bit error code. It always renders as "ERR#" whatever the code.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// The class of PtgErr.
    /// </summary>
    internal class ErrorToken3 : RecordTokenBase
    {
		/// <summary>
		/// Stays -1 until Read fills it and is written as -1 if never read.
		/// </summary>
		int m_nErrorCode = -1;
        public ErrorToken3(Workbook doc)
            : base(doc)
		{
		}

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.Err;
            }
        }

        public override int TokenSize
        {
            get
            {
                return 7;
            }
        }
		
		public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            reader.BaseStream.Position += 4;
			m_nErrorCode = reader.ReadInt16();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
			base.Write(writer);
			writer.Write((int)0);
			writer.Write((Int16)m_nErrorCode);
        }

        public override string ToString()
        {
            return "ERR#";
        }
    }
}
