/*
 * Turns the symbol text into a code sequence that is always 23 values long, and draws each code as
 * three bars of differing vertical extent. OnConvertCode fills gc, and CalculateAutoModuleSize,
 * OnCalculateSize and OnRender all read it, so it must run before them. CalculateAutoModuleSize
 * sets InnerModuleSize, which the size and render steps use for bar width, spacing and height.
 * CHARMAP turns each input character into one or two code values, and CODEMAP turns each code
 * value into the three bar kinds that OnRender draws.
 */
using System;
using Windows.Foundation;
using Windows.UI;

namespace C1.BarCode
{
	internal class InnerYubin : InnerBarCodeBase
	{
		/// <summary>
		/// Val2 marker meaning the character yields only Val1, so OnConvertCode writes one code
		/// instead of two.
		/// </summary>
		const byte ND = 255;

		/// <summary>
		/// Filler code appended after the characters until there are 20 data codes; it also counts
		/// toward the checksum sum.
		/// </summary>
		const byte CODE_CC4     = 14;

		/// <summary>
		/// Each entry holds three bar kinds that OnRender draws left to right. The entry index is
		/// the code value stored in gc, so every value OnConvertCode emits (0 to 20) must have an
		/// entry here.
		/// </summary>
		struct CODEMAP
		{
			public static CODEMAP[] Datas = new CODEMAP[]{
                                       new CODEMAP( 1, 4, 4 ),
                                       new CODEMAP( 1, 1, 4 ),
                                       new CODEMAP( 1, 3, 2 ),
                                       new CODEMAP( 3, 1, 2 ),
                                       new CODEMAP( 1, 2, 3 ),
                                       new CODEMAP( 1, 4, 1 ),
                                       new CODEMAP( 3, 2, 1 ),
                                       new CODEMAP( 2, 1, 3 ),
                                       new CODEMAP( 2, 3, 1 ),
                                       new CODEMAP( 4, 1, 1 ),
                                       new CODEMAP( 4, 1, 4 ),
                                       new CODEMAP( 3, 2, 4 ),
                                       new CODEMAP( 3, 4, 2 ),
                                       new CODEMAP( 2, 3, 4 ),
                                       new CODEMAP( 4, 3, 2 ),
                                       new CODEMAP( 2, 4, 3 ),
                                       new CODEMAP( 4, 2, 3 ),
                                       new CODEMAP( 4, 4, 1 ),
                                       new CODEMAP( 1, 1, 1 ),
                                       new CODEMAP( 0, 1, 3 ),
                                       new CODEMAP( 3, 1, 0 )
		                               };
			public byte[] Maps;

			public CODEMAP( byte b1, byte b2, byte b3 )
			{
				this.Maps = new byte[3];
				this.Maps[0] = b1;
				this.Maps[1] = b2;
				this.Maps[2] = b3;
			}
		};

