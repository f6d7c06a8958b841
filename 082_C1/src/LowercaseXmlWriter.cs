using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// XmlTextWriter that lowercases element and attribute names while leaving values and text
/// untouched.
/// </summary>
internal class LowercaseXmlWriter : XmlTextWriter
{
  /// <summary>
  /// Remembers the last opened element so WriteCData can tell whether it is inside a script.
  /// </summary>
  private string _tagname = string.Empty; // current element name

  public LowercaseXmlWriter(TextWriter w) : base (w) {}
  public LowercaseXmlWriter(StringBuilder sb) : base (new StringWriter(sb)) {}
  public LowercaseXmlWriter(Stream w, Encoding encoding) : base(w, encoding ) {}
  public LowercaseXmlWriter(string filename, Encoding encoding) : base(new StreamWriter(filename, false, encoding)) {}
  public LowercaseXmlWriter(string filename) : this(filename, Encoding.Default) {}

  // need to lowercase all element tags and attribute names, but leave values
  public override void WriteStartElement(string prefix, string localName, string ns)
  {
    _tagname = localName.ToLowerInvariant();
    base.WriteStartElement(prefix, _tagname, ns);
  }

  // lowercase attribute names
  public override void WriteStartAttribute(string prefix, string localName, string ns)
  {
    base.WriteStartAttribute(prefix, localName.ToLowerInvariant(), ns);
  }

  public override void WriteCData(string text)
  {
    // inside scripts the CDATA markers are hidden behind script comments

    if (string.Compare(_tagname, "script", true) == 0)
    {
      // The "//" before and after turns the CDATA markers into script comments, so browsers
      // treating script as HTML ignore them.
      WriteRaw("\r\n//");
      base.WriteCData(text + "\r\n//");
    }
    else
      base.WriteCData(text);
  }
}
