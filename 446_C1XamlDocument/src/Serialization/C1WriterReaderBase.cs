using System.ComponentModel;

namespace C1.Xaml.Document.Serialization
{
  /// <summary>
  /// Provides a common base class for the <see cref="C1WriterBase"/> and <see cref="C1ReaderBase"/>.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class C1WriterReaderBase : System.IDisposable
  {
    internal const string c_RefAttrName = "ref";                // Reference mark attribute name
    internal const string c_NullAttrName = "null";              // Null value mark attribute name
    internal const string c_TypeAttrName = "type";              // Object type mark attribute name
    internal const string c_SysAttrName = "sys";                // Type mark for predefined types

    internal const string c_sysString = "string";
    internal const string c_sysInteger = "int";
    internal const string c_sysEnum = "enum";
    internal const string c_sysDouble = "double";
    internal const string c_sysFloat = "float";
    internal const string c_sysColor = "color";
    internal const string c_sysImage = "image";
    internal const string c_sysDateTime = "datetime";
    internal const string c_sysBoolean = "bool";
    // A point as a collection item (the polygon's points, Shapes.cs).
    internal const string c_sysPoint = "point";

    // The elements of a dictionary's entries (C1WriterBase.WriteDictionary, C1ReaderBase.ReadDictionary).
    internal const string c_DictionaryItem = "Item";
    internal const string c_DictionaryKey = "Key";
    internal const string c_DictionaryValue = "Value";

    internal const string c_True = "true";
    internal const string c_False = "false";

    C1Serializer _serializer;
    /// <summary>
    /// Initializes a new instance of the <see cref="C1WriterReaderBase"/> class.
    /// </summary>
    /// <param name="serializer">The serializer this object uses.</param>
    public C1WriterReaderBase(C1Serializer serializer)
    {
      _serializer = serializer;
    }

    /// <summary>
    /// Gets the serializer.
    /// </summary>
    public C1Serializer Serializer { get { return _serializer; } }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public virtual void Dispose() { }
  }
}
