/*
 * Draws arrow-shaped markers beside HTML elements in a rendered page, and turns an XmlDocument
 * into an HTML page that shows the document's source markup. MarkerPainter walks every descendant
 * of its element on each draw, picks the first MarkerRule that matches the tag and CSS class, and
 * paints start and/or end arrows at the element's body-relative position. HtmlExporter writes
 * tags, attributes, text and comments as styled spans and text, putting each block element in its
 * own paragraph. While it writes, it keeps a running character count in position. It stores each
 * node's start, end and inner range in an az marker, which goes into the caller's dictionary, and
 * maps the editor's selection pointers onto the same count. Export must run first, because it
 * resets position, range and the selection marker that the private writers share.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;
using System.Xml;
using Presentation.Win.Xhtml;
using System.IO;
using System.Text;
using System.Drawing;
#pragma warning disable 628

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Paints marker arrows for each descendant of one element, using the given rule list.
	/// ReleaseMarkers drops the list and disposes the painter.
	/// </summary>
	internal class MarkerPainter : ElementPainterBase, IDisposable
	{
		public MarkerPainter(HTML.IHTMLElement element, List<MarkerRule> markerbrushes)
		{
			_element = element;
			markerRules = markerbrushes;
			this.SetZOrder(HtmlDefaults.e);

			rightAlignFormat = new StringFormat();
			rightAlignFormat.Alignment = StringAlignment.Far;
		}

		private HTML.IHTMLElement _element;
		private List<MarkerRule> markerRules;
		private StringFormat rightAlignFormat;

		/// <summary>
		/// Adds up offsetLeft and offsetTop along the offsetParent chain, stopping before a body
		/// element (matched ignoring case) or at the top. The result is relative to the body.
		/// </summary>
		private void GetOffset(HTML.IHTMLElement element, out int x, out int y)
		{
			x = 0;
			y = 0;

			while (element != null && string.Compare(element.tagName, "body", true) != 0)
			{
				x = x + element.offsetLeft;
				y = y + element.offsetTop;
				element = element.offsetParent;
			}
		}

		/// <summary>
		/// Builds a closed pentagon pointing right, repeating the first point at the end. For rect
		/// (10,0,20,10) with ArrowDepth 5 this gives (10,0),(25,0),(30,5),(25,10),(10,10),(10,0).
		/// </summary>
		private Point[] GetStartArrow(Rectangle rect)
		{
			return new Point[]
			{
				new Point(rect.Left, rect.Top),
				new Point(rect.Left + rect.Width - ArrowDepth, rect.Top),
				new Point(rect.Left + rect.Width, rect.Top + rect.Height / 2),
				new Point(rect.Left + rect.Width - ArrowDepth, rect.Top + rect.Height),
				new Point(rect.Left, rect.Top + rect.Height),
				new Point(rect.Left, rect.Top)
			};
		}

		/// <summary>
		/// Mirror of GetStartArrow, pointing left. For rect (10,0,20,10) this gives
		/// (30,0),(30,10),(15,10),(10,5),(15,0),(30,0).
		/// </summary>
		private Point[] GetEndArrow(Rectangle rect)
		{
			return new Point[]
			{
				new Point(rect.Left + rect.Width, rect.Top),
				new Point(rect.Left + rect.Width, rect.Top + rect.Height),
				new Point(rect.Left + ArrowDepth, rect.Top + rect.Height),
				new Point(rect.Left, rect.Top + rect.Height / 2),
				new Point(rect.Left + ArrowDepth, rect.Top),
				new Point(rect.Left + rect.Width, rect.Top)
			};
		}

		/// <summary>
		/// Draws the start arrow, the end arrow or both, depending on Placement(); a placement of 0
		/// draws both. Index() sets the marker's total width, and MarkerPadding is taken off each
		/// side.
		/// </summary>
		private void DrawMarkers(HTML.IHTMLElement element, MarkerRule dataMarker, Graphics graphics, int xOffset, int yOffset)
		{
			int offsetHeight = element.offsetHeight;
			int x, y;
			this.GetOffset(element, out x, out y);
			x = x + xOffset;
			y = y + yOffset;

			// The start marker sits left of the element. With Index() 40, padding 3 and x 100, the
			// rect spans 63..97, which leaves a 3-pixel gap before the element.
			if (MarkerRule.MarkerPlacement.Before == dataMarker.Placement() || 0 == dataMarker.Placement())
			{
				// Show starting data marker
				Rectangle rect = new Rectangle(
					x - dataMarker.Index() + MarkerPadding,
					y,
					dataMarker.Index() - 2 * MarkerPadding,
					offsetHeight);
				Point[] pointsBefore = this.GetStartArrow(rect);
				graphics.FillPolygon(dataMarker.FillBrush(), pointsBefore);
				graphics.DrawPolygon(dataMarker.Border, pointsBefore);

				RectangleF rch = new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height);
				graphics.DrawString(dataMarker.RenderTag(true, element), dataMarker.TextFont(), Brushes.Black, rch);
			}

			if (MarkerRule.MarkerPlacement.After == dataMarker.Placement() || 0 == dataMarker.Placement())
			{
				// Show ending data marker
				HTML.IHTMLDOMNode node = element as HTML.IHTMLDOMNode;
				// For a non-img element that is the last child of its parent, the end marker moves
				// left by Index() so it overlaps the element's right edge. With x 100, offsetWidth
				// 50 and Index() 40, the left edge becomes 113 instead of 153.
				var xpadding = string.Compare(element.tagName, "img", true) != 0 && node != null && node.nextSibling == null ? dataMarker.Index() : 0;
				Rectangle rect = new Rectangle(
					x + element.offsetWidth + MarkerPadding - xpadding,
					y,
					dataMarker.Index() - 2 * MarkerPadding,
					offsetHeight);

				Point[] pointsAfter = this.GetEndArrow(rect);
				graphics.FillPolygon(dataMarker.FillBrush(), pointsAfter);
				graphics.DrawPolygon(dataMarker.Border, pointsAfter);

				RectangleF rch = new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height);
				// The end label is right-aligned, so it ends next to the arrow's point.
				graphics.DrawString(dataMarker.RenderTag(false, element), dataMarker.TextFont(), Brushes.Black, rch, rightAlignFormat);
			}
		}

		public override void ReleaseMarkers()
		{
			this.markerRules = null;
			this.Dispose();
		}

		protected override void OnDraw(int x, int y, int width, int height, IntPtr hdc)
		{
			// all yields every descendant, so each nested element is checked on its own.
			IHTMLElementCollection elements = this._element.all as IHTMLElementCollection;

			using (Graphics gc = Graphics.FromHdc(hdc))
			{
				foreach (IHTMLElement element in elements)
				{
					string tag = element.tagName;
					string cssClass = element.className;

					// Only the first matching rule is drawn for an element; later rules that also
					// match are ignored.
					for (int i = 0; i < this.markerRules.Count; i++)
					{
						if (this.markerRules[i].Matches(tag, cssClass))
						{
							this.DrawMarkers(element, this.markerRules[i], gc, x, y);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gap in pixels between a marker and its element, and between a marker and the
		/// neighbouring one.
		/// </summary>
		internal static int MarkerPadding = 3;
		private static int ArrowDepth = 5;
	}
	/// <summary>
	/// Produces the HTML source view for the editor; a single instance reuses its fields across
	/// calls to Export.
	/// </summary>
	internal class HtmlExporter
	{
		/// <summary>
		/// Filled by WriteNode after each node's children are written, so children are added before
		/// their parent. Dictionary.Add throws on a key that is already present.
		/// </summary>
		private Dictionary<XmlNode, az> nodeMap;
		private XmlTextWriter xmlWriter;
		/// <summary>
		/// Running count of visible characters written so far: each text character, each nbsp
		/// entity, each br and each closing paragraph counts as one.
		/// </summary>
		private long position;
		private TextRangeStyler range;
		private az selectionMarker;
		private NormeRel editor;
		/// <summary>
		/// When true, WriteText keeps line breaks and leading spaces, as inside pre, style and
		/// script.
		/// </summary>
		private bool rawText;

		/// <summary>
		/// CRLF is listed before the single characters, so Split treats it as one break rather than
		/// two.
		/// </summary>
		private static string[] LineBreaks = new string[] { "\r\n", "\n\r", "\r", "\n" };

		#region Constructor
		public HtmlExporter(NormeRel editor)
		{
			this.editor = editor;
		}
		#endregion

		#region Document
		/// <summary>
		/// Does nothing beyond setting range and selectionMarker when the document has no root
		/// element, and returns an empty string in that case.
		/// </summary>
		public string Export(XmlDocument document, Dictionary<XmlNode, az> newNodes, TextRangeStyler newState, az newSelectionMarker)
		{
			range = newState;
			selectionMarker = newSelectionMarker;

			rawText = false;

			if (document.DocumentElement == null)
			{
				return string.Empty;
			}

			nodeMap = newNodes;

			using (MemoryStream stream = new MemoryStream())
			{
				XmlTextWriter writer = xmlWriter = new XmlTextWriter(stream, Encoding.UTF8);
				try
				{
					// Position starts from zero on every export.
					position = 0;
					xmlWriter.WriteStartElement("html");
					xmlWriter.WriteStartElement("head");
					xmlWriter.WriteStartElement("style");
					xmlWriter.WriteAttributeString("type", "text/css");
					xmlWriter.WriteString(EditorConstants.EditorMarkers.BodyStyle);
					// Each line adds a CSS rule that gives one marker class its colour style, for
					// the spans written below.
					xmlWriter.WriteString(string.Format(".{0:s} {1:s}", EditorConstants.EditorMarkers.TagAttribute, EditorConstants.EditorMarkers.BlueStyle));
					xmlWriter.WriteString(string.Format(".{0:s} {1:s}", EditorConstants.EditorMarkers.TagInverseAttribute, EditorConstants.EditorMarkers.RedStyle));
					xmlWriter.WriteString(string.Format(".{0:s} {1:s}", EditorConstants.EditorMarkers.AttributeNameAttribute, EditorConstants.EditorMarkers.GreenStyle));
					xmlWriter.WriteString(string.Format(".{0:s} {1:s}", EditorConstants.EditorMarkers.AttributeNameInverseAttribute, EditorConstants.EditorMarkers.RedHighlightStyle));
					xmlWriter.WriteString(string.Format(".{0:s} {1:s}", EditorConstants.EditorMarkers.AttributeValueAttribute, EditorConstants.EditorMarkers.DarkRedStyle));
					xmlWriter.WriteString(string.Format(".{0:s} {1:s}", EditorConstants.EditorMarkers.AttributeValueInverseAttribute, EditorConstants.EditorMarkers.RedErrorStyle));
					xmlWriter.WriteString(string.Format(".{0:s} {1:s}", EditorConstants.EditorMarkers.CommentAttribute, EditorConstants.EditorMarkers.GreenHighlightStyle));
					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndElement();
					xmlWriter.WriteStartElement("body");

					if (editor.ReadOnly)
					{
						xmlWriter.WriteAttributeString("contenteditable", "false");
					}

					XmlNode child = document.DocumentElement;
					if (child != null)
					{
						this.WriteNode(child, 0);
					}

					// An empty selection text collapses the selection marker to its end point.
					if (range != null && string.IsNullOrEmpty(range.Text))
					{
						selectionMarker.Start(selectionMarker.End());
					}

					xmlWriter.WriteEndElement();

					xmlWriter.WriteEndElement();
					xmlWriter.Flush();

					// Rewinds the stream so the reader returns everything the writer flushed.
					stream.Seek(0, SeekOrigin.Begin);

					using (StreamReader reader = new StreamReader(stream))
					{
						return reader.ReadToEnd();
					}
				}
				finally
				{
					if (writer != null)
					{
						writer.Dispose();
					}
				}
			}
		}
		#endregion

		#region 其他
		/// <summary>
		/// Chooses a writer by testing in order: pre, block, inline, text, comment, listed block
		/// element, whitespace, then anything else as inline. Pre is tested first so it is never
		/// handled as an ordinary block.
		/// </summary>
		private void WriteNode(XmlNode node, int indentLevel)
		{
			az dataMarker = new az();

			if (this.IsPreformatted(node))
			{
				this.WritePreformattedElement(node, dataMarker, indentLevel);
			}
			else if (this.IsBlockNode(node))
			{
				this.WriteBlockElement(node, dataMarker, indentLevel);
			}
			else if (this.IsInlineNode(node))
			{
				this.WriteInlineElement(node, dataMarker, indentLevel);
			}
			else if (XmlNodeType.Text == node.NodeType)
			{
				this.WriteTextNode(node, dataMarker, indentLevel);
			}
			else if (XmlNodeType.Comment == node.NodeType)
			{
				this.WriteComment(node, dataMarker, indentLevel);
			}
			else if (this.IsListedBlockElement(node))
			{
				xmlWriter.WriteStartElement("p");
				this.WriteIndent(indentLevel);
				this.WriteInlineElement(node, dataMarker, indentLevel);
				xmlWriter.WriteEndElement();
				position++;
			}
			else if (this.IsWhitespace(node))
			{
				if (true == this.IsBetweenInlineNodes(node))
				{
					this.WriteTextNode(node, dataMarker, indentLevel);
				}
			}
			else
			{
				// CDATA is the only case that returns before the nodeMap.Add below.
				if (node.NodeType == XmlNodeType.CDATA)
				{
					// just skip this node
					return;
				}

				if (node != null)
				{
					this.WriteInlineElement(node, dataMarker, indentLevel);
				}
				else
				{
					return;
				}
			}

			this.nodeMap.Add(node, dataMarker);
		}

		/// <summary>
		/// Writes two nbsp entities per level and advances position by the same amount when the
		/// level is not negative. For example, level 3 writes 6 entities and adds 6.
		/// </summary>
		private void WriteIndent(int indentLevel)
		{
			indentLevel *= 2;
			for (int i = 0; i < indentLevel; i++)
			{
				xmlWriter.WriteEntityRef("nbsp");
			}
			position += indentLevel;
		}

		/// <summary>
		/// A text-only block such as a p holding "hi" at level 0 runs like this: MarkStart at 0,
		/// "&lt;p&gt;" moves position to 3 (OuterStart), "hi" to 5 (OuterEnd), "&lt;/p&gt;" to 9
		/// (MarkEnd), and the closing paragraph to 10.
		/// </summary>
		private void WriteBlockElement(XmlNode node, az dataMarker, int indentLevel)
		{
			// When the block holds block children, or is a non-empty head, the start tag and end
			// tag each get their own paragraph, and the children go in paragraphs between them.
			bool readOnlyInnerText = this.HasBlockChild(node) || this.IsNonEmptyHead(node);

			xmlWriter.WriteStartElement("p");
			this.WriteIndent(indentLevel);
			this.MarkStart(node, dataMarker);
			if (this.IsEmptyElement(node))
			{
				this.WriteEmptyTag(node);
			}
			else
			{
				this.WriteStartTag(node);
				if (readOnlyInnerText)
				{
					xmlWriter.WriteEndElement();
					position++;
				}

				dataMarker.OuterStart(position);
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					// Only Whitespace nodes are skipped here; SignificantWhitespace children still
					// go to WriteNode.
					if (node.ChildNodes[i].NodeType != XmlNodeType.Whitespace)
					{
						this.WriteNode(node.ChildNodes[i], indentLevel + 1);
					}
				}

				dataMarker.OuterEnd(position);

				if (readOnlyInnerText)
				{
					xmlWriter.WriteStartElement("p");
					this.WriteIndent(indentLevel);
				}

				this.WriteEndTag(node);
			}
			this.MarkEnd(node, dataMarker);
			xmlWriter.WriteEndElement();
			position++;
		}

		/// <summary>
		/// Children are written with indent 0 and rawText set, so their own line breaks and leading
		/// spaces make the layout.
		/// </summary>
		private void WritePreformattedElement(XmlNode node, az dataMarker, int indentLevel)
		{
			xmlWriter.WriteStartElement("p");
			this.WriteIndent(indentLevel);
			this.MarkStart(node, dataMarker);
			this.WriteStartTag(node);

			dataMarker.OuterStart(position);

			rawText = true;
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				this.WriteNode(node.ChildNodes[i], 0);
			}
			rawText = false;

			dataMarker.OuterEnd(position);
			this.WriteEndTag(node);
			this.MarkEnd(node, dataMarker);

			xmlWriter.WriteEndElement();
			position++;
		}

		private void WriteInlineElement(XmlNode node, az dataMarker, int indentLevel)
		{
			this.MarkStart(node, dataMarker);
			if (this.IsEmptyElement(node))
			{
				this.WriteEmptyTag(node);
			}
			else
			{
				this.WriteStartTag(node);

				dataMarker.OuterStart(position);

				// The contents of style and script are written raw, keeping their line breaks.
				bool readOnlyInnerText = string.Compare(node.Name, "style", true) == 0 || string.Compare(node.Name, "script", true) == 0;
				if (readOnlyInnerText)
				{
					rawText = true;
				}
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					this.WriteNode(node.ChildNodes[i], indentLevel + 1);
				}
				if (readOnlyInnerText)
				{
					rawText = false;
				}

				dataMarker.OuterEnd(position);
				this.WriteEndTag(node);
			}
			this.MarkEnd(node, dataMarker);
		}

		private void WriteComment(XmlNode node, az dataMarker, int indent)
		{
			xmlWriter.WriteStartElement("span");
			xmlWriter.WriteAttributeString("class", EditorConstants.EditorMarkers.CommentAttribute);

			// The indent is written before MarkStart, so it falls outside the comment's marker
			// range.
			if (this.ShouldIndentComment(node))
			{
				this.WriteIndent(indent);
			}
			this.MarkStart(node, dataMarker);
			// Passes inline=true, so a multi-line comment is split into lines separated by br.
			// Comments are the only caller that passes true.
			this.WriteText(node.OuterXml, true, indent, false);
			this.MarkEnd(node, dataMarker);

			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Returns true when there is no parent or the validator has no definition for it.
		/// Otherwise it returns false if the parent's bey has bit 1 or bit 4 set, or has bit 128
		/// set while its bew is not head.
		/// </summary>
		private bool ShouldIndentComment(XmlNode xmlnode)
		{
			XmlNode parent = xmlnode.ParentNode;
			if (parent == null)
			{
				return true;
			}

			ElementDefinitions.ElementInfo parentElement = editor.XMLValidator.a(parent.Name.ToLowerInvariant());
			if (parentElement == null)
			{
				return true;
			}

			return !((parentElement.bey & 1UL) > 0 || (parentElement.bey & 4UL) > 0
									 || ((parentElement.bey & 128UL) > 0 && string.Compare(parentElement.bew, "head", true) != 0));
		}

		private void WriteTextNode(XmlNode node, az dataMarker, int indent)
		{
			this.MarkStart(node, dataMarker);
			this.WriteText(node.OuterXml, false, indent, true);
			this.MarkEnd(node, dataMarker);
		}

		/// <summary>
		/// Skips id values that start with IdPrefix, xmlns on any element other than html, and
		/// defaulted attributes other than xmlns. The rest are written as " name", "=", and a
		/// quoted value, with the name lowercased.
		/// </summary>
		private void WriteAttribute(XmlAttribute attr)
		{
			if (attr == null)
			{
				return;
			}

			string name = attr.Name.ToLowerInvariant();

			if (name == "id" && attr.Value.StartsWith(XhtmlConstants.MarkupNames.IdPrefix))
			{
				return;
			}

			if (name == "xmlns" && attr.OwnerElement.Name != "html")
			{
				return;
			}

			if (!attr.Specified && !string.Equals(name, "xmlns"))
			{
				return;
			}

			xmlWriter.WriteStartElement("span");
			xmlWriter.WriteAttributeString("class", this.IsKnownAttribute(attr) ? EditorConstants.EditorMarkers.AttributeNameAttribute : EditorConstants.EditorMarkers.AttributeNameInverseAttribute);
			this.WriteText(string.Format(" {0:s}", name));
			xmlWriter.WriteEndElement();
			this.WriteText("=");

			xmlWriter.WriteStartElement("span");
			xmlWriter.WriteAttributeString("class", this.IsValidAttributeValue(attr) ? EditorConstants.EditorMarkers.AttributeValueAttribute : EditorConstants.EditorMarkers.AttributeValueInverseAttribute);
			// Double quotes in the value are replaced with the text &quot;, so the quotes written
			// around the value stay the only ones.
			string value = attr.InnerXml.Replace("\"", "&quot;");
			this.WriteText(string.Format("\"{0:s}\"", value));
			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Elements listed in editor.styleWhitelist come here and are written as one self-closing
		/// tag, with no children.
		/// </summary>
		private void WriteEmptyTag(XmlNode node)
		{
			xmlWriter.WriteStartElement("span");
			xmlWriter.WriteAttributeString("class", this.IsKnownElement(node) ? EditorConstants.EditorMarkers.TagAttribute : EditorConstants.EditorMarkers.TagInverseAttribute);

			this.WriteText(string.Format("<{0:s}", node.Name.ToLowerInvariant()));
			if (node.Attributes != null)
			{
				for (int i = 0; i < node.Attributes.Count; i++)
				{
					this.WriteAttribute(node.Attributes[i]);
				}
			}
			this.WriteText(" />");

			xmlWriter.WriteEndElement();
		}

		private void WriteStartTag(XmlNode node)
		{
			xmlWriter.WriteStartElement("span");
			xmlWriter.WriteAttributeString("class", this.IsKnownElement(node) ? EditorConstants.EditorMarkers.TagAttribute : EditorConstants.EditorMarkers.TagInverseAttribute);

			this.WriteText(string.Format("<{0:s}", node.Name.ToLowerInvariant()));
			if (node.Attributes != null)
			{
				for (int i = 0; i < node.Attributes.Count; i++)
				{
					this.WriteAttribute(node.Attributes[i]);
				}
			}
			this.WriteText(">");

			xmlWriter.WriteEndElement();
		}

		private void WriteEndTag(XmlNode node)
		{
			xmlWriter.WriteStartElement("span");
			xmlWriter.WriteAttributeString("class", this.IsKnownElement(node) ? EditorConstants.EditorMarkers.TagAttribute : EditorConstants.EditorMarkers.TagInverseAttribute);
			this.WriteText(string.Format("</{0:s}>", node.Name.ToLowerInvariant()));
			xmlWriter.WriteEndElement();
		}
		#endregion

		#region 判断
		private bool HasBlockChild(XmlNode node)
		{
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				if (this.IsBlockNode(node.ChildNodes[i]))
				{
					return true;
				}
			}
			return false;
		}

		private bool IsNonEmptyHead(XmlNode node)
		{
			return string.Compare(node.Name, "head", true) == 0 && node.ChildNodes.Count > 0;
		}

		/// <summary>
		/// A node counts as block if the editor reports it as a block or block-container element,
		/// or if its lowercased name is in ComObjectHelper.q or ComObjectHelper.p.
		/// </summary>
		private bool IsBlockNode(XmlNode node)
		{
			return (node != null) && (editor.IsBlockElement(node.Name.ToLowerInvariant()) ||
							   editor.IsBlockContainerElement(node.Name.ToLowerInvariant()) ||
							   ComObjectHelper.q.Contains(node.Name.ToLowerInvariant()) ||
							   ComObjectHelper.p.Contains(node.Name.ToLowerInvariant()));
		}

		private bool IsPreformatted(XmlNode node)
		{
			if (node == null)
			{
				return false;
			}
			return string.Compare(node.Name, "pre", true) == 0;
		}

		private bool IsInlineNode(XmlNode node)
		{
			if (node == null)
			{
				return false;
			}
			return editor.IsInlineElement(node.Name.ToLowerInvariant());
		}

		private bool IsEmptyElement(XmlNode node)
		{
			if (node == null)
			{
				return false;
			}
			return editor.styleWhitelist.Contains(node.Name.ToLowerInvariant());
		}

		/// <summary>
		/// WriteNode tests this only after the block and inline checks fail. Such elements are then
		/// wrapped in a paragraph of their own.
		/// </summary>
		private bool IsListedBlockElement(XmlNode node)
		{
			if (node == null)
			{
				return false;
			}
			return ComObjectHelper.BlockElementNames.Contains(node.Name.ToLowerInvariant());
		}

		private bool IsWhitespace(XmlNode node)
		{
			if (node == null)
			{
				return false;
			}
			return (node.NodeType == XmlNodeType.Whitespace) || (node.NodeType == XmlNodeType.SignificantWhitespace);
		}

		/// <summary>
		/// True if the parent is inline, or if the nearest non-whitespace siblings on both sides
		/// are inline. A missing sibling counts as not inline.
		/// </summary>
		private bool IsBetweenInlineNodes(XmlNode node)
		{
			if (this.IsInlineNode(node.ParentNode))
			{
				return true;
			}

			XmlNode prev = node.PreviousSibling;
			while (prev != null && this.IsWhitespace(prev))
			{
				prev = prev.PreviousSibling;
			}

			XmlNode next = node.NextSibling;
			while (next != null && this.IsWhitespace(next))
			{
				next = next.NextSibling;
			}

			return this.IsInlineNode(prev) && this.IsInlineNode(next);
		}

		private bool IsKnownElement(XmlNode node)
		{
			// With AllowAdHocTags set, every element is treated as known.
			ElementDefinitions.ElementInfo e = editor.XMLValidator.a(node.Name.ToLowerInvariant());
			return (editor.AllowAdHocTags || e != null);
		}

		private bool IsKnownAttribute(XmlAttribute attribute)
		{
			ElementDefinitions.ElementInfo e = editor.XMLValidator.a(attribute.OwnerElement.Name.ToLowerInvariant());
			return (e == null && editor.AllowAdHocTags) ||
				(e != null && e.k) ||
				(e != null && e.bfe.ContainsKey(attribute.Name.ToLowerInvariant()));
		}

		/// <summary>
		/// An attribute that is not known returns true here, so only its name span gets the error
		/// class. Known attributes of an undefined element also return true.
		/// </summary>
		private bool IsValidAttributeValue(XmlAttribute attribute)
		{
			ElementDefinitions.ElementInfo e = editor.XMLValidator.a(attribute.OwnerElement.Name.ToLowerInvariant());
			if ((e == null && editor.AllowAdHocTags) ||
			(e != null && e.k) ||
				(e != null && e.bfe.ContainsKey(attribute.Name.ToLowerInvariant())))
			{
				if (e == null)
				{
					return true;
				}
				ElementDefinitions.Attribute atr = e.bfe[attribute.Name.ToLowerInvariant()] as ElementDefinitions.Attribute;
				return (atr != null) && atr.IsValidValue(attribute.Value.ToLowerInvariant());
			}

			return true;
		}
		#endregion

		#region 数据标记
		/// <summary>
		/// If the start pointer has no left or right node, it points inside this node, and the
		/// selection starts Offset characters past the node's start. Otherwise the selection starts
		/// where its RightNode begins.
		/// </summary>
		private void MarkStart(XmlNode node, az dataMarker)
		{
			dataMarker.Start(position);
			if (range == null || range.StartPointer() == null)
			{
				return;
			}

			if (range.StartPointer().LeftNode == null && range.StartPointer().RightNode == null)
			{
				if (node == range.StartPointer().Node)
				{
					selectionMarker.Start(position + range.StartPointer().Offset);
				}
			}
			else if (node == range.StartPointer().RightNode)
			{
				selectionMarker.Start(position);
			}
		}

		private void MarkEnd(XmlNode node, az dataMarker)
		{
			dataMarker.End(position);
			if (range == null || range.EndPointer() == null)
			{
				return;
			}

			if (range.EndPointer().LeftNode == null && range.EndPointer().RightNode == null)
			{
				if (node == range.EndPointer().Node)
				{
					// MarkEnd runs after the node's text has been written, so the text length is
					// subtracted to get back to its start. For "hello" spanning 10..15 with Offset
					// 2, this gives 15+2-5 = 12. That lands inside the text only when the written
					// length equals InnerText.Length.
					selectionMarker.End(position + range.EndPointer().Offset - node.InnerText.Length);
				}
			}
			else if (node == range.EndPointer().LeftNode)
			{
				selectionMarker.End(position);
			}
		}
		#endregion

		#region 其他
		/// <summary>
		/// Used for tag and attribute text, which is written on one line with no indent.
		/// </summary>
		private void WriteText(string str)
		{
			this.WriteText(str, false, 0, false);
		}

		private void WriteText(string str, bool inline, int curIndex, bool endsInLineBreak)
		{
			if (rawText)
			{
				this.WriteRawText(str);
			}
			else
			{
				this.WriteFormattedText(str, inline, curIndex, endsInLineBreak);
			}
		}

		/// <summary>
		/// When inline is false the string is written as one part, with no br or indent. When it is
		/// true, each line is trimmed and gets a br and an indent before it if it is non-blank or
		/// is a middle line. One last br, indented by curIndex-1, follows if any br was written.
		/// </summary>
		private void WriteFormattedText(string str, bool inline, int curIndex, bool endsInLineBreak)
		{
			str = str.Replace(ComObjectHelper.byd, inline ? " " : "&nbsp;");
			List<string> arrPara = new List<string>();
			if (inline)
			{
				arrPara.AddRange(str.Split(LineBreaks, StringSplitOptions.None));
			}
			else
			{
				arrPara.Add(str);
			}

			int arrCnt = arrPara.Count;
			int flag = 0;
			int startIndex = 0, restIndex = 0;
			bool init1 = true, init2 = true;
			foreach (string strPara in arrPara)
			{
				if (arrCnt > 1)
				{
					// && binds tighter than ||, so blank first and last lines get no br of their
					// own.
					if (flag > 0 && arrCnt - 1 > flag || strPara.Trim().Length > 0)
					{
						xmlWriter.WriteElementString("br", "");
						position++;
						string newStr = strPara.TrimStart();
						int countSpace = strPara.Length - newStr.Length;
						if (init1)
						{
							startIndex = curIndex - countSpace;
							init1 = false;
						}
						else if (init2)
						{
							restIndex = endsInLineBreak ? startIndex : curIndex - countSpace;
							init2 = false;
						}
						// The first and last lines use startIndex, and middle lines use restIndex
						// plus their own leading spaces. For "a\n  b" with curIndex 2, both lines
						// get indent 2 (4 entities), then br and indent 1 (2 entities) follow.
						int index = flag == 0 || flag == arrCnt - 1 ? startIndex : restIndex + countSpace;
						this.WriteIndent(index);
					}
				}
				string line = arrCnt > 1 ? strPara.Trim() : strPara;
				xmlWriter.WriteString(line);
				position += line.Length;

				flag++;
			}

			if (!init1)
			{
				xmlWriter.WriteElementString("br", "");
				position++;
				this.WriteIndent(curIndex - 1);
			}
		}

		/// <summary>
		/// Each leading whitespace character becomes one nbsp entity, so position still advances by
		/// the full line length. For example, "x\n  y" writes x, br, two entities and y, adding 5.
		/// A br goes only between lines, never after the last one.
		/// </summary>
		private void WriteRawText(string str)
		{
			str = str.Replace(ComObjectHelper.byd, " ");
			List<string> arrPara = new List<string>(str.Split(LineBreaks, StringSplitOptions.None));
			int arrCnt = arrPara.Count;
			for (int i = 0; i < arrCnt; i++)
			{
				string strPara = arrPara[i];
				string newStpara = strPara.TrimStart();
				int countSpace = strPara.Length - newStpara.Length;
				for (int j = 0; j < countSpace; j++)
				{
					xmlWriter.WriteEntityRef("nbsp");
				}
				xmlWriter.WriteString(newStpara);
				position += strPara.Length;

				if (arrCnt > 1 && arrCnt - 1 > i)
				{
					xmlWriter.WriteElementString("br", "");
					position++;
				}
			}
		}
		#endregion
	}
}
