// Stand-in (see Tokenizer.cs): the attribute list that the tokenizer hands to the tree builder, in the order read.
// All attributes are in no namespace: the local name, the qualified name and the name are one.
using System.Collections.Generic;

namespace nu.validator.htmlparser.impl
{
  internal sealed class HtmlAttributes : Attributes
  {
    private readonly List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();

    internal void addAttribute(string name, string value)
    {
      attributes.Add(new KeyValuePair<string, string>(name, value));
    }

    public int getLength() { return attributes.Count; }
    public string getURI(int index) { return index < attributes.Count ? "" : null; }
    public string getLocalName(int index) { return index < attributes.Count ? attributes[index].Key : null; }
    public string getQName(int index) { return getLocalName(index); }
    public string getType(int index) { return index < attributes.Count ? "CDATA" : null; }
    public string getValue(int index) { return index < attributes.Count ? attributes[index].Value : null; }
    public int getIndex(string uri, string localName) { return string.IsNullOrEmpty(uri) ? getIndex(localName) : -1; }

    public int getIndex(string qName)
    {
      return attributes.FindIndex(a => a.Key == qName);
    }

    public string getType(string uri, string localName) { return getIndex(uri, localName) < 0 ? null : "CDATA"; }
    public string getType(string qName) { return getIndex(qName) < 0 ? null : "CDATA"; }

    public string getValue(string uri, string localName)
    {
      var index = getIndex(uri, localName);
      return index < 0 ? null : attributes[index].Value;
    }

    public string getValue(string qName)
    {
      var index = getIndex(qName);
      return index < 0 ? null : attributes[index].Value;
    }
  }
}
