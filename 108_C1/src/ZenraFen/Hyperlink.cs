/*
 * Represents a hyperlink attached to a cell range and reads or writes its HLink record body.
 * Reading takes the four range bounds and then ReadAddress, which turns the link data into one
 * address string. That string is a UNC path, or a URL or file name chosen by the moniker GUID,
 * plus any "#" sub-address. Writing puts the bounds back and appends link data built from Address,
 * with GetFlags and IsAbsoluteUrl deciding which parts apply. String lengths are bounded by
 * ClampToRecord, so reads stay inside the current record.
 */
using System;
using System.Text;

namespace C1.ZenraFen
{
	/// <summary>
	/// Implementation of hyperlinks.
	/// </summary>
	internal partial class Hyperlink
	{
		internal int	FirstRow=0;
		internal int	FirstColumn=0;
		internal int	LastRow=0;
		internal int	LastColumn=0;
		internal string	Address=null;

		static byte[] hyperlinkGuid;

		static byte[] fileMonikerGuid;

		static byte[] urlMonikerGuid;

		/// <summary>
		/// Link covering a single cell, as created by Cell.WriteCell from the cell's Text.
		/// </summary>
		internal Hyperlink( int A_0, int A_1, string A_2 )
		{
			FirstRow = LastRow = A_0;
			FirstColumn = LastColumn = A_1;
			Address = A_2;
		}

		internal Hyperlink( BiffReader A_0 )
		{
			ReadFrom( A_0 );
		}

		internal void ReadFrom( BiffReader A_0 )
		{
			FirstRow = A_0.ReadUInt16();
			LastRow = A_0.ReadUInt16();
			FirstColumn = A_0.ReadUInt16();
			LastColumn = A_0.ReadUInt16();
			Address = Hyperlink.ReadAddress( A_0 );
		}

		/// <summary>
		/// Reads the link data in stream order: a GUID, a length field, the option flags, optional
		/// location and display strings, then either a UNC path or a moniker block, and finally the
		/// sub-address. Only the target and the sub-address form the returned string.
		/// </summary>
		internal static string ReadAddress( BiffReader A_0 )
		{
			string sres=String.Empty;			
			byte[] sGuid=A_0.ReadBytes( hyperlinkGuid.Length );
			int fragmentLength=A_0.ReadInt32();
			Hyperlink.HyperlinkFlags opts=(Hyperlink.HyperlinkFlags)A_0.ReadInt32();
			string strTitle=String.Empty;
			// HasLocation is two bits, 0x04 and 0x10, and both must be set for this test to pass.
			if ( (opts & Hyperlink.HyperlinkFlags.HasLocation) == Hyperlink.HyperlinkFlags.HasLocation )
			{
				strTitle=ReadChars( A_0, A_0.ReadInt32(), true );
			}
			string strTarget=String.Empty;
			if ( (opts & Hyperlink.HyperlinkFlags.HasDisplayText) == Hyperlink.HyperlinkFlags.HasDisplayText )
			{
				strTarget=ReadChars( A_0, A_0.ReadInt32(), true );
			}
			if ( (opts & Hyperlink.HyperlinkFlags.IsUnc) == Hyperlink.HyperlinkFlags.IsUnc )
			{
				sres=ReadChars( A_0, A_0.ReadInt32(), true ); //UNC
			}
			else if ( (opts & Hyperlink.HyperlinkFlags.FileLink) == Hyperlink.HyperlinkFlags.FileLink )
			{
				sGuid=A_0.ReadBytes( 16 );
				if ( SameGuid( sGuid, urlMonikerGuid ) )
				{ //Standard
					// Up-levels: "..\" is repeated the read number of times, e.g. 2 gives
					// "..\..\".
					string up=new StringBuilder().Insert( 0, "..\\", A_0.ReadInt16() ).ToString(); // up-levels
					// The URL length is in bytes and is clamped to what remains in the record.
					int urlLength=ClampToRecord( A_0, A_0.ReadInt32(), 1 ); // URL
					byte[] arUrl=A_0.ReadBytes( urlLength );

					byte[] reserved=A_0.ReadBytes( 24 ); // reserved
					int extendedLength=A_0.ReadInt32(); // TCHAR byte length
					// A non-zero extended length means a Unicode form follows. Its byte count
					// halved gives the number of UTF-16 characters to read, and that form is used
					// instead of the ASCII one.
					if ( extendedLength > 0 )
					{
						int charByteCount=A_0.ReadInt32(); //TCHAR Character Count
						int rv=A_0.ReadInt16(); // reserved
						sres=up + ReadChars( A_0, charByteCount/2, false ); // 2 bytes for TCHAR
					}
					else
					{
						sres=up + System.Text.Encoding.ASCII.GetString( arUrl ).TrimEnd( '\0' );
					}
				}
				else if ( SameGuid( sGuid, fileMonikerGuid ) ) // we prefer to use filename instead of url
				{
					// This length is in bytes and includes a terminating null, so it is halved and
					// the last char dropped; anything after an embedded null is then cut off.
					sres=ReadChars( A_0, A_0.ReadInt32()/2, true ); //2 bytes for TCHAR + terminating null char
					sres=sres.Split( '\x0000' )[ 0 ]; // Remove possible trailing null chars set by Excel
				}
			}
			// The sub-address is appended after "#", matching GetFlags, which sets HasSubAddress
			// whenever the address contains "#".
			if ( (opts & Hyperlink.HyperlinkFlags.HasSubAddress) == Hyperlink.HyperlinkFlags.HasSubAddress )
			{
				sres+="#"+ReadChars( A_0, A_0.ReadInt32(), true ); //Location
			}
			return sres;
		}

