/*
 * Builds a read-only summary of the effective formatting of an editor selection or of one XML
 * node, for the editor's XML DOM. An XML element is tied to the rendered MSHTML element only
 * through its id attribute, and that element's currentStyle is read. For a selection, the
 * containing element of every covered text node contributes a style. Each property keeps a value
 * only if all styles agree, and the style names kept are those shared by all containing elements.
 * Links, ins and del elements set flags that hide an underline or line-through not carried by the
 * surrounding element. ParentStyle lazily builds a node-based instance for the scope's parent, so
 * the hierarchy can be walked upward one level at a time.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    internal class HTMLCurrentStyle
    {
        private NormeRel _editor;
        /// <summary>
        /// Nearest non-text node of the selection, or the node itself for the node-based
        /// constructor; ParentStyle climbs from here.
        /// </summary>
        private XmlNode _scope;
        private HTMLCurrentStyle _parentStyle;
        private string _fontColor;
        private string _backgroundColor;
        private string _fontFamily;
        private string _fontSize;
        private string _fontWeight;
        private string _fontStyle;
        private string _textAlign;
        private string _textDecoration;
        /// <summary>
        /// Set when the selection's underline comes only from a, ins or del elements whose outer
        /// element is not underlined.
        /// </summary>
        private bool _underlineIgnored;
        /// <summary>
        /// Same as _underlineIgnored but for line-through coming from del elements.
        /// </summary>
        private bool _linethroughIgnored;
        private List<string> _styleNames;
        /// <summary>
        /// Marks that the first element's names have been copied in, so every later element only
        /// narrows the list.
        /// </summary>
        private bool _styleNamesSeeded;

        private HTMLCurrentStyle(NormeRel editor)
        {
            _editor = editor;
            _parentStyle = null;
            _fontColor = string.Empty;
            _backgroundColor = string.Empty;
            _fontFamily = string.Empty;
            _fontSize = string.Empty;
            _fontWeight = string.Empty;
            _fontStyle = string.Empty;
            _textAlign = string.Empty;
            _textDecoration = string.Empty;
            _styleNames = new List<string>();
        }

        /// <summary>
        /// The COM style objects are released right after their values are merged; from then on
        /// only the copied strings are used.
        /// </summary>
        internal HTMLCurrentStyle(NormeRel editor, C1TextRange ranges): this(editor)
        {
            // Text nodes are skipped so the scope is always a node that can have attributes and
            // children.
            _scope = ranges.Node;
            while (_scope.IsTextNode())
            {
                _scope = _scope.ParentNode;
            }

            List<XmlNode> textNodes = GetTextNodes(ranges);
            List<IHTMLCurrentStyle> styles = new List<IHTMLCurrentStyle>();
            foreach (XmlNode textNode in textNodes)
            {
                AddTextStyle(textNode, styles);
            }

            SetValues(styles);
            foreach (IHTMLCurrentStyle style in styles)
            {
                Common.ReleaseComObject(style);
            }

            foreach(XmlNode textNode in textNodes)
            {
                BuildStyleNames(textNode, _styleNames);   
            }
        }

        /// <summary>
        /// The decoration flags are never set on this path, so TextDecoration returns the computed
        /// value unchanged; if no live element is found, every property stays empty.
        /// </summary>
        internal HTMLCurrentStyle(NormeRel editor, XmlNode node): this(editor)
        {
            _scope = node;
            IHTMLCurrentStyle style = GetXmlElementStyle(_scope);
            if (style != null)
            {
                SetValues(style);
                Common.ReleaseComObject(style);
            }

            BuildStyleNames(_scope, _styleNames);
        }

        public List<string> StyleNames
        {
            get
            {
                return _styleNames;
            }
        }

        /// <summary>
        /// Built on first access and cached; null at the top of the tree, where the scope has no
        /// parent.
        /// </summary>
        public HTMLCurrentStyle ParentStyle
        {
            get
            {
                if (_parentStyle == null && _scope.ParentNode != null)
                {
                    // Create parent style
                    _parentStyle = new HTMLCurrentStyle(_editor, _scope.ParentNode);
                }

                return _parentStyle;
            }
        }

        public XmlNode Scope
        {
            get
            {
                return _scope;
            }
        }

        public string FontColor
        {
            get
            {
                return _fontColor;
            }
        }

        public string BackgroundColor
        {
            get
            {
                return _backgroundColor; 
            }
        }

        public string FontFamily
        {
            get
            {
                return _fontFamily;
            }
        }

        public string FontSize
        {
            get
            {
                return _fontSize;
            }
        }

        public string FontWeight
        {
            get
            {
                return _fontWeight;
            }
        }

        public string FontStyle
        {
            get
            {
                return _fontStyle;
            }
        }

        public string TextAlign
        {
            get
            {
                return _textAlign;
            }
        }

        /// <summary>
        /// Example: a selection inside a link under a paragraph with no underline reads "underline"
        /// from the link's computed style, but the flag is set, so this returns an empty string.
        /// </summary>
        public string TextDecoration
        {
            get
            {
                if (_underlineIgnored && 
                    string.Equals(_textDecoration, "underline", StringComparison.OrdinalIgnoreCase))
                {
                    return string.Empty;
                }

                if (_linethroughIgnored && 
                    string.Equals(_textDecoration, "line-through", StringComparison.OrdinalIgnoreCase))
                {
                    return string.Empty;
                }

                return _textDecoration;
            }
        }

        /// <summary>
        /// For each subrange, either its scope is a single text node, or the text nodes are
        /// collected by walking forward from the start node until the end node is reached.
        /// </summary>
        private List<XmlNode> GetTextNodes(C1TextRange ranges)
        {
            List<XmlNode> textNodes = new List<XmlNode>();

            for (int i = 0; i < ranges.Count; i++)
            {
                XmlNode node = ranges[i].CurrentScope;
                if (node.IsTextNode())
                {
                    textNodes.Add(node);
                }
                else
                {
                    XmlNode startNode = ranges[i].StartPosition.Node;
                    if (startNode.IsTextNode())
                    {
                        textNodes.Add(startNode);
                    }

                    XmlNode endNode = ranges[i].EndPosition.Node;
                    while (startNode != null && startNode != endNode)
                    {
                        // The walk passes the end node to GetNextXmlNode so it stays within the
                        // subrange.
                        startNode = startNode.GetNextXmlNode(endNode, true);
                        if (startNode.IsTextNode())
                        {
                            textNodes.Add(startNode);
                        }
                    }
                }
            }

            return textNodes;
        }

        private bool CheckUnderline(XmlNode node)
        {
            return node != null && (
                string.Equals(node.Name, HTMLTags.HTML_TAG_A, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(node.Name, HTMLTags.HTML_TAG_INS, StringComparison.OrdinalIgnoreCase));
        }

        private bool CheckLinethrough(XmlNode node)
        {
            return node != null && string.Equals(node.Name, HTMLTags.HTML_TAG_DEL, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A link or ins node checks only underline and returns, and a del node checks only
        /// line-through. A flag once set to true stays true, while a false flag is checked again on
        /// each later node.
        /// </summary>
        private void CheckTextDecoration(XmlNode node)
        {
            if (!_underlineIgnored && CheckUnderline(node))
            {
                // Check if parents ignore underline line
                while (CheckUnderline(node))
                {
                    node = node.ParentNode;
                }

                IHTMLCurrentStyle parentStyle = GetXmlElementStyle(node);
                _underlineIgnored = parentStyle == null || 
                    !string.Equals(
                        parentStyle.textDecoration, 
                        "underline", 
                        StringComparison.OrdinalIgnoreCase);
                return;
            }

            if (!_linethroughIgnored && CheckLinethrough(node))
            {
                // Check if parents ignore line trougth
                while (CheckLinethrough(node))
                {
                    node = node.ParentNode;
                }

                IHTMLCurrentStyle parentStyle = GetXmlElementStyle(node);
                _linethroughIgnored = parentStyle == null ||
                    !string.Equals(
                        parentStyle.textDecoration,
                        "line-through",
                        StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Example: if the first element yields {a, b} and the next yields {b, c}, the list ends as
        /// {b}. If the first element yields nothing, the list stays empty.
        /// </summary>
        private void BuildStyleNames(XmlNode node, List<string> styleNames)
        {
            // Go up by xml node tree, find element node
            while (node != null && !(node is XmlElement))
            {
                node = node.ParentNode;
            }

            if (node is XmlElement)
            {
                List<string> parentNames = new List<string>(
                    XmlNodeHelper.GetQualifiedStyleNameCollection(node as XmlElement));
                // The list is seeded on the first element even when that element yields no names,
                // so later elements can only narrow it.
                if (!_styleNamesSeeded)
                {
                    _styleNamesSeeded = true;
                    styleNames.AddRange(parentNames);
                }
                else
                {
                    // The loop runs backwards so RemoveAt does not shift items that are still to
                    // be checked.
                    for (int i = styleNames.Count - 1; i >= 0; i--)
                    {
                        if (!parentNames.Contains(styleNames[i]))
                        {
                            styleNames.RemoveAt(i);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The style comes from the text node's nearest non-text ancestor, and the same ancestor
        /// drives the decoration checks.
        /// </summary>
        private void AddTextStyle(XmlNode textNode, List<IHTMLCurrentStyle> styles)
        {
            while (textNode != null && textNode.IsTextNode())
            {
                textNode = textNode.ParentNode;
            }

            IHTMLCurrentStyle style = GetXmlElementStyle(textNode);
            if (style != null)
            {
                styles.Add(style);
            }

            CheckTextDecoration(textNode);
        }

        /// <summary>
        /// Returns null unless the node is an element with a non-empty id that resolves in the live
        /// document to an element whose currentStyle is an IHTMLCurrentStyle; a non-null result
        /// must be released by the caller.
        /// </summary>
        private IHTMLCurrentStyle GetXmlElementStyle(XmlNode node)
        {
            if (node == null || !(node is XmlElement))
            {
                return null;
            }

            IHTMLCurrentStyle result = null;
            
            IHTMLDocument3 document3 = _editor.Design.Document as IHTMLDocument3;

            XmlAttribute idAttribute = node.Attributes["id"];
            if (idAttribute != null
                && !string.IsNullOrEmpty(idAttribute.Value)
                && document3 != null)
            {
                IHTMLElement element = document3.getElementById(
                    idAttribute.Value);
                if (element != null)
                {
                    IHTMLElement2 element2 = element as IHTMLElement2;
                    if (element2 != null)
                    {
                        object style = element2.currentStyle;
                        if (style != null)
                        {
                            if (style is IHTMLCurrentStyle)
                            {
                                result = style as IHTMLCurrentStyle;
                            }
                            else
                            {
                                // A currentStyle that is not the expected interface is released at
                                // once because it will not be returned.
                                Common.ReleaseComObject(style);
                            }
                        }
                    }

                    Common.ReleaseComObject(element);
                } 
                
            }

            return result;
        }

        private void SetValues(IHTMLCurrentStyle style)
        {
            // Colors, font size and weight come back as objects, so they pass through ToString;
            // the string properties only replace null with empty.
            _fontColor = ToString(style.color);
            _backgroundColor = ToString(style.backgroundColor);
            _fontFamily = style.fontFamily ?? string.Empty;
            _fontSize = ToString(style.fontSize);
            _fontWeight = ToString(style.fontWeight);
            _fontStyle = style.fontStyle ?? string.Empty;
            _textAlign = style.textAlign ?? string.Empty;
            _textDecoration = style.textDecoration ?? string.Empty;
        }

        /// <summary>
        /// A property survives only if every later style equals the first one, ignoring case; once
        /// cleared it stays empty. Example: font sizes "12pt", "12pt", "14pt" give an empty
        /// FontSize.
        /// </summary>
        private void SetValues(List<IHTMLCurrentStyle> styles)
        {
            if (styles.Count > 0)
            {
                SetValues(styles[0]);

                for (int i = 1; i < styles.Count; i++)
                {
                    IHTMLCurrentStyle style = styles[i];
                    if (!string.IsNullOrEmpty(_fontFamily) &&
                        !string.Equals(_fontFamily, style.fontFamily, StringComparison.OrdinalIgnoreCase))
                    {
                        _fontFamily = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(_fontSize) &&
                        !string.Equals(_fontSize, ToString(style.fontSize), StringComparison.OrdinalIgnoreCase))
                    {
                        _fontSize = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(_fontWeight) &&
                        !string.Equals(_fontWeight, ToString(style.fontWeight), StringComparison.OrdinalIgnoreCase))
                    {
                        _fontWeight = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(_fontStyle) &&
                        !string.Equals(_fontStyle, style.fontStyle, StringComparison.OrdinalIgnoreCase))
                    {
                        _fontStyle = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(_textAlign) &&
                        !string.Equals(_textAlign, style.textAlign, StringComparison.OrdinalIgnoreCase))
                    {
                        _textAlign = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(_textDecoration) &&
                        !string.Equals(_textDecoration, style.textDecoration, StringComparison.OrdinalIgnoreCase))
                    {
                        _textDecoration = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(_fontColor) &&
                        !string.Equals(_fontColor, ToString(style.color), StringComparison.OrdinalIgnoreCase))
                    {
                        _fontColor = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(_backgroundColor) &&
                        !string.Equals(_backgroundColor, ToString(style.backgroundColor), StringComparison.OrdinalIgnoreCase))
                    {
                        _backgroundColor = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Null becomes an empty string, so every stored value is non-null.
        /// </summary>
        private string ToString(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value.ToString();
        }
    }
}
