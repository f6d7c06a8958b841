/*
 * Rebuilds the live browser head element from the head of the editor's XML document. Execute first
 * clones the XML head and converts the clone to HTML, then finds the DOM head. Only when both
 * exist does it replace the head content, with browser change notifications locked. The
 * replacement empties the DOM head and refills it in a fixed order: the editor's built-in style
 * sheets, then the document's head elements, then the runtime, selection and hyperlink style
 * sheets. COM objects obtained along the way are released after use.
 */
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;
using C1.Win.Xhtml.Const;

namespace C1.Win.NormeRel
{
	public partial class NormeRel
	{

		private class HeadTagContentReplacer
		{
			NormeRel m_editor;
			C1.Win.NormeRel.Internal.C1WebBrowserBase m_browser;
			EditorXmlDocument m_document;

			public HeadTagContentReplacer(NormeRel editor)
			{
				m_editor = editor;
				m_browser = m_editor.Design;
				m_document = m_editor.m_document;
			}

			public void Execute()
			{
				// Nothing in the browser is touched when the XML document has no html root or no
				// head.
				XmlNode headNode = CreateHeadNodeCopy();
				if (headNode == null)
				{
					return;
				}
				IHTMLElement headElement = GetHeadDOMElement();
				if (headElement != null)
				{
					// The rebuild runs with change notifications locked; finally unlocks them even
					// if the replacement throws.
					m_browser.LockNotifyChanges();
					try
					{
						ReplaceHeadDOMElement(headElement, headNode);
					}
					finally
					{
						m_browser.UnlockNotifyChanges();
					}
					Common.ReleaseComObject(headElement);
				}
			}

			XmlNode CreateHeadNodeCopy()
			{
				XmlElement documentElement = m_document.Document.DocumentElement;
				if (string.Compare(documentElement.Name, "html", true) != 0)
				{
					return null;
				}

				XmlNamespaceManager nsMgr = new XmlNamespaceManager(m_document.Document.NameTable);
				nsMgr.AddNamespace("xhtml", documentElement.NamespaceURI);

				XmlNode headNode = documentElement.SelectSingleNode("//xhtml:head", nsMgr);
				if (headNode == null)
				{
					return null;
				}

				m_document.Lock();
				try
				{
					// A deep clone is converted, so ConvertToHTML never alters the editor's own
					// XML head; the document lock covers both the clone and the conversion.
					XmlNode newHeadNode = headNode.CloneNode(true);
					m_editor.XMLValidator.ConvertToHTML(newHeadNode);
					return newHeadNode;
				}
				finally
				{
					m_document.Unlock();
				}
			}

			IHTMLElement GetHeadDOMElement()
			{
				if (m_browser.Document == null)
				{
					return null;
				}

				IHTMLElement documentElement = ((IHTMLDocument3)m_browser.Document).documentElement;
				IHTMLElementCollection childElements = documentElement.children as IHTMLElementCollection;

				try
				{
					// The first child whose tag is head, in any case, is returned unreleased and
					// becomes the caller's to release; every other child is released as the loop
					// passes it.
					foreach (IHTMLElement childElement in childElements)
					{
						if (string.Compare(childElement.tagName, "head", true) == 0)
						{
							return childElement;
						}
						Common.ReleaseComObject(childElement);
					}
					return null;
				}
				finally
				{
					Common.ReleaseComObject(documentElement);
					Common.ReleaseComObject(childElements);
				}
			}

			void ReplaceHeadDOMElement(IHTMLElement headElement, XmlNode headNode)
			{
				IHTMLDocument2 doc = m_browser.Document;
				//First drop the content
				IHTMLDOMNode headDOMNode = headElement as IHTMLDOMNode;
				// Removes the first child until none remain, leaving the head empty.
				while (headDOMNode.hasChildNodes())
				{
					headDOMNode.removeChild(headDOMNode.firstChild);
				}

				//Then insert predefined stylesheets elements
				AppendDynamicStyleSheetElement(doc, headDOMNode, IDs.TableBordersStyleID, C1.Win.NormeRel.Internal.Const.Styles.TableBordersStyle);
				// AppearanceCSS may be null, in which case a sheet with empty text is still added
				// under this id.
				AppendDynamicStyleSheetElement(doc, headDOMNode, IDs.FontStyleID, m_browser.AppearanceCSS ?? string.Empty);
				AppendDynamicStyleSheetElement(doc, headDOMNode, IDs.IframeBordersStyleID, C1.Win.NormeRel.Internal.Const.Styles.IframeBordersStyle);

				//Then insert elements from the input document
				foreach (XmlNode childNode in headNode)
				{
					// Only element children are copied; text and comment nodes are skipped, and
					// children of copied elements are not recreated, except the text of style and
					// title.
					if (childNode.NodeType == XmlNodeType.Element)
					{
						IHTMLElement newElement = doc.createElement(childNode.Name);

						foreach (XmlAttribute attribute in childNode.Attributes)
						{
							newElement.setAttribute(attribute.Name, attribute.Value, 0);
						}
						headDOMNode.appendChild(newElement as IHTMLDOMNode);
						if (string.Compare(childNode.Name, "style", true) == 0)
						{
							// Relies on the style element just appended being the last sheet in
							// the collection, so its text becomes that sheet's CSS.
							Common.GetLastStyleSheet(doc.styleSheets as IHTMLStyleSheetsCollection).cssText = childNode.InnerText;
						}
						else if (string.Compare(childNode.Name, "title", true) == 0)
						{
							newElement.innerText = childNode.InnerText;
						}
					}
				}

				//Finally, add some additional CSS definitions
				if (!string.IsNullOrEmpty(m_browser.CSS))
				{
					// The runtime sheet comes after the document's own head content, so where
					// rules tie in the cascade it overrides document styles.
					AppendDynamicStyleSheetElement(doc, headDOMNode, IDs.RuntimeStyleID, m_browser.CSS);
				}

				AppendDynamicStyleSheetElement(doc, headDOMNode, IDs.CustomSelectionStyleID, m_browser.CustomSelectionCSS ?? string.Empty);
				AppendDynamicStyleSheetElement(doc, headDOMNode, IDs.CustomHyperlinkStyleID, C1.Win.NormeRel.Internal.Const.Styles.CustomHyperlinkStyle);
				m_browser.RefreshStyleForCustomBookmarkTags();
                 
                m_editor.CommentSupport.RefreshAll();
			}

			/// <summary>
			/// Appends a style element with the given id and type text/css, then sets the CSS
			/// through the document's last style sheet, taken to be the one just appended. The
			/// element, the collection and the sheet are released afterwards.
			/// </summary>
			void AppendDynamicStyleSheetElement(IHTMLDocument2 document, IHTMLDOMNode headElement, string elementID, string elementContent)
			{
				IHTMLElement elementStyle = document.createElement("style");

				elementStyle.setAttribute("id", elementID, 0);
				elementStyle.setAttribute("type", "text/css", 0);

				IHTMLDOMNode styleNode = elementStyle as IHTMLDOMNode;
				headElement.appendChild(styleNode);

				IHTMLStyleSheetsCollection ssc = document.styleSheets as IHTMLStyleSheetsCollection;
				IHTMLStyleSheet ss = Common.GetLastStyleSheet(ssc);

				ss.cssText = elementContent;

				Common.ReleaseComObject(elementStyle);
				Common.ReleaseComObject(ssc);
				Common.ReleaseComObject(ss);
			}
		}
	}
}