		/// <summary>
		/// Character-to-code table that OnConvertCode searches linearly; the '\0' entry ends the
		/// search, so any new entry must go before it. Digits, '-' and the characters U+00C1 to
		/// U+00C8 give one code; A to Z give two, a first code from 11 to 13 and a second from 0 to
		/// 9.
		/// </summary>
		struct CHARMAP
		{
			public static CHARMAP[] Datas = new CHARMAP[] {
				new CHARMAP( '0', 0,  255 ),
				new CHARMAP( '1', 1,  255 ),
				new CHARMAP( '2', 2,  255 ),
				new CHARMAP( '3', 3,  255 ),
				new CHARMAP( '4', 4,  255 ),
				new CHARMAP( '5', 5,  255 ),
				new CHARMAP( '6', 6,  255 ),
				new CHARMAP( '7', 7,  255 ),
				new CHARMAP( '8', 8,  255 ),
				new CHARMAP( '9', 9,  255 ),
				new CHARMAP( '-', 10 ,255 ),
				new CHARMAP( '\u00C1', 11 ,255 ), 
				new CHARMAP( '\u00C2', 12 ,255 ), 
				new CHARMAP( '\u00C3', 13 ,255 ), 
				new CHARMAP( '\u00C4', 14 ,255 ), 
				new CHARMAP( '\u00C5', 15 ,255 ), 
				new CHARMAP( '\u00C6', 16 ,255 ), 
				new CHARMAP( '\u00C7', 17 ,255 ), 
				new CHARMAP( '\u00C8', 18 ,255 ), 
				new CHARMAP( 'A', 11, 0 ),
				new CHARMAP( 'B', 11, 1 ),
				new CHARMAP( 'C', 11, 2 ),
				new CHARMAP( 'D', 11, 3 ),
				new CHARMAP( 'E', 11, 4 ),
				new CHARMAP( 'F', 11, 5 ),
				new CHARMAP( 'G', 11, 6 ),
				new CHARMAP( 'H', 11, 7 ),
				new CHARMAP( 'I', 11, 8 ),
				new CHARMAP( 'J', 11, 9 ),
				new CHARMAP( 'K', 12, 0 ),
				new CHARMAP( 'L', 12, 1 ),
				new CHARMAP( 'M', 12, 2 ),
				new CHARMAP( 'N', 12, 3 ),
				new CHARMAP( 'O', 12, 4 ),
				new CHARMAP( 'P', 12, 5 ),
				new CHARMAP( 'Q', 12, 6 ),
				new CHARMAP( 'R', 12, 7 ),
				new CHARMAP( 'S', 12, 8 ),
				new CHARMAP( 'T', 12, 9 ),
				new CHARMAP( 'U', 13, 0 ),
				new CHARMAP( 'V', 13, 1 ),
				new CHARMAP( 'W', 13, 2 ),
				new CHARMAP( 'X', 13, 3 ),
				new CHARMAP( 'Y', 13, 4 ),
				new CHARMAP( 'Z', 13, 5 ),
				new CHARMAP( '\0', 0, 0 )
		                                     };
			public char Char;
			public byte Val1;
			public byte Val2;

			public CHARMAP( char ch, byte val1, byte val2 )
			{
				this.Char = ch;
				this.Val1 = val1;
				this.Val2 = val2;
			}
		};
		#region Overrides

		/// <summary>
		/// Builds gc as the start code 19, exactly 20 data codes, one check code and the stop code
		/// 20. For example "A1" gives 19, 11, 0, 1, then seventeen 14s; the data codes sum to 250,
		/// 250 % 19 = 3, so the check code is 16 and gc ends with 16, 20.
		/// </summary>
		protected override void OnConvertCode()
		{
			base.OnConvertCode();
			// Input over 20 characters is rejected outright; input of up to 20 characters can
			// still exceed 20 codes when letters take two each, which the truncation below
			// handles.
			if( m_Symbol.Length > 20 )
			{
				throw new BarCodeException( BarCodeException.EnumErrorCode.TooBigValue );
			}
			byte[] codeStrBuf = new byte[24];
			int i = 0, index;
			int pos = 0;
			// Index 0 holds the start code and is left out of the checksum, which sums indices 1
			// to 20 only.
			codeStrBuf[pos++] = 19;
			for( i = 0; i < m_Symbol.Length; i++ )
			{
				// Stops at the match or at the '\0' sentinel; an input '\0' also stops at the
				// sentinel and is rejected.
				for( index = 0; CHARMAP.Datas[index].Char != 0 && CHARMAP.Datas[index].Char != m_Symbol[i]; index++ )
				{
				}
				if( CHARMAP.Datas[index].Char == 0 )
				{
					throw new BarCodeException( BarCodeException.EnumErrorCode.BadValue );
				}
				codeStrBuf[pos++] = CHARMAP.Datas[index].Val1;
				if( CHARMAP.Datas[index].Val2 != ND )
					codeStrBuf[pos++] = CHARMAP.Datas[index].Val2;
				// Once more than 20 data codes are written (pos 22), the remaining characters are
				// ignored.
				if( pos > 21 )
					break;
			}
			// Pads short input with CODE_CC4 up to 20 data codes; input that already fills 20
			// codes adds none.
			while( pos < 21 )
				codeStrBuf[pos++] = CODE_CC4;
			// Puts the check code at index 21, overwriting the second code of a letter that
			// spilled past 20 data codes.
			pos = 21;
			int check = 0;
			for( i = 1; i < pos; i++ )
				check += codeStrBuf[i];
			// Chooses the value that makes the sum plus the check a multiple of 19, e.g. a sum of
			// 250 gives 19 - 3 = 16. When the remainder is already 0, check keeps the full sum and
			// the % 19 below reduces it to 0.
			if( check % 19 != 0 )
				check = 19 - check % 19;
			codeStrBuf[pos++] = (byte)( check % 19 );
			// Stop code; gc ends up exactly 23 codes long.
			codeStrBuf[pos++] = 20;
			gc = new byte[pos];
			Array.Copy( codeStrBuf, gc, pos );
		}


