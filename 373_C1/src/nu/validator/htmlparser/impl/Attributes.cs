/*
 * Read-only view of an element's attributes, whose URI, local name, qualified name, type and value
 * can be looked up by position, by namespace URI plus local name, or by qualified name.
 */
namespace nu.validator.htmlparser.impl
{
  internal interface Attributes
  {
    int getLength();
    string getURI(int index);
    string getLocalName(int index);
    string getQName(int index);
    string getType(int index);
    string getValue(int index);
    int getIndex(string uri, string localName);
    int getIndex(string qName);
    string getType(string uri, string localName);
    string getType(string qName);
    string getValue(string uri, string localName);
    string getValue(string qName);
  }
}
