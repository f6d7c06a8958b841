using System;
using System.Collections.Generic;
using System.Linq;
using nu.validator.htmlparser.impl;

namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Represents an HTML document builder.
  /// </summary>
  internal class HtmlDocumentBuilder : TreeBuilder
  {
    /// <summary>
    /// Gets the built HTML document.
    /// </summary>
    public C1HtmlDocument Document { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="HtmlDocumentBuilder"/> class.
    /// </summary>
    private HtmlDocumentBuilder()
    {
      // Each builder makes a new document, so one instance serves only one parse.
      this.Document = new C1HtmlDocument();
    }

    /// <summary>
    /// Parses a string as HTML.
    /// </summary>
    /// <param name="input">String to parse.</param>
    /// <returns>Built HTML document.</returns>
    public static C1HtmlDocument Parse(string input)
    {
      // Input must not be null.
      var builder = new HtmlDocumentBuilder();
      var tokenizer = new Tokenizer(builder);
      tokenizer.start();
      var buffer = new UTF16Buffer(input.ToCharArray(), 0, input.Length);
      var lastWasCR = false;
      while (buffer.hasMore())
      {
        // A CR that ended the previous chunk is passed back so a following LF is not read as a
        // second line break.
        buffer.adjust(lastWasCR);
        lastWasCR = false;
        if (buffer.hasMore())
        {
          lastWasCR = tokenizer.tokenizeBuffer(buffer);
        }
      }
      // Flushes pending tokens and closes open elements before the tree is returned.
      tokenizer.eof();
      tokenizer.end();
      //
      return builder.Document;
    }

    private IEnumerable<KeyValuePair<string, string>> ConvertAttributes(HtmlAttributes attributes)
    {
      for (var i = 0; i < attributes.getLength(); i++)
      {
        yield return new KeyValuePair<string, string>(attributes.getLocalName(i), attributes.getValue(i));
      }
    }

    /// <summary>
    /// Called for every selfclosing element start tag and for all 
    /// element start tags to create the element
    /// </summary>
    protected override object createElement(string ns, string name, HtmlAttributes attributes)
    {
      return new C1HtmlElement(name, ConvertAttributes(attributes));
    }

    /// <summary>
    /// Called when the html element is encountered.
    /// </summary>
    protected override object createHtmlElementSetAsRoot(HtmlAttributes attributes)
    {
      // The html element also becomes the document root, which sets its Document.
      return Document.Root = new C1HtmlElement("html", ConvertAttributes(attributes));
    }

    /// <summary>
    /// Detaches the node from its parent, if it has one.
    /// </summary>		
    protected override void detachFromParent(object element)
    {
      // The parser detaches nodes before moving them, since Add does not unlink a node from its
      // old parent.
      var node = (C1HtmlNode)element;
      if (node.Parent != null)
      {
        node.Parent.Remove(node);
      }
    }

    /// <summary>
    /// Returns true if the given element has any children.
    /// </summary>			
    protected override bool hasChildren(object element)
    {
      return ((C1HtmlElement)element).Children.Any();
    }

    /// <summary>
    /// Appends the given element as a child of the given parent
    /// </summary>
    /// <param name="child">Element from createElement</param>
    /// <param name="newParent">Element from createElement</param>
    protected override void appendElement(object child, object newParent)
    {
      ((C1HtmlElement)newParent).Add((C1HtmlNode)child);
    }

    /// <summary>
    /// Appends a sequence of characters as a text node to the given parent element.
    /// </summary>
    /// <param name="parent">Parent element.</param>	
    /// <param name="buf">The characters to append.</param>	
    /// <param name="start">Position to start reading the characters from.</param>
    /// <param name="length">The number of characters to append.</param>		
    protected override void appendCharacters(object parent, char[] buf, int start, int length)
    {
      // Each call adds a separate text node, so adjacent text may be split over several nodes.
      var data = new string(buf, start, length);
      ((C1HtmlElement)parent).Add(new C1HtmlText(data));
    }

    /// <summary>
    /// Moves all children of the old parent to the new parent.
    /// </summary>
    /// <param name="oldParent">Element whose children are moved.</param>
    /// <param name="newParent">Element that children will be appended to.</param>
    protected override void appendChildrenToNewParent(object oldParent, object newParent)
    {
      var oldParentElement = (C1HtmlElement)oldParent;
      var newParentElement = (C1HtmlElement)newParent;
      // Children are copied to a list first because Remove changes the collection being walked.
      foreach (var child in oldParentElement.Children.ToList())
      {
        oldParentElement.Remove(child);
        newParentElement.Add(child);
      }
    }

    /// <summary>
    /// Inserts a node before the table element, or appends it to the 
    /// stack parent if the table element has no parent.
    /// </summary>
    /// <param name="child">Node to insert</param>
    /// <param name="table">The table element</param>
    /// <param name="stackParent">the element in the stack the new node 
    /// should be a child of if the table element has no parent</param>
    protected override void insertFosterParentedChild(object child, object table, object stackParent)
    {
      // Content found inside a table where it cannot stay is placed just before the table, as the
      // HTML parsing rules require.
      var node = (C1HtmlNode)child;
      var tableElement = (C1HtmlElement)table;
      if (tableElement.Parent != null)
      {
        tableElement.Parent.AddBefore(tableElement, node);
      }
      else
      {
        ((C1HtmlElement)stackParent).Add(node);
      }
    }

    /// <summary>
    /// Inserts characters as a text node before the table element, or 
    /// appends them to the stack parent if the table element has no parent.
    /// </summary>
    /// <param name="buf">The character buffer</param>
    /// <param name="start">The index of the first character to consider</param>
    /// <param name="length">The number of caracters to consider</param>
    /// <param name="table">The table element</param>
    /// <param name="stackParent">the element in the stack the new node 
    /// should be a child of if the table element has no parent</param>		
    protected override void insertFosterParentedCharacters(char[] buf, int start, int length, object table, object stackParent)
    {
      // Wraps the characters in a text node and places it the same way as a foster-parented
      // element.
      var child = new C1HtmlText(new string(buf, start, length));
      insertFosterParentedChild(child, table, stackParent);
    }

    /// <summary>
    /// Ignores a comment inside an element.
    /// </summary>
    /// <param name="parent">Parent element.</param>	
    /// <param name="buf">The comment</param>	
    /// <param name="start">Position to start reading the comment from.</param>
    /// <param name="length">The length of the comment in characters.</param>
    protected override void appendComment(object parent, char[] buf, int start, int length)
    {
    }

    /// <summary>
    /// Ignores a comment at the document level.
    /// </summary>
    /// <param name="buf">The comment</param>	
    /// <param name="start">Position to start reading the comment from.</param>
    /// <param name="length">The length of the comment in characters.</param>		
    protected override void appendCommentToDocument(char[] buf, int start, int length)
    {
    }

    /// <summary>
    /// Add attributes to an element created by createElement().
    /// </summary>
    protected override void addAttributesToElement(object element, HtmlAttributes attributes)
    {
      // Uses the indexer, so an existing attribute is overwritten rather than causing a
      // duplicate-key error.
      foreach (var attr in ConvertAttributes(attributes))
      {
        ((C1HtmlElement)element).Attributes[attr.Key] = attr.Value;
      }
    }
  }
}