		/// <summary>
		/// Starts InnerModuleSize at 470, runs ConvertModuleSize when a DPI is set, then fits it to
		/// ClipSize.Width if one is given. w counts 50 units per code plus 10 per gap between
		/// codes, so with 23 codes w = 1370 and moduleSize = width * 10 / 1370.
		/// </summary>
		protected override void CalculateAutoModuleSize()
		{
			double w;
			double moduleSize;

			int total = gc.Length;

			w = total * 50 + ( total - 1 ) * 10;
			w += 0.0;

			this.InnerModuleSize = 470;

			if( this.DpiX != -1 )
				this.ConvertModuleSize();

			// Cliped Size
			if( this.ClipSize.Width == 0 )
			{
				moduleSize = this.InnerModuleSize;
			}
			else
			{
                double width = this.ClipSize.Width;
                if (width < 0) {
                    width = 0;
                }
                moduleSize = width * 10 / w;
				// The clip width can only enlarge the module size; a narrow or negative clip
				// leaves the value from above unchanged.
				this.InnerModuleSize = moduleSize < this.InnerModuleSize ? this.InnerModuleSize : moduleSize;
			}
		}

        protected override Size OnCalculateSize()
		{
            double h;
            int count = gc.Length;
            // The width works out to (6 * count - 5) modules, which is 133 modules for the 23
            // codes from OnConvertCode.
            m_DataWidth = ( count ) * 3 * this.InnerModuleSize + ( ( count ) * 3 - 1 ) * this.InnerModuleSize - 4 * this.InnerModuleSize;
            double w = m_DataWidth;

			// Height is six modules; when a DPI is set it is scaled by DpiY / DpiX to account for
			// differing horizontal and vertical resolution.
			if( this.DpiX != -1 )
			{
				h = this.InnerModuleSize * this.DpiY * 6 / this.DpiX;
			}
			else
			{
				h = this.InnerModuleSize * 6;
			}
			// Both dimensions are truncated toward zero by the int casts.
			return new Size( (int)( w ), (int)( h ) );
			
		}


	    /// <summary>
	    /// Each bar is CalcBarRatio(InnerModuleSize) wide, and x advances two modules per bar. The
	    /// height is split into thirds: kind 1 spans thirds 0 to 3, kind 2 spans 0 to 2, kind 3
	    /// spans 1 to 3 and kind 4 spans 1 to 2.
	    /// </summary>
	    protected override void OnRender(IDrawingDevice dc, Color fillColor)
		{
			int count = gc.Length;
			int i, j;
			byte[] mapStr;
			double bheight = m_RealSize.Height / 3;
			double x = 0;
			for( i = 0; i < count; i++ )
			{
				mapStr = CODEMAP.Datas[gc[i]].Maps;
				for( j = 0; j < 3; j++ )
				{
					// Kind 0 matches no case, so it draws nothing and leaves x unchanged; the
					// start and stop codes each contain one.
					switch( mapStr[j] )
					{
						case 1:
							this.DrawBar( dc, fillColor, x, 0, x + this.CalcBarRatio( this.InnerModuleSize ), bheight * 3 );
							x += this.InnerModuleSize * 2;
							break;
						case 2:
							this.DrawBar( dc, fillColor, x, 0, x + this.CalcBarRatio( this.InnerModuleSize ), bheight * 2 );
							x += this.InnerModuleSize * 2;
							break;
						case 3:
							this.DrawBar( dc, fillColor, x, bheight, x + this.CalcBarRatio( this.InnerModuleSize ), bheight * 3 );
							x += this.InnerModuleSize * 2;
							break;
						case 4:
							this.DrawBar( dc, fillColor, x, bheight, x + this.CalcBarRatio( this.InnerModuleSize ), bheight * 2 );
							x += this.InnerModuleSize * 2;
							break;
					}
				}
			}
		}

		#endregion Overrides
	}
}
