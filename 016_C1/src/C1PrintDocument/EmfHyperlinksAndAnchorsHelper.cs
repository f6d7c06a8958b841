/*
 * Turns text and bytes taken from EMF records into hyperlink and anchor objects. It copies
 * unmanaged record data into a managed reader and decodes UTF-16 strings. Tag strings prefixed
 * "%PDFLink|" or "%PDFName|" are parsed, and a hyperlink can also be deserialized from its
 * serialized form. The FindNth methods share a caller-held index, so repeated calls hand out
 * successive matches.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using C1.C1PrintDocument.Util;
using C1.Util.Xml.Serialization;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Helper class for enumerating EMF-file and getting its hyperlinks and anchors
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public partial class EmfHyperlinksAndAnchorsHelper
	{

		/// <summary>
		/// The bytes are copied into a fresh array, so the reader does not depend on the unmanaged
		/// memory afterwards; a size of zero gives an empty reader.
		/// </summary>
		public static BinaryReader CreateBinaryReader( IntPtr data, int dataSize ) {
			byte[] dataBytes = new byte[dataSize];
			if( dataSize > 0 )
				Marshal.Copy( data, dataBytes, 0, dataSize );
			return new BinaryReader( new MemoryStream( dataBytes, 0, dataSize ) );
		}

		/// <summary>
		/// stringLen counts UTF-16 characters, so 4 characters read 8 bytes starting offsetInData
		/// bytes past dataPtr.
		/// </summary>
		public unsafe static string ReadString( IntPtr dataPtr, int offsetInData, int stringLen ) {
			byte* dataBase = (byte*)dataPtr.ToPointer();

			BinaryReader br = CreateBinaryReader( ( IntPtr )( dataBase + offsetInData ), stringLen * 2 );
			return System.Text.Encoding.Unicode.GetString( br.ReadBytes( stringLen * 2 ) );

		}

		/// <summary>
		/// The second '|'-separated field is the target: "%PDFLink|#top" keeps "#top" as an
		/// in-document link, while any other text becomes a file target.
		/// </summary>
		public static C1EmfHyperlink CreateEmfHyperlinkFromLinkTag( string hyperlinkTag ) {
			if( !hyperlinkTag.StartsWith( "%PDFLink|" ) ) {
				return null;
			}
			string[] fields = hyperlinkTag.Split( new char[] { '|' } );

			if( fields.Length < 1 ) {
				return null;
			}
			if( fields[1].StartsWith( "#" ) ) {
				return new C1EmfHyperlink( fields[1] );
			}
			else {
				return new C1EmfHyperlink( new C1LinkTargetFile( fields[1] ) );
			}
		}

		public static C1EmfHyperlink CreateEmfHyperlinkFromBeginTag( string hyperlinkTag ) {
			Serializer ser = new Serializer();
			return ( C1EmfHyperlink )ser.Deserialize( hyperlinkTag, typeof( C1EmfHyperlink ) );
		}
		/// <summary>
		/// The name is everything after the 9-character prefix, so "%PDFName|sec1" yields "sec1";
		/// other tags return null.
		/// </summary>
		public static C1EmfAnchor CreateEmfAnchorFromTag( string tag ) {
			if( tag.StartsWith( "%PDFName|" ) ) {
				C1EmfAnchor result = new C1EmfAnchor();
				result.Name = tag.Substring( 9 );
				return result;
			}
			else
				return null;
		}

		/// <summary>
		/// Counts only hyperlinks and skips other items. On a match tagIndex is advanced, so for
		/// [H, A, H] an index of 1 returns the second H and leaves 2; when nothing matches it
		/// returns null and tagIndex is unchanged.
		/// </summary>
		internal static C1EmfHyperlink FindNthHyperlink( IEnumerable hyperlinks, ref int tagIndex ) {
			int cnt = 0;
			foreach( object obj in hyperlinks ) {
				if( obj is C1EmfHyperlink ) {
					if( cnt == tagIndex ) {
						tagIndex++;
						return ( C1EmfHyperlink )obj;
					}
					else
						cnt++;
				}
			}
			return null;
		}

		/// <summary>
		/// Same walk as FindNthHyperlink, but counting only anchors.
		/// </summary>
		internal static C1EmfAnchor FindNthAnchor( IEnumerable hyperlinks, ref int tagIndex ) {
			int cnt = 0;
			foreach( object obj in hyperlinks ) {
				if( obj is C1EmfAnchor ) {
					if( cnt == tagIndex ) {
						tagIndex++;
						return ( C1EmfAnchor )obj;
					}
					else
						cnt++;
				}
			}
			return null;
		}

	}
}
