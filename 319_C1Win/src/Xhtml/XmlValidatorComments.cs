/*
 * Repairs the comment markup in a loaded document. CommentTagsFixer keeps one comment container as
 * the first significant child of body and removes comments that are outside it or have no marker
 * referencing them. It also removes replies that are not under a kept comment and markers without
 * a matching comment. Remaining comments lose disallowed content such as images, tables and forms,
 * and stray content among replies is moved before the first reply. While alive the fixer listens
 * to the document's change events, so IsCorrected reports whether anything changed, and Dispose
 * must detach those handlers.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace C1.Win.Xhtml
{
    internal partial class XmlValidator
    {
        /// <summary>
        /// Used by LoadAndValidate inside a using block, so the event handlers are detached after
        /// Execute.
        /// </summary>
        internal sealed class CommentTagsFixer : IDisposable
        {
            /// <summary>
            /// Each query selects, anywhere in the document, the custom tag of the given kind that
            /// carries the matching class; comments and replies share one tag name and differ only
            /// by class.
            /// </summary>
            private static readonly string CommentContainerQuery = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.CommentContainer, Const.IDs.CommentContainerStyle);
            private static readonly string CommentQuery = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.Comment, Const.IDs.CommentStyle);
            private static readonly string CommentReplyQuery = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.Comment, Const.IDs.CommentReplyStyle);
            private static readonly string CommentMarkerQuery = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.CommentMarker, Const.IDs.CommentMarkerStyle);

            private XmlValidator fValidator;
            private XmlDocument fDocument;
            private XmlNamespaceManager fNamespaceManager;
            /// <summary>
            /// Set by any node change, insertion or removal while the handlers are attached,
            /// including changes made by other code in that time.
            /// </summary>
            private bool fIsCorrected;

            public CommentTagsFixer(XmlDocument document, XmlValidator validator)
            {
                this.fDocument = document;
                this.fValidator = validator;

                this.fNamespaceManager = new XmlNamespaceManager(this.fDocument.NameTable);
                this.fNamespaceManager.AddNamespace("xhtml", this.fDocument.DocumentElement.NamespaceURI);

                // The same handler serves all three events, so any change made during Execute
                // marks the document as corrected.
                document.NodeChanged += new XmlNodeChangedEventHandler(this.OnNodeChanged);
                document.NodeInserted += new XmlNodeChangedEventHandler(this.OnNodeChanged);
                document.NodeRemoved += new XmlNodeChangedEventHandler(this.OnNodeChanged);
            }

            /// <summary>
            /// With checkRoot, orphaned comment parts are removed. Without it the comments are only
            /// cleaned, nothing is removed, and the container is still checked at the end.
            /// </summary>
            public void Execute(bool checkRoot)
            {
                XmlNode commentContainerNode = null;
                XmlNodeList commentContainerNodes = this.fDocument.DocumentElement.SelectNodes(CommentTagsFixer.CommentContainerQuery, this.fNamespaceManager);
                // Only the first container in document order is kept. Every later container is
                // removed, together with everything inside it.
                if (commentContainerNodes.Count > 0)
                {
                    commentContainerNode = commentContainerNodes[0];
                    XmlNode containerParent = commentContainerNode.ParentNode;
                    if (containerParent != null)
                    {
                        XmlNode body = XmlNodeHelper.GetBodyElement(this.fDocument);
                        if (body != null)
                        {
                            // A container outside body is moved to the start of body.
                            if (containerParent != body)
                            {
                                if (body != null)
                                    body.PrependChild(commentContainerNode);
                            }
                            else
                            {
                                // Inside body the container is moved to the front when anything
                                // other than insignificant whitespace comes before it. The empty
                                // for loop only walks back over that whitespace.
                                XmlNode prev = commentContainerNode.PreviousSibling;
                                for (; prev != null && fValidator.IsUnsignificantWhiteSpace(prev); prev = prev.PreviousSibling);
                                if (prev != null && !fValidator.IsUnsignificantWhiteSpace(prev))
                                {
                                    body.PrependChild(commentContainerNode);
                                }
                            }
                        }
                    }

                    for (int i = 1; i < commentContainerNodes.Count; i++)
                    {
                        XmlNodeHelper.RemoveNode(commentContainerNodes[i]);
                    }
                }

                // Removals are only collected here and carried out at the end, so nodes still
                // listed in the selected node lists stay attached while the checks run.
                List<XmlNode> removedNodes = new List<XmlNode>();
                // Index 0 holds comments that are direct children of the kept container. Index 1
                // holds those that at least one surviving marker references.
                List<XmlNode>[] inCommentContainer = new List<XmlNode>[] { new List<XmlNode>(), new List<XmlNode>() };

                XmlNodeList commentNodeList = this.fDocument.DocumentElement.SelectNodes(CommentTagsFixer.CommentQuery, this.fNamespaceManager);
                foreach (XmlNode commentNode in commentNodeList)
                {
                    XmlNode parentNode = commentNode.ParentNode;
                    // With checkRoot, a comment that is not a direct child of the kept container
                    // is dropped without being cleaned.
                    if (checkRoot)
                    {
                        if (commentContainerNode == null || parentNode != commentContainerNode)
                        {
                            removedNodes.Add(commentNode);
                            continue;
                        }
                    }
                    this.CorrectCommentNode(commentNode, false);
                    inCommentContainer[0].Add(commentNode);
                }

                XmlNodeList commentReplyNodeList = this.fDocument.DocumentElement.SelectNodes(CommentTagsFixer.CommentReplyQuery, this.fNamespaceManager);
                foreach (XmlNode commentReplyNode in commentReplyNodeList)
                {
                    XmlNode parentNode = commentReplyNode.ParentNode;
                    // A reply survives only as a direct child of a comment kept in the container;
                    // anything else is queued for removal.
                    if (checkRoot && !inCommentContainer[0].Contains(parentNode))
                    {
                        removedNodes.Add(commentReplyNode);
                    }
                    else
                        this.CorrectCommentNode(commentReplyNode, true);
                }

                XmlNodeList commentMarkerNodesList = this.fDocument.DocumentElement.SelectNodes(CommentTagsFixer.CommentMarkerQuery, this.fNamespaceManager);
                foreach (XmlNode commentMarkerNode in commentMarkerNodesList)
                {
                    if (checkRoot)
                    {
                        // The marker's id is mapped to its comment's id through
                        // Common.GetCommentIDByMarkerID. A marker whose comment is missing or not
                        // in the container is queued for removal.
                        string id = Common.GetCommentIDByMarkerID(XmlNodeHelper.GetXmlAttribute(commentMarkerNode, "id"));
                        XmlNode commentNode = Common.GetXmlElementById(this.fDocument, id);
                        if (commentNode == null || !inCommentContainer[0].Contains(commentNode))
                            removedNodes.Add(commentMarkerNode);
                        else
                        {
                            inCommentContainer[1].Add(commentNode);
                        }
                    }

                    // Every marker, even one queued for removal, has all its content stripped.
                    this.CorrectCommentMarkerNode(commentMarkerNode);
                }

                if (checkRoot)
                {
                    // A comment kept in the container but not referenced by any surviving marker
                    // is removed as well.
                    foreach (XmlNode commentNode in commentNodeList)
                    {
                        if (!inCommentContainer[1].Contains(commentNode) && !removedNodes.Contains(commentNode))
                            removedNodes.Add(commentNode);
                    }
                    foreach (XmlNode removedNode in removedNodes)
                    {
                        XmlNodeHelper.RemoveNode(removedNode);
                    }
                }

                // Runs after the removals, so a container left without comments is removed too.
                if (commentContainerNode != null)
                    this.CheckCommentContainerNode(commentContainerNode);
            }

            public bool IsCorrected
            {
                get { return this.fIsCorrected; }
            }

            /// <summary>
            /// Removes every child of the container that is neither a comment with the comment
            /// class nor insignificant whitespace, and removes the container itself when no comment
            /// remains.
            /// </summary>
            private void CheckCommentContainerNode(XmlNode commentContainerNode)
            {
                bool containsComments = false;

                List<XmlNode> nodesToRemove = new List<XmlNode>();
                foreach (XmlNode childNode in commentContainerNode.ChildNodes)
                {
                    // Replies count here only through their parent comments. A reply that is a
                    // direct child of the container is removed as foreign content.
                    if (childNode.Name == Const.CustomTags.Comment && XmlNodeHelper.GetXmlAttribute(childNode, "class") == Const.IDs.CommentStyle)
                        containsComments = true;
                    else if (!this.fValidator.IsUnsignificantWhiteSpace(childNode))
                        nodesToRemove.Add(childNode);
                }
                foreach (XmlNode nodeToRemove in nodesToRemove)
                {
                    XmlNodeHelper.RemoveNode(nodeToRemove);
                }
                if (!containsComments)
                    XmlNodeHelper.RemoveNode(commentContainerNode);
            }

            /// <summary>
            /// Strips disallowed content from a comment or reply. For a top-level comment it then
            /// moves the significant non-reply nodes found after the first reply in front of that
            /// reply, keeping their order.
            /// </summary>
            private void CorrectCommentNode(XmlNode node, bool replyStyle)
            {
                CorrectCommentNode(node);
                if (!replyStyle)
                {
                    List<XmlNode> newNodes = new List<XmlNode>();
                    XmlNode previousNode = null;
                    XmlNode lastValidNode = null;
                    bool replyStyleReached = false;
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // lastValidNode is the node just before the first reply, or null when the
                        // reply is the first child. Everything significant after that point that
                        // is not a reply is collected.
                        if (childNode.Name == Const.CustomTags.Comment && XmlNodeHelper.GetXmlAttribute(childNode, "class") == Const.IDs.CommentReplyStyle)
                        {
                            if (!replyStyleReached)
                                lastValidNode = previousNode;
                            replyStyleReached = true;
                        }
                        else if (replyStyleReached && !this.fValidator.IsUnsignificantWhiteSpace(childNode))
                            newNodes.Add(childNode);

                        previousNode = childNode;
                    }
                    // The nodes are reversed and each is inserted right after lastValidNode, which
                    // restores their original order. Example: p1 R1 p2 R2 p3 becomes p1 p2 p3 R1
                    // R2. With a null reference node InsertAfter inserts at the start.
                    newNodes.Reverse();
                    foreach (XmlNode newNode in newNodes)
                    {
                        // Loose text is wrapped in a p element before it is moved.
                        if (XmlNodeHelper.IsTextNode(newNode))
                            node.InsertAfter(XmlNodeHelper.EncloseNodeInElements(newNode, new string[] { "p" }), lastValidNode);
                        else
                            node.InsertAfter(newNode, lastValidNode);
                    }
                }
            }

            /// <summary>
            /// Markers keep their element but lose all children.
            /// </summary>
            private void CorrectCommentMarkerNode(XmlNode node)
            {
                while (node.HasChildNodes)
                    node.RemoveChild(node.FirstChild);
            }

            /// <summary>
            /// Recursively removes img, map, area, object and param elements, comment-marker
            /// elements (recognized by id), and table and form elements known to the schema. Other
            /// elements are cleaned in the same way.
            /// </summary>
            private void CorrectCommentNode(XmlNode node)
            {
                List<XmlNode> nodesToRemove = new List<XmlNode>();
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode as XmlElement != null)
                    {
                        string name = childNode.Name;
                        if (name == "img" || name == "map" || name == "area" || name == "object" || name == "param" ||
                            name == "img" || Common.IsCommentMarkerElementID(XmlNodeHelper.GetXmlAttribute(childNode, "id")))
                            nodesToRemove.Add(childNode);
                        else
                        {
                            XHTMLSchema.Element element = this.fValidator.GetSchemaElement(childNode.Name);
                            if (element != null)
                            {
                                if (element.IsTableElement() || element.IsFormElement())
                                {
                                    nodesToRemove.Add(childNode);
                                    continue;
                                }
                            }
                            // Removals are queued and done after the loop so the child enumeration
                            // is not disturbed.
                            this.CorrectCommentNode(childNode as XmlElement);
                        }
                    }
                }
                foreach (XmlNode nodeToRemove in nodesToRemove)
                {
                    XmlNodeHelper.RemoveNode(nodeToRemove);
                }
            }

            private void OnNodeChanged(object sender, XmlNodeChangedEventArgs e)
            {
                this.fIsCorrected = true;
            }

            #region IDisposable Members

            /// <summary>
            /// Detaches the handlers registered by the constructor; a new delegate for the same
            /// method and target removes the existing subscription. The document and validator
            /// references are cleared afterwards, so the fixer cannot be used again.
            /// </summary>
            public void Dispose()
            {
                this.fDocument.NodeChanged -= new XmlNodeChangedEventHandler(this.OnNodeChanged);
                this.fDocument.NodeInserted -= new XmlNodeChangedEventHandler(this.OnNodeChanged);
                this.fDocument.NodeRemoved -= new XmlNodeChangedEventHandler(this.OnNodeChanged);
                this.fDocument = null;
                this.fValidator = null;

                GC.SuppressFinalize(this);
            }

            #endregion
        }
    }
}
