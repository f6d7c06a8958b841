#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

// The following steps indicate the general process for exporting the internal HTML to
// formatted HTML output:
// 1. Build sufficient CSS stylesheets to identify each tag kind in appropriate formatted 
// output for literal displaying
// 2. Generate the output stream with appropriate tag and formatted inner-text made from
// current HTML content
internal class HtmlExporter
{
	Dictionary<System.Xml.XmlNode, CaretPosition> _nodeInfos;
	XmlTextWriter _writer;
	long _length;
	EditorSelectionRange _selectionInfo;
	CaretPosition _lastNodeInfo;
	C1.Win.NormeRel.NormeRel _owner;
	bool _retainWhitespace;

	public HtmlExporter( C1.Win.NormeRel.NormeRel owner )
	{
		_owner = owner;
	}

	// Generates the formatted HTML of the given document, records the output positions
	// of every node in nodeInfos and the output positions of the selection in lastNodeInfo.
	public string Render(
		XmlDocument doc,
		Dictionary<System.Xml.XmlNode, CaretPosition> nodeInfos,
		EditorSelectionRange selectionInfo,
		CaretPosition lastNodeInfo )
	{
		_selectionInfo = selectionInfo;
		_lastNodeInfo = lastNodeInfo;
		_retainWhitespace = false;
		_length = 0;

		if ( doc.DocumentElement == null )
			return string.Empty;

		_nodeInfos = nodeInfos;
		using ( MemoryStream stream = new MemoryStream() )
		{
			// Output is UTF-8, and the stream is read back from its start after the final flush.
			XmlTextWriter writer = _writer = new XmlTextWriter( stream, System.Text.Encoding.UTF8 ) ;

			try
			{
				// == 1. Build CSS stylesheets; start
				_writer.WriteStartElement( "html" );
				_writer.WriteStartElement( "head" );
				_writer.WriteStartElement( "style" );
				_writer.WriteAttributeString( "type", "text/css" );

				// -- HTML common class; start
				_writer.WriteString( EditorConstants.MarkupStrings.BodyStyle );
				_writer.WriteString( string.Format( ".{0:s} {1:s}", 
					EditorConstants.MarkupStrings.TagClass, 
					EditorConstants.MarkupStrings.BlueStyle ) );
				_writer.WriteString( string.Format( ".{0:s} {1:s}", 
					EditorConstants.MarkupStrings.TagInvClass, 
					EditorConstants.MarkupStrings.RedStyle ) );
				_writer.WriteString( string.Format( ".{0:s} {1:s}", 
					EditorConstants.MarkupStrings.AttrNameClass, 
					EditorConstants.MarkupStrings.GreenStyle ) );
				_writer.WriteString( string.Format( ".{0:s} {1:s}", 
					EditorConstants.MarkupStrings.AttrNameInvClass, 
					EditorConstants.MarkupStrings.RedAttrStyle ) );
				_writer.WriteString( string.Format( ".{0:s} {1:s}", 
					EditorConstants.MarkupStrings.AttrValueClass, 
					EditorConstants.MarkupStrings.DarkRedStyle ) );
				_writer.WriteString( string.Format( ".{0:s} {1:s}", 
					EditorConstants.MarkupStrings.AttrValueInvClass, 
					EditorConstants.MarkupStrings.RedCommentStyle ) );
				_writer.WriteString( string.Format( ".{0:s} {1:s}", 
					EditorConstants.MarkupStrings.CommentClass, 
					EditorConstants.MarkupStrings.GreenAttrStyle ) );
				// -- HTML common class; end
				_writer.WriteEndElement(); // style end
				_writer.WriteEndElement(); // head end
				// == 1. Build CSS stylesheets; end

				// == 2. Generate the output stream; start
				_writer.WriteStartElement( "body" );
				// A read-only owner makes the body non-editable in the view.
				if (_owner.ReadOnly)
				{
					_writer.WriteAttributeString("contenteditable", "false");
				}

				XmlNode rootNode = doc.DocumentElement;
				if ( rootNode != null )
				{
					WriteFormattedHTML( rootNode, 0 );
				}

				if (_selectionInfo != null && string.IsNullOrEmpty(_selectionInfo.Text))
				{
					// An empty selection is a caret, so its start is set to the recorded end and
					// both report one position.
					_lastNodeInfo.beforeOuterHtml = _lastNodeInfo.afterOuterHtml;
				}

				_writer.WriteEndElement(); // body end
				// == 2. Generate the output stream; end

				_writer.WriteEndElement(); // html end

				_writer.Flush();

				stream.Seek( 0L, SeekOrigin.Begin );
				using ( System.IO.StreamReader reader = new System.IO.StreamReader( stream ) )
				{
					return reader.ReadToEnd();
				}

			} finally
			{
				((IDisposable)writer)?.Dispose();
			}
		}
	}

