using System;
using System.Net;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Represents an HTML element.
  /// </summary>
  public class C1HtmlElement : C1HtmlNode
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="C1HtmlElement"/> class.
    /// </summary>
    /// <param name="name">Element name.</param>
    public C1HtmlElement(string name)
      : this(name, Enumerable.Empty<KeyValuePair<string, string>>())
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1HtmlElement"/> class.
    /// </summary>
    /// <param name="name">Element name.</param>
    /// <param name="attributes">Element attributes.</param> 			
    public C1HtmlElement(string name, IEnumerable<KeyValuePair<string, string>> attributes)
    {
      // Names are stored lower-cased, so EmptyTags lookups and the tag written out by ToString do
      // not depend on the case the name was given in.
      Name = name.ToLowerInvariant();
      // Attribute keys compare without regard to case, so "Style" and "style" are the same entry;
      // a duplicate key in the constructor input makes Add throw.
      Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      ComputedStyle = new Dictionary<CssProperty, object>();
      _children = new List<C1HtmlNode>();
      //
      foreach (var attr in attributes)
      {
        Attributes.Add(attr.Key, attr.Value);
      }
    }

    /// <summary>
    /// Gets the element name.
    /// </summary>			
    public string Name { get; set; }
    /// <summary>
    /// Void elements: when one has no children it is written as a single self-closing tag instead
    /// of an open and close pair.
    /// </summary>
    private static readonly string[] EmptyTags = new [] {
      "area", "base", "basefont", "br", "col", "frame", "hr", "img", "input", "isindex", "link", "meta", "param"
    };

    /// <summary>
    /// Gets the element attributes.
    /// </summary>					
    public IDictionary<string, string> Attributes { get; private set; }


    private List<C1HtmlNode> _children;

    /// <summary>
    /// Gets the child nodes.
    /// </summary>					
    public IEnumerable<C1HtmlNode> Children { get { return _children; } }

    private C1HtmlDocument _document;

    /// <summary>
    /// Gets or sets the document that contains this element. 
    /// </summary>				
    public C1HtmlDocument Document
    {
      get { return _document; }
      // Setting the document also sets it on every descendant element, so a subtree moved into or
      // out of a document stays consistent.
      internal set
      {
        _document = value;
        //
        foreach (var child in _children.OfType<C1HtmlElement>())
        {
          child.Document = _document;
        }
      }
    }

    internal Dictionary<CssProperty, object> ComputedStyle { get; private set; }

    /// <summary>
    /// A stored value other than InheritValue wins; an InheritValue entry sends the lookup to the
    /// parent, repeating up the chain. A property with no entry at all is not looked up on the
    /// parent and yields false.
    /// </summary>
    internal bool TryGetStyleValue(CssProperty property, out object value)
    {
      return (ComputedStyle.TryGetValue(property, out value) && value != CssProperty.InheritValue)
        || (Parent != null && value == CssProperty.InheritValue && Parent.TryGetStyleValue(property, out value));
    }

    /// <summary>
    /// Adds a range of node to this element child nodes.
    /// </summary>
    /// <param name="children">A range of nodes to add.</param>	
    public void AddRange(IEnumerable<C1HtmlNode> children)
    {
      foreach (var child in children)
      {
        Add(child);
      }
    }

    /// <summary>
    /// Adds a node to this element child nodes.
    /// </summary>
    /// <param name="child">Child nodes to add.</param>		
    public void Add(C1HtmlNode child)
    {
      InitChild(child);
      //
      _children.Add(child);
    }

    /// <summary>
    /// Links the child to this element and passes on this element's document. The child is not
    /// removed from any earlier parent, so callers detach it first when moving it.
    /// </summary>
    private void InitChild(C1HtmlNode child)
    {
      child.Parent = this;
      //
      var element = child as C1HtmlElement;
      if (element != null)
      {
        element.Document = Document;
      }
    }

    /// <summary>
    /// Adds a node to this element before some existing child node.
    /// </summary>
    /// <param name="reference">Reference node to add node before it.</param>
    /// <param name="child">Node to add before reference node.</param>	
    public void AddBefore(C1HtmlNode reference, C1HtmlNode child)
    {
      // The child is initialised before the index is looked up; if reference is not among the
      // children, the child is appended at the end.
      InitChild(child);
      //
      var index = _children.IndexOf(reference);
      if (index >= 0)
      {
        _children.Insert(index, child);
      }
      else
      {
        _children.Add(child);
      }
    }

    /// <summary>
    /// Removes a node from this element child nodes.
    /// </summary>
    /// <param name="child">Child node to remove.</param>
    /// <returns>Returns true if child was found and removed; otherwise, false.</returns>			
    public bool Remove(C1HtmlNode child)
    {
      // Parent is cleared even when the node is not a child of this element, and the return value
      // then is false.
      child.Parent = null;
      //
      return _children.Remove(child);
    }

    /// <summary>
    /// Returns HTML string from element.
    /// </summary>
    /// <returns>HTML string.</returns>	
    public override string ToString()
    {
      // A void element written with children still gets a full open and close pair, so no child
      // content is lost.
      var stringBuilder = new StringBuilder();
      //
      if (_children.Count == 0 && EmptyTags.Contains(Name))
      {
        stringBuilder.Append("<");
        stringBuilder.Append(Name);
        WriteAttributes(stringBuilder);
        stringBuilder.Append("/>");
      }
      else
      {
        stringBuilder.Append("<");
        stringBuilder.Append(Name);
        WriteAttributes(stringBuilder);
        stringBuilder.Append(">");
        foreach (var child in Children)
        {
          stringBuilder.Append(child);
        }
        stringBuilder.Append("</");
        stringBuilder.Append(Name);
        stringBuilder.Append(">");
      }
      return stringBuilder.ToString();
    }

    private void WriteAttributes(StringBuilder stringBuilder)
    {
      foreach (var attr in Attributes)
      {
        stringBuilder.Append(" ");
        stringBuilder.Append(attr.Key);
        stringBuilder.Append("=");
        stringBuilder.Append("\"");
        // Values are HTML-encoded, and any double quote is written as an entity so the value
        // cannot end the quoted attribute early.
        stringBuilder.Append(WebUtility.HtmlEncode(attr.Value).Replace("\"", "&quot;"));
        stringBuilder.Append("\"");
      }
    }
  }
}
