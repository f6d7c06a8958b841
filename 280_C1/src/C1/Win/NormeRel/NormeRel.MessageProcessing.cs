/*
 * Routes keyboard and editing events from the HTML editing host into the NormeRel control, and
 * keeps the design view in step with the XML document. The two designer classes first let the
 * shared EditorEventBase handlers see each event. They then swallow or redirect chosen key
 * combinations (Tab moves, find and replace, paste) by returning 0, or return 1 to let the host
 * process the key normally. DesignCssRefresher rebuilds the design document's head from a cleaned
 * clone of the XML head, inside a change-notification lock. FieldsetSelection stores the selection
 * with Capture before an edit and puts it back with Restore afterwards. FlagEventArgs carries one
 * boolean that can be changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// NormeRel is Control that allows you to edit and WYSIWYG display 
	/// HTML formatted text.
	/// </summary>
    public partial class NormeRel : System.Windows.Forms.UserControl, ISupportInitialize, INotifyPropertyChanged
	{
        #region Messages Processing Classes

        internal partial class KeyboardDesigner : EditorEventBase, IHTMLEditDesigner
        {
            /// <summary>
            /// Returns 0 to tell the host the key has been handled and 1 for standard processing.
            /// Every branch below that acts on a key sets l_Res to 0.
            /// </summary>
            int IHTMLEditDesigner.TranslateAccelerator(int eventId, IHTMLEventObj eventObj)
            {
                // A 0 from HandleKeyEvent means the shared handler already consumed the event, so
                // none of the shortcut logic below runs.
                if (this.HandleKeyEvent(eventId, eventObj) == 0)
                    return 0;

                int l_Res = 1; // Standard Processing

                int l_KeyCode = eventObj.keyCode;
                // True only for a Ctrl keydown without Shift or Alt whose code is in this fixed
                // list. All such keys are swallowed, and only codes 70 and 72 go on to open a
                // dialog.
                bool l_Ctrl = eventObj.CtrlKey && !eventObj.ShiftKey && !eventObj.AltKey && eventObj.EventType == "keydown" && (l_KeyCode == 73 || l_KeyCode == 66 || l_KeyCode == 75 || l_KeyCode == 77 || l_KeyCode == 70 || l_KeyCode == 72 || l_KeyCode == 85 || l_KeyCode == 76);
                // Shift is not excluded, so Ctrl+Shift+Tab also matches and takes the Ctrl+Tab
                // branch.
                bool l_Ctrl_Tab = eventObj.CtrlKey && !eventObj.AltKey && eventObj.EventType == "keydown" && l_KeyCode == 9;
                bool l_Shift_Tab = eventObj.ShiftKey && !eventObj.AltKey && eventObj.EventType == "keydown" && eventObj.keyCode == 9;
                // A plain Tab with no modifiers. Shift+Tab is tracked separately so that SendTab
                // can learn the direction.
                bool l_Tab = !eventObj.CtrlKey && !eventObj.AltKey && !eventObj.ShiftKey && eventObj.EventType == "keydown" && l_KeyCode == 9;
                bool l_F3 = !eventObj.CtrlKey && !eventObj.AltKey && !eventObj.ShiftKey && eventObj.EventType == "keydown" && l_KeyCode == 114;

                bool l_CtrlV = eventObj.CtrlKey && !eventObj.ShiftKey && !eventObj.AltKey && eventObj.EventType == "keydown" && l_KeyCode == (int)Keys.V;
                bool l_ShiftInsert = eventObj.ShiftKey && !eventObj.CtrlKey && !eventObj.AltKey && eventObj.EventType == "keydown" && l_KeyCode == (int)Keys.Insert;
                // Ctrl+V and Shift+Insert both lead into the same paste branch.
                bool l_PasteFlavor = l_CtrlV || l_ShiftInsert;

                // The branches are exclusive and tested in this order. Because l_Ctrl and l_F3
                // exclude other modifiers, at most one of them can match a given keydown.
                if (l_Ctrl)
                {
                    l_Res = 0;
                    // With shortcuts disabled the key is still swallowed, because l_Res is already
                    // 0. The host's own handling of these keys is suppressed either way.
                    if (editor.KeyboardShortcutsEnabled)
                    {
                        if (l_KeyCode == 70)
                            EditorEventBase.ShowFindDialog(editor);
                        else if (eventObj.keyCode == 72)
                            EditorEventBase.ShowReplaceDialog(editor);
                    }
                }
                else if (l_Ctrl_Tab)
                {
                    l_Res = 0;
                    IntPtr l_LParam = eventObj.ShiftKey ? (IntPtr)(int)Keys.ControlKey : (IntPtr)(int)Keys.ControlKey;
                    // Builds a WM_KEYDOWN for Tab and passes it through the parent's
                    // PreProcessMessage. The parent's key handling then sees the Tab instead of
                    // the editor receiving it.
                    Message l_Msg = Message.Create(editor.Parent.Handle, 0x0100 /* WM_KEYDOWN */, (IntPtr)(int)Keys.Tab, l_LParam);
                    editor.Parent.PreProcessMessage(ref l_Msg);
                }
                else if (l_F3)
                {
                    l_Res = 0;
                    if (editor.KeyboardShortcutsEnabled)
                        EditorEventBase.FindNextMatch(editor);
                }
                else if (l_PasteFlavor)
                {
                    // With no browser or no document loaded, l_Res stays 1 and the host handles
                    // the paste key itself.
                    if (browser != null && browser.Document != null)
                    {
                        // Pending window messages are drained before the clipboard is read and the
                        // paste command is issued.
                        ComHelper.EmptyWinMessageQueue(editor);

                        // The named custom clipboard format is preferred. Plain clipboard text is
                        // used only when that format is missing or is not a string.
                        string l_Text = Clipboard.GetData("C1 D2HML Text") as string;
                        if (l_Text == null)
                            l_Text = Clipboard.GetText();

                        // When the clipboard is empty, no command runs, yet l_Res is still set to
                        // 0. The key is therefore swallowed and nothing is pasted.
                        if (!string.IsNullOrEmpty(l_Text))
                            ComHelper.ExecCommand(browser.Document, ResourceId.V26, l_Text);

                        l_Res = 0;
                    }
                }
                else if (l_Tab)
                {
                    l_Res = 0;
                    // Tab is swallowed even when AcceptsTab is false. The block after the chain
                    // then sends the Tab onward instead.
                    if (editor.AcceptsTab)
                        editor.InsertTab(editor.Source.WebBrowser, 0x2);
                }

                // Runs after the branch chain, so it also covers Shift+Tab, which no branch above
                // handles. With Ctrl+Shift+Tab and AcceptsTab false, both the Ctrl+Tab forwarding
                // and SendTab(true) happen.
                if (!editor.AcceptsTab && (l_Tab | l_Shift_Tab))
                {
                    editor.SendTab(l_Shift_Tab);
                    l_Res = 0;
                }

                return l_Res;
            }

        }

        /// <summary>
        /// Forwards the host's pre-event, post-event and notify callbacks to the EditorEventBase
        /// handlers. A handler result of 0 is returned as 0, and any other value becomes 1.
        /// </summary>
        private class EventDesigner : EditorEventBase, IHTMLEditDesigner
        {
            public EventDesigner(NormeRel owner)
                : base(owner)
            { }

            int IHTMLEditDesigner.PreHandleEvent(int eventId, IHTMLEventObj eventObj)
            {
                if (this.HandleKeyPress(eventId, eventObj) == 0)
                    return 0;
                else
                    return 1;
            }

            int IHTMLEditDesigner.PostHandleEvent(int eventId, IHTMLEventObj eventObj)
            {
                if (HandlePostHandleEvent(eventId, eventObj) == 0)
                    return 0;
                else
                    return 1;
            }

            int IHTMLEditDesigner.PostEditorEventNotify(int eventId, IHTMLEventObj eventObj)
            {
                if (this.HandlePostEditorEvent(eventId, eventObj) == 0)
                    return 0;
                else
                    return 1;
            }

            /// <summary>
            /// Unlike the keyboard designer, this one has no find, replace, F3 or paste handling,
            /// and it swallows Backspace and F5 outright.
            /// </summary>
            int IHTMLEditDesigner.TranslateAccelerator(int eventId, IHTMLEventObj eventObj)
            {
                if (this.HandleKeyEvent(eventId, eventObj) == 0)
                    return 0;

                int l_Res = 1; // Standard Processing

                // The same swallowed Ctrl keys as the keyboard designer minus code 72. Here none
                // of them opens a dialog.
                bool l_Shortcut = eventObj.CtrlKey && !eventObj.ShiftKey && !eventObj.AltKey && eventObj.EventType == "keydown" && (eventObj.keyCode == 73 || eventObj.keyCode == 66 || eventObj.keyCode == 75 || eventObj.keyCode == 77 || eventObj.keyCode == 70 || eventObj.keyCode == 76);
                bool l_Tab = !eventObj.CtrlKey && !eventObj.AltKey && !eventObj.ShiftKey && eventObj.EventType == "keydown" && eventObj.keyCode == 9;
                bool l_Ctrl_Tab = eventObj.CtrlKey && !eventObj.AltKey && eventObj.EventType == "keydown" && eventObj.keyCode == 9;
                bool l_Shift_Tab = eventObj.ShiftKey && !eventObj.AltKey && eventObj.EventType == "keydown" && eventObj.keyCode == 9;
                // Matches key code 8 whatever the modifiers or event type, so every Backspace
                // event that reaches this point is swallowed.
                bool l_Backspace = eventObj.keyCode == 8;
                // Ctrl is not excluded, so Ctrl+F5 is swallowed as well.
                bool l_F5 = !eventObj.AltKey && !eventObj.ShiftKey && eventObj.EventType == "keydown" && eventObj.keyCode == 116;

                if (l_Shortcut | l_Ctrl_Tab)
                {
                    l_Res = 0;
                    // Only the Tab case is forwarded to the parent. The other shortcut keys are
                    // simply dropped.
                    if (eventObj.keyCode == 9)
                    {
                        IntPtr l_LParam = eventObj.ShiftKey ? (IntPtr)(int)Keys.ControlKey : (IntPtr)(int)Keys.ControlKey;
                        Message l_Msg = Message.Create(editor.Parent.Handle, 0x0100 /* WM_KEYDOWN */, (IntPtr)(int)Keys.Tab, l_LParam);
                        editor.Parent.PreProcessMessage(ref l_Msg);
                    }
                }
                else if (l_Backspace | l_F5)
                {
                    l_Res = 0;
                }

                // Same focus-move rule as in the keyboard designer: without AcceptsTab, Tab and
                // Shift+Tab go to SendTab and are swallowed.
                if (!editor.AcceptsTab && (l_Tab | l_Shift_Tab))
                {
                    editor.SendTab(l_Shift_Tab);
                    l_Res = 0;
                }

                return l_Res;
            }
        }

        /// <summary>
        /// Keeps the control, its design browser and the errorGrid document holder as they were at
        /// construction. Later changes to editor.Design or errorGrid are not seen by an existing
        /// instance.
        /// </summary>
        private class DesignCssRefresher
        {
            private NormeRel editor;
            private C1WebBrowserBase designer;
            private DocumentManager documentHolder;

            public DesignCssRefresher(NormeRel owner)
            {
                editor = owner;
                designer = editor.Design;
                documentHolder = editor.errorGrid;
            }

            /// <summary>
            /// Does nothing when the XML root is not html, when it has no head, or when the design
            /// document has no head element. The unlock sits in finally so that an exception during
            /// the rebuild does not leave change notifications locked.
            /// </summary>
            public void SyncHead()
            {
                XmlNode l_SourceNode = this.GetHeadClone();
                if (l_SourceNode == null)
                    return;

                IHTMLElement l_DestinationNode = this.FindHeadElement();
                if (l_DestinationNode != null)
                {
                    designer.LockNotifyChanges();
                    try
                    {
                        this.ReplaceHeadContent(l_DestinationNode, l_SourceNode);
                    }
                    finally
                    {
                        designer.UnlockNotifyChanges();
                    }
                    // Releases the COM reference that FindHeadElement handed over, after the lock
                    // is lifted.
                    ComHelper.ReleaseObject(l_DestinationNode);
                }
            }

            private XmlNode GetHeadClone()
            {
                XmlElement l_Root = documentHolder.Document().DocumentElement;
                // The comparison ignores case, so "HTML" and "html" both pass.
                if (string.Compare(l_Root.Name, "html", true) != 0)
                    return null;

                // The xhtml prefix is bound to whatever namespace the root element uses, so the
                // XPath below matches head in that namespace.
                XmlNamespaceManager l_Xnm = new XmlNamespaceManager(documentHolder.Document().NameTable);
                l_Xnm.AddNamespace("xhtml", l_Root.NamespaceURI);

                // "//" searches the whole document, and the first head in document order is used.
                XmlNode l_HeadNode = l_Root.SelectSingleNode("//xhtml:head", l_Xnm);
                if (l_HeadNode == null)
                    return null;

                // Cleanup works on a deep clone rather than on the head itself. It runs between
                // BeginSuppress and EndSuppress on the document holder, and EndSuppress runs even
                // if cloning or cleanup throws.
                documentHolder.BeginSuppress();
                try
                {
                    XmlNode l_HeadNodeClone = l_HeadNode.CloneNode(true);
                    editor.XMLValidator.CleanupNode(l_HeadNodeClone);
                    return l_HeadNodeClone;
                }
                finally
                {
                    documentHolder.EndSuppress();
                }
            }

            /// <summary>
            /// Scans only the direct children of the document element. The root, the collection and
            /// every non-matching child are released. The matching element is returned unreleased,
            /// and the caller must release it.
            /// </summary>
            private IHTMLElement FindHeadElement()
            {
                if (designer.Document == null)
                    return null;

                IHTMLElement l_Root = ((IHTMLDocument3)designer.Document).documentElement;
                IHTMLElementCollection l_Children = (IHTMLElementCollection)l_Root.children;
                try
                {
                    foreach (IHTMLElement l_HeadNode in l_Children)
                    {
                        if (string.Compare(l_HeadNode.tagName, "head", true) == 0)
                            return l_HeadNode;

                        ComHelper.ReleaseObject(l_HeadNode);
                    }

                    return null;
                }
                finally
                {
                    ComHelper.ReleaseObject(l_Root);
                    ComHelper.ReleaseObject(l_Children);
                }
            }

            private void ReplaceHeadContent(IHTMLElement headElement, XmlNode sourceHead)
            {
                IHTMLDocument2 l_DestinationNodeDoc = designer.Document;
                IHTMLDOMNode l_DestinationNode = headElement as IHTMLDOMNode;
                // Children are first copied into a list because removing nodes while enumerating
                // the live childNodes collection would shift it.
                List<IHTMLDOMNode> l_OldChildren = new List<IHTMLDOMNode>();
                foreach (IHTMLDOMNode l_Child in l_DestinationNode.childNodes)
                    l_OldChildren.Add(l_Child);
                foreach (IHTMLDOMNode l_Child in l_OldChildren)
                    l_DestinationNode.removeChild(l_Child);

                // Add necessary stylesheets
                this.AppendStyleElement(l_DestinationNodeDoc, l_DestinationNode, XhtmlConstants.MarkupNames.TableBordersStyle, EditorConstants.EditorCssRules.TableCellBorderStyle);
                // A null AppearanceCSS becomes an empty sheet, so this style element is still
                // created. The three fixed style elements always come before the copied head
                // content.
                this.AppendStyleElement(l_DestinationNodeDoc, l_DestinationNode, XhtmlConstants.MarkupNames.FontStyleName, designer.AppearanceCSS ?? string.Empty);
                this.AppendStyleElement(l_DestinationNodeDoc, l_DestinationNode, XhtmlConstants.MarkupNames.IframeBordersStyle, EditorConstants.EditorCssRules.IframeStyle);

                // Copy head elements
                foreach (XmlNode l_Child in sourceHead)
                {
                    if (l_Child.NodeType == XmlNodeType.Element)
                    {
                        // Each element child is recreated by name with its attributes. Other node
                        // types are skipped. Nested children are not copied; only the text of
                        // style and title is carried over.
                        IHTMLElement l_NewNode = l_DestinationNodeDoc.createElement(l_Child.Name);
                        foreach (XmlAttribute l_Attr in l_Child.Attributes)
                            l_NewNode.setAttribute(l_Attr.Name, l_Attr.Value, 0);

                        l_DestinationNode.appendChild(l_NewNode as IHTMLDOMNode);

                        if (string.Compare(l_Child.Name, "style", true) == 0)
                        {
                            IHTMLStyleSheetsCollection l_StyleSheets = (IHTMLStyleSheetsCollection)l_DestinationNodeDoc.styleSheets;
                            // The style text is applied through the stylesheet object that
                            // ComHelper.GetItem returns, not through the element's inner text.
                            IHTMLStyleSheet l_StyleSheet = ComHelper.GetItem(l_StyleSheets);
                            l_StyleSheet.cssText = l_Child.InnerText;
                        }
                        else if (string.Compare(l_Child.Name, "title", true) == 0)
                        {
                            l_NewNode.innerText = l_Child.InnerText;
                        }
                    }
                }

                // Runtime CSS follows the document's own head content. A null or empty CSS adds no
                // element at all, unlike the selection style below, which is always added.
                if (!string.IsNullOrEmpty(designer.CSS))
                    this.AppendStyleElement(l_DestinationNodeDoc, l_DestinationNode, XhtmlConstants.MarkupNames.RuntimeStyleName, designer.CSS);

                this.AppendStyleElement(l_DestinationNodeDoc, l_DestinationNode, XhtmlConstants.MarkupNames.CustomSelectionStyle, designer.CustomSelectionCSS ?? string.Empty);
                this.AppendStyleElement(l_DestinationNodeDoc, l_DestinationNode, XhtmlConstants.MarkupNames.CustomHyperlinkStyle, EditorConstants.EditorCssRules.HyperlinkStyle);

                // Styles are refreshed only after every style element is in place, and comment
                // styles are refreshed last.
                designer.RefreshStyles();

                // Set comments support.
                editor.CommentSupport.RefreshCommentStyles();
            }

            /// <summary>
            /// Creates a style element with the given id and a text/css type, appends it, then
            /// fills it through the stylesheet object. The local element, collection and sheet
            /// references are released afterwards.
            /// </summary>
            private void AppendStyleElement(IHTMLDocument2 document, IHTMLDOMNode parent, string id, string cssText)
            {
                IHTMLElement l_Node = document.createElement("style");
                l_Node.setAttribute("id", id, 0);
                l_Node.setAttribute("type", "text/css", 0);

                IHTMLDOMNode l_StyleNode = l_Node as IHTMLDOMNode;
                parent.appendChild(l_StyleNode);

                IHTMLStyleSheetsCollection l_StyleSheets = (IHTMLStyleSheetsCollection)document.styleSheets;
                IHTMLStyleSheet l_StyleSheet = ComHelper.GetItem(l_StyleSheets);
                l_StyleSheet.cssText = cssText;

                ComHelper.ReleaseObject(l_Node);
                ComHelper.ReleaseObject(l_StyleSheets);
                ComHelper.ReleaseObject(l_StyleSheet);
            }
        }

        /// <summary>
        /// Capture must run before Restore, because the state between them lives in these fields. A
        /// caret collapsed at offset 0 is restored by node. Any other selection in a document that
        /// contains a fieldset is restored by character counts from the edges of the body. Restore
        /// clears selectionState but leaves the offsets and isInFieldset as they are.
        /// </summary>
        internal class FieldsetSelection
        {
            private NormeRel editor;

            private SelectionState selectionState;
            private int startOffset;
            private int endOffset;
            private bool isInFieldset;

            public FieldsetSelection(NormeRel owner)
            {
                editor = owner;
                selectionState = new SelectionState();
            }

            // Find the previous content node for the specified node inside the specified ancestor.
            private XmlNode FindPreviousContentNode(XmlNode node, XmlNode ancestor)
            {
                // Walks backwards inside the ancestor, skipping nodes that are not text and nodes
                // the validator ignores. The check after the loop turns a walk that found no text
                // node into null.
                XmlNode l_ResultNode = XhtmlDomHelpers.GetPreviousNode(node, ancestor, true);
                while (l_ResultNode != null && (!XhtmlDomHelpers.IsTextNode(l_ResultNode) || editor.XMLValidator.IsIgnoredNode(l_ResultNode)))
                    l_ResultNode = XhtmlDomHelpers.GetPreviousNode(l_ResultNode, ancestor, true);

                if (!XhtmlDomHelpers.IsTextNode(l_ResultNode))
                    return null;

                return l_ResultNode;
            }

            // Find the next content node for the specified node inside the specified ancestor.
            private XmlNode FindNextContentNode(XmlNode node, XmlNode ancestor)
            {
                // Mirror of FindPreviousContentNode, walking forwards.
                XmlNode l_ResultNode = XhtmlDomHelpers.GetNextNode(node, ancestor, true);
                while (l_ResultNode != null && (!XhtmlDomHelpers.IsTextNode(l_ResultNode) || editor.XMLValidator.IsIgnoredNode(l_ResultNode)))
                    l_ResultNode = XhtmlDomHelpers.GetNextNode(l_ResultNode, ancestor, true);

                if (!XhtmlDomHelpers.IsTextNode(l_ResultNode))
                    return null;

                return l_ResultNode;
            }

            // Analyze the selection area
            private void CaptureSelectionNode(XmlNode node)
            {
                // Find the innermost first node of the selected node
                XmlNode l_SelectedNode = node;
                // Descends through first children to a node with no children. For example, p > b >
                // "abc" yields the text node "abc".
                for (; l_SelectedNode != null && l_SelectedNode.ChildNodes.Count > 0; l_SelectedNode = l_SelectedNode.FirstChild)
                {
                    // Do nothing
                }

                selectionState.leafNode = l_SelectedNode;

                // Try to find the neighbouring nodes
                if (l_SelectedNode != null && !XhtmlDomHelpers.IsTextNode(l_SelectedNode))
                {
                    XmlNode l_Body = XhtmlDomHelpers.GetBody(editor.Document);

                    // Try to find the next node.
                    selectionState.nextNode = this.FindNextContentNode(l_SelectedNode, l_Body);

                    // Try to find the previous node.
                    selectionState.previousNode = FindPreviousContentNode(l_SelectedNode, l_Body);
                }
            }

            private void RestoreCaret()
            {
                C1TextPointer l_StartPointer = null;
                // Order of preference: the original leaf if it is still under the root, then the
                // text after the stored previous neighbour, then the text before the stored next
                // neighbour, then the single path inside the body.
                if (XhtmlDomHelpers.IsUnderRootElement(selectionState.leafNode))
                {
                    XmlNode l_SelectionNode = selectionState.leafNode;

                    if (XhtmlDomHelpers.IsTextNode(l_SelectionNode))
                        l_StartPointer = new C1TextPointer(editor, l_SelectionNode, 0, (XmlNode)null, (XmlNode)null);
                    else if (!l_SelectionNode.HasChildNodes)
                        l_StartPointer = new C1TextPointer(editor, l_SelectionNode, 0, l_SelectionNode, l_SelectionNode);
                }
                else if (XhtmlDomHelpers.IsUnderRootElement(selectionState.previousNode))
                {
                    XmlNode l_Body = XhtmlDomHelpers.GetBody(editor.Document);
                    XmlNode l_SelectionNode = this.FindNextContentNode(selectionState.previousNode, l_Body);
                    if (XhtmlDomHelpers.IsTextNode(l_SelectionNode))
                        l_StartPointer = new C1TextPointer(editor, l_SelectionNode, 0, (XmlNode)null, (XmlNode)null);
                }
                else if (XhtmlDomHelpers.IsUnderRootElement(selectionState.nextNode))
                {
                    XmlNode l_Body = XhtmlDomHelpers.GetBody(editor.Document);
                    XmlNode l_SelectionNode = this.FindPreviousContentNode(selectionState.nextNode, l_Body);
                    if (XhtmlDomHelpers.IsTextNode(l_SelectionNode))
                        l_StartPointer = new C1TextPointer(editor, l_SelectionNode, 0, (XmlNode)null, (XmlNode)null);
                }
                else if (selectionState.previousNode == null && selectionState.nextNode == null)
                {
                    XmlNode l_Body = XhtmlDomHelpers.GetBody(editor.Document);
                    // Only a body with exactly one child is handled here. With several children,
                    // no caret is placed.
                    if (l_Body != null && l_Body.ChildNodes.Count == 1)
                    {
                        XmlNode l_SelectedNode = l_Body;
                        for (; l_SelectedNode != null && l_SelectedNode.ChildNodes.Count > 0; l_SelectedNode = l_SelectedNode.FirstChild)
                        {
                            // Do nothing
                        }

                        if (XhtmlDomHelpers.IsTextNode(l_SelectedNode))
                            l_StartPointer = new C1TextPointer(editor, l_SelectedNode, 0, (XmlNode)null, (XmlNode)null);
                        else if (!l_SelectedNode.HasChildNodes)
                            l_StartPointer = new C1TextPointer(editor, l_SelectedNode, 0, l_SelectedNode, l_SelectedNode);
                    }
                }

                // When no candidate was found, the selection left by the edit stays as it is.
                if (l_StartPointer != (C1TextPointer)null)
                {
                    TextRangeStyler l_NewRange = new TextRangeStyler(editor, l_StartPointer, l_StartPointer);
                    l_NewRange.SelectInEditor();
                }
            }

            /// <summary>
            /// Moves a copy of each end of the range one character at a time until TryMoveUnit
            /// fails, counting the steps. The fields accumulate, which is why Capture resets them
            /// to 0 first.
            /// </summary>
            private void CountOffsets(C1TextRange range)
            {
                C1TextPointer l_Ptr = new C1TextPointer(editor, range.Start);
                while (l_Ptr.TryMoveUnit(MoveUnit.Character, false))
                    startOffset++;

                l_Ptr = new C1TextPointer(editor, range.End);
                while (l_Ptr.TryMoveUnit(MoveUnit.Character, true))
                    endOffset++;
            }

            private void ApplyOffsetsToBody()
            {
                TextRangeStyler l_NewRange = new TextRangeStyler(editor);
                XmlNamespaceManager l_Xnm = new XmlNamespaceManager(editor.Document.NameTable);
                l_Xnm.AddNamespace("xhtml", editor.Document.DocumentElement.NamespaceURI);
                XmlNode l_Body = editor.Document.SelectSingleNode("//xhtml:body", l_Xnm);
                l_NewRange.SelectNode(l_Body);
                // The pointers are normalized before they are shifted. For example, counts of 5
                // and 3 select from 5 characters into the body to 3 characters before its end.
                l_NewRange.NormalizePointers();
                l_NewRange.StartPointer().Move(MoveUnit.Character, startOffset);
                l_NewRange.EndPointer().Move(MoveUnit.Character, -endOffset);
                l_NewRange.SelectInEditor();
            }

            public void Capture()
            {
                // Clears everything first so that no state from an earlier Capture carries over.
                selectionState.Reset();
                startOffset = 0;
                endOffset = 0;
                isInFieldset = false;

                try
                {
                    C1TextRange l_Range = editor.Selection;
                    // True only for a single range whose start equals its end at offset 0, such as
                    // a caret at the very start of a text node.
                    selectionState.isCollapsedAtStart = (l_Range != null && l_Range.Count == 1 && l_Range.Start == l_Range.End && l_Range.Start.Offset == 0);
                    if (selectionState.isCollapsedAtStart)
                    {
                        this.CaptureSelectionNode(l_Range.Start.Node);
                        return;
                    }

                    // HasFieldset also requires both offsets to be at least 0, which holds right
                    // after the reset above.
                    isInFieldset = this.HasFieldset();
                    if (!isInFieldset)
                        return;

                    this.CountOffsets(l_Range);
                }
                catch
                {
                    selectionState.Reset();
                    // The -1 offsets make HasFieldset return false until the next Capture resets
                    // them.
                    startOffset = -1;
                    endOffset = -1;
                }
            }

            public void Restore()
            {
                try
                {
                    // The collapsed-caret case takes precedence. Exceptions are swallowed, so a
                    // failed restore leaves the current selection, and selectionState is cleared
                    // in every case.
                    if (selectionState.isCollapsedAtStart)
                    {
                        RestoreCaret();
                    }
                    else if (isInFieldset)
                    {
                        this.ApplyOffsetsToBody();
                    }
                }
                catch
                {
                    // Ignore.
                }
                finally
                {
                    selectionState.Reset();
                }
            }

            /// <summary>
            /// True only when both offsets are non-negative and at least one fieldset exists
            /// anywhere in the document.
            /// </summary>
            public bool HasFieldset()
            {
                XmlNamespaceManager l_Xnm = new XmlNamespaceManager(editor.Document.NameTable);
                l_Xnm.AddNamespace("xhtml", editor.Document.DocumentElement.NamespaceURI);

                return startOffset >= 0 && endOffset >= 0 && editor.Document.SelectNodes("//xhtml:fieldset", l_Xnm).Count > 0;
            }

            /// <summary>
            /// Holds the nodes captured for a collapsed caret. The constructor calls Reset so that
            /// a new instance starts from the same cleared state Reset produces.
            /// </summary>
            private class SelectionState
            {
                public XmlNode leafNode;
                public XmlNode previousNode;
                public XmlNode nextNode;
                public bool isCollapsedAtStart;

                public SelectionState()
                {
                    this.Reset();
                }

                public void Reset()
                {
                    leafNode = null;
                    this.previousNode = null;
                    this.nextNode = null;
                    this.isCollapsedAtStart = false;
                }
            }

        }

        #endregion Messages Processing Classes
    }

    /// <summary>
    /// Carries one boolean that handlers can read and overwrite. The code that raised the event can
    /// read the changed value from the same instance afterwards.
    /// </summary>
    internal class FlagEventArgs : EventArgs
    {
        private bool flag;

        public FlagEventArgs(bool value)
        {
            flag = value;
        }

        public bool GetFlag()
        {
            return flag;
        }

        public void SetFlag(bool value)
        {
            flag = value;
        }
    }
}
