/*
 * Parses an FDF file in passes. It reads the header version, then loads consecutive indirect
 * objects into Objects, keyed by object number. Next it replaces references held directly in those
 * dictionaries and arrays with the values they point to, and looks for a trailer after the last
 * object. The trailer's Root selects CatalogObject; failing that, the first object whose Type is
 * Catalog is used, and finding none throws. Doc is null, so references created while reading are
 * not tied to a document.
 */
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using System;
using System.Collections.Generic;
using System.IO;

namespace GrapeCity.Documents.Pdf.Parser
{
  internal class FdfParserException : PdfParserException
  {
    public FdfParserException( string message, long streamPosition ) : base( message, streamPosition )
    {
    }
    public FdfParserException( string message, Exception innerException, long streamPosition ) : base( message, innerException, streamPosition )
    {
    }
  }

  internal class FdfParser : PdfDocStreamReaderBase
  {
    public string Version;
    public IPdfDictHolder CatalogObject;
    public readonly Dictionary<int, PdfObject> Objects = new Dictionary<int, PdfObject>();

    public FdfParser( Stream stream ) : base( stream )
    {
    }

    /// <summary>
    /// Follows chains of reference objects to a concrete value. A missing object returns null, and
    /// the visited set ends cycles: 1 pointing to 2 pointing back to 1 returns null.
    /// </summary>
    private object GetActualValue( int objId )
    {
      var visited = new HashSet<int>();
      while( visited.Add( objId ) )
      {
        if( !Objects.TryGetValue( objId, out PdfObject po ) )
          return null;

        if( po is PdfRefObject refObject )
          objId = refObject.Value.RefID.ObjID;
        else
          return po.GetValue();
      }
      return null;
    }

    public void Parse()
    {
      Version = null;
      Seek( 0L );

      string line = ReadIdent();
      // Version is the text after the five-character "%FDF-" prefix.
      if( line.StartsWith( "%FDF-" ) )
        Version = line.Substring( 5 );

      SkipWhiteSpaceChars();
      SkipComment();

      /* Fheader stuff aside, an FDF file is pretty simple. The entire body consists of a single object,
       * an FDF dictionary (typically an FDF Catalog object) that contains the data to be transmitted, 
       * followed by the trailer.
      */

      long objectsOffset;
      // Reading stops at the first spot that is not an object header; objectsOffset keeps that
      // spot for the trailer search and for the error position. A repeated object number makes
      // Dictionary.Add throw.
      while( true )
      {
        objectsOffset = Position;
        PdfObject po = ReadPdfObject();
        if( po == null )
          break;
        Objects.Add( po.ObjID.ObjID, po );
      }

      // Only values stored directly in a dictionary or array are resolved; references nested
      // deeper stay as references.
      foreach( PdfObject po in Objects.Values )
      {
        if( po is PdfDictObject dict )
        {
          foreach( string key in dict.Value.Keys )
          {
            if( dict.Value[key] is PdfRef r )
              dict.Value[key] = GetActualValue( r.RefID.ObjID );
          }
        }
        else if( po is PdfArrayObject arrayObject )
        {
          for( int i = 0; i < arrayObject.Value.Count; i++ )
          {
            if( arrayObject.Value[i] is PdfRef r )
              arrayObject.Value[i] = GetActualValue( r.RefID.ObjID );
          }
        }
      }

      // find the trailer
      Seek( objectsOffset );

      PdfDict trailerDict = null;

      // Skips keywords until "trailer". End of data leaves trailerDict null, as does a trailer not
      // followed by a dictionary.
      while( true )
      {
        string ident = ReadIdentEx();
        if( !string.IsNullOrEmpty( ident ) )
        {
          if( ident != "trailer" )
            continue;
          trailerDict = Read() as PdfDict;
        }
        break;
      }

      // read the FDF Catalog object.
      if( trailerDict != null && trailerDict.TryGetRef( "Root", out PdfRef rootRef ) )
        CatalogObject = GetActualValue( rootRef.RefID.ObjID ) as IPdfDictHolder;

      if( CatalogObject == null )
      {
        foreach( PdfObject po in Objects.Values )
        {
          var type = po is IPdfDictHolder dp ? dp.GetName( "Type", null ) : null;
          if( type == "Catalog" )
          {
            CatalogObject = (IPdfDictHolder)po;
            break;
          }
        }
      }

      if( CatalogObject == null )
        throw new FdfParserException( Strings.FdfParser_NoCatalogObject, objectsOffset );
    }

    public override GcPdfDocument Doc => null;
  }
}