	// Extracts and writes formatted tags kind-specifically with current html, selection info, lastNode.
	// node parameter and level parameter mean the start node to extract html and the depth to output
	// respectively.
	private void WriteFormattedHTML( XmlNode node, int level )
	{
		CaretPosition nodeInfo = new CaretPosition();

		if ( IsSpecialPreFormattedTag( node ) ) {
			WritePreFormattedHTML( node, nodeInfo, level );
		} else if ( IsStandardParagraphTag( node ) ) {
			WriteStandardParagraphHTML( node, nodeInfo, level );
		} else if ( IsVoidTag( node ) ) {
			WriteVoidHTML( node, nodeInfo, level );
		} else if ( node.NodeType == XmlNodeType.Text ) {
			WriteTextHTML( node, nodeInfo, level );
		} else if ( node.NodeType == XmlNodeType.Comment ) {
			WriteCommentHTML( node, nodeInfo, level );
		} else if ( IsStructurePreservedTag( node ) ) {
			// Structure-preserved elements are written on one line wrapped in their own paragraph,
			// which counts as one character.
			_writer.WriteStartElement( "p" );
			WriteTabString( level );
			WriteVoidHTML( node, nodeInfo, level );
			_writer.WriteEndElement();
			++_length;
		} else if ( IsWhitespaces( node ) ) {
			if ( TreatTagNodeAsText(node) ) {
				WriteTextHTML( node, nodeInfo, level );
			}
		} else {
			// CDATA sections are not written and get no position entry.
			if ( node.NodeType == XmlNodeType.CDATA ) {
				return;
			}

			if ( node != null ) {
				WriteVoidHTML( node, nodeInfo, level );
			}
			else {
				return;
			}
		}

		// Every node reaching this point is recorded once. Nodes that return early (CDATA) or are
		// skipped whitespace get no entry, and adding a node twice would throw.
		_nodeInfos.Add( node, nodeInfo );
	}

	// Writes tabs according to the level.
	private void WriteTabString( int level )
	{
		// Each level is two non-breaking spaces, and each space counts as one character of output
		// length.
		level *= 2;
		for ( int i = 0; i < level; ++i ) {
			_writer.WriteEntityRef( "nbsp" );
		}
		_length += level;
	}

