/*
 * Callback contract through which a Tokenizer passes doctype, start tag, end tag, comment,
 * character and end-of-file events to a consumer.
 */
using nu.validator.htmlparser.impl;

namespace nu.validator.htmlparser.common
{
  internal interface TokenHandler
  {
    void startTokenization(Tokenizer self);
    bool wantsComments();
    void doctype(string name, string publicIdentifier, string systemIdentifier, bool forceQuirks);
    void startTag(ElementName eltName, HtmlAttributes attributes, bool selfClosing);
    void endTag(ElementName eltName);
    /// <summary>
    /// Text arrives as a slice of buf, made of length characters beginning at start.
    /// </summary>
    void comment(char[] buf, int start, int length);
    void characters(char[] buf, int start, int length);
    void eof();
    void endTokenization();
    bool inForeign();
  }
}
