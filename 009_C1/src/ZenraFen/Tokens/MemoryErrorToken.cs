/*
 * Carries an error memory operand whose expression length is read from the two bytes after four
 * skipped ones. It prints as ERR#.
 */
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents an error function ptg that cannot be parsed.
	/// </summary>
	internal class MemoryErrorToken : OperandToken
	{
        private int _length;

        public MemoryErrorToken(C1XLBook book)
            : base(book)
        {
            // -1 is written as the length if nothing was read.
            this._length = -1;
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
                return TokenType.MemErr;
            }
        }


        public override void Read(BinaryReader br)
		{
			base.Read (br);
			// The four bytes skipped here are written back as zero.
			br.BaseStream.Position += 4;

			this._length = br.ReadInt16 ();
		}

        public override void Write(BinaryWriter bw)
        {
			base.Write (bw);
			
            bw.Write((int) 0);
			bw.Write ((short) this._length);
		}


		public override string ToString()
		{
			return "ERR#";
		}
	}
}
