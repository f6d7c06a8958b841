/*
 * Builds an in-memory HTML tree from markup and writes it back out as HTML text.
 * HtmlDocumentBuilder serves as the validator parser's tree builder: its tokenizer drives the
 * callbacks, which create, attach, move and detach C1HtmlElement and C1HtmlText nodes, while
 * comments are discarded. C1HtmlElement keeps Parent and Document in step with its child list:
 * adding sets the child's Parent and pushes the owning document down element subtrees, and Remove
 * clears Parent. ToString serializes recursively, encoding text and attribute values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using nu.validator.htmlparser.impl;
using nu.validator.htmlparser.common;
using System.Web;

namespace C1.WPF.RichTextBox.Documents
{
	/// <summary>
	/// Builds a C1HtmlDocument from HTML markup.
	/// </summary>
	class HtmlDocumentBuilder : TreeBuilder
	{
		/// <summary>
		/// The document under construction; its Root is set when the parser asks for the html root
		/// element.
		/// </summary>
		public C1HtmlDocument Document { get; private set; }

		HtmlDocumentBuilder()
		{
			this.Document = new C1HtmlDocument();
		}

		/// <summary>
		/// The whole input is fed as one UTF-16 buffer; the flag returned by each tokenizeBuffer
		/// call is passed to adjust before the next one, and eof then end finish the parse.
		/// </summary>
		public static C1HtmlDocument Parse(string input)
		{
			var converter = new HtmlDocumentBuilder();
			var tokenizer = new Tokenizer(converter);
			tokenizer.start();
			var utf16Buffer = new UTF16Buffer(input.ToCharArray(), 0, input.Length);
			bool endOfLastBuffer = false;
			while (utf16Buffer.hasMore())
			{
				utf16Buffer.adjust(endOfLastBuffer);
				endOfLastBuffer = false;
				if (utf16Buffer.hasMore())
				{
					endOfLastBuffer = tokenizer.tokenizeBuffer(utf16Buffer);
				}
			}
			tokenizer.eof();
			tokenizer.end();

			return converter.Document;
		}

		/// <summary>
		/// Yields attribute local names with their values lazily, in the parser's attribute order.
		/// </summary>
		IEnumerable<KeyValuePair<string, string>> ConvertAttributes(HtmlAttributes attributes)
		{
			for (int i = 0; i < attributes.getLength(); i++)
			{
				yield return new KeyValuePair<string, string>(attributes.getLocalName(i), attributes.getValue(i));
			}
		}

		#region TreeBuilder methods

		/// <summary>
		/// The namespace is ignored; every element becomes a C1HtmlElement whose name the
		/// constructor lowercases.
		/// </summary>
		protected override object createElement(string ns, string name, HtmlAttributes attributes)
		{
			return new C1HtmlElement(name, ConvertAttributes(attributes));
		}

		protected override object createHtmlElementSetAsRoot(HtmlAttributes attributes)
		{
			// The Root setter ties the element to the document before it is handed back to the
			// parser.
			return Document.Root = new C1HtmlElement("html", ConvertAttributes(attributes));
		}

		// removes the element from its parent, if any
		protected override void detachFromParent(object element)
		{
			var node = (C1HtmlNode)element;
			if (node.Parent != null)
			{
				node.Parent.Remove(node);
			}
		}

		protected override bool hasChildren(object element)
		{
			// Text nodes count as children here.
			return ((C1HtmlElement)element).Children.Any();
		}

		protected override void appendElement(object child, object newParent)
		{
			((C1HtmlElement)newParent).Add((C1HtmlNode)child);
		}

		protected override void appendChildrenToNewParent(object oldParent, object newParent)
		{
			var @from = (C1HtmlElement)oldParent;
			var to = (C1HtmlElement)newParent;

			// NOTE: we cannot simply pass the enumerable, because we remove items as we go
			foreach (var child in @from.Children.ToList())
			{
				@from.Remove(child);
				to.Add(child);
			}
		}

		/// <summary>
		/// When the table is no longer attached, the child goes to the end of stackParent instead.
		/// </summary>
		protected override void insertFosterParentedChild(object child, object table, object stackParent)
		{
			// https://developer.mozilla.org/en-US/docs/Mozilla/Tech/Parser/FAQ#What_is_foster_parenting.3F
			// not actually adding after here, because that would readd the child causing an issue with parent/child removal
			if (((C1HtmlElement)table).Parent != null)
			{
				((C1HtmlElement)table).Parent.AddBefore((C1HtmlNode)table, (C1HtmlNode)child);
			}
			else
			{
				((C1HtmlElement)stackParent).Add((C1HtmlNode)child);
			}
		}

		protected override void insertFosterParentedCharacters(char[] buf, int start, int length, object table, object stackParent)
		{
			// The character run becomes a text node and is placed by the same foster-parenting
			// rule.
			var textNode = new C1HtmlText(new string(buf, start, length));
			insertFosterParentedChild(textNode, table, stackParent);
		}

		protected override void appendCharacters(object parent, char[] buf, int start, int length)
		{
			// Each character run becomes its own text node; adjacent runs are not merged.
			var text = new string(buf, start, length);
			((C1HtmlElement)parent).Add(new C1HtmlText(text));
		}

		/// <summary>
		/// Comments are dropped and never reach the tree.
		/// </summary>
		protected override void appendComment(object parent, char[] buf, int start, int length)
		{
		}

		protected override void appendCommentToDocument(char[] buf, int start, int length)
		{
		}

		protected override void addAttributesToElement(object element, HtmlAttributes attributes)
		{
			// The indexer overwrites an existing attribute of the same name, compared ignoring
			// case.
			foreach (var kvp in ConvertAttributes(attributes))
			{
				((C1HtmlElement)element).Attributes[kvp.Key] = kvp.Value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Represents the complete HTML document.
	/// </summary>
	public class C1HtmlDocument
	{
		C1HtmlElement _root; // the main root element, e.g. html

		/// <summary>
		/// The existing html, head or body root element.
		/// </summary>
		public C1HtmlElement Root
		{
			get
			{
				return _root;
			}
			set
			{
				// The old root is detached from this document before the new one takes its place.
				if (_root != null)
				{
					_root.Document = null;
				}
				_root = value;
				// Setting Document on the root propagates it to every descendant element.
				_root.Document = this;
			}
		}

		/// <summary>
		/// The base URI for the document.
		/// </summary>
		public Uri BaseUri { get; set; }

		public override string ToString()
		{
			return Root.ToString();	
		}
	}

	/// <summary>
	/// Represents the base class for an HTML node.
	/// </summary>
	public abstract class C1HtmlNode
	{
		public C1HtmlElement Parent { get; internal set; }
	}

	/// <summary>
	/// Represents an HTML text node.
	/// </summary>
	public class C1HtmlText : C1HtmlNode
	{
		public C1HtmlText()
			: this("")
		{
		}

		public C1HtmlText(string text)
		{
			Text = text;
		}

		public string Text { get; set; }

		public override string ToString()
		{
			// Zero-width and non-breaking spaces are written as entities after HTML encoding so
			// they stay visible in the markup.
			return HttpUtility.HtmlEncode(Text).Replace("\u200B", "&#x200b;").Replace("\u00A0", "&nbsp;");
		}
	}

	/// <summary>
	/// Represents an HTML element.
	/// </summary>
	public class C1HtmlElement : C1HtmlNode
	{
		/// <summary>
		/// Void elements; a childless one is written as a self-closing tag.
		/// </summary>
		static readonly string[] EmptyTags = new[] { "area", "base", "basefont", "br", "col", "frame", "hr", "img", "input", "isindex", "link", "meta", "param" };

		List<C1HtmlNode> _children;
		C1HtmlDocument _document;

		public C1HtmlElement(string name)
			: this(name, Enumerable.Empty<KeyValuePair<string, string>>())
		{
		}

		public C1HtmlElement(string name, IEnumerable<KeyValuePair<string, string>> attributes)
		{
			Name = name.ToLowerInvariant();
			// Attribute names must be unique ignoring case, since the constructor's Add throws on
			// a repeat.
			Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			ComputedStyle = new Dictionary<CssProperty, object>();
			_children = new List<C1HtmlNode>();
			foreach (var attr in attributes)
			{
				Attributes.Add(attr.Key, attr.Value);
			}
		}

		public string Name { get; set; }
		public IDictionary<string, string> Attributes { get; private set; }
		public IEnumerable<C1HtmlNode> Children { get { return _children; } }

		public C1HtmlDocument Document
		{
			get
			{
				return _document;
			}
			// Recurses into child elements only; text nodes hold no document reference.
			internal set
			{
				_document = value;
				foreach (var child in _children.OfType<C1HtmlElement>())
				{
					child.Document = _document;
				}
			}
		}

		internal Dictionary<CssProperty, object> ComputedStyle { get; private set; }

		/// <summary>
		/// An explicit "inherit" value is looked up on the parent chain; a missing one is not (a
		/// missing display reads as inline). Any other stored value is returned as is.
		/// </summary>
		internal bool TryGetStyleValue(CssProperty property, out object value)
		{
			// Example: a child whose display is stored as InheritValue, under a parent with block,
			// returns block; a chain of inherit that reaches a parentless element returns false.
			if (ComputedStyle.TryGetValue(property, out value) && value != CssProperty.InheritValue)
			{
				return true;
			}
			else if (Parent != null && value == CssProperty.InheritValue && Parent.TryGetStyleValue(property, out value))
			{
				return true;
			}
			return false;
		}

		public void AddRange(IEnumerable<C1HtmlNode> children)
		{
			foreach(C1HtmlNode node in children)
			{
				this.Add(node);
			}
		}

		public void Add(C1HtmlNode child)
		{
			// InitChild does not take the child out of a previous parent's list, so the builder
			// detaches a node before re-adding it.
			InitChild(child);
			_children.Add(child);
		}

		void InitChild(C1HtmlNode child)
		{
			child.Parent = this;
			var elem = child as C1HtmlElement;
			if (elem != null)
			{
				elem.Document = Document;
			}
		}

		public void AddBefore(C1HtmlNode reference, C1HtmlNode child)
		{
			InitChild(child);
			// A reference not among the children makes the child go to the end.
			int index = _children.IndexOf(reference);
			if (index >= 0)
			{
				_children.Insert(index, child);
			}
			else
			{
				_children.Add(child);
			}
		}

		public bool Remove(C1HtmlNode child)
		{
			// Parent is cleared even when the node was not in this element's list.
			child.Parent = null;
			return _children.Remove(child);
		}

		public override string ToString()
		{
			var html = new StringBuilder();

			if (_children.Count == 0 && EmptyTags.Contains(Name))
			{
				html.Append('<');
				html.Append(Name);
				WriteAttributes(html);
				html.Append("/>");
			}
			else
			{
				html.Append('<');
				html.Append(Name);
				WriteAttributes(html);
				html.Append('>');
				foreach (var child in Children)
				{
					// Appending a node calls its ToString, so serialization recurses through the
					// subtree.
					html.Append(child);
				}
				html.Append("</");
				html.Append(Name);
				html.Append('>');
			}

			return html.ToString();
		}

		void WriteAttributes(StringBuilder stringBuilder)
		{
			foreach (var kvp in Attributes)
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(kvp.Key);
				stringBuilder.Append("=\"");
				// Values are HTML-encoded and any double quote becomes &quot;, so the value cannot
				// close its quoted attribute.
				stringBuilder.Append(HttpUtility.HtmlEncode(kvp.Value).Replace("\"", "&quot;"));
				stringBuilder.Append('"');
			}
		}
	}
}
