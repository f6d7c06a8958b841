// Stand-in (see Tokenizer.cs): the tree builder that HtmlDocumentBuilder derives from, written from the members
// it overrides. It builds the tree the way an HTML browser does, in short: an html root with a head and a body
// (made when the input lacks them), head content (title, style, meta, link, base, script) before the body into
// the head, implied end tags (a block closes an open p; li, dt/dd, option, td/th, tr and row groups close their
// open siblings; a tr or a cell outside a row group or row gets one), void and self-closed elements left open
// for nothing, end tags that close the nearest open element of their name, and content misplaced inside a
// table put before the table (foster parenting). The subclass makes and links the nodes.
using System;
using System.Collections.Generic;
using nu.validator.htmlparser.common;

namespace nu.validator.htmlparser.impl
{
  internal abstract class TreeBuilder : TokenHandler
  {
    private const string HtmlNamespace = "http://www.w3.org/1999/xhtml";
    private static readonly HashSet<string> voidElements = new HashSet<string> {
      "area", "base", "basefont", "bgsound", "br", "col", "embed", "hr", "img", "input", "keygen", "link", "meta",
      "param", "source", "track", "wbr" };
    private static readonly HashSet<string> headElements = new HashSet<string> {
      "base", "basefont", "bgsound", "link", "meta", "noscript", "script", "style", "title" };
    private static readonly HashSet<string> closesParagraph = new HashSet<string> {
      "address", "article", "aside", "blockquote", "center", "details", "dd", "dir", "div", "dl", "dt", "fieldset",
      "figcaption", "figure", "footer", "form", "h1", "h2", "h3", "h4", "h5", "h6", "header", "hr", "li", "main",
      "menu", "nav", "ol", "p", "pre", "section", "summary", "table", "ul" };
    private static readonly HashSet<string> headings = new HashSet<string> { "h1", "h2", "h3", "h4", "h5", "h6" };
    private static readonly HashSet<string> scopeBoundaries = new HashSet<string> {
      "html", "table", "td", "th", "caption", "marquee", "object", "applet", "template" };
    private static readonly HashSet<string> tableContext = new HashSet<string> { "table", "tbody", "thead", "tfoot", "tr" };
    private static readonly HashSet<string> tableContent = new HashSet<string> {
      "caption", "colgroup", "col", "tbody", "thead", "tfoot", "tr", "td", "th", "script", "style", "template" };

    private readonly List<object> nodes = new List<object>();
    private readonly List<string> names = new List<string>();
    private object root, head, body;

    protected abstract object createElement(string ns, string name, HtmlAttributes attributes);
    protected abstract object createHtmlElementSetAsRoot(HtmlAttributes attributes);
    protected abstract void detachFromParent(object element);
    protected abstract bool hasChildren(object element);
    protected abstract void appendElement(object child, object newParent);
    protected abstract void appendCharacters(object parent, char[] buf, int start, int length);
    protected abstract void appendChildrenToNewParent(object oldParent, object newParent);
    protected abstract void insertFosterParentedChild(object child, object table, object stackParent);
    protected abstract void insertFosterParentedCharacters(char[] buf, int start, int length, object table, object stackParent);
    protected abstract void appendComment(object parent, char[] buf, int start, int length);
    protected abstract void appendCommentToDocument(char[] buf, int start, int length);
    protected abstract void addAttributesToElement(object element, HtmlAttributes attributes);

    public void startTokenization(Tokenizer self)
    {
      nodes.Clear();
      names.Clear();
      root = head = body = null;
    }

    public bool wantsComments()
    {
      return true;
    }

    public void doctype(string name, string publicIdentifier, string systemIdentifier, bool forceQuirks)
    {
    }

    public void startTag(ElementName eltName, HtmlAttributes attributes, bool selfClosing)
    {
      var name = eltName.name;
      switch (name)
      {
        case "html":
          if (root == null) EnsureRoot(attributes); else addAttributesToElement(root, attributes);
          return;
        case "head":
          if (head == null && body == null) EnsureHead(attributes);
          return;
        case "body":
          if (body == null) EnsureBody(attributes); else addAttributesToElement(body, attributes);
          return;
      }
      if (body == null && headElements.Contains(name))
      {
        EnsureHead(new HtmlAttributes());
        while (names[names.Count - 1] != "head") Pop();
        Insert(name, attributes, selfClosing, head);
        return;
      }
      EnsureBody(new HtmlAttributes());
      CloseImplied(name);
      var current = nodes[nodes.Count - 1];
      if (tableContext.Contains(names[names.Count - 1]) && !tableContent.Contains(name))
      {
        var table = names.LastIndexOf("table");
        var element = createElement(HtmlNamespace, name, attributes);
        insertFosterParentedChild(element, nodes[table], nodes[table - 1]);
        if (!selfClosing && !voidElements.Contains(name)) Push(element, name);
        return;
      }
      Insert(name, attributes, selfClosing, current);
    }

    public void endTag(ElementName eltName)
    {
      var name = eltName.name;
      if (name == "html" || name == "body" || (name == "head" && head == null))
      {
        return;
      }
      for (var i = names.Count - 1; i > 0; i--)
      {
        if (names[i] == name || (headings.Contains(name) && headings.Contains(names[i])))
        {
          while (names.Count > i) Pop();
          return;
        }
        if (scopeBoundaries.Contains(names[i]) || names[i] == "body")
        {
          return;
        }
      }
    }

