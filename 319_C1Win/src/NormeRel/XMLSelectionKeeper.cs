/*
 * Saves the editor selection before the XML document changes and puts it back afterwards, using
 * one of two methods. A collapsed caret at offset 0 is stored as the node under it plus the
 * nearest meaningful text nodes before and after it; on restore, the caret goes to whichever of
 * these still exists. Otherwise, only when the document contains a fieldset, the selection is
 * stored as character counts to its start and from its end. It is then restored by moving a
 * body-wide range inward by those counts. StoreSelection must run before RestoreSelection, and
 * failures in either are swallowed.
 */
using System;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.Xhtml;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel
{
	public partial class NormeRel
	{
		internal class XmlSelectionKeeper
		{
			class CursorPosition
			{
				// scope - an element is the place where we want to place the cursor 
				// prevTextNode or nextTextNode - nodes are near the scope node
				// isRequiredRestoring - selection (cursor position) should be restored if and only if this property = true

				public XmlNode Scope;
				public XmlNode PrevTextNode;
				public XmlNode NextTextNode;
				public bool IsRequiredRestoring;


				public CursorPosition() 
				{
					Reset();
				}


				public void Reset()
				{
					Scope = null;
					PrevTextNode = null;
					NextTextNode = null;
					IsRequiredRestoring = false;	
				}
			}


			NormeRel m_editor;
			CursorPosition m_cursorPosition;
			/// <summary>
			/// Characters stepped over from the selection start backward; together with
			/// m_endOffset, the value -1 marks a failed store.
			/// </summary>
			int m_startOffset;
			int m_endOffset;
			bool m_needToRestoreSelectionByC1TextPointers;


			public XmlSelectionKeeper(NormeRel editor)
			{
				m_editor = editor;

				m_cursorPosition = new CursorPosition();
			}

			
			/// <summary>
			/// Walks backward within scope, skipping non-text nodes and whitespace the validator
			/// deems insignificant, and returns null when none is found; GetFirstTextNode is the
			/// forward mirror.
			/// </summary>
			XmlNode GetLastTextNode(XmlNode node, XmlNode scope)
			{
				XmlNode prevNode = XmlNodeHelper.GetPreviousXmlNode(node, scope, true);
				while (prevNode != null && (!XmlNodeHelper.IsTextNode(prevNode) || m_editor.XMLValidator.IsUnsignificantWhiteSpace(prevNode)))
				{
					prevNode = XmlNodeHelper.GetPreviousXmlNode(prevNode, scope, true);
				}

				if (!XmlNodeHelper.IsTextNode(prevNode))
				{
					return null;
				}

				return prevNode;
			}


			XmlNode GetFirstTextNode(XmlNode node, XmlNode scope)
			{
				XmlNode nextNode = XmlNodeHelper.GetNextXmlNode(node, scope, true);
				while (nextNode != null && (!XmlNodeHelper.IsTextNode(nextNode) || m_editor.XMLValidator.IsUnsignificantWhiteSpace(nextNode)))
				{
					nextNode = XmlNodeHelper.GetNextXmlNode(nextNode, scope, true);
				}

				if (!XmlNodeHelper.IsTextNode(nextNode))
				{
					return null;
				}

				return nextNode;
			}	 			

			
			void ParseScopeForCursorMove(XmlNode node)
			{
				XmlNode nodeResult = node;
				// Descends first children to a leaf: an empty paragraph stays itself, while a
				// paragraph with text leads to its first text node.
				while (nodeResult != null && nodeResult.ChildNodes.Count != 0)
				{
					nodeResult = nodeResult.FirstChild; // go deep 
				}

				m_cursorPosition.Scope = nodeResult;

				// Neighbouring text nodes are only recorded for a non-text leaf, such as an empty
				// element, and only within the body.
				if (nodeResult != null && !XmlNodeHelper.IsTextNode(nodeResult))
				{
					XmlNode scope = XmlNodeHelper.GetBodyElement(m_editor.Document);

					m_cursorPosition.NextTextNode = GetFirstTextNode(nodeResult, scope);
					m_cursorPosition.PrevTextNode = GetLastTextNode(nodeResult, scope);
				}
			}


			void CursorMove()
			{
				C1TextPointer position = null;
				// Candidates are tried in order: the stored node, the text after the old previous
				// text node, the text before the old next text node, and finally a lone body
				// child. The first one found sets the caret.
				if (XmlNodeHelper.IsNodeInDocument(m_cursorPosition.Scope))
				{
					XmlNode nodeResult = m_cursorPosition.Scope;
					if (XmlNodeHelper.IsTextNode(nodeResult))
					{
						position = new C1TextPointer(m_editor, nodeResult, 0, null, null);
					}
					else if (!nodeResult.HasChildNodes)
					{
						// An empty element gets a pointer at offset 0 with itself as both extra
						// arguments; a stored element that has since gained children yields no
						// position.
						position = new C1TextPointer(m_editor, nodeResult, 0, nodeResult, nodeResult);
					}
				}
				else if (XmlNodeHelper.IsNodeInDocument(m_cursorPosition.PrevTextNode))
				{
					XmlNode scope = XmlNodeHelper.GetBodyElement(m_editor.Document);
					// The first text node after the old previous one is where the caret's content
					// now begins.
					XmlNode searchResult = GetFirstTextNode(m_cursorPosition.PrevTextNode, scope);
					if (XmlNodeHelper.IsTextNode(searchResult))
					{
						position = new C1TextPointer(m_editor, searchResult, 0, null, null);
					}
				}
				else if (XmlNodeHelper.IsNodeInDocument(m_cursorPosition.NextTextNode))
				{
					XmlNode scope = XmlNodeHelper.GetBodyElement(m_editor.Document);
					XmlNode searchResult = GetLastTextNode(m_cursorPosition.NextTextNode, scope);
					if (XmlNodeHelper.IsTextNode(searchResult))
					{
						position = new C1TextPointer(m_editor, searchResult, 0, null, null);
					}
				}
				else if (m_cursorPosition.PrevTextNode == null && m_cursorPosition.NextTextNode == null)
				{
					// The most rare case is when there are no text nodes neither before nor after the current element,
					// so we try to insert a cursor inside the current element to prevent a data lost.
					XmlNode scope = XmlNodeHelper.GetBodyElement(m_editor.Document);
					// Applies only when the body has exactly one child; its deepest first
					// descendant receives the caret.
					if (scope != null && scope.ChildNodes.Count == 1)
					{
						XmlNode node = scope;
						while (node != null && node.ChildNodes.Count != 0)
						{
							node = node.FirstChild;
						}

						if (XmlNodeHelper.IsTextNode(node))
						{
							position = new C1TextPointer(m_editor, node, 0, null, null);
						}
						else if (!node.HasChildNodes)
						{
							position = new C1TextPointer(m_editor, node, 0, node, node);
						}
					}
				}

				if (position != null)
				{
					Range range = new Range(m_editor, position, position);
					range.Select();
				}
			}


			void _ParseSelectionAsC1TextPointers(C1TextRange selection)
			{
				// The selection should be interpreted in terms of text nodes, i.e. 
				// we compare interpretation of selection in text nodes before and after operation
				// to be sure after the operation that user sees the same selection that he has selected.
				// Some elements should be processed in a specific way, for example, rebuilt. 
				// But, for example, IMG that has 1 symbol length should not.
				C1TextPointer startSelLocation = new C1TextPointer(m_editor, selection.Start);
				// Counts single-character steps until no move is possible. With body text "abcdef"
				// and "cd" selected, the start count becomes 2, and the end count, moving forward
				// from after "d", also becomes 2.
				while (startSelLocation.Move(MoveUnit.Character, false) == true)
				{
					m_startOffset++;
				}

				C1TextPointer endSelLocation = new C1TextPointer(m_editor, selection.End);
				while (endSelLocation.Move(MoveUnit.Character, true) == true)
				{
					m_endOffset++;
				}
			}

			
			void _RestoreSelectionAsC1TextPointers()
			{
				Range range = new Range(m_editor);
				XmlNamespaceManager nsMgr = new XmlNamespaceManager(m_editor.Document.NameTable);
				nsMgr.AddNamespace("xhtml", m_editor.Document.DocumentElement.NamespaceURI);
				XmlNode scope = m_editor.Document.SelectSingleNode("//xhtml:body", nsMgr);

				range.MoveToNode(scope);
				range.Normalize();
				// Continuing the example, the body range start moves forward 2 and its end moves
				// back 2, selecting "cd" again.
				range.StartPosition.Move(MoveUnit.Character, m_startOffset);
				range.EndPosition.Move(MoveUnit.Character, -m_endOffset);

				range.Select();
			}
			
			#region Public

			public void StoreSelection()
			{
				m_cursorPosition.Reset();
				m_startOffset = 0;
				m_endOffset = 0;
				m_needToRestoreSelectionByC1TextPointers = false;

				try
				{
					C1TextRange selection = m_editor.Selection;
					// The caret method is used only for one collapsed range at offset 0.
					m_cursorPosition.IsRequiredRestoring = selection != null && selection.Count == 1 && selection.Start == selection.End && selection.Start.Offset == 0;
					if (m_cursorPosition.IsRequiredRestoring)
					{
						ParseScopeForCursorMove(selection.Start.Node);
					}
					else
					{
						// The offsets were just reset to 0, so this result depends only on whether
						// the document has any fieldset element.
						m_needToRestoreSelectionByC1TextPointers = NeedToRestoreSelectionByC1TextPointers;
						if (m_needToRestoreSelectionByC1TextPointers)
						{
							_ParseSelectionAsC1TextPointers(selection);
						}
					}

				}
				catch
				{
					// On failure the offsets become -1, which makes
					// NeedToRestoreSelectionByC1TextPointers report false from then on.
					m_cursorPosition.Reset();
					m_startOffset = -1;
					m_endOffset = -1;
				}
			}

			
			public void RestoreSelection()
			{
				try
				{
					if (m_cursorPosition.IsRequiredRestoring)
					{
						CursorMove();
					}
					else if (m_needToRestoreSelectionByC1TextPointers)
					{
						_RestoreSelectionAsC1TextPointers();
					}
				}
				catch
				{ }
				finally
				{
					// The cursor state is cleared after every attempt, so the caret branch runs at
					// most once per StoreSelection; the text-pointer flag is not cleared here.
					m_cursorPosition.Reset();
				}
			}

	
			public bool NeedToRestoreSelectionByC1TextPointers
			{
				get
				{
					XmlNamespaceManager nsMgr = new XmlNamespaceManager(m_editor.Document.NameTable);
					nsMgr.AddNamespace("xhtml", m_editor.Document.DocumentElement.NamespaceURI);
					// True only when both offsets are non-negative and at least one fieldset
					// exists anywhere in the document.
					return m_startOffset >= 0 && m_endOffset >= 0 && m_editor.Document.SelectNodes("//xhtml:fieldset", nsMgr).Count > 0;
				}
			}

			#endregion // Public
		}
	}
}
