/*
 * Adds the indirect-object syntax of a PDF file to the base stream reader: numbers that may start
 * an "n g R" reference, "n g obj" headers, and wrapping a read value in a typed PdfObject.
 * ReadPdfObject ties these together. When a dictionary is followed by "stream", it returns a
 * stream object holding the offset where the data begins. Unlike the content-stream reader, Read
 * logs an unknown keyword and returns null for it, and throws when a comment runs to the end of
 * data.
 */
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using System.IO;

namespace GrapeCity.Documents.Pdf.Parser
{
  internal abstract class PdfDocStreamReaderBase : PdfStreamReaderBase
  {
    protected bool m_DecryptStrings;
    protected PdfObjID _readObjID;

    public PdfDocStreamReaderBase( Stream stream ) : base( stream )
    {
    }

    /// <summary>
    /// Reads a digit-led token, and any dot makes it a number parsed from the collected text. For
    /// an integer it looks ahead: a second integer followed by "R" forms a reference, so "12 0 R"
    /// gives object 12, generation 0. In "[1 2 3]" the 2 is not followed by R, so the stream
    /// rewinds to the 2 and 1 is returned alone.
    /// </summary>
    private object ReadNumberOrRef()
    {
      m_Cache.Clear();
      m_Cache.Append( (char)m_LastChar );
      bool isInt = m_LastChar != '.';
      while( true )
      {
        m_LastChar = Stream.ReadByte();
        if( m_LastChar == '.' )
        {
          isInt = false;
          m_Cache.Append( '.' );
        }
        else if( m_LastChar >= '0' && m_LastChar <= '9' )
          m_Cache.Append( (char)m_LastChar );
        else
          break;
      }

      if( !isInt )
        return ParseNumber( m_Cache.ToString() );

      int v1 = ParseInt( m_Cache.ToString() );
      SkipWhiteSpaceChars();

      if( m_LastChar < 0 || m_LastChar < '0' || m_LastChar > '9' )
        return v1;

      // Offset of the second number's first digit, which has already been read.
      long pos = Stream.Position - 1;
      m_Cache.Clear();
      while( m_LastChar >= '0' && m_LastChar <= '9' )
      {
        m_Cache.Append( (char)m_LastChar );
        m_LastChar = Stream.ReadByte();
      }
      SkipWhiteSpaceChars();
      if( m_LastChar == 'R' )
      {
        int v2 = ParseInt( m_Cache.ToString() );
        PdfRef pdfRef = new PdfRef( new PdfObjID( v1, v2 ), Doc );
        // Consumes the byte after "R" so m_LastChar holds the next character.
        m_LastChar = Stream.ReadByte();
        return pdfRef;
      }
      Seek( pos );
      return v1;
    }

    /// <summary>
    /// Maps a scalar, string, name, reference or array to its object wrapper. Dictionaries and
    /// anything else give null, which ReadPdfObject takes to mean a dictionary. A plain string is a
    /// name here, since literal strings arrive as PdfString.
    /// </summary>
    protected PdfObject ValueToPdfObject( object value, PdfObjID objID )
    {
      if( value is int intValue )
        return new PdfIntObject( objID, intValue );
      if( value is float floatValue )
        return new PdfFloatObject( objID, floatValue );
      if( value is bool boolValue )
        return new PdfBoolObject( objID, boolValue );
      if( value is PdfNull )
        return new PdfNullObject( objID );
      if( value is PdfString stringValue )
        return new PdfStringObject( objID, stringValue );
      if( value is string nameValue )
        return new PdfNameObject( objID, nameValue );
      if( value is PdfRef refValue )
        return new PdfRefObject( objID, refValue );
      if( value is PdfArray arrayValue )
        return new PdfArrayObject( objID, arrayValue );
      return null;
    }
    /// <summary>
    /// Consumes up to three tokens and does not rewind on failure, so a false result leaves the
    /// stream past whatever was read.
    /// </summary>
    protected bool ReadObjectHeader( out PdfObjID objID )
    {
      objID = default( PdfObjID );
      string s = ReadIdentEx();
      if( !TryParseInt( s, out objID.ObjID ) ) return false;
      s = ReadIdentEx();
      if( !TryParseInt( s, out objID.Gen ) ) return false;
      s = ReadIdentEx();
      if( s != "obj" ) return false;
      return true;
    }
    protected PdfObject ReadPdfObject()
    {
      if( !ReadObjectHeader( out _readObjID ) )
      {
        return null;
      }
      object value = Read();
      if( value == null )
        return null;
      PdfObject ret = ValueToPdfObject( value, _readObjID );
      if( ret != null ) return ret;

      // it's PdfDictObject, maybe a PdfStreamObject
      PdfDict dict = (PdfDict)value;
      // The keyword read here is consumed either way, so a following "endobj" is used up when the
      // object is a plain dictionary.
      if( ReadIdentEx() != "stream" ) return new PdfDictObject( _readObjID, dict );

      while( m_LastChar == ' ' ) m_LastChar = Stream.ReadByte();
      // Stream data starts after LF or CR LF, with spaces before the line end skipped. After a
      // lone CR the data starts at the byte just read, hence Position - 1. Any other byte throws.
      if( m_LastChar == 10 ) return new PdfStreamObject( Doc, Stream.Position, _readObjID, dict );
      else if( m_LastChar != 13 ) throw new PdfParserException( Strings.Parser_InvalidStreamObject, Stream.Position );
      else
      {
        m_LastChar = Stream.ReadByte();
        if( m_LastChar < 0 ) throw new PdfParserException( Strings.Parser_InvalidStreamObject, Stream.Position );
        else if( m_LastChar == 10 ) return new PdfStreamObject( Doc, Stream.Position, _readObjID, dict );
        else return new PdfStreamObject( Doc, Stream.Position - 1, _readObjID, dict );
      }
    }

    /// <summary>
    /// Returns null at end of data, including when a comment runs to the end.
    /// </summary>
    public string ReadIdentEx()
    {
      if( SkipWhiteSpaceChars() < 0 )
        return null;

      if( m_LastChar == '%' && SkipComment() < 0 )
        return null;

      return ReadIdent();
    }
    public override object Read()
    {
      if( SkipWhiteSpaceChars() < 0 )
        throw new PdfParserException( Strings.Parser_PdfObjectExpected, Stream.Position );

      if( m_LastChar == '%' && SkipComment() < 0 )
        throw new PdfParserException( Strings.Parser_PdfObjectExpected, Stream.Position );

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
      // Signed or dot-led numbers cannot begin a reference, so they skip the look-ahead.
      if( m_LastChar == '.' || m_LastChar == '-' || m_LastChar == '+' )
        return ReadNumber( true );
      if( m_LastChar >= '0' && m_LastChar <= '9' )
        return ReadNumberOrRef();

      string ident = ReadIdent();
      if( string.IsNullOrEmpty( ident ) )
        throw new PdfParserException( Strings.Parser_PdfObjectExpected, Stream.Position );

      switch( ident )
      {
        case "true":
          return true;
        case "false":
          return false;
        /* Not in the PDF Spec, however, this construct is sometimes found in PDF documents,
         * so supports this unspecified adende to prevent loss of semantics when readiung and writing back. */
        case "undefined":
          return PdfNull.Instance;
        case "null":
          return PdfNull.Instance;
      }

      GcPdfDocument.ParserLog?.AddItem( new Log.LogEntry( Log.LogEntrySeverity.Warning, string.Format( "Unknown ident [{0}] when parsing dictionary.", ident ) ) );
      return PdfNull.Instance;
    }
  }
}
