/*
 * Refers to a name in the book's external-name list through a 1-based name index, together with an
 * index into the book's external-sheet list. Read and Write use a 7-byte record, and ToString
 * looks the name up. Sheets expands the external-sheet entry into the book's sheets.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents a defined name or defined constant in an external document ptg.
	/// </summary>
	internal class ExternalNameToken : Operand3dToken
	{
        int _isheet;
        int _iname;

        public ExternalNameToken(C1XLBook book)
            : base(book)
        {
            this.ParamClass = ParamClassType.Ref;
            this.SheetIndex = -1;
            this.NameIndex = -1;
        }

        public ExternalNameToken(C1XLBook book, int isheet, int iname)
            : this(book)
        {
            this.SheetIndex = isheet;
            // The name index is stored 1-based, so iname 0 becomes 1, and ToString subtracts the
            // one again.
            this.NameIndex = iname + 1;
        }

		public int SheetIndex
		{
			get
			{
				return this._isheet;
			}
			set
			{
				this._isheet = value;
			}
		}


		public int NameIndex
		{
			get
			{
				return this._iname;
			}
			set
			{
				this._iname = value;
			}
		}


		public XLSheet[] Sheets
		{ get
			{
				System.Collections.Generic.List<XLSheet> list = new System.Collections.Generic.List<XLSheet>();
				if( this.SheetIndex >= 0 && this.SheetIndex < this.Book._extSheets.Count )
				{
					BiffExtSheet externalSheet = Book._extSheets[ this.SheetIndex ];
					// FirstIndex and LastIndex are both inclusive. A sheet index outside the
					// external-sheet list gives an empty array.
					for (int index = externalSheet.FirstIndex; index <= externalSheet.LastIndex; index++) 
					{
						list.Add(Book.Sheets[index]);
					}
				}
				return list.ToArray ();
			}
		}

        public override int Length
        {
			get
			{
				// The record is the identifier byte, the sheet index, the name index and a
				// two-byte reserved field that Write fills with zero.
				return 7;
			}
        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.NameX;
            }
        }


        public override void Read(BinaryReader br)
		{
			base.Read (br);
			SheetIndex = br.ReadUInt16 ();
			NameIndex = br.ReadUInt16 ();
			br.BaseStream.Position += 2;
		}

        public override void Write(BinaryWriter bw)
        {
			base.Write (bw);
			bw.Write ((UInt16) this.SheetIndex);
			bw.Write ((UInt16) this.NameIndex);
			bw.Write ((UInt16) 0);
		}


		public override string ToString()
		{
			// A name index of 0 or one past the end of the list, including the -1 default, gives
			// an empty string.
			if (this.NameIndex > 0 && this.NameIndex <= this.Book._extNames.Count)
				return Book._extNames[ this.NameIndex - 1 ].Name;
			else 
				return String.Empty;
		}
    }
}
