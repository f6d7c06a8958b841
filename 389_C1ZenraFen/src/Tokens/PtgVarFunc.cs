using System;
using System.IO;

#if WINDOWS_UWP
namespace C1.Xaml.Excel.Tokens
#else
namespace C1.ZenraFen.Tokens
#endif
{
    /// <summary>
    /// Function token with a fixed argument count, so only the function index is stored after the
    /// token byte: 1 + 2 = 3 bytes.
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
            // When the name is unknown or its table entry is empty, ParamClass keeps whatever the
            // base constructor set.
            Index = LookupIndex(name);
            if (Index != FuncItemType.UNKNOWN)
            {
                FuncItem item = GetItem(Index);
                if (!item.IsEmpty)
                {
                    ParamClass = item.ReturnClass;
                }
            }
        }

        public override int Length
        {
            get { return 3; }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Func; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            // The index is stored as a signed 16-bit value and cast straight to FuncItemType; no
            // range check is made here.
            this.Index = (FuncItemType)br.ReadInt16();
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write((short)Index);
        }
    }

    /// <summary>
    /// Function token with a variable argument count: token byte, one count byte, then the 2-byte
    /// index, 4 bytes in all.
    /// </summary>
    internal class FunctionVariableToken : FunctionToken
    {
        private int _numArguments;

        public FunctionVariableToken(C1XLBook book)
            : base(book)
        { 
        }

        public FunctionVariableToken(C1XLBook book, string name, int args)
            : base(book)
        {
            _numArguments = args;
            Index = LookupIndex(name);
            if (Index != FuncItemType.UNKNOWN)
            {
                FuncItem item = GetItem(Index);
                // The function's return class is used.
                if (!item.IsEmpty)
                {
                    ParamClass = item.ReturnClass;
                }
            }
        }

        public override int Length
        {
            get { return 4; }
        }

        public override int NumArguments
        {
            get { return _numArguments; }
        }

        public override TokenType Identifier
        {
            get { return TokenType.FuncVar; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            // The count is a single byte, so Write truncates any value above 255.
            _numArguments = br.ReadByte();
            this.Index = (FuncItemType)br.ReadInt16();
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write((byte)_numArguments);
            bw.Write((short)Index);
        }
    }
}
