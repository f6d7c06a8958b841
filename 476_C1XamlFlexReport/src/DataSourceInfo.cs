using System;
using System.Collections.Generic;
using System.ComponentModel;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  /// <summary>
  /// Gets the information about a data source, such as its fields and their types.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class DataSourceInfo
  {
    internal DataSourceInfo()
    {
    }

    /// <summary>
    /// Drops all gathered field lists and records the failure, if any, that stopped schema
    /// gathering; a null error means no failure.
    /// </summary>
    internal void Clear(Exception error = null)
    {
      _fields.Clear();
      _textFields.Clear();
      _imageFields.Clear();
      _error = error;
    }

    /// <summary>
    /// Gets a list of data source's fields.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public List<FieldInfo> Fields
    {
      get { return _fields; }
    }

    /// <summary>
    /// Gets a list of fields with string data type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public List<FieldInfo> TextFields
    {
      get { return _textFields; }
    }

    /// <summary>
    /// Gets a list of byte array type fields.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public List<FieldInfo> ImageFields
    {
      get { return _imageFields; }
    }

    /// <summary>
    /// Gets the <see cref="System.Exception"/> thrown during process of gathering schema information.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Exception Error
    {
      get { return _error; }
    }

    private Exception _error;
    /// <summary>
    /// The lists are created once and only cleared, so callers holding a reference see later
    /// updates.
    /// </summary>
    private List<FieldInfo> _fields = new List<FieldInfo>();
    private List<FieldInfo> _textFields = new List<FieldInfo>();
    private List<FieldInfo> _imageFields = new List<FieldInfo>();
  }
}
