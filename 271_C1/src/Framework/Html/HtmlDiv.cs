using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework.Html
{
	/// <summary>
	/// Implements a rendering object for DIV elements.
	/// </summary>
	public class HtmlDiv : ParagraphElement
	{
		// the tags that HtmlDiv elements should catch
		internal static string[] _tags = { 
			"div", "p",
			"h1", "h2", "h3", "h4", "h5", "h6",
			"center", "pre", "blockquote",
			"ol", "ul", "menu", "dir", "li",
			"dl", "dt", "dd",
			"table", "tr", "td", "th",
			"form", "select", "input", "textarea" };

		// attributes that should be inherited from the parent tag
		private static string[] _inlineAtts = new string[]{ "align", "dir" };

		// friend functions

		/// <summary>
		/// Factory method for HtmlDiv objects.
		/// </summary>
		/// <param name="tag">HTML tag.</param>
		/// <param name="generatePdfTags">Generate special codes to help with PDF export.</param>
		/// <returns>An HtmlDiv object.</returns>
		internal static HtmlDiv CreateDiv(string tag, bool generatePdfTags = false)
		{
			HtmlDiv div = null;

			// Unrecognized tags fall through every case and get an HtmlParagraph below, so the
			// factory never returns null.
			switch (tag)
			{
				case "ol":
				case "ul":
				case "menu":
				case "dir":
					div = new HtmlList();
					break;
				case "p":
				// An empty tag means bare text content, which is wrapped in a paragraph.
				case "":
					div = new HtmlParagraph();
					break;
				case "pre":
					div = new HtmlRawParagraph();
					break;
				case "li":
					div = new HtmlListItem();
					break;
				case "table":
					div = new HtmlTable();
					break;
				case "div":
				case "dl":
				case "dt":
				case "dd":
					div = new HtmlDiv();
					break;
				case "form":
					div = new HtmlForm();
					break;
				case "input":
					div = new HtmlInput();
					break;
				case "select":
					div = new HtmlSelect();
					break;
				case "textarea":
					div = new HtmlTextArea();
					break;
			}

			if (div == null)
			{
				div = new HtmlParagraph();
			}

			// Tag and PDF flag are set after construction so every subclass gets them the same
			// way, including the fallback paragraph.
			div._tag = tag;
			div.GeneratePdfTags = generatePdfTags;

			return div;
		}

		// private storage

		private string _tag;
		private int _currentBaseLineOffset;

		/// <summary>
		/// Gets or sets whether to generate special GDI comments to help
		/// with PDF export.
		/// </summary>
		[DefaultValue(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool GeneratePdfTags { get; set; }

		/// <summary>
		/// Parses the body of the DIV element.
		/// </summary>
		/// <param name="parser">Html parser.</param>
		public virtual void Parse(HtmlParser parser)
		{
			// Must be paired with the FinishBlock call at the end of Parse, so no early return may
			// skip it.
			parser.StartBlock("div");
			_tag = parser.Tag;

			// parse opening tag
			if (parser.IsDivStart)
			{
				ParseOpenTag(parser);
				parser.Read();
			}
			else if (parser.Tag == String.Empty || parser.IsSpanStart)
			{
				// Text or a span with no enclosing block is styled as if it were inside a "p".
				ParseOpenTag(parser, "p");
			}

			// parse body
			HtmlDiv currentDiv = this;
			NextWrappable = false;

			while (!parser.EndOfFile())
			{
				// Whitespace skipped before an element makes the next element wrappable; the flag
				// is OR-ed so a skip on an earlier pass is not lost.
				NextWrappable |= parser.SkipWhitespace();

				if (parser.IsContent || parser.IsSpanStart)
				{
					// build and parse span
					Style style = null;

					// copy style from parent, don't allow parent padding/margins
					if (Style != null
						&& !String.IsNullOrEmpty(Style.Name)
						&& !(this is HtmlCell))
					{
						// SpanClone keeps only span-level formatting, so a named parent style is
						// inherited without its padding or margins; cells never pass their style
						// down.
						style = C1.Framework.Style.SpanClone(Style);
					}

					style = parser.ParseTagStyle(style, this, parser.Tag);

					// handle display:block 
					if (style != null && style.DisplayBlock)
					{
						// A span styled display:block becomes a new paragraph, and the rest of the
						// body is added to that paragraph instead of this div.
						HtmlParagraph p = new HtmlParagraph();
						style.VerticalAlignment = Alignment.Center;
						p.Style = style;
						currentDiv.Children.Add(p);
						// The block style now belongs to the paragraph, so the span inside it
						// starts with no style of its own.
						style = null;
						currentDiv = p;
					}

					// create span and parse it
					HtmlSpan span = HtmlSpan.CreateSpan(parser.Tag, currentDiv, style);
					span.Parse(parser);
				}
				else if (parser.IsDivStart)
				{
					// start of nested DIV
					if (!CanNestDiv(parser.Tag))
					{
						// A div that cannot nest here is left unread so an enclosing div can parse
						// it; this div ends at that point.
						break;
					}
					NextWrappable = true;
					ParseChild(parser);
				}
				else if (parser.IsDivEnd)
				{
					// The closing tag text begins with '/', so the comparison starts at index 1
					// and ignores case. Only a matching end tag is consumed; any other end tag is
					// left for an outer div, but this div still stops.
					if (parser.Tag.Length == this.OriginalTag.Length + 1 &&
						String.Compare(parser.Tag, 1,
						this.OriginalTag, 0, this.OriginalTag.Length, true) == 0)
					{
						parser.Read();
					}
					break;
				}
				else
				{
					parser.Read();
				}
			}

			// Text inside h1 has its first character upper-cased. An empty Text is skipped,
			// because Char.IsUpper(s, 0) needs at least one character.
			if (_tag.Equals("h1"))
			{
				foreach (object obj in this.Children)
				{
					if (obj is TextElement)
					{
						string s = ((TextElement)obj).Text;
						if (s.Length > 0 && !Char.IsUpper(s, 0))
							((TextElement)obj).Text = s.Substring(0, 1).ToUpper() + s.Substring(1);
					}
				}
			}

			parser.FinishBlock("div");
		}

		/// <summary>
		/// Determines whether this div can nest a div with the given tag.
		/// </summary>
		/// <param name="nestedDivTag"></param>
		public virtual bool CanNestDiv(string nestedDivTag)
		{
			// A dd or dt cannot hold another dd or dt directly, so the open item closes and the
			// sibling is parsed by the parent.
			if (this.Tag == "dd" || this.Tag == "dt")
			{
				if (nestedDivTag == "dd" || nestedDivTag == "dt")
					return false;
			}

			// patch fix
			if (nestedDivTag == "tr" || nestedDivTag == "td" || nestedDivTag == "th")
				return false;

			return true;
		}

		/// <summary>
		/// Gets the tag of the element.
		/// </summary>
		public virtual string Tag
		{
			get { return _tag; }
		}

		/// <summary>
		/// This is so that before analysis of div, we can keep what type of list it was.
		/// </summary>
		public string OriginalTag
		{
			get { return _tag; }
		}

		/// <summary>
		/// Parses a nested DIV element.
		/// </summary>
		/// <param name="parser"></param>
		public void ParseChild(HtmlParser parser)
		{
			HtmlDiv div = CreateDiv(parser.Tag, this.GeneratePdfTags);
			// Nesting can choose a different parent. The open tag is parsed only for a redirected
			// parent that has no style yet.
			HtmlDiv destDiv = div.Nesting(this);

			if (destDiv != this && destDiv.Style == null)
				destDiv.ParseOpenTag(parser, destDiv.OriginalTag);

			destDiv.Children.Add(div);
			div.Parse(parser);
		}

		/// <summary>
		/// Determines the parenting of newly created divs. If this returns itself, then the div simply nests as the child of the current.
		/// Returning otherwise allows the newly created div to nest elsewhere - like "Fixing" the parent of something like a "dd" to "dl".
		/// </summary>
		public virtual HtmlDiv Nesting(HtmlDiv parent)
		{
			return parent;
		}

		/// <summary>
		/// Gets or sets current vertical offset for text elements.
		/// This is used for sub and sup elements.
		/// </summary>
		public int CurrentBaseLineOffset
		{
			get { return _currentBaseLineOffset; }
			set { _currentBaseLineOffset = value; }
		}

		// tools

		/// <summary>
		/// Forces line breaks before and after other DIV elements.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="lineEnd"></param>
		protected override bool BreakBefore(Element e, int lineEnd, int width)
		{
			// Paragraph elements always sit on their own line, whether the layout runs
			// left-to-right or right-to-left.
			if (e is ParagraphElement)
				return true;

			return base.BreakBefore(e, lineEnd, width);
		}

		/// <summary>
		/// Forces line breaks before and after other DIV elements.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="lineStart"></param>
		protected override bool BreakBeforeRtl(Element e, int lineStart, int start)
		{
			if (e is ParagraphElement)
				return true;

			return base.BreakBeforeRtl(e, lineStart, start);
		}

		/// <summary>
		/// Forces line breaks before and after other DIV elements.
		/// </summary>
		/// <param name="e"></param>
		protected override bool BreakAfter(Element e)
		{
			if (e is ParagraphElement)
				return true;

			return base.BreakAfter(e);
		}

		/// <summary>
		/// Calculates text spacing above and below DIV elements.
		/// </summary>
		/// <param name="above"></param>
		/// <param name="below"></param>
		protected override int GetExtraSpacing(Element above, Element below)
		{
			if (above != null && below != null)
			{
				HtmlDiv da = above as HtmlDiv;
				HtmlDiv db = below as HtmlDiv;

				if (da != null || db != null)
				{
					int topAbove = above.RenderStyle.Margins.Bottom;
					int bottomBelow = below.RenderStyle.Margins.Top;

					// Margins collapse between blocks. The negative of the smaller margin is
					// returned, so only the larger one is applied; for example, 10 and 6 give -6,
					// for a 10-pixel gap.
					if (topAbove > 0 || bottomBelow > 0)
						return -Math.Min(topAbove, bottomBelow);

					// Adjacent list items, and a list item followed by a list, get no extra
					// spacing.
					if (above is HtmlListItem || above.Parent is HtmlListItem)
					{
						if (below is HtmlListItem || below.Parent is HtmlListItem)
							return 0;

						if (below is HtmlList)
							return 0;
					}

					if (below is HtmlListItem || below.Parent is HtmlListItem)
					{
						if (above is HtmlListItem || above.Parent is HtmlListItem)
							return 0;

						if (above is HtmlList)
							return 0;
					}

					if ((da != null && da.Tag == "p") || (db != null && db.Tag == "p"))
					{
						// A paragraph next to another block gets two thirds of a line, measured by
						// the lower element's font: a 15-pixel font gives 10.
						return GetFont(below).Height * 2 / 3;
					}

					return 0;
				}
			}

			if (this.Style != null)
			{
				if (this.Style.ChildSpacing.Height > 0)
					return this.Style.ChildSpacing.Height - GetFont(this).Height;
			}

			return 0;
		}

		/// <summary>
		/// Adds a new text element and sets baseline offset.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="text"></param>
		/// <param name="wrappable"></param>
		protected override void AddTextElement(Style s, string text, bool wrappable)
		{
			// Text inside sub or sup gets a non-zero offset and becomes a BaseLineTextElement that
			// shifts the text vertically.
			if (_currentBaseLineOffset == 0)
				base.AddTextElement(s, text, wrappable);
			else
				Children.Add(new BaseLineTextElement(s, text, _currentBaseLineOffset));
		}

		/// <summary>
		/// Renders the element and sets HTML comment for PDF export of headings.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		public override void Render(Graphics g, Rectangle r)
		{
			base.Render(g, r);

			// Only tags of the form "h" plus a digit (h1 to h6) emit a heading marker; the digit
			// becomes the outline level.
			if (GeneratePdfTags && OriginalTag != null && OriginalTag.Length > 1 && (Char.ToLower(OriginalTag[0]) == 'h' && Char.IsDigit(OriginalTag[1])))	//for PDF_Headers
			{
				int h = OriginalTag[1] - '0';
				string text = String.Empty;
				foreach (Element e in Children)
				{
					if (e is ItemTextElement)
						text += ((ItemTextElement)e).Text;
				}
				string pdfHeaderComment = String.Format("%PDFHdr|{0}|{1}", h, text.Trim());
				AddGdiComment(g, r, pdfHeaderComment);
			}
		}

		/// <summary>
		/// Sets HTML comments for links, bookmarks and page breaks to help with PDF export.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		public override void RenderChildren(Graphics g, Rectangle r)
		{
			// The page-break-before marker is written before the children render and
			// page-break-after after them, so the export sees them in document order.
			if (GeneratePdfTags && this.Style != null && ((this.Style.Flags & StyleFlags.PageBreakBefore) != 0))
				AddGdiComment(g, r, "%PDFPageBreak");

			base.RenderChildren(g, r);

			if (!GeneratePdfTags)
				return;

			if (HasChildren)
				AddGdiComments(g, r.Location, Children);

			if (this.Style != null && ((this.Style.Flags & StyleFlags.PageBreakAfter) != 0))
				AddGdiComment(g, r, "%PDFPageBreak");
		}
		/// <summary>
		/// Walks the element tree depth-first, writing link and anchor markers at each link start
		/// element's on-screen rectangle.
		/// </summary>
		void AddGdiComments(Graphics g, Point location, ElementList children)
		{
			string gdiComment = null;

			foreach (Element e in children)
			{
				if (e != null)
				{
					if (e.HasChildren == true)
						AddGdiComments(g, location, e.Children);

					HyperlinkElement linkElement = e as HyperlinkElement;
					if (linkElement != null)
					{
						// The comment is reset only at hyperlink elements. The last one built
						// carries over to later visible siblings until the next hyperlink or a
						// failed write, so the marker extends across the link's content.
						gdiComment = null;
						if (linkElement.Start)
						{
							// HRef takes priority; Name is used only when there is no HRef, to
							// mark an anchor.
							if (!string.IsNullOrEmpty(linkElement.HRef))
							{
								gdiComment = string.Format("%PDFLink|{0}", linkElement.HRef);
							}
							else if (!string.IsNullOrEmpty(linkElement.Name))
							{
								gdiComment = string.Format("%PDFName|{0}", linkElement.Name);
							}
						}
					}

					if (e.Visible && !String.IsNullOrEmpty(gdiComment))
					{
						Rectangle rc = e.Bounds;
						rc.Offset(location);
                        if (e.Parent != null)
                        {
                            rc.Offset(e.Parent.Location);
                        }

						// Elements outside the visible clip area are skipped.
						if (g.IsVisible(rc))
						{
							if (!AddGdiComment(g, rc, gdiComment))
							{
								gdiComment = null;
							}
						}
					}
				}
			}
		}
		bool AddGdiComment(Graphics g, Rectangle rc, string gdiComment)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(ms))
				{
					// Record layout: a uint32 marker, the left, top, right and bottom edges as
					// int32, the character count as int32, then the text as UTF-16.
					w.Write((uint)0x88880001);
					w.Write(rc.Left);
					w.Write(rc.Top);
					w.Write(rc.Right);
					w.Write(rc.Bottom);
					w.Write(gdiComment.Length);
					w.Write(System.Text.Encoding.Unicode.GetBytes(gdiComment));
					w.Flush();

					// AddMetafileComment throws when the Graphics is not drawing to a metafile;
					// that case returns false instead of failing the render.
					try
					{
						g.AddMetafileComment(ms.ToArray());
						return true;
					}
					catch
					{
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Inline attributes for this tag.
		/// </summary>
		protected virtual string[] InlineAttributes
		{
			get { return _inlineAtts; }
		}

		/// <summary>
		/// Parses the opening div tag.
		/// </summary>
		/// <param name="parser"></param>
		protected virtual void ParseOpenTag(HtmlParser parser)
		{
			ParseOpenTag(parser, parser.Tag);
		}

		/// <summary>
		/// Parses the opening div tag using the given tag.
		/// </summary>
		/// <param name="parser"></param>
		/// <param name="tag"></param>
		private void ParseOpenTag(HtmlParser parser, string tag)
		{
			// inherit alignment property from parent elements
			Style style = this.Style;
			// Walks up the ancestors and uses the nearest explicit horizontal alignment. The style
			// is cloned first so a shared style object is not changed.
			Element parent = this.Parent;
			
			while (parent != null)
			{
				if (parent.Style != null
				&& parent.Style.HorizontalAlignment != Alignment.DontCare)
				{
					style = (style != null) ? style.Clone() : Css.CreateNewStyle();
					style.HorizontalAlignment = parent.Style.HorizontalAlignment;
					break;
				}
				parent = parent.Parent;
			}

			// parse style
			style = parser.ParseTagInlineStyle(style, this, this.InlineAttributes);
			style = parser.ParseTagStyle(style, this, tag);
			
			// dimensions
			if (style != null)
			{
				if (style.Width > 0)
				{
					Width = style.Width;
				}

				if (style.Height > 0)
				{
					Height = style.Height;
				}

				if (style.Cursor != null)
				{
					HitTestable = true;
				}

				if (style.EnforceRtl)
					RightToLeft = style.RightToLeft;
			}

			Style = style;
			parser.SkipWhitespace();
		}

#region ** classes

		internal class BaseLineTextElement : ParagraphElement.ItemTextElement
		{
			private int _baseLineOffset;

			public BaseLineTextElement(Style style, string text, int baseLineOffset)
				: base(style, text, false)
			{
				_baseLineOffset = baseLineOffset;
			}

			public override int LineDescent
			{
				get
				{
					// Returning a smaller descent moves the text up: +4 for sup raises it, and -4
					// for sub lowers it.
					return base.LineDescent - _baseLineOffset;
				}
			}		
		}

#endregion
	}
}
