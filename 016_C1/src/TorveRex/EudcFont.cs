/*
 * Builds font data for an EUDC font from a GDI+ font and the path of its font file. The
 * constructor selects a very large copy of the font into a screen device context, reads outline
 * text metrics and one advance width per character, and restores the context afterwards. When bit
 * 0 of otmfsType is clear, it also reads the whole font file and parses it for embedding and
 * subsetting. BuildEudcName gives the font its PDF name.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;

namespace C1.TorveRex
{
	internal class EudcFont : GdiFontBase
	{
		#region ** ctor
		internal EudcFont( Font font, string flnm ) : base( string.Empty )
		{
			_font = font;
			_fname = BuildEudcName();
			_otm.otmSize = 212;
			using( Graphics g = Graphics.FromHwnd( IntPtr.Zero ) )
			{
				// 72000/DpiX points always comes to 1000 device pixels (at 96 DPI, 750 points), so
				// the metrics are read on a 1000-unit em.
				float emh = 72000/g.DpiX; // em size
				Font emFont = new Font( font.Name, emh, font.Style, GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont );
				// If GDI+ swapped in another face for the scaled copy, the caller's font is
				// measured instead.
				if( font.Name != emFont.Name )
				{
					emFont.Dispose();
					emFont = font;
				}
				IntPtr hdc = g.GetHdc();
				IntPtr hf = emFont.ToHfont();
				IntPtr of = SelectObject( hdc, hf );

				// When this call fails, _widths stays unassigned.
				if( GetOutlineTextMetrics( hdc, 212, ref _otm ) != 0 )
				{
					TEXTMETRIC tm = _otm.otmTextMetrics;
					// Widths are indexed from tmFirstChar, so for 32 through 255 there are 224
					// entries.
					_widths = new int[tm.tmLastChar-tm.tmFirstChar+1];

					if( Environment.OSVersion.Platform >= PlatformID.Win32NT )
						GetCharABCWidths( hdc, tm.tmFirstChar, tm.tmLastChar, _widths );
					else
					{
						Size size = Size.Empty;
						// Without the ABC call, each character is measured on its own by its text
						// extent.
						for( int i=0; i<_widths.Length; i++ )
						{
							string s = ((char)(tm.tmFirstChar+i)).ToString();
							GetTextExtentPoint32( hdc, s, 1, ref size );
							_widths[i] = size.Width;
						}
					}
				}

				bool symbolic = (_otm.otmfsType & 1u) == 0u;

				if( symbolic )
				{
					// read ttf file
					FileStream fs = new FileStream( flnm, FileMode.Open, FileAccess.Read, FileShare.Read );
					_fontData = new byte[fs.Length];
					fs.Read( _fontData, 0, _fontData.Length );
					fs.Close();

					// parse ttf tables
					_ff = new FontParser( this );
					_ff.Embed = _ff.Subset = true;
					// _ff ends up null whenever the file cannot be used.
					if( _ff.FatalError || !_ff.IsTrueType) // fatal error occured while parsing or IsTrueType is false
						_ff = null;
				}

				// hf is deselected before it is deleted, and only then is the DC released.
				SelectObject( hdc, of );
				DeleteObject( hf );
				g.ReleaseHdc( hdc );

				// Only the scaled copy made here is disposed, never the caller's font.
				if( emFont != font )
					emFont.Dispose();
			}
		}

		#endregion

		#region ** overrides

		//override BuildEudcName
		internal override string BuildEudcName()
		{
			// For a bold italic font the result is "/", then MakeFontName's output, then
			// "-EUDC,BoldItalic".
			StringBuilder sb = new StringBuilder( "/" );
			sb.Append( MakeFontName( _font.Name ) );
			sb.Append("-EUDC");
			if( _font.Bold )
			{
				if( _font.Italic )
					sb.Append( ",BoldItalic" );
				else
					sb.Append( ",Bold" );
			}
			else if( _font.Italic )
				sb.Append( ",Italic" );
			return sb.ToString();
		}
		#endregion
	}
}
