using System;
using System.IO;
using System.Collections.Specialized;
namespace C1.C1PrintDocument.Export
{
	/*
	 * Container of styles
	 * */
	internal class StyleCollection : NameObjectCollectionBase
	{
		/// <summary>
		/// Set only when GetElementStyle handles the owner's source tree root, so it is null until
		/// then.
		/// </summary>
		private HtmlStyle _bodyStyle;
		private HtmlStyle _layoutStyle;

		private int _inlineStyleNumber = 0;
        private int _textStyleNumber = 0;
        private int _paraStyleNumber = 0;

		HtmlExporter _owner;

		public StyleCollection(HtmlExporter owner)
		{
			_owner = owner;
			_layoutStyle = new HtmlStyle("layout", _owner);
			_layoutStyle.SetDashedBorders();
		}

		public void AddStyle( string key, HtmlStyle s )
		{
			base.BaseAdd( key, s );
		}

		public void Clear()
		{
			base.BaseClear();
		}

		public void RemoveStyle( string key )
		{
			base.BaseRemove( key );
		}

		public object this[int index]
		{
			get
			{
				// Range check happens before the base lookup, so an out-of-range index raises
				// ArgumentOutOfRangeException.
				if ( index >= 0 && index < this.Count )
					return (HtmlStyle)( base.BaseGet( index ) );
				else
					throw new ArgumentOutOfRangeException();
			}

			set
			{
				if ( index > Count - 1 || index < 0 )
					throw new ArgumentOutOfRangeException();

				object keyOld = this[index];

				base.BaseRemoveAt( index );
				base.BaseAdd( ((HtmlStyle)value).Name, keyOld );
			}
		}

		public HtmlStyle FindStyle( string key )
		{
			return (HtmlStyle)( base.BaseGet( key ) ); 
		}

		public void WriteStyles( MarkupBuffer textStream )
		{
		    // Records the current step on the owner before any work is done.
		    _owner._operationName = "WriteStyleTag";
			for ( int i = 0; i < this.Count; ++i )
			{
				HtmlStyle s = (HtmlStyle)this[i];
				textStream.Write2( "." + s.Name + " {" + s.ToCss( ) + "}"  );
				textStream.WriteNewLine();
			}
		}

		public HtmlStyle GetElementStyle( C1.C1PrintDocument.DocEngine.Src.Drawel dw )
		{
		    _owner._operationName = "GetStyle "+dw.Id.ToString()+" "+dw.ToString();

			C1.C1PrintDocument.DocEngine.Src.Drawel p = (C1.C1PrintDocument.DocEngine.Src.Drawel)(object)dw.Parent;
			HtmlStyle s;
			// An element with a parent gets class "D" plus its Id, so Id 7 gives "D7". Its Parent
			// is the parent element's exported Position, or null if the parent has no export data
			// yet.
			if (p != null)
			{
				s = new HtmlStyle("D" + dw.Id, _owner);
				object dei = p.InternalExportData;
				if (dei!=null)
                    s.Parent = ((HtmlExporter.ExportData)dei).Position;
				else
					s.Parent = null;
			}
			else if ((object)dw == (object)_owner._dest.SourceTree)
			{
				_bodyStyle = new HtmlStyle( "body", _owner);
				_bodyStyle.Parent = null;
				s = _bodyStyle;
			}
			else
			{
				s = new HtmlStyle( "D" + dw.Id, _owner );
				s.Parent = null;
			}

			s.SetDrawelStyle( dw );
			return CheckStyle( s );
		}

		public HtmlStyle GetInlineStyle ( string s )
		{
		    _owner._operationName = "GetInlineStyle";

			++_inlineStyleNumber;
			// Shares _inlineStyleNumber with CreateTextRangeStyle, so both draw from one "In"
			// sequence.
			HtmlStyle style = new HtmlStyle( "In" + _inlineStyleNumber.ToString(), _owner );;
			style.Parent = _owner._pageAttrs;
			style.SetInlineStyle( s );
			return CheckStyle( style );
		}

		public HtmlStyle GetTextStyle ( SpanStyle ft )
		{
			_owner._operationName = "GetTextStyle";

			++_textStyleNumber;
			HtmlStyle style = new HtmlStyle( "Ta" + _textStyleNumber.ToString(), _owner );;
			style.Parent = _owner._pageAttrs;
			style.SetTextStyle( ft );
			return CheckStyle( style );
		}

		public HtmlStyle GetParaStyle ( ParagraphStyle pd )
		{
			_owner._operationName = "GetParaStyle";

			++_paraStyleNumber;
			HtmlStyle style = new HtmlStyle( "Pa" + _paraStyleNumber.ToString(), _owner );;
			style.Parent = _owner._pageAttrs;
			style.SetParaStyle( pd );
			return CheckStyle( style );
		}

		/// <summary>
		/// Linear scan in collection order that returns the first stored style for which IsSameAs
		/// holds, so equal styles share one class name.
		/// </summary>
		private HtmlStyle CheckStyle ( HtmlStyle ch )
		{
			bool same = false;
			for ( int i = 0; i < Count; ++i )
			{
				HtmlStyle s = (HtmlStyle)this[i];
				same = s.IsSameAs( ch );
				if (same)
					return s;
			}

			AddStyle( ch.Name, ch );
			return ch;
		}

