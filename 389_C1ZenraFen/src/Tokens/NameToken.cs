using System;
using System.IO;

#if WINDOWS_UWP
namespace C1.Xaml.Excel.Tokens
#else
namespace C1.ZenraFen.Tokens
#endif
{
    /// <summary>
    /// Operand that refers to a defined name by its 1-based position in the book's named ranges.
    /// </summary>
    internal class NameToken : OperandToken
    {
        private int _index;

        public NameToken(C1XLBook book)
            : this(book, -1, ParamClassType.Ref)
        {
        }

        public NameToken(C1XLBook book, int index)
            : this(book, index, ParamClassType.Ref)
        {
        }

        public NameToken(C1XLBook book, int index, ParamClassType classType)
            : base(book)
        {
            Index = index;
            ParamClass = classType;
        }

        public int Index
        {
            get
            {
                // With a book attached, the index is clamped to the range 1..Count. For example, 0
                // reads as 1 and 9 with 5 names reads as 5.
                if (Book != null)
                {
                    return Math.Max(1, Math.Min(_index, Book.NamedRanges.Count));
                }
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Name; }
        }

        public override int Length
        {
            get { return 5; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            // Assigning through the setter stores the raw file value; clamping happens only when
            // the value is read.
            Index = br.ReadUInt16();
            br.BaseStream.Position += 2; //reserved
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write((UInt16)Index);
            bw.Write((UInt16)0); //reserved
        }

        public override string ToString()
        {
            // The index is 1-based, hence the - 1.
            return XLCellRange.GetName(Book.NamedRanges[Index - 1].Name);
        }
    }
}
