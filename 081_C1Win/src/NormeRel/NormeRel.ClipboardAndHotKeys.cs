/*
 * Nested helpers of the NormeRel editor control handle paste, drop, click selection and keyboard
 * handling in the hosted HTML editor. CustomClipboardProcessor reads the offset headers of the
 * HTML clipboard format, turns their byte offsets into character indices, and pastes or drops
 * fragments that carry custom inline or container tags into the document; it can also rewrite
 * those headers and put the data back on the clipboard. SelectionSynchronizer tests on a click
 * whether the clicked point lies inside the current selection, and selects a text or control range
 * there when it does not. HotKeyInterceptor passes editor key events to the control's key events
 * and runs Ctrl+N/O/S/P commands. LoadClipboard or LoadDataObject must run before the paste, drop
 * and header-rewriting methods, because those read the buffer and offsets that the load methods
 * fill.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using C1.Win.Xhtml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.UICustomization;
using C1.Win.Localization;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;
using Common = C1.Win.NormeRel.Internal.Common;
using Const = C1.Win.NormeRel.Internal.Const;

namespace C1.Win.NormeRel
{
	public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
	{
		/// <summary>
		/// Holds one clipboard or drag payload at a time: a load method resets and fills the buffer
		/// and the five offsets, and the other public methods then act on that state.
		/// </summary>
		private class CustomClipboardProcessor
		{
			const string StartFragmentParamName = "StartFragment";
			const string EndFragmentParamName = "EndFragment";
			const string StartSelectionParamName = "StartSelection";
			const string EndSelectionParamName = "EndSelection";
			const string EndHTML = "EndHTML";
			/// <summary>
			/// Wraps the converted fragment in one root element that declares the XHTML default
			/// namespace and a second namespace, so a fragment with several top-level nodes or
			/// prefixed custom tags can still load as XML.
			/// </summary>
			const string RootNodeTemplate = "<root xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:c1=\"http://www.editor-vendor.example\">{0:s}</root>";
			/// <summary>
			/// Checked together with the custom inline tags, so a fragment holding only one of
			/// these elements also counts as a single inline tag.
			/// </summary>
			static List<string> _exclusiveInlineTags = new List<string>( new string[] { "small", "big" } );

			NormeRel _editor;
			/// <summary>
			/// Holds the whole payload, headers included; the offsets below index into it as
			/// character positions.
			/// </summary>
			StringBuilder _clipboardData = new StringBuilder();
			XmlDocument _xmlDocument = new XmlDocument();
			XHTMLConverter _converterHtmlToXml = new XHTMLConverter(0);
			List<string> _customInlineTags = null;
			List<string> _customBlockContainerTags = null;

			/// <summary>
			/// Character indices into _clipboardData, set to -1 by Reset and filled by ReadInfo
			/// from the matching header lines.
			/// </summary>
			int _startFragment, _endFragment, _startSelection, _endSelection, _endHtml;

			#region ctor
			public CustomClipboardProcessor( NormeRel editor )
			{
				_editor = editor;
			}
			#endregion

			#region private properties
			/// <summary>
			/// True only when all five headers were found, so a missing header leaves the payload
			/// unparsed and the paste and rewrite methods return false.
			/// </summary>
			private bool ClipboardDataParsed
			{
				get
				{
					return ( ( _startFragment != -1 ) && ( _endFragment != -1 ) && ( _startSelection != -1 ) &&
						( _endSelection != -1 ) && ( _endHtml != -1 ) );
				}
			}

			/// <summary>
			/// Filled on first use from the validator's custom tag list and kept for the life of
			/// this processor; Reset does not clear it.
			/// </summary>
			List<string> CustomInlineTags
			{
				get
				{
					if ( null == _customInlineTags )
					{
						_customInlineTags = CustomTags( CustomTagSupport.ElementType.Inline );
					}
					return _customInlineTags;
				}
			}

			List<string> CustomBlockContainerTags
			{
				get
				{
					if ( null == _customBlockContainerTags )
					{
						_customBlockContainerTags = CustomTags( CustomTagSupport.ElementType.Container );
					}
					return _customBlockContainerTags;
				}
			}
			#endregion

			#region Load
			/// <summary>
			/// Reads one clipboard header line of the form
			/// 
			/// xxxxxxxx:yyyyyyyyy
			/// 
			/// xxxxxxxx - ParamName
			/// yyyyyyyyy - byte offset
			/// 
			/// and stores the offset converted to a character count.
			/// </summary>
			/// <param name="source"></param>
			/// <param name="paramName"></param>
			/// <param name="bytes"></param>
			/// <param name="paramValue"></param>
			private void ReadInfo( string source, string paramName, byte[] bytes, ref int paramValue )
			{
				if ( source.StartsWith( paramName ) )
				{
					string[] parts = source.Split( new char[] { ':' } );
					int offset;
					if ( ( parts.Length == 2 ) && Int32.TryParse( parts[1], out offset ) )
					{
						// Clamping to the byte length keeps GetString inside the array when a
						// header points past the end of the data.
						int bytesCount = bytes.GetLength( 0 );
						if ( offset > bytesCount )
							offset = bytesCount;
						// Decoding the first offset bytes and counting the resulting characters
						// gives the character index: if the 105 bytes before StartFragment hold
						// one two-byte UTF-8 character, the stored value is 104.
						string part = System.Text.Encoding.UTF8.GetString( bytes, 0, offset );
						paramValue = part.Length;
					}
				}
			}

			/// <summary>
			/// Checks only the format list, so LoadClipboard fails early when the clipboard holds
			/// no HTML.
			/// </summary>
			private bool ContainHtmlFormat()
			{
				foreach ( string format in Clipboard.GetDataObject().GetFormats() )
				{
					if ( format == DataFormats.Html )
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Must run before every load, because leftover offsets from an earlier payload would
			/// otherwise satisfy ClipboardDataParsed.
			/// </summary>
			private void Reset()
			{
				_startFragment = -1;
				_endFragment = -1;
				_startSelection = -1;
				_endSelection = -1;
				_endHtml = -1;
				_clipboardData.Length = 0;
			}

			/// <summary>
			/// Returns an empty list when the validator has no custom tags, so the lookups built on
			/// it simply never match.
			/// </summary>
			List<string> CustomTags( CustomTagSupport.ElementType type )
			{
				List<string> tagNames = new List<string>();
				CustomTagSupport cts = _editor.XMLValidator.CustomTags;
				if ( cts.HasTags() )
				{
					foreach ( CustomTagSupport.CustomElement item in cts.Elements )
					{
						if ( item.Type == type )
						{
							tagNames.Add( item.Name );
						}
					}
				}
				return tagNames;
			}

			private bool CustomTagPasted( string html )
			{
				bool result = false;
				IHTMLSelectionObject2 selection2 = _editor.Design.Document.selection as IHTMLSelectionObject2;
				object rangeCollection = selection2.createRangeCollection();
				Common.ReleaseComObject( selection2 );
				IHTMLTxtRangeCollection txtRangeCollection = rangeCollection as IHTMLTxtRangeCollection;
				// The paste is done only when the selection is exactly one text range; with zero
				// or several ranges nothing is pasted and false is returned.
				if ( ( null != txtRangeCollection ) && ( 1 == txtRangeCollection.length ) )
				{
					foreach ( IHTMLTxtRange txtRange in txtRangeCollection )
					{
						txtRange.pasteHTML( html );
						Common.ReleaseComObject( txtRange );
					}
					result = true;
				}
				if ( null != rangeCollection )
				{
					Common.ReleaseComObject( rangeCollection );
				}
				return result;
			}

			/// <summary>
			/// Used for drops: it places a text range at the drop point and pastes there,
			/// independent of the current selection.
			/// </summary>
			private bool CustomTagPasted( string html, NotifyDropEventArgs arg )
			{
				C1WebBrowserBase browser = ( EditorMode.Design == _editor.Mode ) ?
					_editor.Design : _editor.Source.WebBrowser;
				// With no browser for the current mode the drop is still reported as handled, so
				// the caller does not fall back to its own handling.
				if ( null == browser )
				{
					return true;
				}
				IHTMLElement rootBody = browser.Document.body;
				IHTMLTxtRange txtRange = ( rootBody as IHTMLBodyElement ).createTextRange();
				Common.ReleaseComObject( rootBody );
				// Get the position of the drop point.
				Point point = browser.PointToClient( new Point( arg.Point.X, arg.Point.Y ) );
				// Position the range at the drop point.
				bool needAddTextNode = PositionRange( browser.Document, txtRange, point );
				// Check if inline element is dropped.
				bool inLineTagDropped = false;
				foreach ( string tagName in CustomInlineTags )
				{
					// Takes the fragment as an inline drop when its text ends with a custom inline
					// tag name and ">", such as a closing tag; the comparison ignores case.
					if ( html.EndsWith( tagName + ">", StringComparison.OrdinalIgnoreCase ) )
					{
						inLineTagDropped = true;
						break;
					}
				}
				// Insert the html.
				// Call the provided drop target interface to show a drop cursor.
				uint pdwEffect = arg.PdwEffect;
				// An empty data object is passed, so the drop target updates the cursor and effect
				// without inserting anything itself; the effect it returns is copied back into the
				// event arguments.
				arg.DropTarget.Drop( new DataObject(), arg.GrfKeyState, arg.Point, ref pdwEffect );
				arg.PdwEffect = pdwEffect;
				// When the range was moved to the end of an element and an inline custom tag was
				// dropped, a trailing &nbsp; is added after the tag.
				txtRange.pasteHTML( ( needAddTextNode && inLineTagDropped ) ? html + "&nbsp;" : html );
				txtRange.select();
				Common.ReleaseComObject( txtRange );
				return true;
			}

			/// <summary>
			/// Positions the given range at the drop point. If the point lies inside another element,
			/// or past the end of the element's content, the range is moved to the end of that element's content.
			/// </summary>
			/// <param name="htmlDocument2"></param>
			/// <param name="txtRange"></param>
			/// <param name="point"></param>
			/// <returns>True if the range was moved to the end of the element's content.</returns>
			private bool PositionRange( IHTMLDocument2 htmlDocument2, IHTMLTxtRange txtRange, Point point )
			{
				// The return value tells the caller that the range was collapsed to the end of an
				// element's content, which is when a trailing non-breaking space is added after an
				// inline tag.
				bool added = false;
				// Position the range at the point of the drop.
				txtRange.moveToPoint( point.X, point.Y );
				// See if the dropped element is being put into an existing element
				IHTMLElement parentElement = txtRange.parentElement();

				IHTMLElement elementFromPoint = htmlDocument2.elementFromPoint( point.X, point.Y );

				IMarkupServices markupServices = htmlDocument2 as IMarkupServices;
				IMarkupPointer pointerStart;
				markupServices.CreateMarkupPointer( out pointerStart );
				// When the element under the point differs from the range's parent, the range is
				// collapsed just before that element's end tag.
				if ( parentElement != elementFromPoint )
				{
					pointerStart.MoveAdjacentToElement( elementFromPoint, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd );
					markupServices.MoveRangeToPointers( pointerStart, pointerStart, txtRange );
					added = true;
				}
				else
				{
					IMarkupPointer pointerEnd;
					markupServices.CreateMarkupPointer( out pointerEnd );
					// Only the end of the text range is read into pointerEnd; when it lies right
					// of the element's content end, the range is pulled back to that end.
					pointerStart.MoveAdjacentToElement( elementFromPoint, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd );
					markupServices.MovePointersToRange( txtRange, null, pointerEnd );
					bool isRightOf;
					pointerEnd.IsRightOf( pointerStart, out isRightOf );
					Common.ReleaseComObject( pointerEnd );
					if ( isRightOf )
					{
						markupServices.MoveRangeToPointers( pointerStart, pointerStart, txtRange );
						added = true;
					}
				}
				Common.ReleaseComObject( parentElement );
				Common.ReleaseComObject( elementFromPoint );
				Common.ReleaseComObject( pointerStart );
				return added;
			}

			/// <summary>
			/// Header values are byte offsets into the UTF-8 form of the whole payload, so the byte
			/// array is built once and shared by every ReadInfo call.
			/// </summary>
			bool LoadData( string data )
			{
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes( data );
				using ( StringReader sr = new StringReader( data ) )
				{
					while ( true )
					{
						string line = sr.ReadLine();
						if ( null == line )
						{
							break;
						}
						// Parsing stops as soon as all five headers are known, so body lines that
						// start with a header name cannot override them.
						if ( ClipboardDataParsed )
						{
							break;
						}
						ReadInfo( line, StartFragmentParamName, bytes, ref _startFragment );
						ReadInfo( line, EndFragmentParamName, bytes, ref _endFragment );
						ReadInfo( line, StartSelectionParamName, bytes, ref _startSelection );
						ReadInfo( line, EndSelectionParamName, bytes, ref _endSelection );
						ReadInfo( line, EndHTML, bytes, ref _endHtml );
					}
				}
				// The raw text is kept even when parsing fails, but ClipboardDataParsed stays
				// false and the later methods return early.
				_clipboardData.Append( data );
				return ClipboardDataParsed;
			}

			/// <summary>
			/// Pastes only fragments that hold a single custom inline tag, or any custom block
			/// container; anything else returns false and the caller's normal paste runs.
			/// </summary>
			bool PasteCustomTags( NotifyDropEventArgs arg )
			{
				if ( !ClipboardDataParsed )
				{
					return false;
				}
				// The selection span, not the fragment span, is pasted; with StartSelection at 120
				// and EndSelection at 180 the 60 characters from index 120 are used.
				string htmlFragment = _clipboardData.ToString( _startSelection, ( _endSelection - _startSelection ) );
				if ( !htmlFragment.Contains( "<" ) || !htmlFragment.Contains( ">" ) )
				{
					return false;
				}
				try
				{
					// The fragment is converted to XHTML and parsed only to test its structure;
					// the original HTML text is what gets pasted.
					string str = String.Format( RootNodeTemplate, _converterHtmlToXml.Convert( htmlFragment ) );
					_xmlDocument.LoadXml( str );
					// The block-container test also rewrites htmlFragment in place, so the pasted
					// HTML carries div elements instead of the prefixed tags.
					if ( ContainsSingleInlineTag() ||
						ContainsBlockContainers( ref htmlFragment ) )
					{
						return ( null != arg ) ? CustomTagPasted( htmlFragment, arg ) : CustomTagPasted( htmlFragment );
					}
				}
				catch
				{
					//some fragment of html erasing can be incorrect but we not mind
				}
				return false;
			}

			/// <summary>
			/// Only a root with exactly one child node counts; text nodes have names such as
			/// "#text" and never match a tag list.
			/// </summary>
			bool ContainsSingleInlineTag()
			{
				if ( 1 == _xmlDocument.DocumentElement.ChildNodes.Count )
				{
					XmlNode node = _xmlDocument.DocumentElement.ChildNodes[0];
					// Clearing the prefix makes Name equal the local name, so a prefixed tag
					// compares against the plain tag names in the lists.
					if ( !String.IsNullOrEmpty( node.Prefix ) )
					{
						node.Prefix = String.Empty;
					}
					string nodeName = node.Name.ToLowerInvariant();
					return ( CustomInlineTags.Contains( nodeName ) || _exclusiveInlineTags.Contains( nodeName ) );
				}
				return false;
			}

			/// <summary>
			/// The rewrite runs only when the parsed XML holds at least one custom container
			/// anywhere in the tree.
			/// </summary>
			bool ContainsBlockContainers( ref string html )
			{
				if ( ContainsBlockContainers( _xmlDocument.DocumentElement ) )
				{
					StringBuilder sb = new StringBuilder( html );
					// Each container tag with the C1 prefix becomes a div that keeps the tag name
					// in the attribute named by Const.CustomTags.C1TagReplace. An opening tag is
					// matched only when ">", a space, "\n" or "\r" follows the name, so a longer
					// tag name that starts with the same letters is not replaced.
					foreach ( string name in CustomBlockContainerTags )
					{
						string c1TagName = Const.Namespaces.C1Prefix + ":" + name;
						string tagReplace = "<div " + Const.CustomTags.C1TagReplace + "='" + name + "'";
						string closeTagReplace = "</div>";
						sb.Replace( "<" + c1TagName + ">", tagReplace + ">" );
						sb.Replace( "<" + c1TagName + " ", tagReplace + " " );
						sb.Replace( "<" + c1TagName + "\n", tagReplace + "\n" );
						sb.Replace( "<" + c1TagName + "\r", tagReplace + "\r" );
						sb.Replace( "</" + c1TagName + ">", closeTagReplace );
					}
					html = sb.ToString();
					return true;
				}
				return false;
			}

			/// <summary>
			/// Depth-first search by local name, so the namespace prefix is ignored while the
			/// letter case must match the registered name.
			/// </summary>
			bool ContainsBlockContainers( XmlNode node )
			{
				if ( CustomBlockContainerTags.Contains( node.LocalName ) )
				{
					return true;
				}
				foreach ( XmlNode n in node )
				{
					if ( ContainsBlockContainers( n ) )
					{
						return true;
					}
				}
				return false;
			}

			public bool LoadClipboard()
			{
				// Reads "C1 D2HML" data first and falls back to the standard HTML text; either way
				// the text goes through the same header parsing.
				Reset();
				if ( !ContainHtmlFormat() )
				{
					return false;
				}
				// Parse clipboard html headers
				string data = Clipboard.GetData( "C1 D2HML" ) as string ??
					Clipboard.GetText( TextDataFormat.Html );
				return LoadData( data );
			}

			/// <summary>
			/// Accepts a data object that carries HTML text or either "C1 D2HML" format, and picks
			/// the format by the editor's mode.
			/// </summary>
			public bool LoadDataObject( DataObject dataObject )
			{
				Reset();
				if ( null == dataObject )
				{
					return false;
				}
				List<string> formats = new List<string>( dataObject.GetFormats() );
				if ( !( dataObject.ContainsText( TextDataFormat.Html ) ||
					formats.Contains( "C1 D2HML" ) ||
					formats.Contains( "C1 D2HML Text" ) ) )
				{
					return false;
				}
				string data = String.Empty;
				// In Design mode the "C1 D2HML" payload is preferred and parsed for headers like
				// clipboard HTML.
				if ( ( EditorMode.Design == _editor.Mode ) && formats.Contains( "C1 D2HML" ) )
				{
					data = dataObject.GetData( "C1 D2HML" ) as string ?? (string)dataObject.GetData( "C1 D2HML" );
				}
				else if ( ( EditorMode.Source == _editor.Mode ) && formats.Contains( "C1 D2HML Text" ) )
				{
					// In Source mode the "C1 D2HML Text" payload is stored without header parsing;
					// the offsets stay -1, and the result depends only on the text not being
					// empty, which is what DropD2HML's Source path needs.
					data = (string)dataObject.GetData( "C1 D2HML Text" );
					_clipboardData.Append( data );
					return !String.IsNullOrEmpty( data );
				}
				else
				{
					// Other cases fall back to the standard HTML text of the data object.
					data = dataObject.GetText( TextDataFormat.Html );
				}
				return ( !String.IsNullOrEmpty( data ) && LoadData( data ) );
			}

			/// <summary>
			/// Widens the pasted selection to the whole fragment when the fragment is a link that
			/// wraps one media object, so a paste includes the link and not only the object it
			/// holds.
			/// </summary>
			public bool ExtendSelectionFromMediaToAnchor()
			{
				if ( !ClipboardDataParsed )
				{
					return false;
				}
				// Nothing to widen when the selection already covers the whole fragment.
				if ( ( _startFragment == _startSelection ) && ( _endFragment == _endSelection ) )
				{
					return false;
				}
				string htmlFragment = _clipboardData.ToString( _startFragment, ( _endFragment - _startFragment ) );
				if ( !htmlFragment.StartsWith( "<" ) || !htmlFragment.EndsWith( ">" ) )
				{
					return false;
				}
				try
				{
					string str = String.Format( RootNodeTemplate, _converterHtmlToXml.Convert( htmlFragment ) );
					_xmlDocument.LoadXml( str );
					XmlElement root = _xmlDocument.DocumentElement;
					// Only an "a" element (case ignored) whose single child is an object tag
					// qualifies; any other structure leaves the clipboard unchanged.
					if ( ( root.ChildNodes.Count == 1 ) &&
						( String.Compare( root.ChildNodes[0].Name, "a", true ) == 0 ) &&
						( root.ChildNodes[0].ChildNodes.Count == 1 ) &&
						XmlNodeHelper.IsObjectTag( root.ChildNodes[0].ChildNodes[0].Name ) )
					{
						// The headers are found by their exact text, so the character offsets are
						// turned back into bytes and written with nine zero-padded digits; with
						// StartFragment at byte 150 and StartSelection at byte 200,
						// "StartSelection:000000200" becomes "StartSelection:000000150".
						string str1 = String.Format( "{0:s}:{1:000000000}", StartSelectionParamName, ByteOffset( _startSelection ) );
						string str2 = String.Format( "{0:s}:{1:000000000}", EndSelectionParamName, ByteOffset( _endSelection ) );
						string str3 = String.Format( "{0:s}:{1:000000000}", StartSelectionParamName, ByteOffset( _startFragment ) );
						string str4 = String.Format( "{0:s}:{1:000000000}", EndSelectionParamName, ByteOffset( _endFragment ) );
						// Both rewritten values have the same width as the originals, so the
						// header block keeps its length and the other offsets stay valid.
						_clipboardData.Replace( str1, str3 );
						_clipboardData.Replace( str2, str4 );
						Clipboard.SetDataObject( new DataObject( DataFormats.Html, _clipboardData.ToString() ) );
						return true;
					}
				}
				catch
				{
					//some fragment of html erasing can be incorrect but we not mind
				}
				return false;
			}

			public void FixEmptyLastCell( IHTMLElement cell )
			{
				// get object as string
				string str = cell.outerHTML ?? string.Empty;
				// don't keep track of empty cell convertations
				str = str.Replace( "&nbsp;", char.ConvertFromUtf32( 1042 ) +
											 Common.NBSP );
				// Because the numbers are fixed-width, rewriting the headers does not change their
				// length. That keeps _endSelection a valid index for the insert below, as long as
				// the new values still fit in 9 digits. The header values count UTF-8 bytes, so a
				// cell of 20 bytes turns EndSelection 000000500 into 000000520.
				int cIncr = System.Text.Encoding.UTF8.GetByteCount( str );
				// The stored offsets are character indices, so they are turned back into byte
				// counts before the header text is rebuilt.
				int endFragment = ByteOffset( _endFragment ), endSelection = ByteOffset( _endSelection ), endHtml = ByteOffset( _endHtml );
				//prepare current clipboard adjusted params
				string currEndFragm = String.Format( "{0:s}:{1:000000000}", EndFragmentParamName, endFragment );
				string currEndSelect = String.Format( "{0:s}:{1:000000000}", EndSelectionParamName, endSelection );
				string currEndHTML = String.Format( "{0:s}:{1:000000000}", EndHTML, endHtml );
				//prepare new clipboard adjusted params
				string newEndFragm = String.Format( "{0:s}:{1:000000000}", EndFragmentParamName, ( endFragment + cIncr ) );
				string newEndSelect = String.Format( "{0:s}:{1:000000000}", EndSelectionParamName, ( endSelection + cIncr ) );
				string newEndHTML = String.Format( "{0:s}:{1:000000000}", EndHTML, ( endHtml + cIncr ) );
				//replace clipboard adjusted params
				_clipboardData.Replace( currEndFragm, newEndFragm );
				_clipboardData.Replace( currEndSelect, newEndSelect );
				_clipboardData.Replace( currEndHTML, newEndHTML );
				//insert additional content into clipboard
				_clipboardData.Insert( _endSelection, str );
				// inject editor adjusted clipboard data
				DataObject dataObject = new DataObject( DataFormats.Html, _clipboardData.ToString() );
				Clipboard.SetDataObject( dataObject );
			}

			// The header values count UTF-8 bytes, while the offsets read by ReadInfo count
			// characters of _clipboardData.
			private int ByteOffset( int charCount )
			{
				// Counts the UTF-8 bytes of the first charCount characters: ten characters
				// including one two-byte character give 11.
				return System.Text.Encoding.UTF8.GetByteCount( _clipboardData.ToString( 0, charCount ) );
			}

			public bool PasteCustomTags()
			{
				return PasteCustomTags( null );
			}

			/// <summary>
			/// In Design mode the payload goes through the custom-tag paste at the drop point; in
			/// Source mode it is pasted as literal text; in any other mode the drop is not handled.
			/// </summary>
			public bool DropD2HML( NotifyDropEventArgs arg )
			{
				if ( EditorMode.Design == _editor.Mode )
				{
					return PasteCustomTags( arg );
				}
				else if ( EditorMode.Source == _editor.Mode )
				{
					// Escaping the angle brackets makes the source view show the markup as text,
					// so "<b>" is dropped as "&lt;b&gt;".
					_clipboardData.Replace( "<", "&lt;" );
					_clipboardData.Replace( ">", "&gt;" );
					string s = _clipboardData.ToString();
					return CustomTagPasted( s, arg );
				}
				return false;
			}
			#endregion
		}

		/// <summary>
		/// Creates its markup pointers and ranges once in the constructor, reuses them for every
		/// Execute call, and releases them in Dispose.
		/// </summary>
		private class SelectionSynchronizer : IDisposable
		{
			IHTMLDocument2 _htmlDocument2;
			IHTMLEventObj _pIEventObj;
			IMarkupServices _markupServices;
			IMarkupPointer _caretPointer;
			IMarkupPointer _controlElementEndPointer;
			IMarkupPointer _startPointer;
			IMarkupPointer _endPointer;
			IHTMLTxtRange _txtRange;
			IHTMLTxtRange _tableCellTxtRange;
			IHTMLControlRange _controlRange;
			IHTMLSelectionObject _selection;
			IHTMLSelectionObject2 _selection2;
			int _hResult;
			bool _isControlElement;
			bool _isTableCellElement;

			/// <summary>
			/// Four pointers are needed: the click position, the end of a clicked control element,
			/// and the start and end of the selection range being tested.
			/// </summary>
			public SelectionSynchronizer( IHTMLDocument2 document )
			{
				_htmlDocument2 = document;
				_markupServices = _htmlDocument2 as IMarkupServices;
				_hResult = _markupServices.CreateMarkupPointer( out _caretPointer );
				_hResult = _markupServices.CreateMarkupPointer( out _controlElementEndPointer );
				_hResult = _markupServices.CreateMarkupPointer( out _startPointer );
				_hResult = _markupServices.CreateMarkupPointer( out _endPointer );
				_txtRange = Common.CreateHTMLRange( _htmlDocument2 );
				_tableCellTxtRange = Common.CreateHTMLRange( _htmlDocument2 );
				_controlRange = Common.CreateControlRange( _htmlDocument2 );
				_selection = _htmlDocument2.selection as IHTMLSelectionObject;
				_selection2 = _selection as IHTMLSelectionObject2;
			}

			/// <summary>
			/// Both bounds are inclusive, so a pointer placed exactly at the start or end of the
			/// selection counts as inside.
			/// </summary>
			bool IsInsidePointers( IMarkupPointer pointer )
			{
				bool isRightOf, isLeftOf;
				pointer.IsRightOfOrEqualTo( _startPointer, out isRightOf );
				pointer.IsLeftOfOrEqualTo( _endPointer, out isLeftOf );
				return ( isRightOf && isLeftOf );
			}

			/// <summary>
			/// For a control element the element is bracketed by the caret pointer before it and
			/// the end pointer after it; for text the caret pointer goes to the clicked screen
			/// point.
			/// </summary>
			void SetCaretPointer()
			{
				if ( _isControlElement )
				{
					_hResult = _caretPointer.MoveAdjacentToElement( _pIEventObj.SrcElement,
						_ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin );
					_hResult = _controlElementEndPointer.MoveAdjacentToElement
						( _pIEventObj.SrcElement, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd );
				}
				else
				{
					// The end pointer is only read for control elements, so in the text case it is
					// unpositioned.
					_controlElementEndPointer.Unposition();
					_txtRange.moveToPoint( _pIEventObj.ClientX, _pIEventObj.ClientY );
					_hResult = _markupServices.MovePointersToRange( _txtRange, _caretPointer, null );
					if ( _isTableCellElement )
					{
						// For a table cell the cell's whole text range is kept, and CheckTxtRange
						// compares against that instead of the caret point.
						_tableCellTxtRange.moveToElementText( _pIEventObj.SrcElement );
					}
				}
			}

			/// <summary>
			/// Returns true when the clicked point or element falls inside any part of the current
			/// selection.
			/// </summary>
			bool CheckCaretInsideSelection()
			{
				bool result = false;
				// A control selection, or a document without IHTMLSelectionObject2, is checked as
				// one range; otherwise every range of a multiple selection is checked.
				if ( String.Compare( _selection.EventType, "Control", true ) == 0 || _selection2 == null )
				{
					object range = _selection.CreateRange();
					if ( range is IHTMLControlRange )
					{
						result = CheckControlRange( range as IHTMLControlRange );
					}
					else if ( range is IHTMLTxtRange )
					{
						result = CheckTxtRange( range as IHTMLTxtRange );
					}
					if ( null != range )
					{
						Common.ReleaseComObject( range );
					}
				}
				else // multiple selection
				{
					// Stops at the first range that contains the caret; each range is released as
					// soon as it has been checked.
					IHTMLTxtRangeCollection ranges = _selection2.createRangeCollection() as IHTMLTxtRangeCollection;
					foreach ( IHTMLTxtRange range in ranges )
					{
						// Break if caret is inside any range
						result = CheckTxtRange( range );
						Common.ReleaseComObject( range );
						if ( result )
						{
							break;
						}
					}
					Common.ReleaseComObject( ranges );
				}
				return result;
			}

			/// <summary>
			/// The tested span runs from just before the first selected element to just after the
			/// last, so any click on or between them falls inside.
			/// </summary>
			bool CheckControlRange( IHTMLControlRange range )
			{
				int hTMLControlElementsLength = range.Length;
				IHTMLElement beginElement = range.Item( 0 );
				IHTMLElement endElement = range.Item( hTMLControlElementsLength - 1 );
				_hResult = _startPointer.MoveAdjacentToElement( beginElement, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin );
				_hResult = _endPointer.MoveAdjacentToElement( endElement, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd );
				Common.ReleaseComObject( beginElement );
				Common.ReleaseComObject( endElement );
				// For a clicked control element both its start and end must lie within the span,
				// so the whole element has to be selected.
				bool result = IsInsidePointers( _caretPointer );
				if ( _isControlElement )
				{
					result = result && IsInsidePointers( _controlElementEndPointer );
				}
				return result;
			}

			bool CheckTxtRange( IHTMLTxtRange range )
			{
				if ( _isTableCellElement )
				{
					// A clicked cell counts as inside only when the selection range contains the
					// cell's whole text.
					return range.inRange( _tableCellTxtRange );
				}
				_hResult = _markupServices.MovePointersToRange( range, _startPointer, _endPointer );
				bool result = IsInsidePointers( _caretPointer );
				if ( _isControlElement )
				{
					result = result && IsInsidePointers( _controlElementEndPointer );
				}
				return result;
			}

			/// <summary>
			/// Returns true when the selection was changed to the clicked point or element, and
			/// false when the click was already inside the selection.
			/// </summary>
			public bool Execute( IHTMLEventObj pIEventObj )
			{
				_pIEventObj = pIEventObj;
				IHTMLElement srcElement = _pIEventObj.SrcElement;
				// Tables, table cells and span elements are handled as text even when they expose
				// IHTMLControlElement; other control elements get a control selection.
				_isControlElement = ( srcElement is IHTMLControlElement &&
					!( srcElement is IHTMLTable ) &&
					!( srcElement is IHTMLTableCell ) &&
					!( srcElement.tagName.ToLowerInvariant() == "span" ) );
				_isTableCellElement = ( srcElement is IHTMLTableCell );
				SetCaretPointer();
				// Don't have to set the selection if click happened inside a selection
				bool needUpdateSelection = !CheckCaretInsideSelection();
				if ( needUpdateSelection )
				{
					if ( _isControlElement )
					{
						// A new control range holds only the clicked element.
						Common.ReleaseComObject( _controlRange );
						_controlRange = Common.CreateControlRange( _htmlDocument2 );
						_controlRange.Add( srcElement as IHTMLControlElement );
						_controlRange.Select();
					}
					else
					{
						_txtRange.select();
					}
				}
				// The event object is cleared after use so the next call cannot see a stale event.
				Common.ReleaseComObject( srcElement );
				_pIEventObj = null;
				return needUpdateSelection;
			}

			#region IDisposable Members

			public void Dispose()
			{
				Common.ReleaseComObject( _caretPointer );
				Common.ReleaseComObject( _controlElementEndPointer );
				Common.ReleaseComObject( _startPointer );
				Common.ReleaseComObject( _endPointer );
				Common.ReleaseComObject( _selection );
				Common.ReleaseComObject( _txtRange );
				Common.ReleaseComObject( _tableCellTxtRange );
				Common.ReleaseComObject( _controlRange );
				_htmlDocument2 = null;
				_markupServices = null;
			}

			#endregion
		}

		internal partial class HotKeyInterceptor
		{
			protected NormeRel _editor;
			public HotKeyInterceptor( NormeRel editor )
			{
				_editor = editor;
			}

			/// <summary>
			/// The FindDialogShowing handler can cancel the dialog; FindReplace(true) opens it for
			/// find, while ExecuteReplace passes false for replace.
			/// </summary>
			public static void ExecuteFind( NormeRel editor )
			{
				CancelEventArgs arg = new CancelEventArgs( false );
				if ( null != editor.FindDialogShowing )
				{
					editor.FindDialogShowing( editor, arg );
				}
				if ( !arg.Cancel )
				{
					editor.FindReplace( true );
				}
			}

			public static void ExecuteReplace( NormeRel editor )
			{
				CancelEventArgs arg = new CancelEventArgs( false );
				if ( null != editor.ReplaceDialogShowing )
				{
					editor.ReplaceDialogShowing( editor, arg );
				}
				if ( !arg.Cancel )
				{
					editor.FindReplace( false );
				}
			}

			public static void ExecuteFindNext( NormeRel editor )
			{
				CancelEventArgs arg = new CancelEventArgs( false );
				if ( null != editor.FindNextExecuting )
				{
					editor.FindNextExecuting( editor, arg );
				}
				if ( !arg.Cancel )
				{
					FindReplaceSupport frs = editor._findReplaceSupport;
					// Find-next runs only when a search pattern already exists from an earlier
					// find.
					if ( null != frs && !String.IsNullOrEmpty( frs.SearchPattern ) )
					{
						frs.FindNext();
					}
				}
			}

			/// <summary>
			/// Returning 0 reports the KeyPress as handled when a KeyPress handler set Handled; 1
			/// lets the event continue.
			/// </summary>
			protected int PreHandleEvent( int inEvtDispId, IHTMLEventObj pIEventObj )
			{
				if ( -603 == inEvtDispId ) // KeyPress
				{
					KeyPressEventArgs arg = new KeyPressEventArgs( ConvertEventObjToChar( pIEventObj ) );
					_editor.OnKeyPress( arg );
					if ( arg.Handled )
					{
						return 0;
					}
				}
				return 1;//S_FALSE
			}

			protected int PostHandleEvent( int inEvtDispId, IHTMLEventObj pIEventObj )
			{
				return 1;//S_FALSE
			}

			protected int PostEditorEventNotify( int inEvtDispId, IHTMLEventObj pIEventObj )
			{
				return 1;//S_FALSE
			}

			/// <summary>
			/// KeyDown and KeyUp are raised on the control first; Handled stops the key there by
			/// returning 0.
			/// </summary>
			protected int TranslateAccelerator( int inEvtDispId, IHTMLEventObj pIEventObj )
			{
				if ( ( -602 == inEvtDispId ) || ( -604 == inEvtDispId ) ) // KeyDown OR KeyUp
				{
					KeyEventArgs arg = new KeyEventArgs( ConvertEventObjToKey( pIEventObj ) );
					if ( -602 == inEvtDispId ) // KeyDown
					{
						_editor.OnKeyDown( arg );
					}
					else
					{
						_editor.OnKeyUp( arg );
					}
					if ( arg.Handled )
					{
						return 0;
					}

					// On KeyDown with Ctrl alone, N, O, S and P are taken as new, open, save and
					// print preview.
					if ( pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && ( -602 == inEvtDispId ) &&
						( ( 78 == pIEventObj.keyCode ) || // N
						  ( 79 == pIEventObj.keyCode ) || // O
						  ( 83 == pIEventObj.keyCode ) || // S
						  ( 80 == pIEventObj.keyCode ) ) // P
					   )
					{
						if ( _editor.KeyboardShortcutsEnabled )
						{
							if ( 78 == pIEventObj.keyCode )
							{
								_editor.NewDocument();
							}
							else if ( 79 == pIEventObj.keyCode )
							{
								_editor.OpenDocument();
							}
							else if ( 83 == pIEventObj.keyCode )
							{
								_editor.SaveDocument( _editor.FileName );
							}
							else if ( 80 == pIEventObj.keyCode )
							{
								_editor.PrintPreview();
							}
						}
						// These four keys return 0 as handled even when KeyboardShortcutsEnabled
						// is false, so they do nothing in that case.
						return 0;
					}
				}
				return 1;//S_FALSE
			}
		}

		/// <summary>
		/// Every child control is docked to fill the editor, so visibility decides which one shows;
		/// the error grid sits in the collapsed lower panel of the split container.
		/// </summary>
		private void InitializeComponent()
		{
			this._sourceContainer = new SplitContainer();
			this._validateErrorGrid = new ValidateErrorGrid();
			this._browser = new C1WebBrowserBase();
			this._browserPreview = new C1WebBrowserBase();
			this.SuspendLayout();
			// 
			// _sourceContainer
			// 
			this._sourceContainer.Dock = DockStyle.Fill;
			this._sourceContainer.Location = new System.Drawing.Point( 0, 0 );
			this._sourceContainer.Name = "_sourceContainer";
			this._sourceContainer.Orientation = Orientation.Horizontal;
			// 
			// _sourceContainer.Panel2
			// 
			this._sourceContainer.Panel2.Controls.Add( this._validateErrorGrid );
			this._sourceContainer.Panel2Collapsed = true;
			this._sourceContainer.Size = new System.Drawing.Size( 204, 100 );
			this._sourceContainer.SplitterDistance = 203;
			this._sourceContainer.TabIndex = 0;
			this._sourceContainer.Visible = false;
			// 
			// _browser
			// 
			this._browser.CSS = null;
			this._browser.Dock = DockStyle.Fill;
			this._browser.Edit = true;
			this._browser.Location = new System.Drawing.Point( 0, 0 );
			this._browser.MinimumSize = new System.Drawing.Size( 20, 20 );
			this._browser.Mode = D2HWebBrowserModes.ShowImages;
			this._browser.Name = "_browser";
			this._browser.ShowComments = true;
			this._browser.Size = new System.Drawing.Size( 204, 185 );
			this._browser.SuppressAccessibility = true;
			this._browser.TabIndex = 0;
			this._browser.Visible = false;
			// 
			// _browserPreview
			// 
			this._browserPreview.CSS = null;
			this._browserPreview.Dock = DockStyle.Fill;
			this._browserPreview.Edit = false;
			this._browserPreview.Location = new System.Drawing.Point( 0, 0 );
			this._browserPreview.MinimumSize = new System.Drawing.Size( 20, 20 );
			this._browserPreview.Mode = D2HWebBrowserModes.ShowAllMedia;
			this._browserPreview.Name = "_browserPreview";
			this._browserPreview.Size = new System.Drawing.Size( 204, 185 );
			this._browserPreview.SuppressAccessibility = true;
			this._browserPreview.TabIndex = 2;
			// 
			// _validateErrorGrid
			// 
			this._validateErrorGrid.Dock = DockStyle.Fill;
			this._validateErrorGrid.Size = new System.Drawing.Size( 204, 185 );
			// 
			// NormeRel
			// 
			this.AutoScaleDimensions = new SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add( this._browserPreview );
			this.Controls.Add( this._sourceContainer );
			this.Controls.Add( this._browser );
			this.Name = "NormeRel";
			this.Size = new Size( 204, 185 );
			this.ResumeLayout( false );
		}
	}
}
