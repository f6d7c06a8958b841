/*
 * Parses and lays out block-level HTML elements such as div, p, headings, lists and tables.
 * CreateDiv picks the subclass for a tag, and Parse consumes parser tokens recursively: content
 * and span tags become spans, nested block tags become child divs, and the loop ends at this
 * element's close tag or at a tag it may not contain. During layout, paragraph children get line
 * breaks above and below, and GetExtraSpacing sets the vertical gap between blocks. RenderChildren
 * writes GDI metafile comments for page breaks and hyperlink or anchor areas, so a PDF renderer
 * reading the metafile can rebuild them.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
using C1.Framework;

namespace C1.Framework.Html
{
	internal class HtmlDiv : ParagraphElement
	{
		/// <summary>
		/// Tag name captured when Parse starts; subclasses with a fixed tag override Tag instead.
		/// </summary>
		private string					_tag;
		/// <summary>
		/// While nonzero, text added through AddTextElement becomes a BaseLineTextElement shifted
		/// by this many pixels, e.g. for raised or lowered text.
		/// </summary>
		private int						_currentBaseLineOffset;

		//------------------------------------------------------
		#region ** factory

		static internal string[]		_tags = 
										{
											"div",
											"p",
											"h1",
											"h2",
											"h3",
											"h4",
											"h5",
											"h6",
											"center",
											"pre",
											"blockquote",
											"ol",
											"ul",
											"menu",
											"dir",
											"li",
											"dl",
											"dt",
											"dd",
											"table",
											"tr",
											"td"
										};

		/// <summary>
		/// Plain divs only accept alignment and direction as HTML attributes; cells and tables
		/// accept more.
		/// </summary>
		static private string[]			_inlineAtts = 
										{
											"align",
											"dir"
										};

		/// <summary>
		/// An empty tag means bare text with no enclosing block, which is wrapped in a paragraph;
		/// every tag not listed, including headings, tr and td, gets a plain HtmlDiv.
		/// </summary>
		public static HtmlDiv CreateDiv(string tag)
		{
			switch (tag)
			{
				case "ol":
				case "ul":
				case "menu":
				case "dir":
					return new HtmlList();
				case "p":
				case "":
					return new HtmlParagraph();
				case "li":
					return new HtmlListItem();
				case "table":
					return new HtmlTable();
				default:
					return new HtmlDiv();
			}
		}

		#endregion

		//------------------------------------------------------
		#region ** parser

		public virtual void Parse(HtmlParser parser)
		{
			// StartBlock and FinishBlock bracket the whole parse, including nested children.
			parser.StartBlock("div");
			_tag = parser.Tag;

			// open div tag
			if (parser.IsDivStart)
			{
				// A real block tag: read its styles, then consume it so the loop starts on its
				// contents.
				ParseOpenTag(parser);
				parser.Read();
			}
			else if (parser.Tag == String.Empty ||
				parser.IsSpanStart)
			{
				// Bare text or an inline span has no block tag to consume, so styles are read as
				// for "p" and the current token is left for the loop below.
				ParseOpenTag(parser, "p");
			}

			// elements
			while (!parser.EndOfFile())
			{
				parser.SkipWhitespace();

				// content
				if (parser.IsContent || parser.IsSpanStart)
				{
					// The span consumes the parser's tokens itself, with this div as its parent.
					HtmlSpan span = HtmlSpan.CreateSpan(parser.Tag, this, null);
					span.Parse(parser);
				}

				// nested divs
				else if (parser.IsDivStart)
				{
					// check whether this element should be nested
					if (!CanNestDiv(parser.Tag))
						break;

					// create nested div
					HtmlDiv div = CreateDiv(parser.Tag);
					// The child is attached before it parses, so its ParseOpenTag can walk the
					// Parent chain, e.g. to inherit alignment.
					Children.Add(div);
					div.Parse(parser);
				}

				// close div tag
				else if (parser.IsDivEnd)
				{
					// Only a close tag matching this element is consumed, compared
					// case-insensitively after the slash: "/P" closes "p" (length 2 = 1 + 1). Any
					// other close tag ends this div unread, so an ancestor can match it.
					if (parser.Tag.Length == Tag.Length + 1 &&
						String.Compare(parser.Tag, 1, Tag, 0, Tag.Length, true) == 0)
					{
						parser.Read();
					}
					break;
				}

				// ignore any tag not closed by this point
				else
				{
					// Tokens that are not content, spans, block starts or block ends are skipped.
					parser.Read();
				}
			}

			// done
			parser.FinishBlock("div");
		}

		#endregion

		//------------------------------------------------------
		#region ** object model

		public virtual bool CanNestDiv(string nestedDivTag)
		{
			// A "dd" or "dt" cannot hold another "dd" or "dt", so a new term or definition ends
			// the current one; rows and cells only ever nest inside tables.
			if (Tag == "dd" || Tag == "dt")
			{
				if (nestedDivTag == "dd" || nestedDivTag == "dt")
					return false;
			}
			if (nestedDivTag == "tr" || nestedDivTag == "td")
				return false;
			return true;
		}

		/// <summary>
		/// Gets a string that identifies the type of this element.
		/// </summary>
		public virtual string Tag
		{
			get { return _tag; }
		}

		public int CurrentBaseLineOffset
		{
			get { return _currentBaseLineOffset; }
			set { _currentBaseLineOffset = value; }
		}

		#endregion

		//------------------------------------------------------
		#region ** overrides

		// force page break above/below paragraphs
		protected override bool BreakBefore(Element e, int lineEnd, int width)
		{
			// Every paragraph-level child starts on its own line.
			if (e is ParagraphElement)
				return true;
			return base.BreakBefore (e, lineEnd, width);
		}

		protected override bool BreakAfter(Element e)
		{
			if (e is ParagraphElement)
				return true;
			return base.BreakAfter (e);
		}

		/// <summary>
		/// When either neighbour is a block, explicit margins give a negative gap equal to the
		/// smaller margin, e.g. bottom 10 and top 6 return -6, and bottom 10 with top 0 returns 0.
		/// Adjacent list items and adjacent tables get no extra space; other blocks get two thirds
		/// of the lower element's font height, e.g. 18 gives 12.
		/// </summary>
		protected override int GetExtraSpacing(Element above, Element below)
		{
			// lists, tables
			if (above != null && below != null)
			{
				HtmlDiv headDiv = above as HtmlDiv;
				HtmlDiv tailDiv = below as HtmlDiv;
				if (headDiv != null || tailDiv != null)
				{
					// explicit margins specified?
					int marginBottom = above.RenderStyle.Margins.Bottom;
					int marginTop = below.RenderStyle.Margins.Top;
					if (marginBottom > 0 || marginTop > 0)
					{
						int margin = Math.Min(marginBottom, marginTop);
						return -margin;
					}

					// exception for lists
					bool headIsListItem = above is HtmlListItem || above.Parent is HtmlListItem;
					bool tailIsListItem = below is HtmlListItem || below.Parent is HtmlListItem;
					if ((headIsListItem && tailIsListItem) ||
						(headIsListItem && below is HtmlList) ||
						(tailIsListItem && above is HtmlList))
					{
						return 0;
					}

					// exception for tables
					if (above is HtmlTable && below is HtmlTable)
						return 0;

					// generic
					return Style.GetFont(below).Height * 2 / 3;
				}
			}

			// use standard child spacing (div/p)
			if (Style != null)
			{
				// Gap is the styled child spacing minus the font height, e.g. 20 - 16 = 4; a small
				// spacing can give a negative value.
				Size childSpacing = Style.ChildSpacing;
				if (childSpacing.Height > 0)
					return Style.ChildSpacing.Height - Style.GetFont(this).Height;
			}

			// no margins
			return 0;
		}

		protected override void AddTextElement(Style s, string text)
		{
			// Offset 0 uses the ordinary TextElement.
			if (_currentBaseLineOffset == 0)
			{
				Children.Add(new TextElement(s, text));
			}
			else
			{
				Children.Add(new BaseLineTextElement(s, text, _currentBaseLineOffset));
			}
		}

		// graphics metafile comments to enable PDF rendering
		public override void RenderChildren(Graphics g, Rectangle r)
		{
			// start new page
			if (Style != null)
			{
				// Page-break flags emit a marker comment over the whole area before and after the
				// children.
				if ((Style.Flags & (int)Style.DisplayFlags.PageBreakBefore) != 0)
					AddGdiComment(g, r, "%PDFPageBreak");
			}


			// default rendering
			base.RenderChildren(g, r);

			// enable anchors and hyperlinks
			if (HasChildren)
			{
				// Holds the link for the current run: a starting HyperlinkElement with an HRef or
				// Name sets it, and any other HyperlinkElement clears it. Every visible sibling in
				// between, hyperlink marker included, gets its own comment over its bounds, moved
				// into the target rectangle's coordinates.
				string action = null;
				foreach (Element e in Children)
				{
					// detect hyperlink elements (wherever they are)
					HyperlinkElement x = e as HyperlinkElement;
					if (x != null)
					{
						action = null;
						if (x.Start)
						{
							if (!String.IsNullOrEmpty(x.HRef))
							{
								action = string.Format("%PDFLink|{0}", x.HRef);
							}
							else if (!String.IsNullOrEmpty(x.Name))
							{
								action = string.Format("%PDFName|{0}", x.Name);
							}
						}
					}

					// add metafile comments
					if (e.Visible && !String.IsNullOrEmpty(action))
					{
						Rectangle rc = e.Bounds;
						rc.Offset(r.Location);
						if (g.IsVisible(rc))
						{
							if (!AddGdiComment(g, rc, action))
							{
								// After a failed write the link is dropped, so later siblings in
								// the same run do not try again.
								action = null;
							}
						}
					}
				}
			}

			// end page
			if (Style != null)
			{
				if ((Style.Flags & (int)Style.DisplayFlags.PageBreakAfter) != 0)
					AddGdiComment(g, r, "%PDFPageBreak");
			}
		}

		/// <summary>
		/// Writes one record: a uint marker, the rectangle as left, top, right and bottom, the
		/// comment's length in characters, then its UTF-16 bytes. Returns false if adding the
		/// metafile comment throws any exception.
		/// </summary>
		private bool AddGdiComment(Graphics g, Rectangle rc, string gdiComment)
		{
			using (MemoryStream st = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(st))
			{
				bw.Write((uint)0x88880001);
				bw.Write(rc.Left);
				bw.Write(rc.Top);
				bw.Write(rc.Right);
				bw.Write(rc.Bottom);
				bw.Write(gdiComment.Length);
				bw.Write(Encoding.Unicode.GetBytes(gdiComment));
				bw.Flush();
				try
				{
					g.AddMetafileComment(st.ToArray());
					return true;
				}
				catch
				{
					return false;
				}
			}
		}

		#endregion

		//------------------------------------------------------
		#region ** implementation

		virtual protected string[] InlineAttributes
		{
			get { return _inlineAtts; }
		}

		virtual protected void ParseOpenTag(HtmlParser parser)
		{
			ParseOpenTag(parser, parser.Tag);
		}
		/// <summary>
		/// Runs in this order: take the horizontal alignment of the nearest ancestor that sets one,
		/// then the tag's HTML attributes, then sheet or style="..." styles, then fixed size and
		/// hit-testing from the result.
		/// </summary>
		void ParseOpenTag(HtmlParser parser, string tag)
		{
			// wire alignment from parent
			for (Element p = Parent; p != null; p = p.Parent)
			{
				if (p.Style != null && p.Style.HorizontalAlignment != Alignment.Default)
				{
					// The style is cloned before changing alignment, so a style object shared with
					// other elements stays unchanged.
					Style = Style != null ? Style.Clone() : Css.CreateNewStyle();
					Style.HorizontalAlignment = p.Style.HorizontalAlignment;
					break;
				}
			}

			// parse inline style attributes defined using attributes on the tag itself
			// (the attributes accepted are listed in InlineAttributes)
			Style = parser.ParseTagInlineStyle(Style, this, InlineAttributes);

			// parse style defined using <style> sheets or tag attribute
			//	style="..."
			Style = parser.ParseTagStyle(Style, this, tag);

			// set absolute width/height
			if (Style != null)
			{
				// Only positive sizes fix the element's size; otherwise it keeps sizing itself.
				if (Style.Width > 0) Width = Style.Width;
				if (Style.Height > 0) Height = Style.Height;
			}

			// cursor and hit-testable
			if (Style != null && Style.Cursor != null)
				HitTestable = true;

			// ignore any whitespace/comments after the tag
			parser.SkipWhitespace();
		}

		#endregion

		//------------------------------------------------------
		#region ** BaseLineTextElement

		// text element shifted relative to the base line
		internal class BaseLineTextElement : TextElement
		{
			private int		_baseLineOffset;

			/// <summary>
			/// Base-line-shifted text for AddTextElement.
			/// </summary>
			public BaseLineTextElement(Style style, string text, int baseLineOffset) : base(style, text)
			{
				_baseLineOffset = baseLineOffset;
			}

			/// <summary>
			/// Reduces the descent by the offset, e.g. descent 4 with offset 3 gives 1.
			/// </summary>
			public override int LineDescent
			{
				get { return base.LineDescent - _baseLineOffset; }
			}
		}

		#endregion
	}
}
