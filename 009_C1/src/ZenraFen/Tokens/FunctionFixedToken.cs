/*
 * Encodes a call to a function with a fixed argument count. The record is an identifier byte and a
 * 16-bit function index, the 3 bytes that Length reports.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents an unprintable fixed argument-count function ptg.
	/// </summary>
	internal class FunctionFixedToken : FunctionToken
	{
		public FunctionFixedToken(C1XLBook book)
            : base(book)
        {

        }

        public FunctionFixedToken(C1XLBook book, string name)
            : base(book)
        {
            this.Index = LookupIndex(name);
            // An unknown name or an empty item leaves ParamClass at its inherited default instead
            // of the function's return class.
            if (this.Index != FuncItemType.UNKNOWN)
            {
                FuncItem item = GetItem(this.Index);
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
				return 3;
			}
		}

        public override TokenType Identifier
        {
            get
            {
                return TokenType.Func;
            }
        }

        public override void Read(BinaryReader br)
		{
			base.Read (br);
			this.Index = (FuncItemType) br.ReadInt16();
		}

        public override void Write(BinaryWriter bw)
        {
			base.Write (bw);
			bw.Write((Int16) this.Index);
		}
    }
}
