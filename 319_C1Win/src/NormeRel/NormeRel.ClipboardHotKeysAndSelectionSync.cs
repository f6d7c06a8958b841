/*
 * Adds HTML clipboard and drag-drop handling to the editor control, along with key interception
 * for its embedded browser, selection hit-testing, property-change notification and the setup of
 * its child controls. CustomClipboardProcessor is filled first by LoadClipboard or LoadDataObject,
 * which record the CF_HTML header offsets and buffer the text. PasteCustomTags, DropD2HML,
 * ExtendSelectionFromMediaToAnchor or FixEmptyLastCell then read that buffer, so a load must come
 * first. HotKeyInterceptor turns browser key events into the control's KeyDown, KeyUp and KeyPress
 * events and consumes Ctrl+N/O/S/P. SelectionSynchronizer keeps markup pointers and ranges on one
 * document across calls and selects the event point when it lies outside the current selection.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;
using System.Xml;
using System.Text;
using System.Security.Permissions;

using System.Drawing.Printing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Drawing.Design;
using System.Drawing.Text;

using C1.Win.Xhtml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel
{
	public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
	{
		private static readonly List<string> s_inlineTagsAllowed = new List<string>(new string[] { "code", "em", "strong", "table" });

		#region CustomClipboardProcessor
		private class CustomClipboardProcessor
		{
			/// <summary>
			/// These are the header keys of the Windows CF_HTML clipboard format; each is followed
			/// by a colon and a byte offset into the whole clipboard text, which
			/// ParseClipboardDataLine reads.
			/// </summary>
			private const string SCRIPTFRAGMENT_STARTFRAGMENT = "StartFragment";
			private const string SCRIPTFRAGMENT_ENDFRAGMENT = "EndFragment";
			private const string SCRIPTFRAGMENT_STARTSELECTION = "StartSelection";
			private const string SCRIPTFRAGMENT_ENDSELECTION = "EndSelection";
			private const string SCRIPTFRAGMENT_ENDHTML = "EndHTML";
			/// <summary>
			/// Wraps a converted fragment in one root that declares the XHTML default namespace and
			/// the c1 prefix, so a fragment with several top-level nodes or prefixed custom tags
			/// still loads as a single XML document; {0:s} receives the fragment.
			/// </summary>
			private const string SCRIPTFRAGMENT_EXTENDEDHTML = "<root xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:c1=\"http://www.vendor.example\">{0:s}</root>";

			/// <summary>
			/// Tag names that IsOnlyOneCustomInlineElement accepts in addition to the custom inline
			/// tags from the validator.
			/// </summary>
			private static List<string> s_blockInlineTagsAllowed = new List<string>(new string[] { "small", "big" });

			private NormeRel _editor;
			private StringBuilder _builder;
			private XmlDocument _xmlDoc;
			private XHTMLConverter _converter;
			private List<string> _customInlineTags;
			private List<string> _customBlockContainerTags;
			/// <summary>
			/// Each offset is -1 until its header line is parsed, and then holds a character index
			/// into _builder converted from the header's byte offset.
			/// </summary>
			private int _startFragment;
			private int _endFragment;
			private int _startSelection;
			private int _endSelection;
			private int _endHtml;

			public CustomClipboardProcessor(NormeRel editor)
			{
				_editor = editor;
				_builder = new StringBuilder();
				_xmlDoc = new XmlDocument();
				_converter = new XHTMLConverter(CreationOptions.Default | CreationOptions.UseXHTMLEntityReferences);
				_customInlineTags = null;
				_customBlockContainerTags = null;
			}

			private bool ClipboardDataParsed
			{
				// True only when all five header values were found; until then ProcessHTMLData and
				// ExtendSelectionFromMediaToAnchor refuse to slice the buffer.
				get { return _startFragment != -1 && _endFragment != -1 && _startSelection != -1 && _endSelection != -1 && _endHtml != -1; }
			}

			/// <summary>
			/// Converts a header byte offset into a character index by decoding the first N bytes
			/// of the UTF-8 text and storing the resulting length. Example: for
			/// "StartSelection:12", where the first 12 bytes hold ten ASCII characters and one
			/// two-byte character, value becomes 11, which indexes _builder directly. A line with
			/// more than one colon or a non-numeric value leaves value unchanged, and an offset
			/// past the data is clamped to its length.
			/// </summary>
			private void ParseClipboardDataLine(string line, string key, byte[] data, ref int value)
			{
				if (line.StartsWith(key))
				{
					string[] parts = line.Split(':');
					if (parts.Length == 2)
					{
						int newDataLength;
						if (int.TryParse(parts[1], out newDataLength))
						{
							int length = data.GetLength(0);
							if (newDataLength > length)
								newDataLength = length;

							string s = Encoding.UTF8.GetString(data, 0, newDataLength);

							value = s.Length;
						}
					}
				}
			}

			/// <summary>
			/// Checks only the format names on the current clipboard data object; LoadClipboard
			/// reads the data itself afterwards.
			/// </summary>
			private bool HasHTMLFormat()
			{
				string[] formats = Clipboard.GetDataObject().GetFormats();
				foreach (string s in formats)
				{
					if (s == DataFormats.Html)
						return true;
				}
				return false;
			}

			/// <summary>
			/// Must run before each load, because LoadHTMLDataInMemory appends to _builder instead
			/// of replacing it and stops scanning once none of the five offsets is -1.
			/// </summary>
			private void Reset()
			{
				_startFragment = -1;
				_endFragment = -1;
				_startSelection = -1;
				_endSelection = -1;
				_endHtml = -1;
				_builder.Length = 0;
			}

			/// <summary>
			/// Built on first use and then cached for the processor's lifetime, so tag definitions
			/// added to the validator later are not seen by this instance.
			/// </summary>
			private List<string> CustomInlineTags
			{
				get
				{
					if (_customInlineTags == null)
					{
						_customInlineTags = GetCustomTagsByElementType(Xhtml.CustomTagSupport.ElementType.Inline);
					}
					return _customInlineTags;
				}
			}

			private List<string> CustomBlockContainerTags
			{
				get
				{
					if (_customBlockContainerTags == null)
					{
						_customBlockContainerTags = GetCustomTagsByElementType(Xhtml.CustomTagSupport.ElementType.Container);
					}
					return _customBlockContainerTags;
				}
			}

			/// <summary>
			/// Collects, in declaration order, the names of the validator's custom elements of the
			/// given type; returns an empty list when the validator defines none.
			/// </summary>
			private List<string> GetCustomTagsByElementType(Xhtml.CustomTagSupport.ElementType type)
			{
				List<string> customTags = new List<string>();
				CustomTagSupport cs = _editor.XMLValidator.CustomTags;
				if (cs.HasTags())
				{
					foreach (CustomTagSupport.CustomElement elem in cs.Elements)
					{
						if (elem.Type == type)
						{
							customTags.Add(elem.Name);
						}
					}
				}
				return customTags;
			}

			/// <summary>
			/// Pastes only when the design document's selection yields exactly one text range;
			/// otherwise it returns false without pasting.
			/// </summary>
			private bool InsertHtml(string html)
			{
				bool retval = false;
				IHTMLSelectionObject2 hso = _editor.Design.Document.selection as IHTMLSelectionObject2;
				object rc = hso.createRangeCollection();
				Common.ReleaseComObject(hso);

				IHTMLTxtRangeCollection trc = rc as IHTMLTxtRangeCollection;
				if (trc != null && trc.length == 1)
				{
					foreach (IHTMLTxtRange ihtr in trc)
					{
						ihtr.pasteHTML(html);
						Common.ReleaseComObject(ihtr);
					}
					retval = true;
				}

				if (rc != null)
					Common.ReleaseComObject(rc);

				return retval;
			}

			/// <summary>
			/// Picks the design browser in Design mode and the source view's browser otherwise,
			/// positions a body text range at the drop point and pastes the HTML there. A missing
			/// browser counts as handled and returns true.
			/// </summary>
			private bool DropHtmlFromMemory(string html, NotifyDropEventArgs arg)
			{
				C1WebBrowserBase target = (_editor.Mode == EditorMode.Design) ? _editor.Design : _editor.Source.WebBrowser;
				if (target == null)
					return true;

				IHTMLElement ihtmle = target.Document.body;
				IHTMLTxtRange ihtr = (ihtmle as IHTMLBodyElement).createTextRange();
				Common.ReleaseComObject(ihtmle);

				// arg.Point is in screen coordinates, while the text range and elementFromPoint
				// work in the browser's client coordinates.
				Point pt = target.PointToClient(new Point(arg.Point.X, arg.Point.Y));
				
				bool moved = MoveHtmlRangeToPointer(target.Document, ihtr, pt);	// move range only if we are out of any text range

				// Example: with a custom inline tag "note", HTML ending in "</prefix:note>"
				// matches, because only the trailing "note>" is compared, ignoring case.
				bool isInlineElement = false;
				foreach (string tag in CustomInlineTags)
				{
					if (html.EndsWith(tag + ">", StringComparison.OrdinalIgnoreCase))
					{
						isInlineElement = true;
						break;
					}
				}

				// The browser's own drop target is called with an empty data object, and its
				// returned effect is copied back to arg; the content itself is pasted through the
				// range below.
				uint dwEffect = arg.PdwEffect;
				arg.DropTarget.Drop(new DataObject(), arg.GrfKeyState, arg.Point, ref dwEffect);
				arg.PdwEffect = dwEffect;
				// An inline custom tag dropped at a repositioned point gets a trailing &nbsp;,
				// which gives the caret a place after the element.
				ihtr.pasteHTML(moved && isInlineElement ? html + "&nbsp;" : html);
				ihtr.select();

				Common.ReleaseComObject(ihtr);

				return true;
			}

			/// <summary>
			/// Moves the range to the point, then compares the range's parent element with the
			/// element under the point. If they differ, the range is collapsed just before the end
			/// of the element under the point. If they match, it is collapsed there only when the
			/// range's end lies to the right of that position. The return value says whether the
			/// range was collapsed, which decides the trailing &amp;nbsp; in DropHtmlFromMemory.
			/// </summary>
			private bool MoveHtmlRangeToPointer(IHTMLDocument2 doc, IHTMLTxtRange range, Point p)
			{
				bool moved = false;
				range.moveToPoint(p.X, p.Y);
				IHTMLElement tr = range.parentElement();
				IHTMLElement es = doc.elementFromPoint(p.X, p.Y);

				IMarkupServices ms = (doc as IMarkupServices);
				IMarkupPointer position;
				ms.CreateMarkupPointer(out position);
				if (tr != es)
				{
					position.MoveAdjacentToElement(es, 2);	//	Before End
					ms.MoveRangeToPointers(position, position, range);
					moved = true;
				}
				else
				{
					IMarkupPointer position2;
					ms.CreateMarkupPointer(out position2);
					position.MoveAdjacentToElement(es, 2);	//	Before End
					ms.MovePointersToRange(range, null, position2);
					bool isLeftOf;
					// The out value is the IsRightOf result, which is true when the range end
					// (position2) lies past the element's before-end position.
					position2.IsRightOf(position, out isLeftOf);
					Common.ReleaseComObject(position2);
					if (isLeftOf)
					{
						ms.MoveRangeToPointers(position, position, range);
						moved = true;
					}
				}

				Common.ReleaseComObject(tr);
				Common.ReleaseComObject(es);
				Common.ReleaseComObject(position);

				return moved;
			}

			/// <summary>
			/// Scans the text line by line for header keys, stopping after the line that completes
			/// all five or at the end of the text. It then appends the whole text, header included,
			/// to _builder so that the offsets index into it. The byte array is built once, so
			/// every header offset is measured against the same UTF-8 encoding.
			/// </summary>
			private bool LoadHTMLDataInMemory(string html)
			{
				// ScriptFragment and similar declaration are structural - should be parsed/determined on per-line basis 
				byte[] byteArray = Encoding.UTF8.GetBytes(html);

				using (StringReader sr = new StringReader(html))
				{
					while (true)
					{
						string line = sr.ReadLine();
						if (line == null)
							break;
						if (ClipboardDataParsed)
							break;

						ParseClipboardDataLine(line, SCRIPTFRAGMENT_STARTFRAGMENT, byteArray, ref _startFragment);
						ParseClipboardDataLine(line, SCRIPTFRAGMENT_ENDFRAGMENT, byteArray, ref _endFragment);
						ParseClipboardDataLine(line, SCRIPTFRAGMENT_STARTSELECTION, byteArray, ref _startSelection);
						ParseClipboardDataLine(line, SCRIPTFRAGMENT_ENDSELECTION, byteArray, ref _endSelection);
						ParseClipboardDataLine(line, SCRIPTFRAGMENT_ENDHTML, byteArray, ref _endHtml);
					}
				}

				_builder.Append(html);
				return ClipboardDataParsed;
			}

			/// <summary>
			/// With arg null the content is pasted at the selection; otherwise it is dropped at the
			/// pointer. Only the StartSelection..EndSelection slice is used, and it must contain
			/// both '&lt;' and '&gt;'. The slice is converted and loaded into _xmlDoc only for
			/// inspection. The text inserted is the slice itself, possibly with container tags
			/// rewritten to divs. Any exception during conversion, loading or insertion yields
			/// false.
			/// </summary>
			private bool ProcessHTMLData(NotifyDropEventArgs arg)
			{
				if (!ClipboardDataParsed)
					return false;

				string toProcess = _builder.ToString(_startSelection, _endSelection - _startSelection);
				if (!toProcess.Contains("<") || !toProcess.Contains(">"))
					return false;

				try
				{
					string extendedHtml = string.Format(SCRIPTFRAGMENT_EXTENDEDHTML, _converter.Convert(toProcess));
					_xmlDoc.LoadXml(extendedHtml);

					// SurroundBlockTagsByDivs runs only when the fragment is not a single custom
					// inline element, so a lone inline element is inserted unchanged.
					if (IsOnlyOneCustomInlineElement() ||
						SurroundBlockTagsByDivs(ref toProcess))
					{
						return arg != null ? DropHtmlFromMemory(toProcess, arg) : InsertHtml(toProcess);
					}
				}
				catch (Exception)
				{
				}
				return false;
			}

			/// <summary>
			/// True only when the wrapped root has exactly one child node whose name, with its
			/// prefix cleared and lower-cased, is a custom inline tag, small or big. Example:
			/// "&lt;prefix:note&gt;hi&lt;/prefix:note&gt;" passes when note is a custom inline tag,
			/// but "a&lt;prefix:note&gt;hi&lt;/prefix:note&gt;" has two child nodes and fails.
			/// Clearing the prefix changes the node in _xmlDoc.
			/// </summary>
			private bool IsOnlyOneCustomInlineElement()
			{
				if (_xmlDoc.DocumentElement.ChildNodes.Count == 1)
				{
					XmlNode node = _xmlDoc.DocumentElement.ChildNodes[0];
					if (!string.IsNullOrEmpty(node.Prefix))
						node.Prefix = string.Empty;

					string lowerName = node.Name.ToLowerInvariant();
					return CustomInlineTags.Contains(lowerName) || s_blockInlineTagsAllowed.Contains(lowerName);
				}
				return false;
			}

			/// <summary>
			/// replace the block elements by div container to enforece the original position of the inline elements after transformation
			/// we use the tag-mark instead of attribute for special div to conserve the structure of the parsed tree
			/// D2H inserts all non-identified attributes as string in the parsed tree 
			/// </summary>
			private bool SurroundBlockTagsByDivs(ref string toProcess)
			{
				// Returns false and leaves toProcess untouched when no node of the loaded document
				// is a custom container tag.
				if (IsOnlyBlockInlineElements(_xmlDoc.DocumentElement))
				{
					StringBuilder sb = new StringBuilder(toProcess);
					// Each prefixed container tag is rewritten textually. The opening tag becomes
					// a div that carries the tag name in the replacement attribute; the four
					// replacements cover a tag followed by '>', a space, LF or CR, so attributes
					// and line breaks are kept. The closing tag becomes "</div>". Example: for tag
					// "box", "<prefix:box id='a'>x</prefix:box>" becomes "<div attr='box'
					// id='a'>x</div>", where prefix and attr are the configured constants.
					foreach (string tag in CustomBlockContainerTags)
					{
						string openingTag = Const.Namespaces.C1Prefix + ":" + tag;
						string newOpeningTag = "<div " + Const.CustomTags.C1TagReplace + "='" + tag + "'";
						string closingTag = "</div>";

						sb.Replace("<" + openingTag + ">", newOpeningTag + ">");
						sb.Replace("<" + openingTag + " ", newOpeningTag + " ");
						sb.Replace("<" + openingTag + "\n", newOpeningTag + "\n");
						sb.Replace("<" + openingTag + "\r", newOpeningTag + "\r");
						sb.Replace("</" + openingTag + ">", closingTag);
					}
					toProcess = sb.ToString();

					return true;
				}
				return false;
			}

			/// <summary>
			/// Walks the node and its descendants depth-first and returns true at the first node
			/// whose local name is a custom container tag, so one matching node anywhere is enough;
			/// using LocalName ignores the prefix.
			/// </summary>
			private bool IsOnlyBlockInlineElements(XmlNode node)
			{
				if (CustomBlockContainerTags.Contains(node.LocalName))
					return true;

				foreach (XmlNode child in node)
				{
					if (IsOnlyBlockInlineElements(child))
						return true;
				}
				return false;
			}

			/// <summary>
			/// Editor-specific "C1 D2HML" data is preferred over the standard HTML text when it is
			/// present as a string. Returns true only when all five header offsets were found.
			/// </summary>
			public bool LoadClipboard()
			{
				Reset();

				if (!HasHTMLFormat())
					return false;

				string html = Clipboard.GetData("C1 D2HML") as string ??
								Clipboard.GetText(TextDataFormat.Html);
				return LoadHTMLDataInMemory(html);
			}

   			/// <summary>
   			/// The format depends on the mode: Design uses "C1 D2HML" when offered, Source uses "C1
   			/// D2HML Text" when offered, and otherwise the standard HTML text is used. Returns
   			/// false for a null object, when none of the three formats is present, or when the
   			/// chosen text is empty.
   			/// </summary>
   			public bool LoadDataObject(DataObject dataObject)
			{
				Reset();

				if (dataObject == null)
					return false;

				List<string> dataFormats = new List<string>(dataObject.GetFormats());
				if (!dataObject.ContainsText(TextDataFormat.Html) &&
					!dataFormats.Contains("C1 D2HML") &&
					!dataFormats.Contains("C1 D2HML Text")
				)
					return false;

				string html = string.Empty;
				if (_editor.Mode == EditorMode.Design && dataFormats.Contains("C1 D2HML"))
					html = dataObject.GetData("C1 D2HML") as string ?? (string)dataObject.GetData("C1 D2HML");
				else if (_editor.Mode == EditorMode.Source && dataFormats.Contains("C1 D2HML Text"))
				{
					// Source-mode text is buffered as is, with no header parsing, so the offsets
					// stay -1; DropD2HML's Source branch uses the whole buffer and does not need
					// them.
					html = (string)dataObject.GetData("C1 D2HML Text");
					_builder.Append(html);
					return !string.IsNullOrEmpty(html);	// skip the other work
				}
				else 
					html = dataObject.GetText(TextDataFormat.Html);

				return !string.IsNullOrEmpty(html) && LoadHTMLDataInMemory(html);
			}

			/// <summary>
			/// Applies when the fragment is exactly one anchor whose only child is an object tag
			/// and the selection differs from the fragment. The StartSelection and EndSelection
			/// header values are rewritten to the fragment bounds, and the buffer is put back on
			/// the clipboard as HTML. Returns false in every other case, including any exception.
			/// </summary>
			public bool ExtendSelectionFromMediaToAnchor()
			{
				if (!ClipboardDataParsed)
					return false;

				if (_startFragment == _startSelection && _endFragment == _endSelection)
					return false;

				string slice = _builder.ToString(_startFragment, _endFragment - _startFragment);
				if (!slice.StartsWith("<") || !slice.EndsWith(">"))
					return false;

				try
				{
					string toProcess = string.Format(SCRIPTFRAGMENT_EXTENDEDHTML, _converter.Convert(slice));
					_xmlDoc.LoadXml(toProcess);

					XmlElement rootElement = _xmlDoc.DocumentElement;
					if (rootElement.ChildNodes.Count == 1 && string.Compare(rootElement.ChildNodes[0].Name, "a", true) == 0 &&
						rootElement.ChildNodes[0].ChildNodes.Count == 1 && XmlNodeHelper.IsObjectTag(rootElement.ChildNodes[0].ChildNodes[0].Name))
					{
						// this fixes the behavior - selection of whole Anchor element
						string extStartSelection = string.Format("{0:s}:{1:000000000}", SCRIPTFRAGMENT_STARTSELECTION, _startSelection);
						string extEndSelection = string.Format("{0:s}:{1:000000000}", SCRIPTFRAGMENT_ENDSELECTION, _endSelection);

						// The new values keep the nine-digit zero-padded form, e.g.
						// "StartSelection:000000123", so the header keeps its width and later
						// positions in the buffer do not shift.
						string newStartSelection = string.Format("{0:s}:{1:000000000}", SCRIPTFRAGMENT_STARTSELECTION, _startFragment);
						string newEndSelection = string.Format("{0:s}:{1:000000000}", SCRIPTFRAGMENT_ENDSELECTION, _endFragment);

						_builder
							.Replace(extStartSelection, newStartSelection)
							.Replace(extEndSelection, newEndSelection);

						DataObject dataObject = new DataObject(DataFormats.Html, _builder.ToString());

						Clipboard.SetDataObject(dataObject);

						return true;
					}
				}
				catch (Exception)
				{
				}

				return false;
			}

			/// <summary>
			/// Inserts the cell's outer HTML at the end of the selection in the buffer and puts the
			/// result back on the clipboard as HTML. The three end offsets in the header grow by
			/// the UTF-8 byte count of the inserted text; for example, a 20-byte cell turns
			/// "EndHTML:000000500" into "EndHTML:000000520". A prior successful load must supply
			/// the buffer and offsets.
			/// </summary>
			public void FixEmptyLastCell(IHTMLElement cell)
			{
				string outerHTML = (cell.outerHTML ?? string.Empty);
				// Each &nbsp; entity becomes a character plus a literal no-break space, so an
				// empty cell keeps visible content once copied.
				outerHTML = outerHTML.Replace("&nbsp;", char.ConvertFromUtf32(1042) + 
					Common.NBSP);
				int changedLen = Encoding.UTF8.GetByteCount(outerHTML);

				string endFragment = string.Format("{0:s}:{1:000000000}", SCRIPTFRAGMENT_ENDFRAGMENT, _endFragment);
				string endSelection = string.Format("{0:s}:{1:000000000}", SCRIPTFRAGMENT_ENDSELECTION, _endSelection);
				string endHTML = string.Format("{0:s}:{1:000000000}", SCRIPTFRAGMENT_ENDHTML, _endHtml);

				string changedEndFragment = string.Format("{0:s}:{1:000000000}", SCRIPTFRAGMENT_ENDFRAGMENT, _endFragment + changedLen);
				string changedEndSelection = string.Format("{0:s}:{1:000000000}", SCRIPTFRAGMENT_ENDSELECTION, _endSelection + changedLen);
				string changedEndHTML = string.Format("{0:s}:{1:000000000}", SCRIPTFRAGMENT_ENDHTML, _endHtml + changedLen);

				// The header replacements keep their width, so _endSelection still points at the
				// same place when Insert runs after them.
				_builder
					.Replace(endFragment, changedEndFragment)
					.Replace(endSelection, changedEndSelection)
					.Replace(endHTML, changedEndHTML)
					.Insert(_endSelection, outerHTML);

				DataObject dataObject = new DataObject(DataFormats.Html, _builder.ToString());

				Clipboard.SetDataObject(dataObject);
			}

			/// <summary>
			/// Pastes the loaded selection at the document's current selection.
			/// </summary>
			public bool PasteCustomTags()
			{
				return ProcessHTMLData(null);
			}

			/// <summary>
			/// Design mode sends the loaded fragment through ProcessHTMLData; any mode other than
			/// Design or Source returns false.
			/// </summary>
			public bool DropD2HML(NotifyDropEventArgs arg)
			{
				if (_editor.Mode == EditorMode.Design)
				{
					return ProcessHTMLData(arg);
				}
				if (_editor.Mode == EditorMode.Source)
				{
					// we emulate paste from the clipboard. There is no need in entity processing. 
					_builder.Replace("<", "&lt;");
					// Escaping the angle brackets makes the source view's browser show the
					// buffered markup as text; for example, "<b>" arrives as "&lt;b&gt;". These
					// replacements change _builder itself.
					_builder.Replace(">", "&gt;");

					string text = _builder.ToString();

					return DropHtmlFromMemory(text, arg);
				}
				return false;
			}
		}
		#endregion

		#region HotKeyInterceptor
		/// <summary>
		/// The protected handlers follow the IHTMLEditDesigner callbacks that
		/// DesignModeHotKeyInterceptor declares; each returns HRESULT.Ok to stop the browser's
		/// default action or HRESULT.Default to let it run.
		/// </summary>
		internal class HotKeyInterceptor
		{
			protected NormeRel _editor;

			public HotKeyInterceptor(NormeRel editor)
			{
				_editor = editor;
			}

			/// <summary>
			/// Raises SearchBegining with a cancellable argument; a handler that sets Cancel stops
			/// FindReplace, and otherwise FindReplace(true) runs. ExecuteReplace does the same with
			/// ReplaceBegining and false.
			/// </summary>
			public static void ExecuteFind(NormeRel editor)
			{
				System.ComponentModel.CancelEventArgs ce = new System.ComponentModel.CancelEventArgs(false);
				if (editor.SearchBegining != null)
					editor.SearchBegining(editor, ce);
				if (!ce.Cancel) 
					editor.FindReplace(true);
			}

			public static void ExecuteReplace(NormeRel editor)
			{
				System.ComponentModel.CancelEventArgs ce = new System.ComponentModel.CancelEventArgs(false);
				if (editor.ReplaceBegining != null)
					editor.ReplaceBegining(editor, ce);
				if (!ce.Cancel)
					editor.FindReplace(false);
			}

			/// <summary>
			/// FindNext runs only when a find/replace helper exists and already holds a non-empty
			/// search pattern, so it does nothing before a first search.
			/// </summary>
			public static void ExecuteFindNext(NormeRel editor)
			{
				System.ComponentModel.CancelEventArgs ce = new System.ComponentModel.CancelEventArgs(false);  
				if (editor.SearchNextBegining != null)
					editor.SearchNextBegining(editor, ce);
				if (!ce.Cancel)
				{
					UICustomization.FindReplaceSupport findReplace = editor._findReplace;
					if (findReplace != null && !string.IsNullOrEmpty(findReplace.SearchPattern))
						findReplace.FindNext();
				}
			}

			/// <summary>
			/// Only keypress is handled; every other event, and any keypress left unhandled,
			/// returns Default.
			/// </summary>
			protected int PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				if (inEvtDispId == (int)IDs.MainEvent.onkeypress)
				{
					//	the pressed key
					KeyPressEventArgs kpressArgs = new KeyPressEventArgs(ConvertEventObjToChar(pIEventObj));
					//	just throw the event
					_editor.OnKeyPress(kpressArgs);
					// if handled, do not process generaly
					if (kpressArgs.Handled)
						return (int)HRESULT.Ok;	//	0 - handled, do not execute default actions
				}
				return (int)HRESULT.Default;
			}

			/// <summary>
			/// Always Default, so nothing extra happens after the browser handles an event.
			/// </summary>
			protected int PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				return (int)HRESULT.Default;
			}

			protected int PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				return (int)HRESULT.Default;
			}

			/// <summary>
			/// Keydown and keyup are raised as KeyDown and KeyUp, with the key code combined with
			/// modifier flags.
			/// </summary>
			protected int TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				if (inEvtDispId == (int)IDs.MainEvent.onkeydown || inEvtDispId == (int)IDs.MainEvent.onkeyup)
				{
					//	the pressed key
					KeyEventArgs keyArgs = new KeyEventArgs(ConvertEventObjToKey(pIEventObj));

					if (inEvtDispId == (int)IDs.MainEvent.onkeydown)
						_editor.OnKeyDown(keyArgs);	//	just throw the event
					else
						_editor.OnKeyUp(keyArgs);	//	just throw the event

					//	if handled, do not process generaly
					if (keyArgs.Handled)
						return (int)HRESULT.Ok;	//	0 - handled, do not execute default actions
					// Ctrl+N, O, S or P on keydown without Shift or Alt is always consumed. The
					// matching NewDocument, OpenDocument, SaveDocument with the current file name,
					// or PrintPreview runs only when KeyboardShortcutsEnabled, so with shortcuts
					// off these keys do nothing. Ctrl+Shift+S passes through.
					if (pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey
						&& inEvtDispId == (int)IDs.MainEvent.onkeydown
						&& (pIEventObj.keyCode == (int)Keys.N || pIEventObj.keyCode == (int)Keys.O || pIEventObj.keyCode == (int)Keys.S || pIEventObj.keyCode == (int)Keys.P))
					{
						if (_editor.KeyboardShortcutsEnabled)
						{
							if (pIEventObj.keyCode == (int)Keys.N)
								_editor.NewDocument();
							if (pIEventObj.keyCode == (int)Keys.O)
								_editor.OpenDocument();
							if (pIEventObj.keyCode == (int)Keys.S)
								_editor.SaveDocument(_editor.FileName);
							if (pIEventObj.keyCode == (int)Keys.P)
								_editor.PrintPreview();
						}
						return (int)HRESULT.Ok;
					}
				}
				return (int)HRESULT.Default;
			}

			//	conversio IHTMLEventObj -> Keys
			public static Keys ConvertEventObjToKey(IHTMLEventObj pIEventObj)
			{
				// Example: keyCode 65 with Ctrl and Shift down gives Keys.A | Keys.Shift |
				// Keys.Control.
				Keys keys = (Keys)pIEventObj.keyCode;
				if (pIEventObj.AltKey)
					keys |= Keys.Alt;
				if (pIEventObj.ShiftKey)
					keys |= Keys.Shift;
				if (pIEventObj.CtrlKey)
					keys |= Keys.Control;
				return keys;
			}

			public static char ConvertEventObjToChar(IHTMLEventObj pIEventObj)
			{
				// keyCode is cast straight to a char, with no keyboard-layout mapping.
				return (char)pIEventObj.keyCode;
			}
		}

		internal partial class DesignModeHotKeyInterceptor : NormeRel.HotKeyInterceptor, IHTMLEditDesigner
		{
			public DesignModeHotKeyInterceptor(NormeRel editor)
				: base(editor)
			{
			}
		}
		#endregion

		#region SelectionSynchronizer
		/// <summary>
		/// The constructor creates four markup pointers, two text ranges and a control range once
		/// for the given document, and Execute reuses them for each event. They stay owned by this
		/// instance until Dispose.
		/// </summary>
		private class SelectionSynchronizer : IDisposable
		{
			private IHTMLDocument2 _doc;
			private IHTMLEventObj _evtObj;
			
			private IMarkupServices _ms;

			private IMarkupPointer _mpInner;
			private IMarkupPointer _mpOuter;

			private IMarkupPointer _mpSelStart;
			private IMarkupPointer _mpSelEnd;

			private IHTMLTxtRange _htrEvent;
			private IHTMLTxtRange _htrCurSel;

			private IHTMLControlRange _hcr;

			private IHTMLSelectionObject _iSel;
			private IHTMLSelectionObject2 _iSel2;

			private int _hr;

			private bool _controlType;
			private bool _tableCellType;

			public SelectionSynchronizer(IHTMLDocument2 document)
			{
				_doc = document;
				_ms = _doc as IMarkupServices;

				_hr = _ms.CreateMarkupPointer(out _mpInner);
				_hr = _ms.CreateMarkupPointer(out _mpOuter);
				_hr = _ms.CreateMarkupPointer(out _mpSelStart);
				_hr = _ms.CreateMarkupPointer(out _mpSelEnd);

				_htrEvent = Common.CreateHTMLRange(_doc);
				_htrCurSel = Common.CreateHTMLRange(_doc);

				_hcr = Common.CreateControlRange(_doc);

				_iSel = _doc.selection as IHTMLSelectionObject;
				_iSel2 = _iSel as IHTMLSelectionObject2;
			}

			/// <summary>
			/// Inclusive at both ends: a pointer equal to the selection start or end counts as
			/// inside.
			/// </summary>
			private bool IsSelected(IMarkupPointer mp)
			{
				bool condition1;
				mp.IsRightOfOrEqualTo(_mpSelStart, out condition1);
				bool condition2;
				mp.IsLeftOfOrEqualTo(_mpSelEnd, out condition2);
				return condition1 && condition2;
			}

			/// <summary>
			/// For a control element, the inner and outer pointers bracket it, before its start and
			/// after its end. Otherwise the outer pointer is unpositioned, the event range moves to
			/// the event's client coordinates, and the inner pointer goes to its start. For a table
			/// cell, the current-selection range is also set to the cell's text.
			/// </summary>
			private void MoveMarkupPointers()
			{
				if (_controlType)
				{
					_hr = _mpInner.MoveAdjacentToElement(_evtObj.SrcElement, (int)MarkupPointerType.Start);
					_hr = _mpOuter.MoveAdjacentToElement(_evtObj.SrcElement, (int)MarkupPointerType.End);
				}
				else
				{
					_mpOuter.Unposition();
					_htrEvent.moveToPoint(_evtObj.ClientX, _evtObj.ClientY);
					_hr = _ms.MovePointersToRange(_htrEvent, _mpInner, null);
					if (_tableCellType)
						_htrCurSel.moveToElementText(_evtObj.SrcElement);
				}
			}

			/// <summary>
			/// Returns true when the event position is already covered by the current selection.
			/// For a control selection, or when the second selection interface is missing, the
			/// single range from CreateRange is tested; otherwise each range in the collection is
			/// tested until one covers it.
			/// </summary>
			private bool SelectionChanged()
			{
				bool flag = false;
				if (string.Equals(_iSel.EventType, "Control", StringComparison.OrdinalIgnoreCase) || _iSel2 == null)
				{
					object obj = _iSel.CreateRange();

					if (obj is IHTMLControlRange)
						flag = SelectionChanged(obj as IHTMLControlRange);
					else if (obj is IHTMLTxtRange)
						flag = SelectionChanged(obj as IHTMLTxtRange);

					if (obj != null)
						Common.ReleaseComObject(obj);
				}
				else
				{
					IHTMLTxtRangeCollection ic = _iSel2.createRangeCollection() as IHTMLTxtRangeCollection;
					foreach (IHTMLTxtRange ih in ic)
					{
						flag = SelectionChanged(ih);
						Common.ReleaseComObject(ih);
						if (flag)
							break;
					}
					Common.ReleaseComObject(ic);
				}

				return flag;
			}

			/// <summary>
			/// The start pointer goes before the first control and the end pointer after the last;
			/// the inner pointer, and for controls also the outer one, must lie between them.
			/// </summary>
			private bool SelectionChanged(IHTMLControlRange range)
			{
				int len = range.Length;
				IHTMLElement elem1 = range.Item(0);
				IHTMLElement elem2 = range.Item(len - 1);
				_hr = _mpSelStart.MoveAdjacentToElement(elem1, (int)MarkupPointerType.Start);
				_hr = _mpSelEnd.MoveAdjacentToElement(elem2, (int)MarkupPointerType.End);
				Common.ReleaseComObject(elem1);
				Common.ReleaseComObject(elem2);

				bool flag = IsSelected(_mpInner);
				if (_controlType)
					flag = flag && IsSelected(_mpOuter);

				return flag;
			}
			/// <summary>
			/// For a table cell, the test is whether the cell's text range lies within the
			/// selection range; otherwise both pointers are compared against the selection bounds.
			/// </summary>
			private bool SelectionChanged(IHTMLTxtRange range)
			{
				if (_tableCellType)
				{
					return range.inRange(_htrCurSel);
				}
				else
				{
					_hr = _ms.MovePointersToRange(range, _mpSelStart, _mpSelEnd);
					bool flag = IsSelected(_mpInner);
					if (_controlType)
						flag = flag && IsSelected(_mpOuter);
					return flag;
				}
			}

			/// <summary>
			/// Elements implementing IHTMLControlElement count as controls except tables, table
			/// cells and span elements. When the position is not already selected, Execute selects
			/// the control or moves the selection to the event point and returns true. _evtObj is
			/// cleared before returning, so the event object is not held between calls.
			/// </summary>
			public bool Execute(IHTMLEventObj pIEventObj)
			{
				_evtObj = pIEventObj;
				IHTMLElement src = _evtObj.SrcElement;

				_controlType = (src is IHTMLControlElement) && (!(src is IHTMLTable) &&
					!(src is IHTMLTableCell) && src.tagName.ToLowerInvariant() != "span");
				_tableCellType = (src is IHTMLTableCell);

				MoveMarkupPointers();

				bool flag = !SelectionChanged();

				if (flag)
				{
					if (_controlType)
					{
						_hcr.Add(src as IHTMLControlElement);
						_hcr.Select();
					}
					else
					{
						_htrEvent.select();
					}
				}
				Common.ReleaseComObject(src);

				_evtObj = null;

				return flag;
			}

			#region IDisposable Members

			/// <summary>
			/// Releases the pointers, ranges, control range and selection object made in the
			/// constructor; the document and markup services came from the caller and are only
			/// dropped.
			/// </summary>
			public void Dispose()
			{
				Common.ReleaseComObject(_mpInner);
				Common.ReleaseComObject(_mpOuter);
				Common.ReleaseComObject(_mpSelStart);
				Common.ReleaseComObject(_mpSelEnd);
				Common.ReleaseComObject(_iSel);

				Common.ReleaseComObject(_htrEvent);
				Common.ReleaseComObject(_htrCurSel);

				Common.ReleaseComObject(_hcr);

				_doc = null;
				_ms = null;
			}

			#endregion
		}
		#endregion

		#region INotifyPropertyChanged Members

		private event PropertyChangedEventHandler _propertyChanged;
		/// <summary>
		/// Raises the explicitly implemented PropertyChanged event only when at least one handler
		/// is attached.
		/// </summary>
		private void NotifyPropertyChanged(string propertyName)
		{
			if (_propertyChanged != null)
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// Add and remove take the same lock, so concurrent subscriptions do not lose handlers.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add
			{
				lock (bw)
				{
					_propertyChanged += value;
				}
			}
			remove
			{
				lock (bw)
				{
					_propertyChanged -= value;
				}
			}
		}

		#endregion

        #region Control initialization
		/// <summary>
		/// Required method for designer support.
		/// </summary>
		/// <remarks>
		/// Required for Win Form Designer support
		/// </remarks>
		private void InitializeComponent()
		{
			this.by = new System.Windows.Forms.SplitContainer();
			this.bz = new C1.Win.NormeRel.Internal.ValidateErrorGrid();
			this.b0 = new C1.Win.NormeRel.Internal.C1WebBrowserBase();
            this.b1 = new C1.Win.NormeRel.Internal.C1WebBrowserBase();
			this.SuspendLayout();
			// 
			// _sourceContainer
			// 
			this.by.Dock = System.Windows.Forms.DockStyle.Fill;
			this.by.Location = new System.Drawing.Point(0, 0);
			this.by.Name = "_sourceContainer";
			this.by.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.by.Panel2Collapsed = true;
			this.by.Size = new System.Drawing.Size(204, 100);
			this.by.SplitterDistance = 203;
			this.by.TabIndex = 0;
			this.by.Visible = false;
			this.by.Panel2.Controls.Add(bz);
			// 
			// _browser
			// 
			this.b0.CSS = null;
			this.b0.Dock = System.Windows.Forms.DockStyle.Fill;
			this.b0.Edit = true;
			this.b0.Location = new System.Drawing.Point(0, 0);
			this.b0.MinimumSize = new System.Drawing.Size(20, 20);
			this.b0.Mode = C1.Win.NormeRel.Internal.D2HWebBrowserModes.ShowImages;
			this.b0.Name = "_browser";
			this.b0.ShowComments = true;
			this.b0.Size = new System.Drawing.Size(204, 185);
			this.b0.SuppressAccessibility = true;
            this.b0.TabIndex = 0;
			this.b0.Visible = false;
            //
            // _browserPreview
            //
            this.b1.CSS = null;
            this.b1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.b1.Edit = false;
            this.b1.Location = new System.Drawing.Point(0, 0);
            this.b1.MinimumSize = new System.Drawing.Size(20, 20);
            this.b1.Mode = C1.Win.NormeRel.Internal.D2HWebBrowserModes.ShowAllMedia;
            this.b1.Name = "_browserPreview";
            this.b1.Size = new System.Drawing.Size(204, 185);
            this.b1.SuppressAccessibility = true;
            this.b1.TabIndex = 2;
            // 
            // _validateErrorGrid
            // 
			this.bz.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bz.Size = new System.Drawing.Size(204, 185);
			//
			// NormeRel
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.b1);
            this.Controls.Add(this.by);
            this.Controls.Add(this.b0); 
			this.Name = "NormeRel";
			this.Size = new System.Drawing.Size(204, 185);
			this.ResumeLayout(false);
		}
        #endregion
	}
}
