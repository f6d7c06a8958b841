/*
 * Carries a memory-function operand as an identifier byte and the 16-bit length of the
 * sub-expression that follows, 3 bytes in all. It prints as nothing and has the Value class.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents an array of cells that does not exist anywhere in the file ptg.
	/// </summary>
	internal class MemoryFunctionToken : OperandToken
	{
        private int _expLength;

        public MemoryFunctionToken(C1XLBook book)
            : this(book, 0)
        {
        }

        public MemoryFunctionToken(C1XLBook book, int length)
            : base(book)
        {
            this.ParamClass = ParamClassType.Value;
            // The parameterless constructor passes 0, so a new token claims an empty
            // sub-expression until ExpressionLength is set.
            this._expLength = length;
        }

		public int ExpressionLength
		{
			get
			{
				return _expLength;
			}
			set
			{
				_expLength = value;
			}
		}

        public override int Length
        {
			get
			{
				return 3;
			}
        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.MemFunc;
            }
        }


        public override void Read(BinaryReader br)
		{
			base.Read (br);
			_expLength = br.ReadInt16();
        }

        public override void Write(BinaryWriter bw)
        {
			bw.Write (this.RealIdentifier);
			bw.Write ((short) this._expLength);
        }


		public override string ToString()
		{
			return String.Empty;
		}
	}
}
