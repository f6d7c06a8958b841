/*
 * Converts between a BIFF FONT record and a System.Drawing.Font. Loading decodes the record fields
 * and builds a drawing font, falling back to simpler styles and then to Arial when construction
 * throws. A font can also be built from a Font and a Color. Saving recomputes most record fields
 * from the drawing font before writing, keeping Escapement and Reserved as they were.
 */
using System.Drawing;

namespace C1.ZenraFen
{
	internal class FontInfo
	{
		/// <summary>
		/// Styles tried in this order when the requested style combination cannot be created for
		/// the named font.
		/// </summary>
		private static FontStyle[] fallbackStyles= new FontStyle[]{ FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold|FontStyle.Italic };

		/// <summary>
		/// Height is in twentieths of a point, so 200 means 10 pt.
		/// </summary>
		internal short	Height; // height
		internal short	StyleFlags; // options
		internal short	colorIndex; // color
		internal short	Weight; // weight (100...1000)
		internal short	Escapement; // superscript or subscript
		internal byte	Underline; // underlining
		internal byte	Family; // font family
		internal byte	Charset; // character set
		internal byte	Reserved;
		internal string	Name;
		internal System.Drawing.Font drawingFont;

		internal FontInfo(BiffReader A_0)
		{
			Height = A_0.ReadInt16();
			StyleFlags = A_0.ReadInt16();
			colorIndex = A_0.ReadInt16();
			Weight = A_0.ReadInt16();
			Escapement = A_0.ReadInt16();
			Underline = A_0.ReadByte();
			Family = A_0.ReadByte();
			Charset = A_0.ReadByte();
			Reserved = A_0.ReadByte();
			Name = A_0.ReadLongString( true );

			// The style comes from the option bits (1 bold, 2 italic, 4 underline, 8 strikeout),
			// and is also made bold by a weight of 700 or more and underlined by any non-zero
			// underline type.
			FontStyle fontStyle=0;
			if ( ( StyleFlags & 0x01 ) != 0 )
			{
				fontStyle |= FontStyle.Bold;
			}
			if ( ( StyleFlags & 0x02 ) != 0 )
			{
				fontStyle |= FontStyle.Italic;
			}
			if ( ( StyleFlags & 0x04 ) != 0 )
			{
				fontStyle |= FontStyle.Underline;
			}
			if ( ( StyleFlags & 0x08 ) != 0 )
			{
				fontStyle |= FontStyle.Strikeout;
			}

			if ( Weight >= 700 )
			{
				fontStyle |= FontStyle.Bold;
			}

			if ( Underline != 0 )
			{
				fontStyle |= FontStyle.Underline;
			}

			// A zero or negative size would make the Font constructor throw, so it is raised to
			// 0.1 pt.
			float height=((float)Height)/20f;
			if ( height <= 0f )
			{
				height = 0.1f;
			}
			try
			{
				drawingFont=new System.Drawing.Font( Name, height, fontStyle, System.Drawing.GraphicsUnit.Point, Charset );
			}
			catch
			{
				// If the full style combination fails, each fallback style is tried with the same
				// name and size, and the first that succeeds is kept.
				foreach ( FontStyle fstyle in fallbackStyles )
				{
					try
					{
						drawingFont=new System.Drawing.Font( Name, height, fstyle, System.Drawing.GraphicsUnit.Point, Charset );
						break;
					}
					catch{}
				}
			}

			// Last resort, used when every earlier attempt threw.
			if ( drawingFont == null )
			{
				drawingFont=new System.Drawing.Font( "Arial", height, fontStyle, System.Drawing.GraphicsUnit.Point, Charset );
			}
		}

		/// <summary>
		/// Built from code, so only the drawing font and the palette index from
		/// XlStyle.ColorToIndex are set; WriteFontRecord fills in the other record fields.
		/// </summary>
		internal FontInfo(  System.Drawing.Font A_0, System.Drawing.Color A_1 )
		{
			drawingFont=A_0;
			colorIndex=XlStyle.ColorToIndex( A_1 );
		}

		internal void WriteFontRecord( BiffWriter A_0 )
		{
			// Size * 20 converts points back to twentieths, e.g. 11 pt gives 220. The style bits
			// and the 700/400 weight mirror the decoding in the reading constructor.
			Height = (short)(drawingFont.Size*20);
			int optMask=0x00;
			if ( drawingFont.Bold ) optMask |= 0x01;
			if ( drawingFont.Italic ) optMask |= 0x02;
			if ( drawingFont.Underline ) optMask |= 0x04;
			if ( drawingFont.Strikeout ) optMask |= 0x08;
			StyleFlags = (short)optMask;
			Weight = (short)(drawingFont.Bold ? 700 : 400);
			Underline = (byte)(drawingFont.Underline ? 1 : 0);
			Family = 0x00;
			Charset = drawingFont.GdiCharSet;
			Name = drawingFont.Name;

			A_0.BeginRecord( C1.ZenraFen.ColorIndex.Font );
			A_0.WriteInt16( Height );
			A_0.WriteInt16( StyleFlags );
			A_0.WriteInt16( colorIndex );
			A_0.WriteInt16( Weight );
			A_0.WriteInt16( Escapement );
			A_0.WriteByte( Underline );
			A_0.WriteByte( Family );
			A_0.WriteByte( Charset );
			A_0.WriteByte( Reserved );
			// Vertical fonts are written with an "@" before the name.
			if ( drawingFont.GdiVerticalFont )
			{
				A_0.WriteUnicodeString( "@"+Name );
			}
			else
			{
				A_0.WriteUnicodeString( Name );
			}
			A_0.EndRecord();
		}

		internal System.Drawing.Font DrawingFont
		{
			get
			{
				return drawingFont;
			}
		}

		internal int ColorIndex
		{
			get
			{
				return colorIndex;
			}
		}
	}
}
