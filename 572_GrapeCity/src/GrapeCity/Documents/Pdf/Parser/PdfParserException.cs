/*
 * Exception types raised while parsing. PdfParserException records the stream offset where reading
 * failed. The other three format the offending dictionary key or array index, the value and the
 * expected type into a localized message, and keep each as a property.
 */
using GrapeCity.Documents.Pdf.Localization;

namespace GrapeCity.Documents.Pdf.Parser
{
  internal class PdfParserException : PdfException
  {
    /// <summary>
    /// Byte offset in the source stream, stored exactly as the caller passes it.
    /// </summary>
    private long _streamPosition;

    public PdfParserException( string message, long streamPosition) : this(message, null, streamPosition)
    {
    }

    public PdfParserException( string message, System.Exception innerException, 
      long streamPosition ) : base( message, innerException )
    {
      _streamPosition = streamPosition;
    }

    public long StreamPosition => _streamPosition;
  }

  internal class PdfNoDictValueException : PdfException
  {
    private string _key;
    /// <summary>
    /// The key is formatted into the message before it is stored.
    /// </summary>
    public PdfNoDictValueException( string key ) : base( 
      string.Format( Strings.Parser_NoDictValue, key ) )
    {
      _key = key;
    }

    public string Key => _key;
  }

  internal class PdfInvalidDictValueTypeException : PdfException
  {
    private string _key;
    private object _value;
    private string _expectedType;
    /// <summary>
    /// The value goes through PdfUtil.FormatValue for the message but is stored unchanged.
    /// </summary>
    public PdfInvalidDictValueTypeException( string key, object value,
      string expectedType ) : base( string.Format( Strings.Parser_InvalidDictValueType, key, Util.PdfUtil.FormatValue( value ), expectedType ) )
    {
      _key = key;
      _value = value;
      _expectedType = expectedType;
    }

    public string Key => _key;
    public object Value => _value;
    public string ExpectedType => _expectedType;
  }

  internal class PdfInvalidArrayValueTypeException : PdfException
  {
    private int _index;
    private object _value;
    private string _expectedType;

    public PdfInvalidArrayValueTypeException( int index, object value,
      string expectedType ) : base( string.Format( Strings.Parser_InvalidArrayValueType, index, Util.PdfUtil.FormatValue( value ), expectedType ) )
    {
      _index = index;
      _value = value;
      _expectedType = expectedType;
    }

    /// <summary>
    /// A Type is reported by its full name, so both constructors store ExpectedType as a string.
    /// </summary>
    public PdfInvalidArrayValueTypeException( int index, object value,
      System.Type expectedType ) : this(index, value, expectedType.FullName)
    {
    }

    public int Index => _index;
    public object Value => _value;
    public string ExpectedType => _expectedType;
  }

}