    public void comment(char[] buf, int start, int length)
    {
      if (root == null)
      {
        appendCommentToDocument(buf, start, length);
      }
      else
      {
        appendComment(nodes[nodes.Count - 1], buf, start, length);
      }
    }

    public void characters(char[] buf, int start, int length)
    {
      if (body == null)
      {
        if (names.Count > 0 && names[names.Count - 1] != "head" && names[names.Count - 1] != "html")
        {
          appendCharacters(nodes[nodes.Count - 1], buf, start, length);
          return;
        }
        // White space before the body is dropped; other text starts it.
        while (length > 0 && char.IsWhiteSpace(buf[start]))
        {
          start++;
          length--;
        }
        if (length == 0) return;
        EnsureBody(new HtmlAttributes());
      }
      if (tableContext.Contains(names[names.Count - 1]) && !IsWhiteSpace(buf, start, length))
      {
        var table = names.LastIndexOf("table");
        insertFosterParentedCharacters(buf, start, length, nodes[table], nodes[table - 1]);
        return;
      }
      appendCharacters(nodes[nodes.Count - 1], buf, start, length);
    }

    public void eof()
    {
      EnsureBody(new HtmlAttributes());
      nodes.Clear();
      names.Clear();
    }

    public void endTokenization()
    {
    }

    public bool inForeign()
    {
      return false;
    }

    private static bool IsWhiteSpace(char[] buf, int start, int length)
    {
      for (var i = start; i < start + length; i++)
      {
        if (!char.IsWhiteSpace(buf[i])) return false;
      }
      return true;
    }

    private void EnsureRoot(HtmlAttributes attributes)
    {
      if (root == null)
      {
        root = createHtmlElementSetAsRoot(attributes);
        Push(root, "html");
      }
    }

    private void EnsureHead(HtmlAttributes attributes)
    {
      EnsureRoot(new HtmlAttributes());
      if (head == null)
      {
        head = createElement(HtmlNamespace, "head", attributes);
        appendElement(head, root);
        Push(head, "head");
      }
    }

    private void EnsureBody(HtmlAttributes attributes)
    {
      if (body != null) return;
      EnsureHead(new HtmlAttributes());
      while (names.Count > 1) Pop();
      body = createElement(HtmlNamespace, "body", attributes);
      appendElement(body, root);
      Push(body, "body");
    }

    private void Insert(string name, HtmlAttributes attributes, bool selfClosing, object parent)
    {
      var element = createElement(HtmlNamespace, name, attributes);
      appendElement(element, parent);
      if (!selfClosing && !voidElements.Contains(name)) Push(element, name);
    }

    // Closes what the new element ends, and opens the row group and row that a row or a cell needs.
    private void CloseImplied(string name)
    {
      if (closesParagraph.Contains(name) && InScope("p")) CloseThrough("p");
      if (headings.Contains(name) && headings.Contains(names[names.Count - 1])) Pop();
      switch (name)
      {
        case "li":
          CloseUpTo("li", "ul", "ol");
          break;
        case "dd":
        case "dt":
          CloseUpTo("dd", "dl");
          CloseUpTo("dt", "dl");
          break;
        case "option":
          if (names[names.Count - 1] == "option") Pop();
          break;
        case "td":
        case "th":
          CloseUpTo("td", "tr", "table");
          CloseUpTo("th", "tr", "table");
          if (names.LastIndexOf("table") >= 0 && names[names.Count - 1] != "tr") startTag(new ElementName("tr"), new HtmlAttributes(), false);
          break;
        case "tr":
          CloseUpTo("td", "tbody", "thead", "tfoot", "table");
          CloseUpTo("th", "tbody", "thead", "tfoot", "table");
          CloseUpTo("tr", "tbody", "thead", "tfoot", "table");
          if (names[names.Count - 1] == "table") startTag(new ElementName("tbody"), new HtmlAttributes(), false);
          break;
        case "tbody":
        case "thead":
        case "tfoot":
          var table = names.LastIndexOf("table");
          if (table >= 0) while (names.Count > table + 1) Pop();
          break;
      }
    }

    private bool InScope(string name)
    {
      for (var i = names.Count - 1; i >= 0; i--)
      {
        if (names[i] == name) return true;
        if (scopeBoundaries.Contains(names[i]) || names[i] == "button") return false;
      }
      return false;
    }

    private void CloseThrough(string name)
    {
      while (names.Count > 1 && Pop() != name) { }
    }

    // Closes an open element of the given name that stands above any of the stop elements.
    private void CloseUpTo(string name, params string[] stops)
    {
      for (var i = names.Count - 1; i > 0; i--)
      {
        if (names[i] == name)
        {
          while (names.Count > i) Pop();
          return;
        }
        if (Array.IndexOf(stops, names[i]) >= 0 || scopeBoundaries.Contains(names[i])) return;
      }
    }

    private void Push(object node, string name)
    {
      nodes.Add(node);
      names.Add(name);
    }

    private string Pop()
    {
      var name = names[names.Count - 1];
      nodes.RemoveAt(nodes.Count - 1);
      names.RemoveAt(names.Count - 1);
      return name;
    }
  }
}
