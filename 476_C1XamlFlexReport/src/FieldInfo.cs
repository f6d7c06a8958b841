using System;
using System.ComponentModel;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  /// <summary>
  /// Provides information about a database field.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class FieldInfo
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FieldInfo"/> class.
    /// </summary>
    /// <param name="name">A field name.</param>
    /// <param name="dataType">A field type.</param>
    public FieldInfo(string name, Type dataType)
    {
      // The name is stored in bracketed form, so Name can differ from the string passed in.
      _name = StringParser.Bracket(name);
      _dataType = dataType;
      // -1 marks the maximum length as unknown.
      _maxLength = -1;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldInfo"/> class.
    /// </summary>
    /// <param name="name">A field name.</param>
    /// <param name="dataType">A field type.</param>
    /// <param name="maxLength">A max length of the field. -1 if unknown.</param>
    public FieldInfo(string name, Type dataType, int maxLength)
    {
      _name = StringParser.Bracket(name);
      _dataType = dataType;
      _maxLength = maxLength;
    }

    /// <summary>
    /// A field name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string Name
    {
      get { return _name; }
    }

    /// <summary>
    /// A field type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Type DataType             
    {
      get { return _dataType; }
    }

    /// <summary>
    /// Max length of the field value. -1 if unknown, e.g. string length of 'text'
    /// field is unknown.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int MaxLength             
    {
      get { return _maxLength; }
    }

    private string _name;
    private Type _dataType;
    private int _maxLength;
  }
}
