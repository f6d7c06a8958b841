/*
 * Renders an XmlDocument as a syntax-highlighted HTML view of its own source. Tags, attribute
 * names, attribute values and comments go into spans whose CSS classes mark them valid or invalid
 * against the editor's schema, and block elements each get their own indented paragraph. Build
 * recurses over the tree and picks a writer by node kind, while _position counts every visible
 * character, indent space, line break and paragraph end written to the body. Each written node
 * gets an XmlNodeInfo holding its source offsets, and a design-view selection is turned into
 * source offsets as its nodes are reached. Execute resets this state and must start every run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using C1.Win.Xhtml;
using XHTMLElement = C1.Win.Xhtml.XHTMLSchema.Element;
using XHTMLAttribute = C1.Win.Xhtml.XHTMLSchema.Attribute;

namespace C1.Win.NormeRel.Internal
{
	internal class SourceHTMLBuilder
	{
		/// <summary>
		/// Bit masks tested against a schema element's Flags in IsIndentRequiredForComment.
		/// </summary>
		private const ulong BlockElementFlag = 1;
		private const ulong BlockContainerElementFlag = 4;
		private const ulong SpecialElementFlag = 128;

		/// <summary>
		/// Receives one XmlNodeInfo per written node; Add throws if the dictionary already holds a
		/// node being built.
		/// </summary>
		private Dictionary<XmlNode, XmlNodeInfo> _nodesInfo;
		private XmlTextWriter _writer;
		/// <summary>
		/// Running offset in the rendered text: one per written character, per nbsp of indent, per
		/// br and per closed paragraph.
		/// </summary>
		private long _position;
		private Range _designSelection;
		private XmlNodeInfo _sourceSelection;
		private NormeRel _editor;
		/// <summary>
		/// True while inside pre, style or script, so WriteHTMLString keeps the original line
		/// breaks and leading spaces.
		/// </summary>
		private bool _keepFormatting;

		public SourceHTMLBuilder(NormeRel editor)
		{
			_editor = editor;
		}

		/// <summary>
		/// Returns the full html markup, or an empty string when there is no root. When
		/// designSelection is given, sourceSelection must be non-null, because it is written during
		/// the build.
		/// </summary>
		public string Execute(XmlDocument document, Dictionary<XmlNode, XmlNodeInfo> nodesInfo, Range designSelection, XmlNodeInfo sourceSelection)
		{
			_designSelection = designSelection;
			_sourceSelection = sourceSelection;
			_position = 0;
			_keepFormatting = false;

			if (document.DocumentElement == null)
			{
				return string.Empty;
			}

			_nodesInfo = nodesInfo;

			using (MemoryStream stream = new MemoryStream())
			{
				using (_writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8))
				{
					_writer.WriteStartElement("html");
					{
						_writer.WriteStartElement("head");
						{
							_writer.WriteStartElement("style");
							{
								_writer.WriteAttributeString("type", "text/css");
								_writer.WriteString(Const.SourceHighlightingSchema.TextStyle);

								_writer.WriteString(String.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.ValidTagClass, Const.SourceHighlightingSchema.ValidTagStyle));
								_writer.WriteString(String.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.InvalidTagClass, Const.SourceHighlightingSchema.InvalidTagStyle));
								_writer.WriteString(String.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.ValidAttrNameClass, Const.SourceHighlightingSchema.ValidAttrNameStyle));
								_writer.WriteString(String.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.InvalidAttrNameClass, Const.SourceHighlightingSchema.InvalidAttrNameStyle));
								_writer.WriteString(String.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.ValidAttrValueClass, Const.SourceHighlightingSchema.ValidAttrValueStyle));
								_writer.WriteString(String.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.InvalidAttrValueClass, Const.SourceHighlightingSchema.InvalidAttrValueStyle));
								_writer.WriteString(String.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.CommentClass, Const.SourceHighlightingSchema.CommentStyle));
							}
							_writer.WriteEndElement();
						}
						_writer.WriteEndElement();
					}
					_writer.WriteStartElement("body");
					{
						if (_editor.ReadOnly)
						{
							_writer.WriteAttributeString("contenteditable", "false");
						}

						XmlNode root = document.DocumentElement;
						if (root != null)
						{
							Build(root, 0);
						}

						// A collapsed design selection (empty text) becomes a caret: start is
						// moved onto the end offset.
						if (_designSelection != null && string.IsNullOrEmpty(_designSelection.Text))
						{
							_sourceSelection.Start = _sourceSelection.End;
						}
					}
					_writer.WriteEndElement();

					_writer.WriteEndElement();
					_writer.Flush();

					// The writer has left the stream at its end, so it is rewound before it is
					// read back as a string.
					stream.Seek(0, SeekOrigin.Begin);
					using (StreamReader reader = new StreamReader(stream))
					{
						return reader.ReadToEnd();
					}
				}
			}
		}

		/// <summary>
		/// Checks run in order: pre before block, because pre is handled by its own writer. CDATA
		/// and dropped whitespace return early and get no XmlNodeInfo.
		/// </summary>
		private void Build(XmlNode node, int level)
		{
			XmlNodeInfo info = new XmlNodeInfo();

			if (IsPreNode(node))
			{
				WritePreNode(node, info, level);
			}
			else if (IsBlockNode(node))
			{
				WriteBlockNode(node, info, level);
			}
			else if (IsInlineNode(node))
			{
				WriteInlineNode(node, info, level);
			}
			else if (node.NodeType == XmlNodeType.Text)
			{
				WriteTextNode(node, info, level);
			}
			else if (node.NodeType == XmlNodeType.Comment)
			{
				WriteCommentNode(node, info, level);
			}
			else if (IsSpecialNode(node))
			{
				// Head-type elements such as title or meta are written inline but inside a
				// paragraph of their own; the ++_position counts that paragraph's end.
				_writer.WriteStartElement("p");
				WriteIndent(level);
				WriteInlineNode(node, info, level);
				_writer.WriteEndElement();
				++_position;
			}
			else if (IsWhitespace(node))
			{
				if (KeepWhitespace(node))
				{
					WriteTextNode(node, info, level);
				}
			}
			else
			{
				if (node.NodeType == XmlNodeType.CDATA)
				{
					return;
				}

				if (node != null)
				{
					WriteInlineNode(node, info, level);
				}
				else
				{
					return;
				}
			}

			// Records offsets for every node that reached a writer.
			_nodesInfo.Add(node, info);
		}

		private void WriteIndent(int indent)
		{
			// Two non-breaking spaces per level, and a negative level counts as zero; level 3
			// writes 6 nbsp and adds 6 to _position.
			indent = Math.Max(indent, 0) * 2;

			for (int i = 0; i < indent; ++i)
			{
				_writer.WriteEntityRef("nbsp");
			}

			_position += indent;
		}

		private void WriteBlockNode(XmlNode node, XmlNodeInfo info, int level)
		{
			// When a block holds blocks (or is a non-empty head), its start and end tags sit on
			// their own lines and the children go between them. For example, <div><p>x</p></div>
			// at level 0 gives "<div>", then "  <p>x</p>" at level 1, then "</div>".
			bool hasChildBlockNode = HasChildBlockNode(node) || HeadNodeWithChild(node);

			_writer.WriteStartElement("p");
			WriteIndent(level);

			StoreStartPosition(node, info);

			if (IsEmptyNode(node))
			{
				WriteEmptyTagText(node);
			}
			else
			{
				WriteStartTagText(node);
				if (hasChildBlockNode)
				{
					// Closes the start tag's paragraph so each child block opens its own; the
					// ++_position counts that paragraph end.
					_writer.WriteEndElement();
					++_position;
				}

				info.StartContent = _position;
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					// Whitespace-only text is skipped because layout here comes from the generated
					// paragraphs and indentation.
					if (node.ChildNodes[i].NodeType != XmlNodeType.Whitespace)
					{
						Build(node.ChildNodes[i], level + 1);
					}
				}
				info.EndContent = _position;

				if (hasChildBlockNode)
				{
					// Reopens a paragraph at the parent's indent so the end tag is aligned with
					// the start tag.
					_writer.WriteStartElement("p");
					WriteIndent(level);
				}

				WriteEndTagText(node);
			}

			StoreEndPosition(node, info);

			_writer.WriteEndElement();
			++_position;
		}

		private void WritePreNode(XmlNode node, XmlNodeInfo info, int level)
		{
			_writer.WriteStartElement("p");
			WriteIndent(level);

			StoreStartPosition(node, info);

			WriteStartTagText(node);

			info.StartContent = _position;

			// Children are built at level 0 with formatting kept, so their original spacing
			// reproduces the pre content as it stands.
			_keepFormatting = true;
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				Build(node.ChildNodes[i], 0);
			}
			_keepFormatting = false;

			info.EndContent = _position;

			WriteEndTagText(node);

			StoreEndPosition(node, info);

			_writer.WriteEndElement();
			++_position;
		}

		/// <summary>
		/// Writes no paragraph, so the element stays on its parent's current line.
		/// </summary>
		private void WriteInlineNode(XmlNode node, XmlNodeInfo info, int level)
		{
			StoreStartPosition(node, info);

			if (IsEmptyNode(node))
			{
				WriteEmptyTagText(node);
			}
			else
			{
				WriteStartTagText(node);

				info.StartContent = _position;

				// Style and script content keep their own line breaks and indentation, like pre.
				bool isSpecal = string.Compare(node.Name, "style", true) == 0 || 
					string.Compare(node.Name, "script", true) == 0;
				if (isSpecal)
				{
					_keepFormatting = true;
				}

				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					Build(node.ChildNodes[i], level + 1);
				}

				if (isSpecal)
				{
					_keepFormatting = false;
				}

				info.EndContent = _position;

				WriteEndTagText(node);
			}

			StoreEndPosition(node, info);
		}

		private void WriteCommentNode(XmlNode node, XmlNodeInfo info, int level)
		{
			_writer.WriteStartElement("span");
			_writer.WriteAttributeString("class", Const.SourceHighlightingSchema.CommentClass);

			// The indent comes before StoreStartPosition, so the stored start excludes the indent
			// spaces.
			if (IsIndentRequiredForComment(node))
			{
				WriteIndent(level);
			}

			StoreStartPosition(node, info);
			// keepBreaks is true, so a multi-line comment is split into lines with br and
			// re-indented by WriteHTMLStringImp.
			WriteHTMLString(node.OuterXml, true, level, false);
			StoreEndPosition(node, info);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// Returns true when the parent is missing or unknown to the schema. Otherwise it returns
		/// true only when the parent has neither the block nor the block-container flag and either
		/// lacks the special flag or is head.
		/// </summary>
		private bool IsIndentRequiredForComment(XmlNode comment)
		{
			XmlNode parent = comment.ParentNode;
			if (parent == null)
			{
				return true;
			}

			XHTMLElement element = _editor.XMLValidator.GetSchemaElement(parent.Name.ToLowerInvariant());
			if (element == null)
			{
				return true;
			}

			return (element.Flags & BlockElementFlag) <= 0 &&
				(element.Flags & BlockContainerElementFlag) <= 0 &&
				((element.Flags & SpecialElementFlag) <= 0 || string.Compare(element.Name, "head", true) == 0);
		}

		private void WriteTextNode(XmlNode node, XmlNodeInfo info, int level)
		{
			StoreStartPosition(node, info);
			// Text is passed as one piece with keepBreaks false, so its line breaks are not split
			// into br here.
			WriteHTMLString(node.OuterXml, false, level, true);
			StoreEndPosition(node, info);
		}

		private void WriteAttributeText(XmlAttribute attr)
		{
			if (attr == null)
			{
				return;
			}

			string name = attr.Name.ToLowerInvariant();

			// Temporary ids with the editor's prefix, xmlns on any element but html, and defaulted
			// attributes other than xmlns are not shown.
			if (name == "id" && attr.Value.StartsWith(C1.Win.Xhtml.Const.IDs.PrefixTempID))
			{
				return;
			}

			if (name == "xmlns" && attr.OwnerElement.Name != "html")
			{
				return;
			}

			if (!attr.Specified && !String.Equals(name, "xmlns"))
			{
				return;
			}

			_writer.WriteStartElement("span");
			{
				_writer.WriteAttributeString("class", IsValidAttrName(attr) ? 
					Const.SourceHighlightingSchema.ValidAttrNameClass : Const.SourceHighlightingSchema.InvalidAttrNameClass);
				// The leading space belongs to the name span and is counted in _position like the
				// name itself.
				WriteHTMLString(string.Format(" {0:s}", name));
			}
			_writer.WriteEndElement();

			WriteHTMLString("=");

			_writer.WriteStartElement("span");
			{
				_writer.WriteAttributeString("class", IsValidAttrValue(attr) ? 
					Const.SourceHighlightingSchema.ValidAttrValueClass : Const.SourceHighlightingSchema.InvalidAttrValueClass);
				// Quotes are shown as the text "&quot;", so the view stays a valid quoted
				// attribute. The 6 characters are counted in the position.
				string value = attr.InnerXml.Replace("\"", "&quot;");
				WriteHTMLString(string.Format("\"{0:s}\"", value));
			}
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Same as WriteStartTagText except that it closes with " /&gt;", for elements the editor
		/// lists as empty.
		/// </summary>
		private void WriteEmptyTagText(XmlNode node)
		{
			_writer.WriteStartElement("span");
			_writer.WriteAttributeString("class", IsValidTag(node) ? Const.SourceHighlightingSchema.ValidTagClass : Const.SourceHighlightingSchema.InvalidTagClass);
			WriteHTMLString(string.Format("<{0:s}", node.Name.ToLowerInvariant()));
			if (node.Attributes != null)
			{
				for (int i = 0; i < node.Attributes.Count; i++)
				{
					WriteAttributeText(node.Attributes[i]);
				}
			}
			WriteHTMLString(" />");
			_writer.WriteEndElement();
		}

		private void WriteStartTagText(XmlNode node)
		{
			_writer.WriteStartElement("span");
			_writer.WriteAttributeString("class", IsValidTag(node) ? Const.SourceHighlightingSchema.ValidTagClass : Const.SourceHighlightingSchema.InvalidTagClass);
			WriteHTMLString(string.Format("<{0:s}", node.Name.ToLowerInvariant()));
			if (node.Attributes != null)
			{
				for (int i = 0; i < node.Attributes.Count; i++)
				{
					WriteAttributeText(node.Attributes[i]);
				}
			}
			WriteHTMLString(">");
			_writer.WriteEndElement();
		}

		private void WriteEndTagText(XmlNode node)
		{
			_writer.WriteStartElement("span");
			_writer.WriteAttributeString("class", IsValidTag(node) ? Const.SourceHighlightingSchema.ValidTagClass : Const.SourceHighlightingSchema.InvalidTagClass);
			WriteHTMLString(string.Format("</{0:s}>", node.Name.ToLowerInvariant()));
			_writer.WriteEndElement();
		}

		private bool HasChildBlockNode(XmlNode node)
		{
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				if (IsBlockNode(node.ChildNodes[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A head with any children is treated like a block with block children, so its contents go
		/// on their own lines.
		/// </summary>
		private bool HeadNodeWithChild(XmlNode node)
		{
			return string.Compare(node.Name, "head", true) == 0 && node.ChildNodes.Count > 0;
		}

		/// <summary>
		/// An element counts as a block if it is a block, a block container, a table-content
		/// element or a list item; names are lowercased before each lookup.
		/// </summary>
		private bool IsBlockNode(XmlNode node)
		{
			return node != null && (_editor.IsBlockElement(node.Name.ToLowerInvariant()) ||
				_editor.IsBlockContainerElement(node.Name.ToLowerInvariant()) ||
				Common.TableContentXHTMLElements.Contains(node.Name.ToLowerInvariant()) ||
				Common.ListItemXHTMLElements.Contains(node.Name.ToLowerInvariant()));
		}

		private bool IsPreNode(XmlNode node)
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

			return _editor.IsInlineElement(node.Name.ToLowerInvariant());
		}

		private bool IsEmptyNode(XmlNode node)
		{
			if (node == null)
			{
				return false;
			}

			return _editor.EmptyXHTMLElements.Contains(node.Name.ToLowerInvariant());
		}

		private bool IsSpecialNode(XmlNode node)
		{
			if (node == null)
			{
				return false;
			}

			return Common.StandardHeadXHTMLElements.Contains(node.Name.ToLowerInvariant());
		}

		private bool IsWhitespace(XmlNode node)
		{
			if (node == null)
			{
				return false;
			}

			return node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace;
		}

		/// <summary>
		/// Whitespace is kept inside an inline parent, or when the nearest non-whitespace siblings
		/// on both sides are inline. For example, the space in "&lt;b&gt;a&lt;/b&gt;
		/// &lt;i&gt;b&lt;/i&gt;" is kept.
		/// </summary>
		private bool KeepWhitespace(XmlNode node)
		{
			if (IsInlineNode(node.ParentNode))
			{
				return true;
			}

			XmlNode left = node.PreviousSibling;
			while (left != null && IsWhitespace(left))
			{
				left = left.PreviousSibling;
			}

			XmlNode right = node.NextSibling;
			while (right != null && IsWhitespace(right))
			{
				right = right.NextSibling;
			}

			return IsInlineNode(left) && IsInlineNode(right);
		}

		private bool IsValidTag(XmlNode node)
		{
			XHTMLElement schemaElement = _editor.XMLValidator.GetSchemaElement(node.Name.ToLowerInvariant());
			// When ad hoc tags are allowed, every tag is marked valid.
			return _editor.AllowAdHocTags || schemaElement != null;
		}

		private bool IsValidAttrName(XmlAttribute attr)
		{
			XHTMLElement schemaElement = _editor.XMLValidator.GetSchemaElement(attr.OwnerElement.Name.ToLowerInvariant());
			// Valid when the element is unknown but ad hoc tags are allowed, when the element is
			// ad hoc, or when the schema lists the attribute for it.
			return schemaElement == null && _editor.AllowAdHocTags ||
				schemaElement != null && schemaElement.IsAdHoc ||
				schemaElement != null && schemaElement.Attributes.ContainsKey(attr.Name.ToLowerInvariant());
		}

		private bool IsValidAttrValue(XmlAttribute attr)
		{
			XHTMLElement schemaElement = _editor.XMLValidator.GetSchemaElement(attr.OwnerElement.Name.ToLowerInvariant());
			string name = attr.Name.ToLowerInvariant();
			// Only an attribute listed for its element has its value checked. An unknown element or
			// an attribute not listed for an ad hoc element accepts any value, and an attribute
			// whose name is already marked invalid is not marked again.
			if (schemaElement == null || !schemaElement.Attributes.ContainsKey(name))
			{
				return true;
			}

			// The value is lowercased before it is checked against the schema.
			XHTMLAttribute schemaAttr = schemaElement.Attributes[name] as XHTMLAttribute;
			return schemaAttr != null && schemaAttr.IsValidValue(attr.Value.ToLowerInvariant());
		}

		private void StoreStartPosition(XmlNode node, XmlNodeInfo info)
		{
			info.Start = _position;

			if (_designSelection == null || _designSelection.StartPosition == null)
			{
				return;
			}

			// With no left or right node, the position is inside this node, so its Offset is added
			// to the node's start. Otherwise the selection starts at the start of the node to its
			// right; for example, offset 3 in a node starting at 40 gives 43.
			if (_designSelection.StartPosition.LeftNode == null && _designSelection.StartPosition.RightNode == null)
			{
				if (object.ReferenceEquals(node, _designSelection.StartPosition.Node))
				{
					_sourceSelection.Start = _position + _designSelection.StartPosition.Offset;
				}
			}
			else
			{
				if (object.ReferenceEquals(node, _designSelection.StartPosition.RightNode))
				{
					_sourceSelection.Start = _position;
				}
			}
		}

		private void StoreEndPosition(XmlNode node, XmlNodeInfo info)
		{
			info.End = _position;

			if (_designSelection == null || _designSelection.EndPosition == null)
			{
				return;
			}

			if (_designSelection.EndPosition.LeftNode == null && _designSelection.EndPosition.RightNode == null)
			{
				if (object.ReferenceEquals(node, _designSelection.EndPosition.Node))
				{
					// _position is at the node's end, so subtracting the inner text length and
					// adding the offset counts back. A text "hello" ending at 50 with offset 2
					// gives 50 + 2 - 5 = 47.
					_sourceSelection.End = _position + _designSelection.EndPosition.Offset - node.InnerText.Length;
				}
			}
			else
			{
				if (object.ReferenceEquals(node, _designSelection.EndPosition.LeftNode))
				{
					// A position between nodes ends where the node on its left ends.
					_sourceSelection.End = _position;
				}
			}
		}

		/// <summary>
		/// Writes a single piece with no line splitting and no indent.
		/// </summary>
		private void WriteHTMLString(string value)
		{
			WriteHTMLString(value, false, 0, false);
		}

		private void WriteHTMLString(string value, bool keepBreaks, int level, bool indentText)
		{
			if (_keepFormatting)
			{
				WriteHTMLStringWithKeepFormatting(value);
			}
			else
			{
				WriteHTMLStringImp(value, keepBreaks, level, indentText);
			}
		}

		private void WriteHTMLStringImp(string value, bool keepBreaks, int level, bool indentText)
		{
			// Outside comments, a non-breaking space is shown as the literal text "&nbsp;", 6
			// visible characters. In comments it becomes a plain space.
			value = value.Replace(Common.NBSP, keepBreaks ? " " : "&nbsp;");
			var values = new List<string>();
	
			if (keepBreaks)
			{
				values.AddRange(value.Split(StringSeparators, StringSplitOptions.None));
			}
			else
			{
				values.Add(value);
			}

			int count = values.Count;
			int wsCount = 0;
			int wsLevel = 0;
			int startLevel = 0;
			bool isFirstText = true;
			bool isFirstNotSpaceText = true;

			foreach(string val in values)
			{
				// wsCount is the number of lines already written. Every middle line gets a br,
				// even when blank, but the first and last lines get one only if they hold text.
				if (count > 1 && (wsCount > 0 && count - 1 > wsCount || val.Trim().Length > 0))
				{
					_writer.WriteElementString("br", "");
					++_position;

					// An empty char array makes TrimStart strip whitespace, so indent is the
					// number of leading whitespace characters.
					string trimmed = val.TrimStart(new char[0]);
					int indent = val.Length - trimmed.Length;

					if (isFirstText)
					{
						startLevel = level - indent;
						isFirstText = false;
					}
					else if (isFirstNotSpaceText)
					{
						wsLevel = indentText ? startLevel : level - indent;
						isFirstNotSpaceText = false;
					}

					// The first and last lines use startLevel, and middle lines keep their indent
					// relative to wsLevel. For "<!--a\n  b\n-->" at level 1: startLevel is 1,
					// wsLevel is 1 - 2 = -1, the middle line gets -1 + 2 = 1, and every line gets
					// 2 nbsp.
					int lvl = wsCount == 0 || wsCount == count - 1 ? 
						startLevel : wsLevel + indent;
					WriteIndent(lvl);
				}

				// Lines of a multi-line value are trimmed because their indent has already been
				// written as nbsp.
				string value2 = count > 1 ? val.Trim() : val;
				_writer.WriteString(value2);
				_position += value2.Length;
				++wsCount;
			}

			// If any br was written, the output ends with one more br and an indent one level out,
			// so following content is aligned with the parent.
			if (!isFirstText)
			{
				_writer.WriteElementString("br", "");
				++_position;
				WriteIndent(level - 1);
			}
		}

		private void WriteHTMLStringWithKeepFormatting(string value)
		{
			value = value.Replace(Common.NBSP, " ");
			var values = new List<string>(value.Split(StringSeparators, StringSplitOptions.None));

			int count = values.Count;
			for(int ind = 0; ind < count; ind++)
			{
				string val = values[ind];

				// Each leading whitespace character, tab included, becomes one nbsp, so adding
				// val.Length to _position counts them one for one.
				string trimmed = val.TrimStart(new char[0]);
				int indent = val.Length - trimmed.Length;
				for (int i = 0; i < indent; ++i)
				{
					_writer.WriteEntityRef("nbsp");
				}

				_writer.WriteString(trimmed);
				_position += val.Length;

				// A br goes between lines, never after the last one.
				if (count > 1 && count - 1 > ind)
				{
					_writer.WriteElementString("br", "");
					++_position;
				}
			}
		}

		/// <summary>
		/// "\r\n" and "\n\r" come before the single characters, so each pair is split as one break
		/// rather than two.
		/// </summary>
		static string[] StringSeparators = new string[] { "\r\n", "\n\r", "\r", "\n" };
	}
}