	// Writes a block element in its own paragraph, including its child nodes one level deeper.
	// When the element holds block children or is a non-empty head, its start and end tags
	// are written in paragraphs of their own.
	private void WriteStandardParagraphHTML( XmlNode node, CaretPosition nodeInfo, int level )
	{
		// Start and end tags get paragraphs of their own only when the element holds block
		// children or is a non-empty head; otherwise the element stays on one line.
		bool includeCurrOuterTag = IncludeStyleTag( node ) || IncludeHeadTagOrScriptTag( node );
		bool oldRetainWhitespace = _retainWhitespace;
		_writer.WriteStartElement( "p" );
		if ( node.Attributes != null ) {
			for ( int i = 0; i < node.Attributes.Count; ++i ) {
				// A white-space style on a block is copied to its paragraph and turns on
				// whitespace preservation for its content; the earlier state is put back once the
				// block is finished.
				if ( node.Attributes[ i ].Name.ToLowerInvariant() == "style" && node.Attributes[ i ].Value.ToLowerInvariant().Contains( "white-space:" ) ) {
					_writer.WriteAttributeString( "style", node.Attributes[ i ].Value.ToLowerInvariant() );
					if ( oldRetainWhitespace ) {
						break;
					}
					else {
						_retainWhitespace = true;
						break;
					}
				}
			}
		}

		WriteTabString( level );

		SetStartPositionToNodeInfo(node, nodeInfo);

		if ( IsCandidateVoidTag( node ) ) {
			WriteCandidateVoidTag( node );
		}
		else {
			WriteStartTagHTML( node );

			if ( includeCurrOuterTag ) {
				// Closes the paragraph holding the start tag, so the children begin on new lines;
				// the break counts as one character.
				_writer.WriteEndElement();
				++_length;
			}

			// Recorded after the start tag and its break, so the inner range begins with the first
			// child.
			nodeInfo.startHtmlTagPosition = _length;

			for ( int i = 0; i < node.ChildNodes.Count; ++i ) {
				// Whitespace nodes are skipped here because block layout supplies its own breaks
				// and indentation.
				if ( node.ChildNodes[ i ].NodeType != XmlNodeType.Whitespace ) {
					WriteFormattedHTML( node.ChildNodes[ i ], level + 1 );
				}
			}

			nodeInfo.endHtmlTagPosition = _length;

			if ( includeCurrOuterTag ) {
				// Opens a new paragraph for the end tag at the element's own level, matching the
				// start tag.
				_writer.WriteStartElement( "p" );
				WriteTabString( level );
			}

			WriteEndTagHTML( node );
		}

		SetEndPositionToNodeInfo(node, nodeInfo);
		_writer.WriteEndElement();
		// One character is counted for the paragraph break.
		++_length; // For line rush
		// Only the flag turned on by this block's own style is reset, so an outer setting is never
		// cleared here.
		if ( oldRetainWhitespace != _retainWhitespace ) {
			_retainWhitespace = oldRetainWhitespace;
		}
	}

	// Writes "pre" element preserving the whitespace of its content.
	private void WritePreFormattedHTML( XmlNode node, CaretPosition nodeInfo, int level )
	{
		_writer.WriteStartElement( "p" );
		WriteTabString( level );

		SetStartPositionToNodeInfo(node, nodeInfo);
		WriteStartTagHTML(node);

		nodeInfo.startHtmlTagPosition = _length;
		// Children of pre keep their whitespace as written and are laid out at level 0; the flag
		// is cleared afterwards rather than restored.
		_retainWhitespace = true;
		for ( int i = 0; i < node.ChildNodes.Count; ++i ) {
			WriteFormattedHTML( node.ChildNodes[ i ], 0 );
		}
		_retainWhitespace = false;
		nodeInfo.endHtmlTagPosition = _length;

		WriteEndTagHTML(node);

		SetEndPositionToNodeInfo(node, nodeInfo);
		_writer.WriteEndElement(); // For line rush
		++_length;
	}

	// Writes an element with its tags and child nodes in the current line. Inline tags are
	// written as a single self-closing tag.
	private void WriteVoidHTML( XmlNode node, CaretPosition nodeInfo, int level )
	{
		SetStartPositionToNodeInfo(node, nodeInfo);

		if ( IsCandidateVoidTag( node ) ) {
			WriteCandidateVoidTag( node );
		} else {
			WriteStartTagHTML( node );
			nodeInfo.startHtmlTagPosition = _length;

			// The contents of style and script are written with their whitespace preserved.
			bool getInnerText = string.Compare( node.Name, "style", true ) == 0
				|| string.Compare( node.Name, "script", true ) == 0;
			if ( getInnerText ) {
				_retainWhitespace = true;
			}
			for ( int i = 0; i < node.ChildNodes.Count; ++i ) {
				WriteFormattedHTML( node.ChildNodes[ i ], level + 1 );
			}
			if ( getInnerText ) {
				_retainWhitespace = false;
			}

			nodeInfo.endHtmlTagPosition = _length;
			WriteEndTagHTML( node );
		}

		SetEndPositionToNodeInfo(node, nodeInfo);
	}

	// Writes text with comment tag class.
	private void WriteCommentHTML( XmlNode node, CaretPosition nodeInfo, int level )
	{
		_writer.WriteStartElement( "span" );
		_writer.WriteAttributeString( "class", EditorConstants.MarkupStrings.CommentClass );
		if ( IsCandidateBlockTag( node ) ) {
			WriteTabString( level );
		}

		SetStartPositionToNodeInfo(node, nodeInfo);
		WriteExtraTextMarkup( node.OuterXml, true, level, false );
		SetEndPositionToNodeInfo(node, nodeInfo);
					
		_writer.WriteEndElement();
	}

