// Written from its callers in 081_C1Win (the editor control, its web-browser base, the synchronizer, selection,
// ranges, tool strips, dialogs and behaviours; no part holds it): the editor's static helpers,
// C1.Win.NormeRel.Internal.Common. It takes the XHTML layer's helpers (C1.Win.Xhtml.Common) as its base, so the
// editor's files find both under the one name, and adds the helpers over the MSHTML document object model (COM
// references, commands, ranges, markup pointers, attributes, edit designers), the clipboard, paths, CSS value lists
// and the dialogs' data binding.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	internal class Common : C1.Win.Xhtml.Common
	{
		protected Common()
		{
		}

		/// <summary>The command group of MSHTML's editing commands (CGID_MSHTML).</summary>
		private static Guid s_cgidMshtml = new Guid("DE4BA900-59CA-11CF-9592-444553540000");

		/// <summary>The service id of MSHTML's edit services.</summary>
		private static Guid s_sidEditServices = new Guid("3050F7F9-98B5-11CF-BB82-00AA00BDCE0B");

		public const int WM_SETFOCUS = 0x0007;


		/// <summary>The elements that make up a table's content (rows, cells, row groups, captions, columns).</summary>
		public static readonly List<string> TableContentXHTMLElements = new List<string>(new string[]
		{
			"caption", "col", "colgroup", "tbody", "td", "tfoot", "th", "thead", "tr"
		});

		/// <summary>The list item elements.</summary>
		public static readonly List<string> ListItemXHTMLElements = new List<string>(new string[] { "li", "dd", "dt" });

		/// <summary>The elements of a document's head.</summary>
		public static readonly List<string> StandardHeadXHTMLElements = new List<string>(new string[]
		{
			"base", "link", "meta", "script", "style", "title"
		});

		/// <summary>The inline formatting elements that clearing the formatting removes.</summary>
		public static readonly List<string> RemovingInlineTags = new List<string>(new string[]
		{
			"b", "strong", "i", "em", "u", "s", "strike", "del", "ins", "sub", "sup", "big", "small", "font", "span", "code", "tt"
		});

		/// <summary>The element names of each item kind of the editor's dialogs, joined by '|'.</summary>
		internal static class Tags
		{
			public static string GetTag(XHTMLTagIndexes index)
			{
				switch (index)
				{
					case XHTMLTagIndexes.Hyperlink:
					case XHTMLTagIndexes.Bookmark:
					case XHTMLTagIndexes.Anchor:
						return "a";
					case XHTMLTagIndexes.Image:
						return "img";
					case XHTMLTagIndexes.Object:
						return "object|embed";
					case XHTMLTagIndexes.Table:
						return "table";
					case XHTMLTagIndexes.TableRow:
						return "tr";
					case XHTMLTagIndexes.TableColumn:
						return "col|colgroup";
					case XHTMLTagIndexes.TableCell:
						return "td|th";
					default:
						return string.Empty;
				}
			}
		}

		#region COM

		/// <summary>Releases a COM reference; anything else (null, managed objects) is left alone.</summary>
		public static void ReleaseComObject(object o)
		{
			if (o != null && Marshal.IsComObject(o))
				Marshal.ReleaseComObject(o);
		}

		/// <summary>The interface of the given id on the COM object, as a runtime-callable wrapper; null when it has none.</summary>
		public static object QueryInterface(object o, Guid iid)
		{
			if (o == null || !Marshal.IsComObject(o))
				return null;
			IntPtr unknown = Marshal.GetIUnknownForObject(o);
			try
			{
				IntPtr result;
				if (Marshal.QueryInterface(unknown, ref iid, out result) != 0 || result == IntPtr.Zero)
					return null;
				try
				{
					return Marshal.GetObjectForIUnknown(result);
				}
				finally
				{
					Marshal.Release(result);
				}
			}
			finally
			{
				Marshal.Release(unknown);
			}
		}

		/// <summary>Runs an MSHTML command on the document; false when the document does not take commands or the command fails.</summary>
		public static bool ExecuteCommand(IHTMLDocument2 document, MSHTML_COMMAND_IDS command, object argument)
		{
			return ExecuteCommand(document, command, argument, false);
		}

		public static bool ExecuteCommand(IHTMLDocument2 document, MSHTML_COMMAND_IDS command)
		{
			return ExecuteCommand(document, command, null, false);
		}

		/// <summary>Runs an MSHTML command, with the user prompted (its dialog shown) when showUI is set.</summary>
		public static bool ExecuteCommand(IHTMLDocument2 document, MSHTML_COMMAND_IDS command, object argument, bool showUI)
		{
			IOleCommandTarget target = document as IOleCommandTarget;
			if (target == null)
				return false;
			object output = null;
			// OLECMDEXECOPT_PROMPTUSER = 1, OLECMDEXECOPT_DONTPROMPTUSER = 2
			return target.Exec(ref s_cgidMshtml, (uint)command, showUI ? 1u : 2u, ref argument, ref output) == 0;
		}

		/// <summary>The document's edit services, asked from its service provider.</summary>
		public static IHTMLEditServices GetEditServices(IHTMLDocument2 document)
		{
			HTML.IServiceProvider provider = document as HTML.IServiceProvider;
			if (provider == null)
				return null;
			Guid iid = typeof(IHTMLEditServices).GUID;
			IntPtr service;
			if (provider.QueryService(ref s_sidEditServices, ref iid, out service) != 0 || service == IntPtr.Zero)
				return null;
			try
			{
				return Marshal.GetObjectForIUnknown(service) as IHTMLEditServices;
			}
			finally
			{
				Marshal.Release(service);
			}
		}

		/// <summary>Adds an edit designer to the document's edit services.</summary>
		public static void RegisterDesigner(IHTMLDocument2 document, IHTMLEditDesigner designer)
		{
			IHTMLEditServices services = GetEditServices(document);
			if (services != null && designer != null)
				services.AddDesigner(designer);
		}

		/// <summary>Removes an edit designer from the document's edit services.</summary>
		public static void RemoveDesigner(IHTMLDocument2 document, IHTMLEditDesigner designer)
		{
			IHTMLEditServices services = GetEditServices(document);
			if (services != null && designer != null)
				services.RemoveDesigner(designer);
		}

		#endregion

		#region Elements and attributes

		/// <summary>The element of the document with the id; null when there is none.</summary>
		public static IHTMLElement GetHTMLElementByID(IHTMLDocument2 document, string id)
		{
			IHTMLDocument3 document3 = document as IHTMLDocument3;
			if (document3 == null || string.IsNullOrEmpty(id))
				return null;
			return document3.getElementById(id);
		}

		/// <summary>The element's attribute value as a string; null when it is not set. With fromStyle, a style value of the same name wins.</summary>
		public static string GetHTMLAttributeValue(IHTMLElement element, string name)
		{
			return GetHTMLAttributeValue(element, name, false);
		}

		public static string GetHTMLAttributeValue(IHTMLElement element, string name, bool fromStyle)
		{
			if (element == null)
				return null;
			if (fromStyle)
			{
				string style = element.style == null ? null : element.style.getAttribute(name, 0) as string;
				if (!string.IsNullOrEmpty(style))
					return style;
			}
			// flag 2: the value as written in the markup
			object value = element.getAttribute(name, 2);
			return value == null || value is DBNull ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static bool HasHTMLAttribute(IHTMLElement element, string name)
		{
			return !string.IsNullOrEmpty(GetHTMLAttributeValue(element, name));
		}

		public static void SetHTMLAttribute(IHTMLElement element, string name, string value)
		{
			if (element != null)
				element.setAttribute(GetHTMLAttributeName(name), value, 0);
		}

		public static void RemoveHTMLAttribute(IHTMLElement element, string name)
		{
			if (element != null)
				element.removeAttribute(GetHTMLAttributeName(name), 0);
		}

		/// <summary>The DOM name of an XHTML attribute (class and for are reserved words in script).</summary>
		public static string GetHTMLAttributeName(string xmlName)
		{
			switch (xmlName)
			{
				case "class":
					return "className";
				case "for":
					return "htmlFor";
				case "http-equiv":
					return "httpEquiv";
				default:
					return xmlName;
			}
		}

		/// <summary>Copies the XML element's attributes onto the HTML element; the id alone when that fails.</summary>
		public static void CopyAttributesFromXmlToHTML(XmlNode node, IHTMLElement element)
		{
			if (node == null || element == null || node.Attributes == null)
				return;
			try
			{
				foreach (XmlAttribute attribute in node.Attributes)
				{
					if (attribute.Name == "style")
						element.style.cssText = attribute.Value;
					else
						SetHTMLAttribute(element, attribute.Name, attribute.Value);
				}
			}
			catch (COMException)
			{
				XmlAttribute id = node.Attributes["id"];
				if (id != null)
					element.id = id.Value;
			}
		}

		/// <summary>Copies the HTML element's markup attributes to the XML element (all, or the one named), local paths for URLs under the document's folder.</summary>
		public static void CopyAttributesFromHTMLtoXml(IHTMLElement element, XmlElement xmlElement, string url)
		{
			CopyAttributesFromHTMLtoXml(element, xmlElement, url, null);
		}

		public static void CopyAttributesFromHTMLtoXml(IHTMLElement element, XmlElement xmlElement, string url, string attributeName)
		{
			if (element == null || xmlElement == null)
				return;
			XmlElement parsed = ParseOuterTag(element.outerHTML, xmlElement.OwnerDocument);
			if (parsed == null)
				return;
			if (attributeName != null)
			{
				if (parsed.HasAttribute(attributeName))
					xmlElement.SetAttribute(attributeName, RelativeUrl(parsed.GetAttribute(attributeName), url));
				else
					xmlElement.RemoveAttribute(attributeName);
				return;
			}
			xmlElement.Attributes.RemoveAll();
			foreach (XmlAttribute attribute in parsed.Attributes)
				xmlElement.SetAttribute(attribute.Name, RelativeUrl(attribute.Value, url));
		}

		private static readonly Regex s_attribute = new Regex(@"([\w:-]+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?", RegexOptions.Compiled);

		/// <summary>The attributes of the first tag of the markup, as an XML element of the document.</summary>
		private static XmlElement ParseOuterTag(string outerHtml, XmlDocument document)
		{
			if (string.IsNullOrEmpty(outerHtml) || document == null)
				return null;
			Match tag = Regex.Match(outerHtml, @"^\s*<([\w:]+)([^>]*)>");
			if (!tag.Success)
				return null;
			XmlElement result = document.CreateElement(tag.Groups[1].Value.ToLowerInvariant());
			foreach (Match m in s_attribute.Matches(tag.Groups[2].Value.TrimEnd('/')))
			{
				string value = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value :
					m.Groups[4].Success ? m.Groups[4].Value : m.Groups[1].Value;
				string name = m.Groups[1].Value.ToLowerInvariant();
				if (XmlReader.IsName(name))
					result.SetAttribute(name, value);
			}
			return result;
		}

		private static string RelativeUrl(string value, string url)
		{
			if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(value))
				return value;
			string baseUrl = url.EndsWith("/") || url.EndsWith("\\") ? url : url + "/";
			return value.StartsWith(baseUrl, StringComparison.OrdinalIgnoreCase) ? value.Substring(baseUrl.Length) : value;
		}

		/// <summary>Removes the element from the document, its content with it.</summary>
		public static void RemoveHTMLElement(IHTMLElement element)
		{
			IHTMLDOMNode node = element as IHTMLDOMNode;
			if (node != null)
				node.removeNode(true);
		}

		/// <summary>Removes the object (embedded media) elements inside the element.</summary>
		public static void RemoveObjects(IHTMLElement element)
		{
			IHTMLElement2 element2 = element as IHTMLElement2;
			if (element2 == null)
				return;
			List<IHTMLElement> objects = new List<IHTMLElement>();
			foreach (IHTMLElement o in element2.getElementsByTagName("object"))
				objects.Add(o);
			foreach (IHTMLElement o in objects)
			{
				RemoveHTMLElement(o);
				ReleaseComObject(o);
			}
		}

		/// <summary>
		/// Whether the XHTML element bounds its content for editing (the body, table parts, list items): a range is not
		/// merged or unwrapped across it.
		/// </summary>
		public static bool IsBoundXHTMLElement(XmlNode node)
		{
			if (node == null || node.NodeType != XmlNodeType.Element)
				return false;
			switch (node.LocalName.ToLowerInvariant())
			{
				case "html":
				case "head":
				case "body":
				case "table":
				case "caption":
				case "thead":
				case "tbody":
				case "tfoot":
				case "tr":
				case "td":
				case "th":
				case "li":
				case "dd":
				case "dt":
					return true;
				default:
					return false;
			}
		}

		/// <summary>Whether the element lies inside the container (or is it).</summary>
		public static bool IsHTMLElementWithinElement(IHTMLElement element, IHTMLElement container)
		{
			return element != null && container != null && container.contains(element);
		}

		/// <summary>Whether the editor may snap the element's rectangle when it is moved or resized (absolutely positioned block elements).</summary>
		public static bool IsHTMLElementCanHaveSnapRect(IHTMLElement element)
		{
			if (element == null)
				return false;
			switch (element.tagName.ToLowerInvariant())
			{
				case "img":
				case "object":
				case "embed":
				case "table":
				case "div":
				case "iframe":
					return true;
				default:
					return false;
			}
		}

		/// <summary>The element's position in the document: its offsets summed up its offset parents.</summary>
		public static Point GetElementLocation(IHTMLElement element)
		{
			int x = 0, y = 0;
			for (IHTMLElement e = element; e != null; e = e.offsetParent)
			{
				x += e.offsetLeft;
				y += e.offsetTop;
			}
			return new Point(x, y);
		}

		/// <summary>The children of the common parent that hold the two elements: the left and right neighbours on the path to each.</summary>
		public static void GetNeighbourHTMLElements(IHTMLElement element1, IHTMLElement element2, out IHTMLElement neighbour1, out IHTMLElement neighbour2)
		{
			neighbour1 = element1;
			neighbour2 = element2;
			if (element1 == null || element2 == null)
				return;
			for (IHTMLElement parent = element1.parentElement; parent != null; parent = parent.parentElement)
			{
				if (parent.contains(element2))
				{
					neighbour2 = element2;
					while (neighbour2.parentElement != null && !IsSame(neighbour2.parentElement, parent))
						neighbour2 = neighbour2.parentElement;
					return;
				}
				neighbour1 = parent;
			}
		}

		private static bool IsSame(IHTMLElement a, IHTMLElement b)
		{
			return a == b || (a != null && b != null && a.sourceIndex == b.sourceIndex);
		}

		/// <summary>The order of two elements: equal, one the other's parent or child, or left or right of it.</summary>
		public static ElementComparePosition CompareElements(IMarkupServices markupServices, IHTMLElement element1, IHTMLElement element2)
		{
			if (IsSame(element1, element2))
				return ElementComparePosition.Equal;
			if (element1.contains(element2))
				return ElementComparePosition.Parent;
			if (element2.contains(element1))
				return ElementComparePosition.Child;
			return element1.sourceIndex < element2.sourceIndex ? ElementComparePosition.Left : ElementComparePosition.Right;
		}

		/// <summary>The XML element that stands for the HTML element (the one with its id).</summary>
		public static bool TryGetXmlElement(XmlDocument document, out XmlElement xmlElement, IHTMLElement element)
		{
			xmlElement = null;
			if (element == null || document == null)
				return false;
			string tag = element.tagName.ToLowerInvariant();
			if (tag == "body" || tag == "html" || tag == "head")
			{
				XmlNodeList nodes = document.GetElementsByTagName(tag, document.DocumentElement == null ? string.Empty : document.DocumentElement.NamespaceURI);
				xmlElement = nodes.Count > 0 ? nodes[0] as XmlElement : null;
			}
			else
				xmlElement = GetXmlElementById(document, element.id);
			return xmlElement != null;
		}

		/// <summary>The XML element for the HTML element; with searchParents, for its nearest ancestor that has one when it has none.</summary>
		public static bool TryGetXmlElement(XmlDocument document, out XmlElement xmlElement, IHTMLElement element, bool searchParents)
		{
			for (IHTMLElement e = element; e != null; e = searchParents ? e.parentElement : null)
				if (TryGetXmlElement(document, out xmlElement, e))
					return true;
			xmlElement = null;
			return false;
		}

		/// <summary>Gives the element the focus.</summary>
		public static void FocusHTMLElement(IHTMLElement element, IHTMLDocument2 document)
		{
			IHTMLElement2 element2 = element as IHTMLElement2;
			if (element2 != null)
				element2.focus();
		}

		#endregion

		#region Ranges, selection and pointers

		/// <summary>A text range over the document's body.</summary>
		public static IHTMLTxtRange CreateHTMLRange(IHTMLDocument2 document)
		{
			IHTMLBodyElement body = document == null ? null : document.body as IHTMLBodyElement;
			return body == null ? null : body.createTextRange();
		}

		/// <summary>A control range of the document's body.</summary>
		public static IHTMLControlRange CreateControlRange(IHTMLDocument2 document)
		{
			IHTMLElement2 body = document == null ? null : document.body as IHTMLElement2;
			return body == null ? null : body.createControlRange() as IHTMLControlRange;
		}

		/// <summary>A text range between the two sides of the element (before/after its start or end tag).</summary>
		public static IHTMLTxtRange GetHTMLRangeByElement(IHTMLDocument2 document, IHTMLElement element, ELEMENT_ADJACENCY left, ELEMENT_ADJACENCY right)
		{
			IMarkupServices services = document as IMarkupServices;
			IHTMLTxtRange range = CreateHTMLRange(document);
			if (services == null || range == null || element == null)
				return null;
			IMarkupPointer start, end;
			services.CreateMarkupPointer(out start);
			services.CreateMarkupPointer(out end);
			try
			{
				start.MoveAdjacentToElement(element, (int)left);
				end.MoveAdjacentToElement(element, (int)right);
				services.MoveRangeToPointers(start, end, range);
			}
			finally
			{
				ReleaseComObject(start);
				ReleaseComObject(end);
			}
			return range;
		}

		/// <summary>Puts the range back between the two markers.</summary>
		public static void RestoreRangeByMarkers(IHTMLDocument2 document, IHTMLTxtRange range, IMarkupPointer start, IMarkupPointer end)
		{
			IMarkupServices services = document as IMarkupServices;
			if (services != null && range != null && start != null && end != null)
				services.MoveRangeToPointers(start, end, range);
		}

		/// <summary>The element that holds the whole range between the pointers; null when there is none.</summary>
		public static IHTMLElement GetElementByPointers(IHTMLDocument2 document, IMarkupPointer start, IMarkupPointer end)
		{
			IMarkupServices services = document as IMarkupServices;
			IHTMLTxtRange range = CreateHTMLRange(document);
			if (services == null || range == null)
				return null;
			services.MoveRangeToPointers(start, end, range);
			return range.parentElement();
		}

		/// <summary>The elements that start inside the range, in document order.</summary>
		public static List<IHTMLElement> GetRangeElements(IHTMLDocument2 document, IHTMLTxtRange range)
		{
			List<IHTMLElement> result = new List<IHTMLElement>();
			if (document == null || range == null)
				return result;
			IHTMLElement parent = range.parentElement();
			IHTMLElement2 parent2 = parent as IHTMLElement2;
			if (parent2 == null)
				return result;
			IHTMLTxtRange elementRange = CreateHTMLRange(document);
			foreach (IHTMLElement element in parent2.getElementsByTagName("*"))
			{
				elementRange.moveToElementText(element);
				if (range.inRange(elementRange))
					result.Add(element);
			}
			return result;
		}

		/// <summary>Selects the element: as a control (images, tables, objects) or its text.</summary>
		public static void SelectHtmlElement(IHTMLElement element)
		{
			if (element == null)
				return;
			IHTMLDocument2 document = element.document as IHTMLDocument2;
			IHTMLControlRange controls = CreateControlRange(document);
			if (controls != null && IsHTMLElementCanHaveSnapRect(element) && element.tagName.ToLowerInvariant() != "div")
			{
				try
				{
					controls.add(element as IHTMLControlElement);
					controls.select();
					return;
				}
				catch (COMException)
				{
				}
			}
			IHTMLTxtRange range = CreateHTMLRange(document);
			if (range != null)
			{
				range.moveToElementText(element);
				range.select();
			}
		}

		/// <summary>Selects the text between the pointers.</summary>
		public static void SelectHtmlRange(IMarkupPointer start, IMarkupPointer end, IHTMLDocument2 document)
		{
			IMarkupServices services = document as IMarkupServices;
			IHTMLTxtRange range = CreateHTMLRange(document);
			if (services == null || range == null)
				return;
			services.MoveRangeToPointers(start, end, range);
			range.select();
		}

		/// <summary>Puts the caret at the pointer and scrolls it into view.</summary>
		public static void SelectPointer(IMarkupPointer pointer, IHTMLDocument2 document)
		{
			IMarkupServices services = document as IMarkupServices;
			IHTMLTxtRange range = CreateHTMLRange(document);
			if (services == null || range == null)
				return;
			services.MoveRangeToPointers(pointer, pointer, range);
			range.collapse(true);
			range.select();
			range.scrollIntoView(true);
		}

		/// <summary>Selects the characters from start on, length of them.</summary>
		public static void SetSelection(IHTMLDocument2 document, int start, int length)
		{
			IHTMLTxtRange range = CreateHTMLRange(document);
			if (range == null)
				return;
			range.collapse(true);
			range.moveStart("character", start);
			range.moveEnd("character", length);
			range.select();
		}

		/// <summary>The document's selection as a text range; null for a control selection.</summary>
		public static IHTMLTxtRange GetSelection(IHTMLDocument2 document)
		{
			if (document == null || document.selection == null)
				return null;
			return document.selection.createRange() as IHTMLTxtRange;
		}

		/// <summary>The selection's start and end, in characters from the beginning of the body.</summary>
		public static void GetSelection(IHTMLDocument2 document, ref int start, ref int end)
		{
			IHTMLTxtRange selection = GetSelection(document);
			IHTMLTxtRange whole = CreateHTMLRange(document);
			if (selection == null || whole == null)
				return;
			IHTMLTxtRange before = whole.duplicate();
			before.setEndPoint("EndToStart", selection);
			start = before.text == null ? 0 : before.text.Length;
			end = start + (selection.text == null ? 0 : selection.text.Length);
		}

		/// <summary>Puts the caret at the start of the document.</summary>
		public static void GotoBeginning(IHTMLDocument2 document)
		{
			IHTMLTxtRange range = CreateHTMLRange(document);
			if (range == null)
				return;
			range.collapse(true);
			range.select();
			range.scrollIntoView(true);
		}

		/// <summary>The table whose cells the selection covers wholly; null when the selection is no whole table.</summary>
		public static IHTMLElement GetWholeSelectedTable(IHTMLDocument2 document)
		{
			if (document == null || document.selection == null)
				return null;
			object range = document.selection.createRange();
			IHTMLControlRange controls = range as IHTMLControlRange;
			if (controls != null)
			{
				if (controls.length == 1)
				{
					IHTMLElement element = controls.item(0);
					if (element != null && element.tagName.ToLowerInvariant() == "table")
						return element;
				}
				return null;
			}
			IHTMLTxtRange text = range as IHTMLTxtRange;
			if (text == null)
				return null;
			for (IHTMLElement element = text.parentElement(); element != null; element = element.parentElement)
			{
				if (element.tagName.ToLowerInvariant() != "table")
					continue;
				IHTMLTxtRange tableRange = CreateHTMLRange(document);
				tableRange.moveToElementText(element);
				return text.inRange(tableRange) && tableRange.inRange(text) ? element : null;
			}
			return null;
		}

		/// <summary>Cuts the table to the clipboard and removes it from the document.</summary>
		public static bool CutTable(IHTMLDocument2 document, IHTMLElement table)
		{
			if (document == null || table == null)
				return false;
			string html = table.outerHTML;
			DataObject data = new DataObject();
			data.SetData(DataFormats.Html, HtmlClipboardFormat(html));
			data.SetData(DataFormats.Text, table.innerText ?? string.Empty);
			Clipboard.SetDataObject(data, true);
			RemoveHTMLElement(table);
			return true;
		}

		#endregion

		#region Style sheets

		public static IHTMLStyleSheet GetStyleSheet(IHTMLStyleSheetsCollection sheets, int index)
		{
			object i = index;
			return sheets == null ? null : sheets.item(ref i) as IHTMLStyleSheet;
		}

		public static IHTMLStyleSheet GetLastStyleSheet(IHTMLStyleSheetsCollection sheets)
		{
			return sheets == null || sheets.length == 0 ? null : GetStyleSheet(sheets, sheets.length - 1);
		}

		#endregion

		#region Clipboard

		/// <summary>
		/// The editor's data object for dropped or pasted data: the HTML fragment (or the text) converted to the editor's
		/// XHTML in its own clipboard formats. external tells whether the data came from outside the editor.
		/// </summary>
		public static DataObject GetHTMLDataObject(object data, NormeRel editor, HTMLDataObjectMode mode, out bool external)
		{
			external = true;
			System.Windows.Forms.IDataObject source = data as System.Windows.Forms.IDataObject;
			if (source == null && data is System.Runtime.InteropServices.ComTypes.IDataObject)
				source = new DataObject(data);
			if (source == null)
				return null;
			string xhtml = source.GetData(Const.DataFormats.D2HML) as string;
			string text = source.GetData(Const.DataFormats.D2HMLText) as string;
			if (xhtml != null || text != null)
				external = false;
			else
			{
				text = source.GetData(DataFormats.UnicodeText) as string ?? source.GetData(DataFormats.Text) as string;
				string html = source.GetData(DataFormats.Html) as string;
				if (html != null)
					xhtml = HtmlFragment(html);
				else if (text != null)
					xhtml = System.Web.HttpUtility.HtmlEncode(text).Replace("\r\n", "<br />").Replace("\n", "<br />");
			}
			if (xhtml == null && text == null)
				return null;
			DataObject result = new DataObject();
			if (mode != HTMLDataObjectMode.Text && xhtml != null)
			{
				result.SetData(Const.DataFormats.D2HML, xhtml);
				result.SetData(DataFormats.Html, HtmlClipboardFormat(xhtml));
			}
			if (text != null)
			{
				result.SetData(Const.DataFormats.D2HMLText, text);
				result.SetData(DataFormats.UnicodeText, text);
			}
			return result;
		}

		/// <summary>The fragment of a clipboard HTML block (between its StartFragment and EndFragment marks).</summary>
		private static string HtmlFragment(string clipboardHtml)
		{
			int start = clipboardHtml.IndexOf("<!--StartFragment-->", StringComparison.OrdinalIgnoreCase);
			int end = clipboardHtml.IndexOf("<!--EndFragment-->", StringComparison.OrdinalIgnoreCase);
			if (start >= 0 && end > start)
				return clipboardHtml.Substring(start + 20, end - start - 20);
			int body = clipboardHtml.IndexOf('<');
			return body >= 0 ? clipboardHtml.Substring(body) : clipboardHtml;
		}

		/// <summary>The clipboard's HTML format for a fragment: the header with byte offsets, then the marked fragment.</summary>
		private static string HtmlClipboardFormat(string fragment)
		{
			const string header = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
			string pre = "<html><body><!--StartFragment-->";
			string post = "<!--EndFragment--></body></html>";
			int headerLength = string.Format(header, 0, 0, 0, 0).Length;
			int startFragment = headerLength + Encoding.UTF8.GetByteCount(pre);
			int endFragment = startFragment + Encoding.UTF8.GetByteCount(fragment);
			int endHtml = endFragment + Encoding.UTF8.GetByteCount(post);
			return string.Format(header, headerLength, endHtml, startFragment, endFragment) + pre + fragment + post;
		}

		/// <summary>Turns foreign clipboard content into the editor's formats, so a paste takes the editor's XHTML.</summary>
		public static void CorrectClipboardBuffer(NormeRel editor)
		{
			System.Windows.Forms.IDataObject data = Clipboard.GetDataObject();
			if (data == null || data.GetDataPresent(Const.DataFormats.D2HML))
				return;
			bool external;
			DataObject corrected = GetHTMLDataObject(data, editor, HTMLDataObjectMode.HTML, out external);
			if (corrected != null)
				Clipboard.SetDataObject(corrected, true);
		}

		/// <summary>Puts the saved clipboard content back.</summary>
		public static void RestoreClipboard(System.Windows.Forms.IDataObject data)
		{
			if (data != null)
				Clipboard.SetDataObject(data, true);
			else
				Clipboard.Clear();
		}

		#endregion

		#region Paths and documents

		public static string AddBackSlashIfNeeded(string path)
		{
			if (string.IsNullOrEmpty(path))
				return path;
			char last = path[path.Length - 1];
			return last == Path.DirectorySeparatorChar || last == '\\' || last == '/' ? path : path + Path.DirectorySeparatorChar;
		}

		/// <summary>The folder's URI (with a closing separator, so relative references resolve inside it); the given URI when the path is empty.</summary>
		public static Uri ConvertPathToUri(string path, Uri defaultUri)
		{
			if (string.IsNullOrEmpty(path))
				return defaultUri;
			Uri uri;
			return Uri.TryCreate(AddBackSlashIfNeeded(Path.GetFullPath(path)), UriKind.Absolute, out uri) ? uri : defaultUri;
		}

		/// <summary>The format a file is read and written in, by its extension: RTF for .rtf, else XHTML.</summary>
		public static DocumentFormat GetDocumentFormat(string fileName)
		{
			return string.Equals(Path.GetExtension(fileName), ".rtf", StringComparison.OrdinalIgnoreCase) ? DocumentFormat.RTF : DocumentFormat.XHTML;
		}

		/// <summary>The XHTML type the document's DOCTYPE declares; the current one when it declares none known.</summary>
		public static XhtmlType DetectXhtmlType(string xml, XhtmlType current)
		{
			if (string.IsNullOrEmpty(xml))
				return current;
			Match doctype = Regex.Match(xml, @"<!DOCTYPE[^>]*>", RegexOptions.IgnoreCase);
			if (!doctype.Success)
				return current;
			string value = doctype.Value.ToLowerInvariant();
			if (value.Contains("strict"))
				return XhtmlType.Strict;
			if (value.Contains("transitional"))
				return XhtmlType.Transitional;
			return current;
		}

		#endregion

		#region Values and dialogs

		/// <summary>The text a dialog shows for the selection: its first line, trimmed; empty for an empty selection.</summary>
		public static string GetTextForDialogs(string text, bool isEmpty)
		{
			if (isEmpty || string.IsNullOrEmpty(text))
				return string.Empty;
			string result = text.Replace(NBSP, " ");
			int lineEnd = result.IndexOfAny(new char[] { '\r', '\n' });
			if (lineEnd >= 0)
				result = result.Substring(0, lineEnd);
			return result.Trim();
		}

		/// <summary>Adds a value to a space-separated property value (such as text-decoration's) when it is not there.</summary>
		public static void AddValueToProperty(ref string property, string value)
		{
			List<string> values = SplitValues(property);
			values.Remove("none");
			if (!values.Contains(value))
				values.Add(value);
			property = string.Join(" ", values.ToArray());
		}

		/// <summary>Removes a value from a space-separated property value.</summary>
		public static void RemoveValueFromProperty(ref string property, string value)
		{
			List<string> values = SplitValues(property);
			values.Remove(value);
			property = values.Count == 0 ? null : string.Join(" ", values.ToArray());
		}

		private static List<string> SplitValues(string property)
		{
			return new List<string>((property ?? string.Empty).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>Splits a name such as "sec12" into its text and its trailing number (0 when it has none).</summary>
		public static void SplitValueToTextualAndNumericPart(ref string text, ref int number)
		{
			Match m = Regex.Match(text ?? string.Empty, @"^(.*?)(\d+)$");
			if (m.Success)
			{
				text = m.Groups[1].Value;
				number = int.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else
				number = 0;
		}

		/// <summary>Whether the value stands for no value: null or an empty string.</summary>
		public static bool HasEmptyValue(object value)
		{
			return value == null || (value is string && ((string)value).Length == 0);
		}

		/// <summary>Whether two property values are the same; an empty string counts as no value.</summary>
		public static bool ObjectsHaveSameValue(object value1, object value2)
		{
			if (HasEmptyValue(value1) || HasEmptyValue(value2))
				return HasEmptyValue(value1) && HasEmptyValue(value2);
			return value1.Equals(value2);
		}

		/// <summary>Clears the data bindings of the dialog's controls to the support object.</summary>
		public static void UnbindControl(Control control, object dataSource)
		{
			if (control == null)
				return;
			for (int i = control.DataBindings.Count - 1; i >= 0; i--)
				if (control.DataBindings[i].DataSource == dataSource)
					control.DataBindings.RemoveAt(i);
			foreach (Control child in control.Controls)
				UnbindControl(child, dataSource);
		}

		/// <summary>The nearest container of the control that is a form or a control whose parent is none.</summary>
		public static Control GetParentContainer(Control control)
		{
			Control result = control;
			while (result != null && result.Parent != null && !(result is Form) && !(result is ContainerControl && result != control))
				result = result.Parent;
			return result;
		}

		/// <summary>A drop-down's screen rectangle moved into the working area of the screen the form is on, at least width wide.</summary>
		public static Rectangle GetCorrectedRectangle(Rectangle bounds, Form form, int width)
		{
			Rectangle area = form != null ? Screen.FromControl(form).WorkingArea : Screen.FromRectangle(bounds).WorkingArea;
			Rectangle result = new Rectangle(bounds.X, bounds.Y, Math.Max(bounds.Width, width), bounds.Height);
			if (result.Right > area.Right)
				result.X = area.Right - result.Width;
			if (result.X < area.Left)
				result.X = area.Left;
			return result;
		}

		#endregion
	}

	/// <summary>The editor's helpers that its files call on an XML node.</summary>
	internal static class XmlNodeExtensions
	{
		public static bool IsBoundXHTMLElement(this XmlNode node)
		{
			return Common.IsBoundXHTMLElement(node);
		}
	}
}
