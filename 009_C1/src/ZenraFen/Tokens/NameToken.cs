/*
 * Refers to an entry of the book's NamedRanges by a 1-based index. After the identifier it is read
 * and written as a 16-bit index plus two reserved zero bytes. ToString returns the entry's name
 * through XLCellRange.GetName.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents a defined name or defined constant ptg.
	/// </summary>
	internal class NameToken : OperandToken
	{
        int _index;
        public NameToken(C1XLBook book)
            : this(book, -1, (ParamClassType)1)
        {

        }

        public NameToken(C1XLBook book, int index)
            : this(book, index, (ParamClassType)1)
        {

        }

        public NameToken(C1XLBook book, int index, ParamClassType classType)
            : base(book)
        {
            this.Index = index;
            this.ParamClass = classType;
        }



        public int Index
		{
			get
			{
                if (Book != null)
                {
                    // Clamps the index into 1 to NamedRanges.Count. With 4 names, a stored 10
                    // reads as 4 and a stored -1 or 0 reads as 1. With no names it still reads 1.
                    return Math.Max(1, Math.Min(this._index, Book.NamedRanges.Count));
                }
                return this._index;
			}		
			set
			{
                this._index = value;
			}
		}

        public override TokenType Identifier
        {
            get
            {
                return TokenType.Name;
            }
        }


        public override int Length
        {
			get
			{
                return 5;
			}
		}


        public override void Read(BinaryReader br)
		{
			base.Read (br);
			this.Index = br.ReadUInt16();
			br.BaseStream.Position += 2;
		}


        public override void Write(BinaryWriter bw)
        {
			base.Write (bw);
			bw.Write ((UInt16) this.Index);
			bw.Write ((UInt16) 0 );
		}


		public override string ToString()
		{
			// Index is 1-based, hence the minus one.
			C1XLDefinedName definedName = Book.NamedRanges[Index - 1];
			return XLCellRange.GetName(definedName.Name);
		}
    }
}