	// Checks whether the given node is indented, depending on the contents allowed by its parent tag.
	private bool IsCandidateBlockTag( XmlNode node ) {
		XmlNode parentNode = node.ParentNode;

		if ( parentNode == null ) {
			return true;
		}

		EditorSchema.TagDefinition parentNodeInfo = _owner.DocumentProcessorInstance.GetTagDefinition(parentNode.Name.ToLowerInvariant());
		if ( parentNodeInfo == null ) {
			return true;
		}
		// Comments are not indented when the parent's content mask has bit 1, bit 4 or bit 128
		// set, except that bit 128 is ignored for head.
		if ( (parentNodeInfo.NonLineRushContents & 1ul) > 0 ||
			(parentNodeInfo.NonLineRushContents & 4ul) > 0 ||
			((parentNodeInfo.NonLineRushContents & 128ul) > 0 &&
			string.Compare(parentNodeInfo.TagName, "head", true) != 0) ) {
			return false;
		}

		return true;
	}

	// Writes text as following node.innerText except line rush and tab.
	private void WriteTextHTML( XmlNode node, CaretPosition nodeInfo, int level )
	{
		SetStartPositionToNodeInfo(node, nodeInfo);
		WriteExtraTextMarkup( node.OuterXml, false, level, true );
		SetEndPositionToNodeInfo(node, nodeInfo);
	}

	// Writes attribute with syntax highlighting css.
	private void WriteAttribute( XmlAttribute attr ) {
		if ( attr == null )
			return;

		string name = attr.Name.ToLowerInvariant();
		// Ids carrying the anonymous prefix are not shown.
		if ( name == "id" && attr.Value.StartsWith( AttributeKeys.AttributeNames.AnonymousIdPrefix ) )
			return;

		// xmlns is shown only on the html element.
		if ( name == "xmlns" && attr.OwnerElement.Name != "html" ) {
			return;
		}

		// Defaulted attributes are hidden, apart from xmlns.
		if ( !attr.Specified && !string.Equals( name, "xmlns" ) ) {
			return;
		}

		// Write attribute name formatted
		_writer.WriteStartElement( "span" );
		_writer.WriteAttributeString( "class", IsSupportedHTMLAttribute(attr) ? EditorConstants.MarkupStrings.AttrNameClass : EditorConstants.MarkupStrings.AttrNameInvClass );
		WriteExtraTextMarkup( string.Format( " {0:s}", name ), false, 0, false );
		_writer.WriteEndElement();

		WriteExtraTextMarkup( "=", false, 0, false );

		_writer.WriteStartElement( "span" );
		// Write attribute value formatted
		_writer.WriteAttributeString( "class", IsValidHTMLAttributeValue( attr ) ? EditorConstants.MarkupStrings.AttrValueClass : EditorConstants.MarkupStrings.AttrValueInvClass );
		// Quotes in the value are escaped so that the displayed value stays inside its surrounding
		// quotes.
		string strAttrValue = attr.InnerXml.Replace( "\"", "&quot;" );
		WriteExtraTextMarkup( string.Format( "\"{0:s}\"", strAttrValue ), false, 0, false ); 

		_writer.WriteEndElement();
	}

	// Writes self-closing tag of node "<node attr .. />" with syntax highlighting css.
	private void WriteCandidateVoidTag( XmlNode node ) {
		_writer.WriteStartElement( "span" );
		_writer.WriteAttributeString( "class", IsSupportedTag( node ) ? EditorConstants.MarkupStrings.TagClass : EditorConstants.MarkupStrings.TagInvClass );
		WriteExtraTextMarkup( string.Format( "<{0:s}", node.Name.ToLowerInvariant() ), false, 0, false );
		if ( node.Attributes != null ) {
			for ( int i = 0; i < node.Attributes.Count; ++i ) {
				WriteAttribute( node.Attributes[ i ] );
			}
		}
		WriteExtraTextMarkup( " />", false, 0, false );
		_writer.WriteEndElement();
	}

