/*
 * Carries a memory-area operand as an identifier, a 4-byte field and the 16-bit length of the
 * expression that follows, 7 bytes in all. ToString yields nothing.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents an array of cells that does not exist anywhere in the file ptg.
	/// </summary>
	internal class MemoryAreaToken : OperandToken
	{
        private int _refLength;
        private int _expressionLength;

        public MemoryAreaToken(C1XLBook book)
            : base(book)
        {
			this.ParamClass = ParamClassType.Value;
        }



		public int ExpressionLength
		{
			get
			{
				return _expressionLength;
			}
			set
			{
				_expressionLength = value;
			}
		}

        public override int Length
        {
			get
			{
				return 7;
			}
        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.MemArea;
            }
        }


        public override void Read(BinaryReader br)
		{
			base.Read (br);
            // The 4-byte field is kept only so that it can be written back unchanged.
            _refLength = br.ReadInt32();
			this.ExpressionLength = br.ReadInt16 ();
        }


        public override void Write(BinaryWriter bw)
        {
			// The identifier is written directly instead of through base.Write, and the same two
			// fields follow in read order.
			bw.Write (this.RealIdentifier);
            bw.Write(_refLength);
			bw.Write ((short) this.ExpressionLength);
        }


		public override string ToString()
		{
			return String.Empty;
		}
	}
}