		internal void Write( BiffWriter A_0 )
		{
			A_0.WriteUInt16( (ushort)FirstRow );
			A_0.WriteUInt16( (ushort)LastRow );
			A_0.WriteUInt16( (ushort)FirstColumn );
			A_0.WriteUInt16( (ushort)LastColumn );
			A_0.WriteBytes( BuildLinkData( Address ) );
		}
		/// <summary>
		/// Both arrays must be exactly 16 bytes long and equal byte by byte.
		/// </summary>
		static bool SameGuid( byte[] A_0, byte[] A_1 )
		{
			if ( A_0.Length != 16 || A_1.Length != 16 )
			{
				return false;
			}
			for ( int i=0; i < 16; i++ )
			{
				if ( A_0[ i ] != A_1[ i ] )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns how many units of A_2 bytes can be read, capped by the bytes left in the record;
		/// a negative request gives 0. With 10 bytes left and 2-byte units, a request for 8 returns
		/// 5.
		/// </summary>
		static int ClampToRecord( BiffReader A_0, int A_1, int A_2 )
		{
			long avail=( A_0.RecordLength - A_0.GetPosition() ) / A_2;
			if ( avail < 0 )
			{
				avail = 0;
			}
			if ( A_1 < 0 )
			{
				return 0;
			}
			return ( A_1 > avail ) ? (int)avail : A_1;
		}

		/// <summary>
		/// Reads A_1 UTF-16 code units; when A_2 is true, the last one is treated as a terminator
		/// and dropped.
		/// </summary>
		static string ReadChars( BiffReader A_0, int A_1, bool A_2 )
		{
			char[] sres=new char[ ClampToRecord( A_0, A_1, 2 ) ];
			for ( int i=0; i < sres.Length; i++ )
			{
				sres[ i ] = (char)A_0.ReadUInt16();
			}

			return new string( sres, 0, ( A_2 && sres.Length > 0 ) ? sres.Length - 1 : sres.Length );
		}

		/// <summary>
		/// Writes UTF-16 code units with an optional zero terminator, the counterpart of ReadChars.
		/// </summary>
		static void WriteChars( BiffWriter A_0, string A_1, bool A_2 )
		{
			char[] carr=A_1.ToCharArray();
			for ( int i=0; i < carr.Length; i++ )
			{
				A_0.WriteUInt16( (ushort)carr[ i ] );
			}
			if ( A_2 )
			{
				A_0.WriteUInt16( (ushort)0 );
			}
		}

		/// <summary>
		/// The check is case-insensitive: a known scheme prefix, or an ending of "/" or a web page
		/// extension, counts as absolute.
		/// </summary>
		static bool IsAbsoluteUrl( string A_0 )
		{
			if ( A_0 == null || A_0.Length==0 )
			{
				return false;
			}
			string stmp=A_0.ToLower();
			if ( stmp.StartsWith( "http:" ) || stmp.StartsWith( "https:" ) || stmp.StartsWith( "mailto:" ) || stmp.StartsWith( "ftp:" ) || stmp.StartsWith( "file:" ) )
			{
				return true;
			}
			if ( stmp.EndsWith( "/" ) || stmp.EndsWith( ".htm" ) || stmp.EndsWith( ".html" ) || stmp.EndsWith( ".asp" ) || stmp.EndsWith( ".aspx" ) )
			{
				return true;
			}
			return false;
		}

		static Hyperlink.HyperlinkFlags GetFlags( string A_0 )
		{
			if ( A_0 == null )
			{
				A_0 = String.Empty;
			}

			Hyperlink.HyperlinkFlags fvres=0;
			if ( !A_0.StartsWith( "#" ) )
			{
				fvres |= HyperlinkFlags.FileLink;
			}
			if ( A_0.StartsWith( "\\\\" ) )
			{
				fvres |= HyperlinkFlags.Absolute|HyperlinkFlags.IsUnc; //absolute and UNC
			}
			if ( A_0 != null && A_0.IndexOf( "#" ) > -1 )
			{
				fvres |= HyperlinkFlags.HasSubAddress; //location
			}
			if ( IsAbsoluteUrl( A_0 ) )
			{
				fvres |= HyperlinkFlags.Absolute; // absolute
			}
			if ( A_0.Length >= 3 && A_0[ 1 ] == ':' && A_0[ 2 ] == '\\' )
			{
				fvres |= HyperlinkFlags.Absolute; // absolute
			}
			return fvres;
		}
		[Flags]
		enum HyperlinkFlags
		{
			FileLink = 0x01,
			Absolute = 0x02,
			HasLocation = 0x14,
			HasSubAddress = 0x08,
			HasDisplayText = 0x80,
			IsUnc = 0x0100, //UNC
		}

	}

}