	// Writes start tag of node block "<node attr .. >" with syntax highlighting css.
	private void WriteStartTagHTML( XmlNode node ) {
		_writer.WriteStartElement( "span" );
		_writer.WriteAttributeString( "class", IsSupportedTag( node ) ? EditorConstants.MarkupStrings.TagClass : EditorConstants.MarkupStrings.TagInvClass );
		WriteExtraTextMarkup( string.Format( "<{0:s}", node.Name.ToLowerInvariant() ), false, 0, false );
		if ( node.Attributes != null ) {
			for ( int i = 0; i < node.Attributes.Count; ++i ) {
				WriteAttribute( node.Attributes[ i ] );
			}
		}
		WriteExtraTextMarkup( ">", false, 0, false );
		_writer.WriteEndElement();
	}
	
	// Writes end tag of node block "</node>" with syntax highlighting css
	private void WriteEndTagHTML( XmlNode node ) {
		_writer.WriteStartElement( "span" );
		_writer.WriteAttributeString( "class", IsSupportedTag(node) ? EditorConstants.MarkupStrings.TagClass : EditorConstants.MarkupStrings.TagInvClass );
		WriteExtraTextMarkup( string.Format( "</{0:s}>", node.Name.ToLowerInvariant() ), false, 0, false );
		_writer.WriteEndElement();
	}

	private bool IncludeStyleTag( XmlNode node ) {
		for ( int i = 0; i < node.ChildNodes.Count; ++i ) {
			if ( IsStandardParagraphTag( node.ChildNodes[ i ] ) ) {
				return true;
			}
		}
		return false;
	}

	private bool IncludeHeadTagOrScriptTag( XmlNode node ) {
		return string.Compare( node.Name, "head", true ) == 0 && node.ChildNodes.Count > 0;
	}

	// Check whether the given node is a pre-formatted element.
	private bool IsSpecialPreFormattedTag( XmlNode node ) {
		if ( node == null )
			return false;

		return string.Compare( node.Name, "pre", true ) == 0;
	}

	// Check whether the given node is a block element written in its own paragraph.
	private bool IsStandardParagraphTag( XmlNode node ) {
		return node != null && (_owner.IsSupportedBlockTag(node.Name.ToLowerInvariant()) || _owner.IsAdHocBlockTag(node.Name.ToLowerInvariant()) || ComHelper.TemplatedHtmlBlockTags.Contains(node.Name.ToLowerInvariant()) || ComHelper.HeadTags.Contains(node.Name.ToLowerInvariant()));
	}

	// Check whether the given node is an element wrapped in a paragraph of its own.
	private bool IsStructurePreservedTag( XmlNode node ) {
		if ( node == null )
			return false;
		
		return ComHelper.StructurePreservedTags.Contains(node.Name.ToLowerInvariant());
	}

	// Check whether the given node is an element written in the current line.
	private bool IsVoidTag( XmlNode node ) {
		if ( node == null )
			return false;

		return _owner.IsNonBlockTag( node.Name.ToLowerInvariant() );
	}

	// Check whether the given node is an inline tag written as a single self-closing tag.
	private bool IsCandidateVoidTag( XmlNode node ) {
		if ( node == null )
			return false;

		return _owner.inlineTags.Contains( node.Name.ToLowerInvariant() );
	}

	// Whether the given node is whitespaces we may care about line rush and tab.
	private bool IsWhitespaces( XmlNode node ) {
		if ( node == null )
			return false;

		return node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace;
	}

	// Whether the given whitespace node is kept as text, i.e. it lies within or between
	// elements written in the current line.
	private bool TreatTagNodeAsText( XmlNode node ) {
		if ( IsVoidTag( node.ParentNode ) )
			return true;

		XmlNode leftNode = node.PreviousSibling;
		for ( ; leftNode != null && IsWhitespaces( leftNode ); leftNode = leftNode.PreviousSibling ) {
			;
		}

		XmlNode rightNode = node.NextSibling;
		for ( ; rightNode != null && IsWhitespaces( rightNode ); rightNode = rightNode.NextSibling ) {
			;
		}

		// A whitespace node outside an inline parent is kept only when the nearest non-whitespace
		// siblings on both sides are inline; a missing sibling fails the check.
		return IsVoidTag( leftNode ) && IsVoidTag( rightNode );
	}

