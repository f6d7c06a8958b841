/*
 * Encodes a function call that carries its own argument count. The record is the identifier, one
 * argument-count byte and a 16-bit function index, 4 bytes in all, and NumArguments reports the
 * stored count.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents a printable min-max argument-count function. This is
	/// mainly intended for functions with variable arguments, such as SUM or MAX.
	/// </summary>
	internal class FunctionVariableToken : FunctionToken
	{
        private int _args;

		public FunctionVariableToken(C1XLBook book)
            : base(book)
        {

        }

        public FunctionVariableToken(C1XLBook book, string name, int args)
            : base(book)
        {
            // The count is written as a single byte, so it must stay within 0 to 255.
            this._args = args;
            this.Index = LookupIndex(name);
            if (this.Index != FuncItemType.UNKNOWN)
            {
                FuncItem item = GetItem(this.Index);
                // The function's return class is used.
                if (!item.IsEmpty)
                {
                    ParamClass = item.ReturnClass;
                }
            }
        }

		public override int Length
		{
			get
			{
                return 4;
			}
		}

        public override int NumArguments
        {
            get
            {
                return this._args;
            }
        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.FuncVar;
            }
        }

        /// <summary>
        /// The read order must match Write: the count byte comes first, then the function index.
        /// </summary>
        public override void Read(BinaryReader br)
		{
			base.Read (br);
			this._args = br.ReadByte ();
			this.Index = (FuncItemType) br.ReadInt16 ();
		}

        public override void Write(BinaryWriter bw)
		{
			base.Write (bw);
			bw.Write ((byte)this._args);
			bw.Write ((Int16) this.Index);
		}
    }
}
