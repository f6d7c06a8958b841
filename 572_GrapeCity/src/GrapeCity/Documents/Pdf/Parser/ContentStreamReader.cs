/*
 * Splits a PDF content stream into operations. Next reads values with Read until a bare keyword
 * appears; that keyword becomes Operator and the values before it become Operands. A "BI" keyword
 * hands off to ReadInlineImage, which collects the image dictionary up to "ID" and uses SkipEI to
 * find where the image data ends. When inline images are parsed, it decodes those bytes into a
 * PdfInlineImage, reported as the sole operand of an "EI" operator. The operand list is a single
 * instance cleared by every Next and Reset, so callers must copy what they keep before advancing.
 */
using GrapeCity.Documents.Pdf.Filters;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Graphics.Images;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using System.Collections.Generic;
using System.IO;

namespace GrapeCity.Documents.Pdf.Parser
{
  internal class ContentStreamReader : PdfStreamReaderBase, IContentStreamEnumerator
  {
    /// <summary>
    /// Wraps a bare keyword so callers of Read can tell operators and the ID marker apart from
    /// every other value it returns.
    /// </summary>
    public class Ident
    {
      public readonly string Value;
      public Ident( string value ) => Value = value;
    }

    private GcPdfDocument _doc;
    private IList<object> _operands;
    private string _operator;
    private bool _parseInlineImages;
    private ResourceDictionary _resourceDictionary;
    public ContentStreamReader(
      GcPdfDocument doc,
      Stream stream,
      bool parseInlineImages = false,
      ResourceDictionary resourceDictionary = null ) : base( stream )
    {
      _doc = doc;
      _parseInlineImages = parseInlineImages;
      _resourceDictionary = resourceDictionary;
      _operands = new List<object>();
    }

    /// <summary>
    /// Scans forward byte by byte for "EI" followed by whitespace or end of stream, and in text
    /// mode also preceded by whitespace. prevByte1..3 hold the three bytes before the current one.
    /// A candidate counts only once the next 10 bytes, starting with its trailing delimiter, are
    /// all CR, LF or 0x20–0x7F. Any other byte drops the candidate and scanning goes on, so "EI"
    /// bytes inside binary data are passed over. Reaching the end of data with no candidate throws.
    /// </summary>
    private void SkipEI( bool textContent )
    {
      int prevByte1 = -1, prevByte2 = -1, prevByte3 = -1;
      long textFilterEndPos = -1;
      int textFilterEndB = -1;
      int endIWaitCount = -1;

      while( true )
      {
        m_LastChar = Stream.ReadByte();

        if( !textContent || m_LastChar == -1 || prevByte1 == 0x0020 || prevByte1 == 0x000D ||
          prevByte1 == 0x000A || prevByte1 == 0x0009 )
        {
          if( prevByte2 == 0x0045 && prevByte3 == 0x0049 )
          {
            if( m_LastChar == -1 || m_LastChar == 0x0020 || m_LastChar == 0x000D || m_LastChar == 0x000A || m_LastChar == 0x0009 )
            {
              // Position is already past the delimiter byte, so seeking here later resumes right
              // after "EI" and its delimiter, with m_LastChar restored to that delimiter.
              textFilterEndPos = Stream.Position;
              textFilterEndB = m_LastChar;
              endIWaitCount = 10;
            }
          }
        }

        prevByte1 = prevByte2;
        prevByte2 = prevByte3;
        prevByte3 = m_LastChar;

        if( endIWaitCount == 0 )
        {
          // We hit a text-filter ending sequence, so backup to the "EI" position and return
          // so that the PDF parser can read past the "EI" text.
          m_LastChar = textFilterEndB;
          Stream.Seek( textFilterEndPos, SeekOrigin.Begin );
          return;
        }

        if( endIWaitCount > 0 )
        {
          // An "EI" followed by fewer than 10 bytes before the end of data is still accepted as
          // the terminator.
          if( m_LastChar < 0 )
          {
            // We hit the end of the stream while calculating the current text filter, so backup
            // to the "EI" position and return so that the PDF parser can read past the "EI" text.
            m_LastChar = textFilterEndB;
            Stream.Seek( textFilterEndPos, SeekOrigin.Begin );
            return;
          }

          if( m_LastChar != 0x000A && m_LastChar != 0x000D )
          {
            // PDF spec demands that text data may only contain these three bytes and bytes
            // ranging from 0x20 to 0x7F.
            if( m_LastChar < (int)'\u0020' || m_LastChar > (int)'\u007F' )
              endIWaitCount = -1;
            else
              --endIWaitCount;
          }
          else
            --endIWaitCount;
        }
        else if( m_LastChar < 0 )
          break;
      }

      throw new PdfParserException( Strings.Parser_InvalidInlineImage, Stream.Position );
    }
    /// <summary>
    /// Builds the image dictionary from name/value pairs until the "ID" keyword. Any other keyword,
    /// or a key that is not a name, throws.
    /// </summary>
    private void ReadInlineImage()
    {
      PdfDict pdfDict = new PdfDict();
      while( true )
      {
        object obj = Read();
        if( obj is Ident ident )
        {
          if( ident.Value != "ID" )
            throw new PdfParserException( Strings.Parser_InvalidInlineImage, Stream.Position );
          else
            break;
        }
        else
        {
          if( !PdfUtil.TryAsName( obj, out string key ) )
            throw new PdfParserException( Strings.Parser_InvalidInlineImage, Stream.Position );
          obj = Read();
          pdfDict.Add( key , obj );
        }
      }

      // The abbreviated key F is consulted only when Filter is absent. Only the first filter in
      // the chain decides whether the data is scanned as text.
      if( !pdfDict.TryGetNameArray( "Filter", out string[] fs, true ) )
        pdfDict.TryGetNameArray( "F", out fs, true );

      bool textContent = false;
      if( fs != null && fs.Length != 0 )
      {
        var str = fs[0];
        textContent = DecodeFilterBase.IsTextFilter( str );
      }

      long pos = Stream.Position;
      SkipEI( textContent );
      if( _parseInlineImages )
      {
        // The length passed below drops the three bytes "E", "I" and the delimiter that SkipEI
        // read past the data; for example, pos 100 and end 130 give 27 bytes.
        long end = Stream.Position;
        Stream.Seek( pos, SeekOrigin.Begin );
        PdfInlineImage pdfInlineImage = new PdfInlineImage( Doc );
        if( !pdfInlineImage.Read( pdfDict, Stream, end - pos - 3L, _resourceDictionary ) )
          throw new PdfParserException( Strings.Parser_InvalidInlineImage, Stream.Position );

        // Puts the stream back after "EI" because reading the image may have moved it.
        Stream.Position = end;
        _operands.Add( pdfInlineImage );
      }
      // The operator is "EI" whether or not the image was decoded; without decoding, no image
      // operand is added.
      _operator = "EI";
    }