	// Checks whether the given node is officially supported by APIs.
	private bool IsSupportedTag( XmlNode node ) {
		EditorSchema.TagDefinition nodeInfo = _owner.DocumentProcessorInstance.GetTagDefinition(node.Name.ToLowerInvariant());
		// With ad hoc tags allowed, every tag is styled as supported.
		return _owner.AllowAdHocTags || nodeInfo != null;
	}

	// Checks whether the given attribute is officially supported by APIs.
	private bool IsSupportedHTMLAttribute( XmlAttribute attr ) {
		EditorSchema.TagDefinition blockNode = _owner.DocumentProcessorInstance.GetTagDefinition(attr.OwnerElement.Name.ToLowerInvariant());
		return blockNode == null && _owner.AllowAdHocTags ||
			blockNode != null && blockNode.AllowsAdHocAttributes ||
			blockNode != null && blockNode.Attributes.ContainsKey(attr.Name.ToLowerInvariant());
	}

	// Checks whether the given attribute value is exactly valid as supported or it's just invalid value 
	// and just unknown
	private bool IsValidHTMLAttributeValue( XmlAttribute attr ) {
		EditorSchema.TagDefinition blockNode = _owner.DocumentProcessorInstance.GetTagDefinition(attr.OwnerElement.Name.ToLowerInvariant());
		if ( blockNode == null && _owner.AllowAdHocTags ||
			blockNode != null && blockNode.AllowsAdHocAttributes ||
			blockNode != null && blockNode.Attributes.ContainsKey(attr.Name.ToLowerInvariant()) ) {
			// An attribute on an unknown tag accepted as ad hoc has no definition to check its
			// value against.
			if ( blockNode == null )
				return true;

			EditorSchema.AttributeDefinition attrInfo = blockNode.Attributes[attr.Name.ToLowerInvariant()] as EditorSchema.AttributeDefinition;

			// Under ad hoc attributes, a name with no definition makes the cast yield null, so the
			// value is styled as invalid.
			return attrInfo != null && attrInfo.IsValidAttrValue(attr.Value.ToLowerInvariant());
		}

		// Attributes that are not supported at all get their name marked instead, so their value
		// is styled as valid.
		return true;
	}

	private void SetStartPositionToNodeInfo(XmlNode node, CaretPosition nodeInfo)
	{
		nodeInfo.beforeOuterHtml = _length;
		if (_selectionInfo == null || _selectionInfo.Start == null)
		{
			return;
		}

		if (_selectionInfo.Start.LeftNode == null && _selectionInfo.Start.RightNode == null)
		{
			if (node == _selectionInfo.Start.Node)
			{
				// A selection without neighbour nodes lies inside this node, so its offset is
				// added to the node's output start.
				_lastNodeInfo.beforeOuterHtml = _length + _selectionInfo.Start.Offset;
			}
		}
		else
		{
			// A selection between nodes starts exactly where its right-hand node begins.
			if (node == _selectionInfo.Start.RightNode)
			{
				_lastNodeInfo.beforeOuterHtml = _length;
			}
		}
	}

	private void SetEndPositionToNodeInfo(XmlNode node, CaretPosition nodeInfo)
	{
		nodeInfo.afterOuterHtml = _length;
		if (_selectionInfo == null || _selectionInfo.End == null)
		{
			return;
		}

		if (_selectionInfo.End.LeftNode == null && _selectionInfo.End.RightNode == null)
		{
			if (node == _selectionInfo.End.Node)
			{
				// Assuming the text ends at _length, the offset counted from the node's start is
				// mapped back by subtracting its inner text length.
				_lastNodeInfo.afterOuterHtml = _length + _selectionInfo.End.Offset - node.InnerText.Length;
			}
		}
		else
		{
			// A selection between nodes ends exactly where its left-hand node ends.
			if (node == _selectionInfo.End.LeftNode)
			{
				_lastNodeInfo.afterOuterHtml = _length;
			}
		}
	}

	// Writes text markup: whitespace is kept as &nbsp; and <br> when it has to be retained,
	// otherwise line rushes and indentation are laid out by level.
	private void WriteExtraTextMarkup(string source, bool includeNonStandardTag, int level, bool applyCommentStyle)
	{
		if (_retainWhitespace)
		{
			WriteStartTextMarkupUnderWhitespacePreserve(source);
			return;
		}

		WriteExtraTextMarkupStylizedByDocument( source, includeNonStandardTag, level, applyCommentStyle );
	}

