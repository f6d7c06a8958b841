using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using C1.Win.Xhtml;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel
{
    internal sealed partial class Range
    {
        /// <summary>
        /// Behaviour used by ApplyStyle and ClearFormatting. It limits attribute changes to
        /// elements that fit the style type, records changes in IsChanged, and merges neighbouring
        /// inline elements with the same name once done.
        /// </summary>
        internal class ApplyStyleBehaviour : IApplyStyleBehaviour
        {
            private NormeRel _editor;
            private readonly bool _isInlineLevel;
            private readonly bool _isInlineStyle;
            private List<XmlNode> _nodes = new List<XmlNode>();
            private C1StyleType _styleType;
            private bool _isChanged;
            private bool _removeElementsWithoutAttributesOnly;

		    public ApplyStyleBehaviour(NormeRel editor, C1StyleType styleType, bool isInlineStyle, bool removeElementsWithoutAttributesOnly)
            {
                _editor = editor;
                _styleType = styleType;
                // Bit 1 marks inline style types.
                _isInlineLevel = ((int)styleType & 1) > 0;
                _isInlineStyle = isInlineStyle;
                _removeElementsWithoutAttributesOnly = removeElementsWithoutAttributesOnly;
                _isChanged = false;
            }

            public bool IsChanged
            {
                get { return _isChanged; }
            }

		    public void BeforeApplying()
            {
                _nodes = new List<XmlNode>();
            }

            public void StyleApplying(XmlNode node, ref ApplyStyleAction action)
            {
                // Any is not supported as applied style
                if (_styleType == C1StyleType.Any)
                    return;

                // Attribute changes on elements that do not fit the style type are turned into a
                // descent into the children.
                if ( node.NodeType == XmlNodeType.Element && action == ApplyStyleAction.CreateAttribute 
                  || action == ApplyStyleAction.RemoveAttribute )
                {
                    if (!NodeCanBeProcessed(node))
                        action = ApplyStyleAction.Continue;
                }
                else if (node.NodeType == XmlNodeType.Text && action == ApplyStyleAction.Apply)
                {
                    // A non-inline style type never wraps bare text in a span.
                    if (!_isInlineLevel)
                        action = ApplyStyleAction.Cancel;
                }
                else if (action == ApplyStyleAction.RemoveElement && _removeElementsWithoutAttributesOnly && XmlNodeHelper.NodeHasAttributes(node))
                {
                    action = ApplyStyleAction.Cancel;
                }
            }

            public void OnValidate(ref bool validate)
            {
            }

            public void StyleApplied(XmlNode node, ApplyStyleAction action)
            {
                if (action == ApplyStyleAction.CreateAttribute || action == ApplyStyleAction.CreateElementInside || action == ApplyStyleAction.CreateElementOutside || action == ApplyStyleAction.Apply)
                {
                    C1.Win.Xhtml.XHTMLSchema.Element nodeElement = _editor.XMLValidator.GetSchemaElement(node.Name);
                    if (nodeElement != null && nodeElement.IsInlineLevelElement())
                        _nodes.Add(node);
                }

                _isChanged = true;
            }

            public void AfterApplying()
            {
                if (_isInlineLevel)
                    XmlNodeHelper.MergeNeighbourNodesWithSameName(_nodes, true);
            }

            private bool NodeCanBeProcessed(XmlNode node)
            {
                C1.Win.Xhtml.XHTMLSchema.Element nodeElement = _editor.XMLValidator.GetSchemaElement(node.Name);
                if (nodeElement == null)
                    return false;

                // When the style comes from an inline style, among inline elements only span takes
                // the attribute.
                if (_isInlineStyle && nodeElement.IsInlineLevelElement() && node.Name != "span")
                    return false;

                // Bits 2, 1, 8 and 4 select paragraph, inline, list and table elements.
                return (nodeElement.IsParagraphElement() && ((int)_styleType & 2) > 0)
                    || (nodeElement.IsInlineLevelElement() && ((int)_styleType & 1) > 0)
                    || (nodeElement.IsListElement() && ((int)_styleType & 8) > 0)
                    || (nodeElement.IsTableElement() && ((int)_styleType & 4) > 0);
            }
        }

        /// <summary>
        /// Collects the value of one CSS property. The first element found sets the value. Later
        /// elements match only when their value is equal, ignoring case.
        /// </summary>
        internal class CheckInlineStyleBehaviour : ICheckForStyleBehaviour
        {
            string _name;
            string _value = null;
            C1StyleType _styleType;
		    C1.Win.Xhtml.XmlValidator _xmlValidator;

            public string Value
            {
                get { return _value; }
            }

            public CheckInlineStyleBehaviour(string name, C1StyleType styleType, C1.Win.Xhtml.XmlValidator xmlValidator)
            {
                _name = name;
                _styleType = styleType;
                _xmlValidator = xmlValidator;
            }

            public void BeforeCheck()
            {
            }

            public bool CheckForStyle(XmlNode node)
            {
                if (!(node is XmlElement))
                    return false;
                if (!_xmlValidator.IsTagOfStyleType(node.Name, (StyleType)_styleType))
                    return false;

                InlineStyleSupport inlineStyleSupport = new InlineStyleSupport((node as XmlElement).GetAttribute("style"));
                if (inlineStyleSupport.HasAttribute(_name))
                {
                    string value = inlineStyleSupport.GetAttribute(_name);
                    if (_value == null)
                    {
                        _value = value;
                        return true;
                    }

                    return string.Compare(_value, value, true) == 0;
                }

                return false;
            }

            public void AfterCheck(bool isApplied)
            {
            }
        }

        /// <summary>
        /// Collects the nodes whose names are in the tag's '|'-separated list. It always reports
        /// "no match", so the check walks the whole range.
        /// </summary>
        internal class FindTagCheckBehaviour : ICheckForStyleBehaviour
        {
            List<XmlNode> _nodes;
            List<string> _tags;

            public XmlNode FoundNode
            {
                get
                {
                    if (_nodes.Count > 0)
                        return _nodes[0];
                    return null;
                }
            }
            public FindTagCheckBehaviour(XHTMLTagIndexes tag)
            {
                _tags = new List<string>(Internal.Common.Tags.GetTag(tag).Split('|'));
                _nodes = new List<XmlNode>();
            }

            public void BeforeCheck()
            {
            }

            public bool CheckForStyle(XmlNode node)
            {
                if (_tags.Contains(node.Name))
                    _nodes.Add(node);
                
                return false;
            }

            public void AfterCheck(bool isApplied)
            {
            }
        }

		internal class GetTagsCheckBehaviour : ICheckForStyleBehaviour
        {
            List<XmlNode> _nodes;
            C1StyleType _styleType;
            C1.Win.Xhtml.XmlValidator _xmlValidator;

            public GetTagsCheckBehaviour(C1StyleType styleType, C1.Win.Xhtml.XmlValidator xmlValidator)
            {
                _styleType = styleType;
                _xmlValidator = xmlValidator;
                _nodes = new List<XmlNode>();
            }
            public List<XmlNode> Nodes
            {
                get { return _nodes; }
            }
            public void BeforeCheck()
            {
            }

			/// <summary>
			/// Keeps the outermost matching nodes. A node nested in, or containing, the last one
			/// kept is skipped. This relies on the document-order visits of CheckForStyle.
			/// </summary>
			public bool CheckForStyle(XmlNode node)
            {
                if (_xmlValidator.IsTagOfStyleType(node.Name, (StyleType)_styleType))
                {
                    int count = _nodes.Count;
                    if ( count == 0 || 
                         ( !XmlNodeHelper.AreNodesInParentChildRelationship(node, _nodes[count - 1]) && 
                           !XmlNodeHelper.AreNodesInParentChildRelationship(_nodes[count - 1], node) ) )
                        _nodes.Add(node);
                }

                return false;
            }

            public void AfterCheck(bool isApplied)
            {
            }
        }


		/// <summary>
		/// Sets IsApplied when any visited element declares the property. It returns false, so the
		/// walk is not cut short.
		/// </summary>
		internal class CheckForStyleAppliedBehaviour : ICheckForStyleBehaviour
        {
            string _styleName;
            bool _isApplied = false;
            public CheckForStyleAppliedBehaviour(string styleName)
            {
                _styleName = styleName;
            }
            public bool IsApplied
            {
                get
                {
                    return _isApplied;
                }
            }
            void ICheckForStyleBehaviour.BeforeCheck()
            {
            }
            bool ICheckForStyleBehaviour.CheckForStyle(XmlNode node)
            {
                if ((node is XmlElement) && new InlineStyleSupport((node as XmlElement).GetAttribute("style")).HasAttribute(_styleName))
                    _isApplied = true;
                return false;
            }
            void ICheckForStyleBehaviour.AfterCheck(bool isApplied)
            {
            }
        }

		internal class ApplyListBehaviour : IApplyStyleBehaviour
        {
            List<XmlNode> _nodes;
            XmlNode _node;
            public XmlNode Node
            {
                get
                {
                    return _node;
                }
            }
            void IApplyStyleBehaviour.BeforeApplying()
            {
                _nodes = new List<XmlNode>();
                _node = null;
            }
            void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action)
            {
            }
            void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action)
            {
                _nodes.Add(node);
            }
            void IApplyStyleBehaviour.OnValidate(ref bool validate)
            {
            }
            /// <summary>
            /// With exactly one created node, the innermost single-child descendant is kept for
            /// caret placement. Adjacent lists with the same name are then merged.
            /// </summary>
            void IApplyStyleBehaviour.AfterApplying()
            {
                if (_nodes.Count == 1)
                {
                    _node = _nodes[0];
                    while (_node.ChildNodes.Count == 1)
                        _node = _node.FirstChild;
                }
                XmlNodeHelper.MergeNeighbourNodesWithSameName(_nodes, false);
            }
        }

        internal class RemoveStyleBehaviour : IApplyStyleBehaviour
        {
            bool _willApplyLater;
            public RemoveStyleBehaviour(bool willApplyLater)
            {
                _willApplyLater = willApplyLater;
            }
            void IApplyStyleBehaviour.BeforeApplying()
            {
            }
            void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action)
            {
            }
            void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action)
            {
            }
            void IApplyStyleBehaviour.OnValidate(ref bool validate)
            {
                // Validation is skipped when a reapply follows, because the document becomes valid
                // only after it.
                validate = !_willApplyLater;
            }
            void IApplyStyleBehaviour.AfterApplying()
            {
            }
        }

		internal class ApplyBlockquoteTag : IApplyStyleBehaviour
        {
            void IApplyStyleBehaviour.BeforeApplying()
            {
            }
            void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action)
            {
                // A paragraph is wrapped in blockquote and not replaced by it.
                if (action == ApplyStyleAction.Apply)
                    action = ApplyStyleAction.CreateElementOutside;
            }
            void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action)
            {
            }
            void IApplyStyleBehaviour.OnValidate(ref bool validate)
            {
            }
            void IApplyStyleBehaviour.AfterApplying()
            {
            }
        }

        internal class RemoveBlockquoteTag : IApplyStyleBehaviour
        {
            public List<XmlNode> Nodes
            {
                get { return _nodes; }
            }
            private List<XmlNode> _nodes = new List<XmlNode>();
            private XmlNamespaceManager _nsManager;

            private void InitNamespaceManager(XmlNode node)
            {
                if (_nsManager == null && node != null)
                {
                    _nsManager = new XmlNamespaceManager(node.OwnerDocument.NameTable);
                    _nsManager.AddNamespace("xhtml", node.OwnerDocument.DocumentElement.NamespaceURI);
                }
            }
            void IApplyStyleBehaviour.BeforeApplying()
            {
            }
            /// <summary>
            /// Removal is collected instead of done at once. Only outermost blockquotes, those
            /// whose parent is not one, are recorded, and every removal is cancelled here.
            /// </summary>
            void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action)
            {
                if (node != null && action == ApplyStyleAction.RemoveElement)
                {
                    InitNamespaceManager(node);
                    if (string.Equals(node.Name, "blockquote", StringComparison.OrdinalIgnoreCase) && 
                        !string.Equals(node.ParentNode.Name, "blockquote", StringComparison.OrdinalIgnoreCase))
                        _nodes.Add(node);

                    action = ApplyStyleAction.Cancel;
                }
            }
            void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action)
            {
            }
            void IApplyStyleBehaviour.OnValidate(ref bool validate)
            {
            }
            void IApplyStyleBehaviour.AfterApplying()
            {
                // Nodes nested inside other recorded nodes are dropped, so each block is unwrapped
                // once.
                List<XmlNode> intersections = new List<XmlNode>();
                for (int i = 0; i < Nodes.Count; i++)
                {
                    for (int j = i + 1; j < Nodes.Count; j++)
                    {
                        if (XmlNodeHelper.AreNodesInParentChildRelationship(Nodes[i], Nodes[j]))
                            intersections.Add(Nodes[j]);
                        else if (XmlNodeHelper.AreNodesInParentChildRelationship(Nodes[j], Nodes[i]))
                            intersections.Add(Nodes[i]);
                    }
                }
                foreach (XmlNode node in Nodes)
                {
                    if (!intersections.Contains(node))
	                    XmlNodeHelper.RemoveNode(node, false);
                }
            }
        }

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private delegate bool StyleCheckingConditionDelegate<T>( XmlNode node, T style ) where T : class;

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private delegate void ProcessAdjacentNodesDelegate<T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour) where T : class;
    }
}
