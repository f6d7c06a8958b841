/*
 * Generic base that turns raw parsed values (references, indirect objects or direct values) into
 * model objects of type TBase; subclasses supply TryParse for values of type TValue. Both Parse
 * overloads first ask the parser for an object already built under the same object ID, so each
 * indirect object is built once and shared. Otherwise they mark the ID as being parsed, call
 * TryParse, store the result with the parser and call Loaded on it. Each call is bracketed by
 * BeginParseValue and EndOperation on the optional parser log, and type mismatches are logged as
 * warnings and yield null instead of throwing.
 */
using GrapeCity.Documents.Pdf.AcroForms;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Parser
{
  internal abstract class PdfObjParser<TBase, TValue> where TBase : class, IPdfIndirectSerializableObject
  {
    /// <summary>
    /// Casts an already built object to the requested type. When the request could be a widget
    /// annotation and the object is a Field with widgets, the field's first widget is returned
    /// instead. Otherwise a mismatch logs a warning and yields null.
    /// </summary>
    private TResult checkParsedObject<TResult>( PdfParser parser, PdfObjID objID, object v ) where TResult : class, TBase
    {
      if( typeof( TResult ).IsAssignableFrom( typeof( WidgetAnnotation ) ) )
      {
        if( v is Field f )
        {
          if( f.Widgets.Count > 0 )
            return (TResult)(object)f.Widgets[0];
        }
      }

      if( v is TResult r )
        return r;

      GcPdfDocument.ParserLog?.AddItem( new LogEntry( LogEntrySeverity.Warning,
       string.Format( Strings.Parser_InvalidTypeOfReferencedObject, objID, v.GetType(), typeof( TResult ) ) ) );
      return null;
    }

    /// <summary>
    /// Checks that a raw value fits TValue, and logs the value's type against TBase when it does
    /// not.
    /// </summary>
    private bool checkValue( object v, out TValue typedValue )
    {
      if( typeof( TValue ).IsAssignableFrom( v.GetType() ) )
      {
        typedValue = (TValue)v;
        return true;
      }
      GcPdfDocument.ParserLog?.AddItem( new LogEntry( LogEntrySeverity.Warning, string.Format( Strings.Parser_InvalidValue, v.GetType().FullName, typeof( TBase ).FullName ) ) );
      typedValue = default( TValue );
      return false;
    }

    protected abstract bool TryParse( PdfParser parser, TValue value, out TBase obj );

    public TResult Parse<TResult>( PdfParser parser, object value ) where TResult : class, TBase
    {
      GcPdfDocument.ParserLog?.BeginParseValue( typeof( TBase ), value );

      TResult result = null;
      // A reference whose target object cannot be fetched leaves the result null without a log
      // entry.
      if( value is PdfRef refObject )
      {
        var po = parser.GetParsedObject( refObject.RefID );
        if( po != null )
          result = checkParsedObject<TResult>( parser, refObject.RefID, po );
        else if( refObject.TryGetReferencedObj( out PdfObject referencedObject ) )
          result = ProcessValueObject( referencedObject );
      }
      else if( value is PdfObject po )
      {
        var parsedObj = parser.GetParsedObject( po.ObjID );
        if( parsedObj != null )
          result = checkParsedObject<TResult>( parser, po.ObjID, parsedObj );
        else
          result = ProcessValueObject( po );
      }
      else
      {
        // Direct values carry no object ID, so they are parsed on every call and never stored with
        // the parser.
        if( checkValue( value, out TValue typedValue ) )
        {
          if( TryParse( parser, typedValue, out TBase obj ) )
          {
            obj.Loaded( parser.Doc );
            result = obj as TResult;
            if( result == null )
            {
              GcPdfDocument.ParserLog?.AddItem( new LogEntry( LogEntrySeverity.Warning, string.Format( Strings.Parser_InvalidTypeOfConvertedObject, value, obj.GetType(), typeof( TResult ) ) ) );
            }
          }
          else
          {
            GcPdfDocument.ParserLog?.AddItem( new LogEntryInvalidValueType( value, typeof( TBase ) ) );
            result = null;
          }
        }
      }
      GcPdfDocument.ParserLog?.EndOperation();
      return result;

      // Dictionaries, arrays and streams go to TryParse as the indirect objects themselves; other
      // objects go as their unwrapped values.
      TResult ProcessValueObject( PdfObject po )
      {
        object pov = po is PdfStreamObject || po is PdfDictObject || po is PdfArrayObject ? po : po.GetValue();
        if( !checkValue( pov, out TValue typedValue ) )
          return null;
        // The object is already being parsed higher up the call chain, and parsing it again would
        // recurse without end, so this overload returns null.
        if( parser.GetObjectParsing( po.ObjID ) )
        {
          GcPdfDocument.ParserLog?.AddItem( new LogEntry( LogEntrySeverity.Warning, string.Format( "Circular reference to object [{0}].", po.ObjID ) ) );
          return null;
        }

        // The ID is marked before TryParse so nested references back to this object are caught.
        // The mark is cleared only on failure; after success, later calls find the stored object
        // first.
        parser.SetObjectParsing( po.ObjID, true );
        if( TryParse( parser, typedValue, out TBase obj ) )
        {
          parser.SetParsedObject( po.ObjID, obj );
          obj.Loaded( parser.Doc );
          return checkParsedObject<TResult>( parser, po.ObjID, obj );
        }
        else
        {
          parser.SetObjectParsing( po.ObjID, false );
          GcPdfDocument.ParserLog?.AddItem( new LogEntryInvalidValueType( pov, typeof( TBase ) ) );
          return null;
        }
      }
    }

    /// <summary>
    /// Does the same lookup as the returning overload but delivers the result through
    /// setParsedValueMethod. The setter is called exactly once on every path except a circular
    /// reference, where it is registered with the parser instead.
    /// </summary>
    public void Parse<TResult>( PdfParser parser, object value, PdfParser.SetReferenceDelegate setParsedValueMethod ) where TResult : class, TBase
    {
      GcPdfDocument.ParserLog?.BeginParseValue( typeof( TBase ), value );

      if( value is PdfRef refObject )
      {
        var obj = parser.GetParsedObject( refObject.RefID );
        if( obj != null )
          setParsedValueMethod( checkParsedObject<TResult>( parser, refObject.RefID, obj ) );
        else
        {
          if( refObject.TryGetReferencedObj( out PdfObject referencedObject ) )
            ProcessValueObject( referencedObject );
          else
            setParsedValueMethod( null );
        }
      }
      else if( value is PdfObject po )
      {
        var obj = parser.GetParsedObject( po.ObjID );
        if( obj != null )
          setParsedValueMethod( checkParsedObject<TResult>( parser, po.ObjID, obj ) );
        else
          ProcessValueObject( po );
      }
      else
      {
        if( !checkValue( value, out TValue typedValue ) )
          setParsedValueMethod( null );
        else
        {
          if( TryParse( parser, typedValue, out TBase obj ) )
          {
            obj.Loaded( parser.Doc );
            TResult newValue = obj as TResult;
            if( newValue == null )
            {
              GcPdfDocument.ParserLog?.AddItem( new LogEntry( LogEntrySeverity.Warning, string.Format( Strings.Parser_InvalidTypeOfConvertedObject, value, obj.GetType(), typeof( TResult ) ) ) );
            }

            setParsedValueMethod( newValue );
          }
          else
          {
            GcPdfDocument.ParserLog?.AddItem( new LogEntryInvalidValueType( value, typeof( TBase ) ) );
            setParsedValueMethod( null );
          }
        }
      }
      GcPdfDocument.ParserLog?.EndOperation();
      return;

      void ProcessValueObject( PdfObject po )
      {
        object pov = po is PdfStreamObject || po is PdfDictObject || po is PdfArrayObject ? po : po.GetValue();
        if( !checkValue( pov, out TValue typedValue ) )
        {
          setParsedValueMethod( null );
          return;
        }
        if( parser.GetObjectParsing( po.ObjID ) )
        {
          parser.RegisterObjectReference( po.ObjID, setParsedValueMethod );
          return;
        }

        parser.SetObjectParsing( po.ObjID, true );
        if( TryParse( parser, typedValue, out TBase obj ) )
        {
          parser.SetParsedObject( po.ObjID, obj );
          obj.Loaded( parser.Doc );
          setParsedValueMethod( checkParsedObject<TResult>( parser, po.ObjID, obj ) );
        }
        else
        {
          parser.SetObjectParsing( po.ObjID, false );
          setParsedValueMethod( null );
          GcPdfDocument.ParserLog?.AddItem( new LogEntryInvalidValueType( pov, typeof( TBase ) ) );
        }
      }
    }
  }

}