	private void WriteExtraTextMarkupStylizedByDocument( string source, 
		bool includeNonStandardTag, int level, bool applyCommentStyle )
	{

		// Double spaces collapse to one space in comments and to a non-breaking space elsewhere,
		// so runs of spaces stay visible in the HTML view.
		source = source.Replace( ComHelper.DoubleWhiteSpaces, includeNonStandardTag ? " " : "&nbsp;" );
		List<string> tokens = new List<string>();

		if ( includeNonStandardTag ) 
		{
			tokens.AddRange( source.Split( lineRushMarkups, StringSplitOptions.None ) );
		} 
		else 
		{
			tokens.Add( source );
		}

		int tokenCount = tokens.Count;
		int i = 0, previousTokenIncludedWhitespaceLength = 0;
		int level2 = 0;
		bool isFirstToken = true;
		bool isLast = true;
		foreach ( string token in tokens )
		{
			if(tokenCount > 1)
			{
				// With several tokens, a line break and indentation are written before every
				// middle token and before a first or last token only when it has visible text, so
				// blank edges of a comment add no empty lines.
				if ( i > 0 && tokenCount - 1 > i || token.Trim().Length > 0 ) 
				{
					_writer.WriteElementString( "br", "" );
					++_length;

					string otherString = token.TrimStart( );
					int whitespaceLength = token.Length - otherString.Length;
					int idealLevel = 0;
					if ( isFirstToken ) 
					{
						// Each leading space of the first line lowers the base level by one. With
						// level 3 and two leading spaces, level2 is 1, and later lines are
						// indented from there.
						level2 = level - whitespaceLength;
						isFirstToken = false;
					} 
					else if ( isLast )
					{
						// Comments keep the base level for every following line; other text
						// subtracts the second written token's own leading whitespace from the
						// caller's level.
						previousTokenIncludedWhitespaceLength = applyCommentStyle ? level2 : level - whitespaceLength;
						isLast = false;
					}

					// First and last tokens sit at the base level taken from the first token;
					// middle tokens add their own leading whitespace to the offset fixed by the
					// second written token, so relative indentation inside a comment is kept.
					idealLevel = ( i == 0 || i == tokenCount - 1 )
						? level2 : previousTokenIncludedWhitespaceLength + whitespaceLength;
					WriteTabString( idealLevel );
				}
			}
			string realContent = tokenCount > 1 ? token.Trim() : token;
			_writer.WriteString( realContent );
			_length += realContent.Length;
			++i;
		}
		// A line break was written for at least one token, so the text ends with a further break
		// and indentation one level up, letting the closing markup line up with the parent.
		if ( !isFirstToken ) 
		{
			_writer.WriteElementString( "br", "" );
			++_length;
			WriteTabString( level - 1 );
		}
	}

	private void WriteStartTextMarkupUnderWhitespacePreserve(string source)
	{
		source = source.Replace(ComHelper.DoubleWhiteSpaces, " ");
		List<string> tokens = new List<string>(source.Split(lineRushMarkups, StringSplitOptions.None));

		int tokenCount = tokens.Count;
		for (int i = 0; i < tokenCount; ++i)
		{
			string currToken = tokens[i];
			string currOtherString = currToken.TrimStart();
			int whitespaceLength = currToken.Length - currOtherString.Length;
			for (int j = 0; j < whitespaceLength; ++j)
			{
				_writer.WriteEntityRef( "nbsp" );
			}	
			_writer.WriteString( currOtherString );
			// The position counts the raw token length, because each leading whitespace character
			// became exactly one &nbsp; entity.
			_length += currToken.Length;

			// Line rush is written between tokens
			if (tokenCount > 1 && tokenCount - 1 > i)
			{
				_writer.WriteElementString( "br", "" );
				++_length;
			}
		}
	}

	/// <summary>
	/// "\r\n" and "\n\r" come before the single characters so that a two-character line end splits
	/// once and yields no empty token.
	/// </summary>
	static string[] lineRushMarkups = new string[]{ "\r\n", "\n\r", "\r", "\n" };
}
