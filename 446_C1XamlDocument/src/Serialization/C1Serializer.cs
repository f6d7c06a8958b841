using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Windows.Data.Xml.Dom;
using Windows.Foundation;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Text;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document.Serialization
{
  /// <summary>
  /// Represents the format version of the XML written by a <see cref="C1Serializer"/>.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class C1FormatVersion
  {
    internal C1FormatVersion() { }
    /// <summary>
    /// Initializes a new instance of the <see cref="C1FormatVersion"/> class.
    /// </summary>
    /// <param name="formatVersion">The format version.</param>
    /// <param name="minAssemblyVersion">The minimum assembly version of the ShapeNet assembly.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public C1FormatVersion(string formatVersion, string minAssemblyVersion)
    {
      _formatVersion = new Version(formatVersion);
      _assemblyVersion = new Version(minAssemblyVersion);
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="C1FormatVersion"/> class.
    /// </summary>
    /// <param name="formatVersion">The format version.</param>
    /// <param name="assemblyVersion">The assembly version of the ShapeNet assembly.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public C1FormatVersion(Version formatVersion, Version assemblyVersion)
    {
      _formatVersion = formatVersion;
      _assemblyVersion = assemblyVersion;
    }
    Version _formatVersion;
    /// <summary>
    /// Gets or sets the format version.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Version FormatVersion
    {
      get { return _formatVersion; }
      set { _formatVersion = value; }
    }
    Version _assemblyVersion;
    /// <summary>
    /// Gets and sets the minimum assembly version of the ShapeNet assembly.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Version AssemblyVersion
    {
      get { return _assemblyVersion; }
      set { _assemblyVersion = value; }
    }
    /// <summary>
    /// Returns the string representation of this object.
    /// </summary>
    /// <returns>The string representation of this object.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string ToString()
    {
      return string.Format("{0} {1}", _formatVersion.ToString(), _assemblyVersion.ToString());
    }
    /// <summary>
    /// Parses the string representation and creates a new object.
    /// </summary>
    /// <param name="s">The string representation.</param>
    /// <param name="throwException">True if a exception should be thrown if the string can't be parsed.</param>
    /// <returns>A new object, or null if the string can't be parsed and <paramref name="throwException"/> is false.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static C1FormatVersion Parse(string s, bool throwException)
    {
      var arr = s.Split(' ');
      C1FormatVersion rs;
      if (arr.Length == 2)
      {
        try
        {
          rs = new C1FormatVersion(arr[0], arr[1]);
          return rs;
        }
        catch {}
      }

      if (throwException)
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(C1FormatVersion).Name));
      return null;
    }
  }

  /// <summary>
  /// Represents a writer or reader to and from XML file.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class C1Serializer
  {
    class RefInfo
    {
      public int RefId;
      public object Value;
      public List<SetReferencedObjectDelegate> SetMethods = new List<SetReferencedObjectDelegate>(); // the methods that can resolve the target of a reference
      public List<System.Collections.IList> Lists = new List<System.Collections.IList>();  // the lists that contains the reference
    }

    internal delegate void SetReferencedObjectDelegate(object v);

    internal object CreateObject(Type type)
    {
      var ctor = Utils.GetParameterlessCtor(type);
      if (ctor == null)
        throw new Exception(string.Format(Strings.Serializer.NoParameterlessConstructor, type.Name));
      return ctor.Invoke(null);
    }

    internal virtual Assembly LoadAssembly(string assemblyName)
    {
      try
      {
        return AssemblyEx.LoadWithPartialName(assemblyName);
      }
      catch
      {
        return null;
      }
    }

    internal virtual Type ResolveType(string typeName)
    {
      // first: try to find it in the alias dictionary
      var t = _aliases.GetTypeByAlias(typeName);
      if (t != null)
        return t;

      var pos = typeName.IndexOf(',');
      if (pos < 0)
        return FindType(typeName);
      var assName = typeName.Substring(0, pos);
      typeName = typeName.Substring(pos + 1);

      // by its assembly's name only a type of this library: no writer here asks for assembly names, a saved
      // document names a type by its alias or its full name (found in this library or the core library)
      if (assName != typeof(C1Serializer).GetTypeInfo().Assembly.GetName().Name)
        return null;
      var ass2 = LoadAssembly(assName);
      if (ass2 == null)
        return null;
      return ass2.GetType(typeName);
    }

    internal string EncodeTypeName(Type type, C1TypeNameEncodingMode encoding)
    {
      // first: try to find it in the alias dictionary
      var alias = _aliases.GetAliasByType(type);
      if (alias != null)
        return alias.Alias;

      if (encoding == C1TypeNameEncodingMode.FullName)
        return type.FullName;
      var an = type.GetTypeInfo().Assembly.GetName();
      return an.Name + "," + type.FullName;
    }

    internal string GetTypeAlias(Type type)
    {
      // first: try to find it in the alias dictionary
      var alias = _aliases.GetAliasByType(type);
      if (alias != null)
        return alias.Alias;

      return null;
    }

    internal void AddRef(int refId, object v)
    { // objects marked with a=0 are not referenced, skip them
      if (refId == 0 || v == null)
        return;

      RefInfo ri;
      if (!_refByRefId.TryGetValue(refId, out ri))
      {
        ri = new RefInfo();
        ri.RefId = refId;
        ri.Value = v;
        _refByRefId.Add(refId, ri);
      }
      else
      {
        if (ri.Value != null)
          throw new Exception(string.Format(Strings.Serializer.ReferenceAlreadyResolved, ri.RefId));
        ri.Value = v;
      }
    }

    internal int GetRefId(object v)
    {
      // are we a referenced object?
      int refId;
      if (_refIdByObject.TryGetValue(v, out refId))
        return refId;

      // find the next available reference id
      _curRefId++;
      _refIdByObject.Add(v, _curRefId);
      return _curRefId;
    }
    Dictionary<int, RefInfo> _refByRefId = new Dictionary<int, RefInfo>();
    Dictionary<object, int> _refIdByObject = new Dictionary<object, int>();

    internal virtual void InitSerialize() { }
    internal virtual void InitDeserialize() { }

    static Type GetType(Assembly assembly, string typeName)
    {
      var t = assembly.GetType(typeName);
      if (t != null)
        return t;

      var pos = typeName.IndexOf(',');
      if (pos >= 0)
        t = assembly.GetType(typeName.Substring(0, pos));

      return t;
    }

    internal static Type FindSingleType(string typeName)
    {
      // try to find it in the current context
      var t = Type.GetType(typeName);
      if (t != null)
        return t;

      return null;
    }

    internal static Type FindType(string typeName)
    {
      int pos = typeName.IndexOf('[');
      if (pos == -1)
        return FindSingleType(typeName);

      if (pos >= typeName.Length - 1) // at least to [ + 1 char
        return null;
      if (typeName[pos + 1] == ']')
        return FindSingleType(typeName);

      var tt = FindSingleType(typeName.Substring(0, pos));
      if (tt == null)
        return null;

      int end = typeName.LastIndexOf(']');
      if (end == -1)
        return null;

      int nesting = 0;
      int start = 0;
      var args = new List<Type>();

      pos += 1;
      while (pos < end)
      {
        if (typeName[pos] == '[')
        {
          if (nesting == 0)
            start = pos;
          nesting++;
        }
        else if (typeName[pos] == ']')
        {
          nesting--;
          if (nesting == 0)
          {
            var t = FindType(typeName.Substring(start + 1, pos - start - 1));
            if (t == null)
              return null;
            args.Add(t);
          }
        }
        pos++;
      }

      try
      {
        return tt.MakeGenericType(args.ToArray());
      }
      catch
      {
        return null;
      }
    }

    C1WriterBase _writer;
    C1ReaderBase _reader;
    /// <summary>
    /// Writes a <see cref="IC1Serializable"/> object as an XML.
    /// </summary>
    /// <param name="xmlWriter">The <see cref="System.Xml.XmlWriter"/> to write to.</param>
    /// <param name="rootObject">The object to write.</param>
    /// <param name="name">The name of the root object.</param>
    public void Serialize(System.Xml.XmlWriter xmlWriter, IC1Serializable rootObject, string name)
    {
      if (rootObject == null)
        throw new ArgumentException();
      _writer = new C1XmlWriter(this, xmlWriter);

      _refByRefId.Clear();
      _refIdByObject.Clear();
      _curRefId = 0;
      _rootObject = rootObject;

      InitSerialize();
      _writer.WriteRootObject(name, rootObject);
    }

    /// <summary>
    /// Reads a <see cref="IC1Serializable"/> object from an XML.
    /// </summary>
    /// <param name="node">The <see cref="XmlElement"/> to read from.</param>
    /// <param name="rootObject">The object to read into.</param>
    public void Deserialize(XmlElement node, IC1Serializable rootObject)
    {
      if (rootObject == null)
        throw new ArgumentException();
      _reader = new C1XmlNodeReader(this, node);

      _refByRefId.Clear();
      _refIdByObject.Clear();
      _curRefId = 0;
      _rootObject = rootObject;
      InitDeserialize();
      _reader.ReadRootObject(rootObject);
    }

    /// <summary>
    /// Writes the point structure to a string.
    /// </summary>
    /// <param name="v">The point to be converted.</param>
    public static string PointToString(Point v)
    {
      return v.X.ToString(CultureInfo.InvariantCulture) + "," + v.Y.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Writes the <see cref="CornerRadius"/> structure to a string.
    /// </summary>
    /// <param name="v">The structure to be converted.</param>
    /// <returns>A new string.</returns>
    public static string CornerRadiusToString(CornerRadius v)
    {
      return v.TopLeftX.ToString(CultureInfo.InvariantCulture) + "," +
        v.TopLeftY.ToString(CultureInfo.InvariantCulture) + "," +
        v.TopRightX.ToString(CultureInfo.InvariantCulture) + "," +
        v.TopRightY.ToString(CultureInfo.InvariantCulture) + "," +
        v.BottomRightX.ToString(CultureInfo.InvariantCulture) + "," +
        v.BottomRightY.ToString(CultureInfo.InvariantCulture) + "," +
        v.BottomLeftX.ToString(CultureInfo.InvariantCulture) + "," +
        v.BottomLeftY.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Attempts to convert the <see cref="string"/> representation to the <see cref="CornerRadius"/> equivalent.
    /// A return value indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">The string representation.</param>
    /// <param name="v">The converted structure.</param>
    /// <returns>A value indicating whether the conversion succeeded.</returns>
    public static bool TryCornerRadiusFromString(string s, out CornerRadius v)
    {
      v = CornerRadius.Default;
      var arr = s.Split(',');
      if (arr.Length != 8)
        return false;
      double x0, y0, x1, y1, x2, y2, x3, y3;
      if (!double.TryParse(arr[0], NumberStyles.Any, CultureInfo.InvariantCulture, out x0) ||
        !double.TryParse(arr[1], NumberStyles.Any, CultureInfo.InvariantCulture, out y0) ||
        !double.TryParse(arr[2], NumberStyles.Any, CultureInfo.InvariantCulture, out x1) ||
        !double.TryParse(arr[3], NumberStyles.Any, CultureInfo.InvariantCulture, out y1) ||
        !double.TryParse(arr[4], NumberStyles.Any, CultureInfo.InvariantCulture, out x2) ||
        !double.TryParse(arr[5], NumberStyles.Any, CultureInfo.InvariantCulture, out y2) ||
        !double.TryParse(arr[6], NumberStyles.Any, CultureInfo.InvariantCulture, out x3) ||
        !double.TryParse(arr[7], NumberStyles.Any, CultureInfo.InvariantCulture, out y3))
        return false;

      v.TopLeftX = x0;
      v.TopLeftY = y0;
      v.TopRightX = x1;
      v.TopRightY = y1;
      v.BottomRightX = x2;
      v.BottomRightY = y2;
      v.BottomLeftX = x3;
      v.BottomLeftY = y3;
      return true;
    }

    /// <summary>
    /// Attempts to convert the string representation to the <see cref="Point"/> equivalent.
    /// A return value indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">The string representation.</param>
    /// <param name="v">The converted structure.</param>
    /// <returns>A value indicates whether the conversion succeeded.</returns>
    public static bool TryPointFromString(string s, out Point v)
    {
      v = new Point();
      var arr = s.Split(',');
      if (arr.Length != 2)
        return false;

      double x, y;
      if (!double.TryParse(arr[0], NumberStyles.Any, CultureInfo.InvariantCulture, out x) ||
        !double.TryParse(arr[1], NumberStyles.Any, CultureInfo.InvariantCulture, out y))
        return false;
      v.X = x;
      v.Y = y;
      return true;
    }

    C1FormatVersion _formatVersion;
    /// <summary>
    /// Gets or sets the <see cref="C1FormatVersion"/> of the written XML.
    /// </summary>
    public C1FormatVersion FormatVersion
    {
      get { return _formatVersion; }
      set { _formatVersion = value; }
    }

    TypeAliases _aliases;
    /// <summary>
    /// Gets or sets the type aliases to be used during serialization (write or read).
    /// </summary>
    /// <remarks>
    /// This property is not initialized and does not keep any mapping by default.
    /// </remarks>
    public TypeAliases Aliases
    {
      get { return _aliases; }
      set { _aliases = value; }
    }

    StorageFolder _basePath;
    /// <summary>
    /// Gets or sets the path of the file been written.
    /// </summary>
    public StorageFolder BasePath
    {
      get { return _basePath; }
      set
      {
        _basePath = value;
      }
    }

    int _curRefId;
    object _rootObject;

    /// <summary>
    /// Gets the current root object.
    /// </summary>
    public object RootObject
    {
      get { return _rootObject; }
    }
  }
}