    public bool ParseInlineImages => _parseInlineImages;

    public string Operator => _operator;
    public IList<object> Operands => _operands;

    public override GcPdfDocument Doc => _doc;

    /// <summary>
    /// Parses one value. Unlike the document reader, it reads numbers without looking for
    /// references, returns null when a comment runs to the end of data, and returns any
    /// unrecognized keyword as an Ident instead of logging it.
    /// </summary>
    public override object Read()
    {
      if( SkipWhiteSpaceChars() < 0 )
        throw new PdfParserException( Strings.Parser_PdfObjectExpected, Stream.Position );

      if( m_LastChar == '%' && SkipComment() < 0 )
        return null;

      if( m_LastChar == '/' )
        return ReadName();
      if( m_LastChar == '(' )
        return ReadString();
      if( m_LastChar == '[' )
        return ReadArray();
      if( m_LastChar == '<' )
      {
        m_LastChar = Stream.ReadByte();
        if( m_LastChar < 0 )
          throw new PdfParserException( Strings.Parser_HexStringOrDictionaryExpected, Stream.Position );
        if( m_LastChar == '<' )
          return ReadDict();
        return ReadHexString();
      }
      if( m_LastChar == '.' || m_LastChar == '-' || m_LastChar == '+' || ( m_LastChar >= '0' && m_LastChar <= '9' ) )
        return ReadNumber( false );

      string ident = ReadIdent();
      switch( ident )
      {
        case "true":
          return true;
        case "false":
          return false;
        case "null":
          return PdfNull.Instance;
        default:
          return new Ident( ident );
      }
    }

    public void Reset()
    {
      _operands.Clear();
      _operator = null;
      Seek( 0L, SeekOrigin.Begin );
    }

    /// <summary>
    /// Returns false, with operator and operands cleared, once only whitespace remains. Otherwise
    /// it stops at the first keyword, so each call yields one operation.
    /// </summary>
    public bool Next()
    {
      _operands.Clear();
      while( true )
      {
        if( SkipWhiteSpaceChars() < 0 )
        {
          _operands.Clear();
          _operator = null;
          return false;
        }
        object obj = Read();
        if( obj is Ident ident )
        {
          if( ident.Value == "BI" )
          {
            ReadInlineImage();
            break;
          }
          _operator = ident.Value;
          break;
        }
        _operands.Add( obj );
      }

      return true;
    }
    bool IContentStreamEnumerator.Next() => Next();
    string IContentStreamEnumerator.Operator => _operator;
    IList<object> IContentStreamEnumerator.Operands => _operands;
  }
}
