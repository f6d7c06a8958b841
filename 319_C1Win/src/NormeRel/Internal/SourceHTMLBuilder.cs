/*
 * Turns an XmlDocument into an HTML page that shows the document's own markup as highlighted
 * source. The head holds CSS rules, and each tag, attribute name, attribute value and comment is
 * wrapped in a span classed valid or invalid against the editor's schema. EmitNodeHTML recurses
 * through the tree and dispatches by node kind. Block elements get their own paragraph lines,
 * indented two non-breaking spaces per level, while inline content stays on the current line.
 * Alongside the output, _actualOffset counts the visible characters written; it supplies each
 * node's Start/StartContent/EndContent/End offsets for the caller's dictionary and maps the
 * design-view selection onto source offsets.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml.XHTMLSchema;

namespace C1.Win.NormeRel.Internal
{
    internal class SourceHTMLBuilder
    {
        /// <summary>
        /// "\r\n" is listed first so a Windows line end is split as one break instead of two.
        /// </summary>
        private static string[] CR_LF = new string[] { "\r\n", "\n\r", "\r", "\n" };

        private Dictionary<XmlNode, XmlNodeInfo> _nodesInfo;

        private XmlTextWriter _outputWriter;
        /// <summary>
        /// Running count of visible characters in the produced page: each text character, each nbsp
        /// and each line end (br or closed paragraph) counts as one.
        /// </summary>
        private long _actualOffset;
        private Range _designSelection;
        private XmlNodeInfo _sourceSelection;
        private NormeRel _editor;
        /// <summary>
        /// Set while inside pre, style or script content so that text keeps its own line structure
        /// instead of being trimmed and re-indented.
        /// </summary>
        private bool _emitTextWithoutProcess;

        public SourceHTMLBuilder(NormeRel editor)
        {
            _editor = editor;
        }

        #region public methods
        /// <summary>
        /// Resets per-call state, so one builder can be reused for several documents. nodesInfo is
        /// filled in place and must not already hold the document's nodes, because entries are
        /// added with Add. When designSelection is given, sourceSelection must be non-null, since
        /// it is written to during the walk.
        /// </summary>
        public string Execute(XmlDocument document, Dictionary<XmlNode, XmlNodeInfo> nodesInfo,
                        Range designSelection,
                        XmlNodeInfo sourceSelection)
        {
            _designSelection = designSelection;
            _sourceSelection = sourceSelection;
            _actualOffset = 0;
            _emitTextWithoutProcess = false;
            if (document.DocumentElement == null)
            {
                return string.Empty;
            }
            _nodesInfo = nodesInfo;
            // The local writer shares the field's name and is stored in the field so that every
            // Emit helper writes to the same stream.
            using (MemoryStream _output = new MemoryStream())
            {
                using (XmlTextWriter _outputWriter = new XmlTextWriter(_output, Encoding.UTF8))
                {
                    this._outputWriter = _outputWriter;
                    // No XML declaration is written; the result starts directly with the html
                    // element.
                    _outputWriter.WriteStartElement("html");
                    _outputWriter.WriteStartElement("head");
                    _outputWriter.WriteStartElement("style");
                    _outputWriter.WriteAttributeString("type", "text/css");
                    _outputWriter.WriteString(Const.SourceHighlightingSchema.TextStyle);
                    _outputWriter.WriteString(string.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.ValidTagClass, Const.SourceHighlightingSchema.ValidTagStyle));
                    _outputWriter.WriteString(string.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.InvalidTagClass, Const.SourceHighlightingSchema.InvalidTagStyle));
                    _outputWriter.WriteString(string.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.ValidAttrNameClass, Const.SourceHighlightingSchema.ValidAttrNameStyle));
                    _outputWriter.WriteString(string.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.InvalidAttrNameClass, Const.SourceHighlightingSchema.InvalidAttrNameStyle));
                    _outputWriter.WriteString(string.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.ValidAttrValueClass, Const.SourceHighlightingSchema.ValidAttrValueStyle));
                    _outputWriter.WriteString(string.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.InvalidAttrValueClass, Const.SourceHighlightingSchema.InvalidAttrValueStyle));
                    _outputWriter.WriteString(string.Format(".{0:s} {1:s}", Const.SourceHighlightingSchema.CommentClass, Const.SourceHighlightingSchema.CommentStyle));
                    _outputWriter.WriteEndElement();
                    _outputWriter.WriteEndElement();
                    _outputWriter.WriteStartElement("body");
                    if (_editor.ReadOnly)
                    {
                        _outputWriter.WriteAttributeString("contenteditable", "false");
                    }
                    XmlNode e = document.DocumentElement;
                    if (e != null)
                    {
                        EmitNodeHTML(e, 0);
                    }

                    // An empty design selection is collapsed to a caret at the mapped end offset.
                    if (_designSelection != null &&
                        string.IsNullOrEmpty(_designSelection.Text))
                    {
                        _sourceSelection.Start = _sourceSelection.End;
                    }

                    _outputWriter.WriteEndElement();
                    _outputWriter.WriteEndElement();
                    _outputWriter.Flush();
                    // The stream is rewound after flushing so that the reader returns the whole
                    // page.
                    _output.Seek(0, SeekOrigin.Begin);
                    using (StreamReader _outputReader = new StreamReader(_output))
                    {
                        return _outputReader.ReadToEnd();
                    }
                }
            }
        }

        #endregion //public methods

        #region private methods
        /// <summary>
        /// Branch order matters: pre is tested before the block and inline checks, and known
        /// element kinds before the raw node type. CDATA and null nodes return without an entry in
        /// nodesInfo. Whitespace that is not emitted is still recorded, with offsets that are never
        /// set.
        /// </summary>
        void EmitNodeHTML(XmlNode node, int level)
        {
            XmlNodeInfo xni = new XmlNodeInfo();
            if (IsPreTag(node))
            {
                EmitPreNodeHTML(node, xni, level);
            }
            else if (IsBlockElement(node))
            {
                EmitBlockNodeHTML(node, xni, level);
            }
            else if (IsInlineElement(node))
            {
                EmitInlineNodeHTML(node, xni, level);
            }
            else if (node.NodeType == XmlNodeType.Text)
            {
                EmitTextNodeHTML(node, xni, level);
            }
            else if (node.NodeType == XmlNodeType.Comment)
            {
                EmitCommentNodeHTML(node, xni, level);
            }
            else if (IsStandardHeadElement(node))
            {
                // Head elements such as title or meta get a paragraph of their own even though
                // their markup is emitted inline; closing it counts one line end.
                _outputWriter.WriteStartElement("p");
                EmitShift(level);
                EmitInlineNodeHTML(node, xni, level);
                _outputWriter.WriteEndElement();
                _actualOffset++;
            }
            else if (IsWhitespace(node))
            {
                if (IsMeaningfulWhitespace(node))
                {
                    EmitTextNodeHTML(node, xni, level);
                }
                // skip all other whitespace, just not output any thing here
                // can't use continue because we need set up the nodes info
            }
            else if (node.NodeType == XmlNodeType.CDATA)
            {
                // skip the CDATA node in source editor
                return;
            }
            else
            {
                // Unrecognized nodes are emitted inline so their content still appears.
                if (node != null)
                {
                    // For those nodes we don't know how to emit
                    // We will emit it as an inline node at least to preserve the content.
                    EmitInlineNodeHTML(node, xni, level);
                }
                else
                {
                    return;
                }
            }
            _nodesInfo.Add(node, xni);
        }

        /// <summary>
        /// Indents by two non-breaking spaces per level: level 3 writes 6 entities and advances the
        /// offset by 6.
        /// </summary>
        void EmitShift(int level)
        {
            level = level * 2;
            for (int i = 0; i < level; i++)
            {
                _outputWriter.WriteEntityRef("nbsp");
            }
            _actualOffset += level;
        }

        /// <summary>
        /// With block children (or a non-empty head), the start tag, each child and the end tag go
        /// on separate lines; otherwise the whole element sits on one line. For example,
        /// &lt;div&gt;&lt;p&gt;x&lt;/p&gt;&lt;/div&gt; at level 0 becomes "&lt;div&gt;", "
        /// &lt;p&gt;x&lt;/p&gt;", "&lt;/div&gt;".
        /// </summary>
        void EmitBlockNodeHTML(XmlNode node, XmlNodeInfo xni, int level)
        {
            bool hasBlock = HasBlockChild(node) || IsHeadWithContent(node);

            _outputWriter.WriteStartElement("p");
            EmitShift(level);
            NodeInfoSetupStartContent(node, xni);
            // Empty elements are shown in self-closing form and leave StartContent/EndContent
            // unset.
            if (IsEmptyElement(node))
            {
                EmitStartFlatNodeHTML(node);
            }
            else
            {
                EmitStartNodeHTML(node);

                if (hasBlock)
                {
                    // Closes the start-tag line so that children begin their own paragraphs; the
                    // closed paragraph counts as one line end.
                    _outputWriter.WriteEndElement();
                    _actualOffset++;
                }
                xni.StartContent = _actualOffset;
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    // Only XmlNodeType.Whitespace is dropped here; significant whitespace still
                    // goes through EmitNodeHTML.
                    if (node.ChildNodes[i].NodeType != XmlNodeType.Whitespace)
                    {
                        EmitNodeHTML(node.ChildNodes[i], level + 1);
                    }
                }
                xni.EndContent = _actualOffset;
                if (hasBlock)
                {
                    // Reopens a paragraph at the element's own indent so that the end tag lines up
                    // with its start tag.
                    _outputWriter.WriteStartElement("p");
                    EmitShift(level);
                }
                EmitEndNodeHTML(node);
            }
            NodeInfoSetupEndContent(node, xni);
            _outputWriter.WriteEndElement();
            _actualOffset++;
        }

        /// <summary>
        /// The whole pre element lives in one paragraph. Children are emitted at level 0 in
        /// raw-text mode, so their line breaks become br elements without re-indenting, and
        /// whitespace children are not filtered out.
        /// </summary>
        void EmitPreNodeHTML(XmlNode node, XmlNodeInfo xni, int level)
        {
            _outputWriter.WriteStartElement("p");
            EmitShift(level);
            NodeInfoSetupStartContent(node, xni);
            EmitStartNodeHTML(node);
            xni.StartContent = _actualOffset;
            this._emitTextWithoutProcess = true;
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                EmitNodeHTML(node.ChildNodes[i], 0);
            }
            // Raw mode is switched off here rather than restored to any previous value.
            this._emitTextWithoutProcess = false;
            xni.EndContent = _actualOffset;
            EmitEndNodeHTML(node);
            NodeInfoSetupEndContent(node, xni);
            _outputWriter.WriteEndElement();
            _actualOffset++;
        }

        /// <summary>
        /// Opens no paragraph of its own, so the element continues the line of its block ancestor.
        /// </summary>
        void EmitInlineNodeHTML(XmlNode node, XmlNodeInfo xni, int level)
        {
            NodeInfoSetupStartContent(node, xni);
            if (IsEmptyElement(node))
            {
                EmitStartFlatNodeHTML(node);
            }
            else
            {
                EmitStartNodeHTML(node);
                xni.StartContent = _actualOffset;
                // style and script bodies are shown in raw mode so their line layout is preserved.
                bool isStyle = string.Compare(node.Name, "style", true) == 0 ||
                    string.Compare(node.Name, "script", true) == 0;

                if (isStyle)
                {
                    this._emitTextWithoutProcess = true;
                }

                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    EmitNodeHTML(node.ChildNodes[i], level + 1);
                }

                if (isStyle)
                {
                    this._emitTextWithoutProcess = false;
                }

                xni.EndContent = _actualOffset;
                EmitEndNodeHTML(node);
            }
            NodeInfoSetupEndContent(node, xni);
        }

        /// <summary>
        /// Comments are emitted from OuterXml, including the delimiters, with multi-line handling,
        /// so each line of a long comment gets its own br and indent.
        /// </summary>
        void EmitCommentNodeHTML(XmlNode node, XmlNodeInfo xni, int level)
        {
            _outputWriter.WriteStartElement("span");
            _outputWriter.WriteAttributeString("class",
                Const.SourceHighlightingSchema.CommentClass);
            if (HasShift(node))
            {
                EmitShift(level);
            }

            NodeInfoSetupStartContent(node, xni);
            EmitTextNodeHTML(node.OuterXml, true, level, false);
            NodeInfoSetupEndContent(node, xni);
            _outputWriter.WriteEndElement();
        }

        /// <summary>
        /// Returns false when the parent's schema element is block, block-container, or
        /// head-flagged other than head itself; a missing parent or a parent unknown to the schema
        /// gets the indent.
        /// </summary>
        bool HasShift(XmlNode node)
        {
            XmlNode parent = node.ParentNode;
            if (parent == null)
            {
                return true;
            }
            Element el = _editor.XMLValidator.GetSchemaElement(parent.Name.ToLowerInvariant());
            if (el == null)
            {
                return true;
            }
            return !((el.Flags & Element.ElementFlags.BLOCK) > 0 ||
                    (el.Flags & Element.ElementFlags.BLOCK_CONTAINER) > 0 ||
                    ((el.Flags & Element.ElementFlags.HEAD) > 0 &&
                       string.Compare(el.Name, "head", true) != 0));
        }

        /// <summary>
        /// OuterXml gives the escaped form of the text, so entity references such as &amp;amp;
        /// appear literally in the source view. The text is written as a single line.
        /// </summary>
        void EmitTextNodeHTML(XmlNode node, XmlNodeInfo xni, int level)
        {
            NodeInfoSetupStartContent(node, xni);
            EmitTextNodeHTML(node.OuterXml, false, level, true);
            NodeInfoSetupEndContent(node, xni);
        }

        void EmitAttributeHTML(XmlAttribute attr)
        {
            if (attr == null)
            {
                return;    //defensive
            }

            string attrName = attr.Name.ToLowerInvariant();

            // Ids that carry the temporary-id prefix are hidden from the source view.
            if (attrName == "id" && attr.Value.StartsWith(C1.Win.Xhtml.Const.IDs.PrefixTempID))
            {
                return;
            }

            // xmlns is shown only on the html element; on that element it is shown even if not
            // specified in the source.
            if (attrName == "xmlns" && attr.OwnerElement.Name != "html")
            {
                return;
            }

            // Attributes supplied as schema defaults (not Specified) are omitted.
            if (!attr.Specified && !string.Equals(attrName, "xmlns"))
            {
                return;
            }

            _outputWriter.WriteStartElement("span");
            _outputWriter.WriteAttributeString("class",
                IsValidAttributeName(attr)
                    ? Const.SourceHighlightingSchema.ValidAttrNameClass
                    : Const.SourceHighlightingSchema.InvalidAttrNameClass);
            EmitTextNodeHTML(string.Format(" {0:s}", attrName));
            _outputWriter.WriteEndElement();

            EmitTextNodeHTML("=");

            _outputWriter.WriteStartElement("span");
            _outputWriter.WriteAttributeString("class",
                IsValidAttributeValue(attr)
                    ? Const.SourceHighlightingSchema.ValidAttrValueClass
                    : Const.SourceHighlightingSchema.InvalidAttrValueClass);
            // Embedded quotes are shown as &quot; so the displayed value stays inside its double
            // quotes.
            string attrValue = attr.InnerXml.Replace("\"", "&quot;");
            EmitTextNodeHTML(string.Format("\"{0:s}\"", attrValue));
            _outputWriter.WriteEndElement();
        }

        /// <summary>
        /// Same as EmitStartNodeHTML but closes with " /&gt;": an img with src="a" is shown as
        /// &lt;img src="a" /&gt;.
        /// </summary>
        void EmitStartFlatNodeHTML(XmlNode node)
        {
            _outputWriter.WriteStartElement("span");
            _outputWriter.WriteAttributeString("class",
                IsValidNode(node)
                    ? Const.SourceHighlightingSchema.ValidTagClass
                    : Const.SourceHighlightingSchema.InvalidTagClass);
            EmitTextNodeHTML(string.Format("<{0:s}", node.Name.ToLowerInvariant()));

            if (node.Attributes != null)
            {
                for (int i = 0; i < node.Attributes.Count; i++)
                {
                    EmitAttributeHTML(node.Attributes[i]);
                }
            }
            EmitTextNodeHTML(" />");
            _outputWriter.WriteEndElement();
        }

        void EmitStartNodeHTML(XmlNode node)
        {
            _outputWriter.WriteStartElement("span");
            _outputWriter.WriteAttributeString("class",
                IsValidNode(node)
                    ? Const.SourceHighlightingSchema.ValidTagClass
                    : Const.SourceHighlightingSchema.InvalidTagClass);
            EmitTextNodeHTML(string.Format("<{0:s}", node.Name.ToLowerInvariant()));

            if (node.Attributes != null)
            {
                for (int i = 0; i < node.Attributes.Count; i++)
                {
                    EmitAttributeHTML(node.Attributes[i]);
                }
            }
            EmitTextNodeHTML(">");
            _outputWriter.WriteEndElement();
        }

        void EmitEndNodeHTML(XmlNode node)
        {
            _outputWriter.WriteStartElement("span");
            _outputWriter.WriteAttributeString("class",
                IsValidNode(node)
                    ? Const.SourceHighlightingSchema.ValidTagClass
                    : Const.SourceHighlightingSchema.InvalidTagClass);
            EmitTextNodeHTML(string.Format("</{0:s}>", node.Name.ToLowerInvariant()));
            _outputWriter.WriteEndElement();
        }

        bool HasBlockChild(XmlNode node)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (IsBlockElement(node.ChildNodes[i]))
                {
                    return true;
                }
            }
            return false;
        }

        bool IsHeadWithContent(XmlNode node)
        {
            return string.Compare(node.Name, "head", true) == 0 &&
                node.ChildNodes.Count > 0;
        }

        /// <summary>
        /// Table parts and list items count as block elements, so each one gets its own line.
        /// </summary>
        bool IsBlockElement(XmlNode node)
        {
            return node != null
                && (this._editor.IsBlockElement(node.Name.ToLowerInvariant())
                    || this._editor.IsBlockContainerElement(node.Name.ToLowerInvariant())
                    || Common.TableContentXHTMLElements.Contains(node.Name.ToLowerInvariant())
                    || Common.ListItemXHTMLElements.Contains(node.Name.ToLowerInvariant()));
        }

        bool IsPreTag(XmlNode node)
        {
            if (node == null)
            {
                return false;
            }

            return string.Compare(node.Name, "pre", true) == 0;
        }

        bool IsInlineElement(XmlNode node)
        {
            if (node == null)
            {
                return false;
            }
            return _editor.IsInlineElement(node.Name.ToLowerInvariant());
        }

        bool IsEmptyElement(XmlNode node)
        {
            if (node == null)
            {
                return false;
            }
            return _editor.EmptyXHTMLElements.Contains(node.Name.ToLowerInvariant());
        }
        bool IsStandardHeadElement(XmlNode node)
        {
            if (node == null)
            {
                return false;
            }
            return Common.StandardHeadXHTMLElements.Contains(node.Name.ToLowerInvariant());
        }
        bool IsWhitespace(XmlNode node)
        {
            if (node == null)
            {
                return false;
            }
            return node.NodeType == XmlNodeType.Whitespace ||
                node.NodeType == XmlNodeType.SignificantWhitespace;
        }

        /// <summary>
        /// Whitespace is kept inside an inline parent, or when the nearest non-whitespace siblings
        /// on both sides are inline. For example, the space in "&lt;b&gt;a&lt;/b&gt;
        /// &lt;i&gt;b&lt;/i&gt;" is kept, while whitespace at the start of a block is dropped
        /// because the previous sibling is null.
        /// </summary>
        bool IsMeaningfulWhitespace(XmlNode node)
        {
            XmlNode parent = node.ParentNode;
            if (IsInlineElement(parent))
            {
                return true;
            }
            XmlNode prev = node.PreviousSibling;
            while (prev != null)
            {
                if (!IsWhitespace(prev))
                {
                    break;
                }
                prev = prev.PreviousSibling;
            }
            XmlNode next = node.NextSibling;
            while (next != null)
            {
                if (!IsWhitespace(next))
                {
                    break;
                }
                next = next.NextSibling;
            }
            return IsInlineElement(prev) && IsInlineElement(next);
        }

        /// <summary>
        /// With AllowAdHocTags set, every tag name is shown as valid.
        /// </summary>
        bool IsValidNode(XmlNode node)
        {
            Element el = this._editor.XMLValidator.GetSchemaElement(node.Name.ToLowerInvariant());
            return this._editor.AllowAdHocTags || el != null;
        }

        bool IsValidAttributeName(XmlAttribute attr)
        {
            Element el = this._editor.XMLValidator.GetSchemaElement(attr.OwnerElement.Name.ToLowerInvariant());
            return ((el == null && this._editor.AllowAdHocTags) ||
                    (el != null && el.IsAdHoc) ||
                    (el != null && el.Attributes.ContainsKey(attr.Name.ToLowerInvariant())));
        }

        /// <summary>
        /// Names that fail the attribute-name check return true, so only the name is highlighted as
        /// invalid. Under an unknown element with ad-hoc tags allowed there is no schema attribute,
        /// so the value is classed invalid. Values are compared lowercased.
        /// </summary>
        bool IsValidAttributeValue(XmlAttribute attr)
        {
            Element el = this._editor.XMLValidator.GetSchemaElement(attr.OwnerElement.Name.ToLowerInvariant());
            if ((el == null && this._editor.AllowAdHocTags) ||
                (el != null && el.IsAdHoc) ||
                (el != null && el.Attributes.ContainsKey(attr.Name.ToLowerInvariant())))
            {
                Attribute schemaAttr = el != null
                    ? el.Attributes[attr.Name.ToLowerInvariant()] as Attribute
                    : null;
                return schemaAttr != null && schemaAttr.IsValidValue(attr.Value.ToLowerInvariant());
            }
            return true;
        }

        /// <summary>
        /// Records the node's start offset. If the design caret lies inside this node (no
        /// Left/Right node), the source start is this offset plus the caret offset: a text node
        /// starting at 40 with caret offset 3 maps to 43. If the caret sits just before this node,
        /// the source start is the node's start.
        /// </summary>
        void NodeInfoSetupStartContent(XmlNode node, XmlNodeInfo xni)
        {
            if (xni != null)
            {
                xni.Start = _actualOffset;
            }

            if (_designSelection == null ||
                _designSelection.StartPosition == null)
            {
                return;
            }

            C1TextPointer designLeftPoint = _designSelection.StartPosition as C1TextPointer;
            if (designLeftPoint == null)
            {
                return;
            }

            if (designLeftPoint.LeftNode == null && designLeftPoint.RightNode == null)
            {
                if (ReferenceEquals(node, designLeftPoint.Node))
                {
                    _sourceSelection.Start = _actualOffset + designLeftPoint.Offset;
                }
            }
            else if ((object)node == designLeftPoint.RightNode)
            {
                _sourceSelection.Start = _actualOffset;
            }
        }

        /// <summary>
        /// Records the node's end offset. For a caret inside this node, the position is counted
        /// back from the end by the node's InnerText length: a 5-character text ending at 45 with
        /// caret offset 2 maps to 45 + 2 - 5 = 42. A caret just after this node maps to the node's
        /// end.
        /// </summary>
        void NodeInfoSetupEndContent(XmlNode node, XmlNodeInfo xni)
        {
            if (xni != null)
            {
                xni.End = _actualOffset;
            }

            if (_designSelection == null ||
                _designSelection.EndPosition == null)
            {
                return;
            }

            C1TextPointer designRightPoint = _designSelection.EndPosition as C1TextPointer;
            if (designRightPoint == null)
            {
                return;
            }

            if (designRightPoint.LeftNode == null && designRightPoint.RightNode == null)
            {
                if ((object)node == designRightPoint.Node)
                {
                    _sourceSelection.End = _actualOffset +
                        designRightPoint.Offset - node.InnerText.Length;
                }
            }
            else if (ReferenceEquals(node, designRightPoint.LeftNode))
            {
                _sourceSelection.End = _actualOffset;
            }
        }

        void EmitTextNodeHTML(string content)
        {
            EmitTextNodeHTML(content, false, 0, false);
        }

        void EmitTextNodeHTML(string content, bool justShiftNBSP, int shift, bool firstAbsSpaceAsShift)
        {
            // Raw mode takes precedence over the formatting flags passed in.
            if (this._emitTextWithoutProcess)
            {
                EmitHTMLTextWithoutProcess(content);
                return;
            }

            EmitProcessHTMLText(content, justShiftNBSP, shift, firstAbsSpaceAsShift);
        }

        /// <summary>
        /// A single line is written untouched. With justShiftNBSP, content is split into lines that
        /// are each trimmed, and each middle line or non-blank outer line gets a br plus indent.
        /// The first such line fixes abs_spaces = shift - its leading spaces, and the second fixes
        /// i_space_offset. For "&lt;!--a\n  b\n--&gt;" at shift 2, every line is indented 2 levels
        /// and a final br with shift-1 follows.
        /// </summary>
        void EmitProcessHTMLText(string content,
                                 bool justShiftNBSP,
                                 int shift,
                                 bool firstAbsSpaceAsShift)
        {
            // Non-breaking space characters become plain spaces in multi-line mode, but the
            // literal text "&nbsp;" otherwise.
            content = content.Replace(Common.NBSP, justShiftNBSP ? " " : "&nbsp;");
            List<string> lines = new List<string>();
            if (justShiftNBSP)
            {
                lines.AddRange(content.Split(CR_LF, System.StringSplitOptions.None));
            }
            else
            {
                lines.Add(content);
            }
            int count = lines.Count;
            int i = 0;
            int abs_spaces = 0;
            int i_space_offset = 0;
            bool is_abs_spaces = true;
            bool is_space_offset = true;
            foreach (string line in lines)
            {
                string str;
                if (count > 1)
                {
                    if ((i > 0 && count - 1 > i) || line.Trim().Length > 0)
                    {
                        _outputWriter.WriteElementString("br", "");
                        _actualOffset++; //EOL

                        // An empty trim array trims whitespace, so left_spaces is the length of
                        // the line's leading whitespace.
                        string right = line.TrimStart(new char[0]);
                        int left_spaces = line.Length - right.Length;

                        if (is_abs_spaces)
                        {
                            abs_spaces = shift - left_spaces;
                            is_abs_spaces = false;
                        }
                        else if (is_space_offset)
                        {
                            i_space_offset = firstAbsSpaceAsShift
                                ? abs_spaces
                                : shift - left_spaces;
                            is_space_offset = false;
                        }

                        // Middle lines keep their indentation relative to the others; the first
                        // and last lines use the fixed abs_spaces.
                        int spaces = i > 0 && i < count - 1
                            ? i_space_offset + left_spaces
                            : abs_spaces;

                        EmitShift(spaces);
                    }
                    str = line.Trim();
                }
                else
                {
                    str = line;
                }
                _outputWriter.WriteString(str);
                _actualOffset += str.Length;
                i++;
            }
            // Runs only if some line got a br; it moves the content that follows onto a new line
            // one level less indented.
            if (!is_abs_spaces)
            {
                _outputWriter.WriteElementString("br", "");
                _actualOffset++; //EOL
                EmitShift(shift - 1);
            }
        }

        /// <summary>
        /// Leading whitespace becomes one nbsp per character, and a br goes between lines. The
        /// offset counts the original line length, so "a\r\n  b" advances it by 1 + 1 + 3 = 5.
        /// </summary>
        void EmitHTMLTextWithoutProcess(string content)
        {
            content = content.Replace(Common.NBSP, " ");

            List<string> lines = new List<string>(content.Split(CR_LF, System.StringSplitOptions.None));
            int count = lines.Count;

            for (int i = 0; i < count; i++)
            {
                string line = lines[i];
                string rightTrimmed = line.TrimStart(new char[0]);
                int left_spaces = line.Length - rightTrimmed.Length;
                for (int j = 0; j < left_spaces; j++)
                {
                    _outputWriter.WriteEntityRef("nbsp");
                }

                _outputWriter.WriteString(rightTrimmed);
                _actualOffset += line.Length;
                if (count > 1 && count - 1 > i)
                {
                    _outputWriter.WriteElementString("br", "");
                    _actualOffset++; //EOL
                }
            }
        }
        #endregion //private methods
    }
}