		public HtmlStyle BodyStyle
		{
			get
			{
				return _bodyStyle;
			}
		}

		internal string CreateTextRangeStyle(C1.C1PrintDocument.DocEngine.Src.Drawel dw, C1.C1PrintDocument.DocEngine.Src.TextRange tr)
		{
			++_inlineStyleNumber;
			string result = "In"+_inlineStyleNumber.ToString();
			HtmlStyle style = new HtmlStyle( result, _owner );;
			style.Parent = _owner._pageAttrs;
			style.SetTextRangeStyle( tr );
			AddStyle( style.Name, style );
			return result;
		}

		internal string CreateHyperlinkStyles(C1.C1PrintDocument.DocEngine.Src.Drawel dw, C1Hyperlink hyper, C1HyperlinkAttrs defAttr)
		{
			// Returns null when the visited, highlighted and default attributes are each either
			// null or default.
			if (hyper.VisitedAttrs==null || hyper.VisitedAttrs.IsDefault())
				if (hyper.HighlightedAttrs==null || hyper.HighlightedAttrs.IsDefault())
					if (defAttr==null || defAttr.IsDefault())
						return null;

			HtmlStyle style, style2, defStyle;

			int ix = dw.C1Hyperlinks.IndexOf(hyper);
			// The class name is "Hp" followed by the element Id and the link's index in that
			// element's list. For example, Id 12 and index 3 give "Hp123".
			string klas = String.Format("Hp{0}{1}", dw.Id, ix);

			if (defAttr!=null)
			{
				// The base class is added whenever defAttr is non-null, even if defAttr is
				// default.
				defStyle = new HtmlStyle(String.Format("{0}", klas), _owner);
				defStyle.SetHyperlinkStyle((C1HyperlinkTextAttrs)(object)defAttr, null);
				AddStyle(defStyle.Name, defStyle);
			}

			if (hyper.VisitedAttrs!=null)
			{
				// The visited and hover entries are keyed with CSS pseudo-classes on the same
				// class and receive defAttr as a second argument.
				style = new HtmlStyle(String.Format("{0}:visited", klas), _owner);
				style.SetHyperlinkStyle((C1HyperlinkTextAttrs)(object)hyper.VisitedAttrs, (C1HyperlinkTextAttrs)(object)defAttr);
				AddStyle(style.Name, style);
			}
			if (hyper.HighlightedAttrs!=null)
			{
				style2 = new HtmlStyle(String.Format("{0}:hover", klas), _owner);
				style2.SetHyperlinkStyle((C1HyperlinkTextAttrs)(object)hyper.HighlightedAttrs, (C1HyperlinkTextAttrs)(object)defAttr);
				AddStyle(style2.Name, style2);
			}
			return klas;
		}
	}

	/*
	 * Stream for outputing data
	 * */
	internal class MarkupBuffer
	{
		string	_startTag = "<";
		string	_endTag = ">";
		string	_newLineTag = "\r\n";

		MemoryStream _memoryStream = null;
		StreamWriter _txtWriter = null;

		public MarkupBuffer()
		{
			_memoryStream = new MemoryStream();
			_txtWriter = new StreamWriter( _memoryStream );
		}

		/// <summary>
		/// Closing the writer ends the buffer for good, because later calls reach the nulled fields
		/// and throw NullReferenceException.
		/// </summary>
		public void Close2()
		{
			_txtWriter.Close();
			_txtWriter = null;
			_memoryStream = null;
		}

		public void Flush2()
		{
			_txtWriter.Flush();
		}

		public void Write2 ( string s )
		{
			_txtWriter.Write( s );
		}

		public void WriteTo ( Stream s )
		{
			// The flush pushes the StreamWriter's buffered text into the MemoryStream; without it,
			// the copied bytes could omit recent writes.
			_txtWriter.Flush();
			_memoryStream.WriteTo( s ); 
		}

		public void AppendTo ( MarkupBuffer hs )
		{
			_txtWriter.Flush();
			// Bytes go straight into the target's MemoryStream at its current position, bypassing
			// the target's writer.
			_memoryStream.WriteTo( hs._memoryStream );
		}

		public void WriteNewLine()
		{
			Write2( _newLineTag );
		}

		/// <summary>
		/// When addEndTag is false the tag stays open for attributes, and WriteCloseTag later
		/// writes its "&gt;".
		/// </summary>
		public void WriteOpenTag ( string s, bool addEndTag, bool newLine )
		{
			Write2( _startTag + s );
			if ( addEndTag )
			{
				Write2( _endTag );
			}
			if ( newLine )
			{
				WriteNewLine();
			}
		}

		public void WriteCloseTag ( bool newLine )
		{
			Write2( _endTag );
			if ( newLine )
			{
				WriteNewLine();
			}
		}

		public void WriteEndTag( string s, bool newLine )
		{
			// An empty tag name writes nothing, not even the newline.
			if ( s.Length == 0 )
				return;

			Write2( _startTag + "/" + s +_endTag );

			if ( newLine )
			{
				WriteNewLine();
			}
		}
	}
}
