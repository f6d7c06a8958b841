/*
 * Builds and renders block-level HTML elements. CreateDiv maps a tag name to a block subclass.
 * Parse walks the parser's token stream and adds spans, nested blocks and text. ParseOpenTag turns
 * the opening tag's attributes and CSS into a Style. A nested block that may not nest, or an end
 * tag that does not match, stops a block's loop without consuming the token, so an enclosing block
 * handles it. Letter spacing read from CSS is stored per block and can be inherited from the
 * nearest HtmlDiv ancestor; it widens measured text and is applied to the device context only
 * while text is drawn. When GeneratePdfTags is on, rendering also writes metafile comments for
 * headings, page breaks and the bounds of link content.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using C1.Util.Win;

namespace C1.Framework.Html
{
	/// <summary>
	/// An HTML block element.
	/// </summary>
	/// <remarks>
	/// The <see cref="HtmlDiv"/> transcribes HTML div, p, h1-h6 and various other elements.
	/// For example:
	/// <code>
	/// &lt;div id="a" class="b"&gt;The quick red fox jumped over the lazy brown doges.&lt;/div&gt;
	/// </code>
	/// This element produces the following output:
	/// <div style="border:1px solid #CCC;margin:10px;padding:10px"><div id="a" class="b">The quick red fox jumped over the lazy brown doges.</div></div>
	/// </remarks>
	public class HtmlDiv : ParagraphElement
	{
		/// <summary>
		/// Tag names treated as blocks. Several of them, such as h1-h6, center, blockquote, tr, td
		/// and th, have no case of their own in CreateDiv and become HtmlParagraph objects there.
		/// </summary>
		internal static string[] _tags = new string[]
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
			"td",
			"th",
			"form",
			"select",
			"input",
			"textarea"
		};

		/// <summary>
		/// Subclasses may override this list to accept more attributes; ParseOpenTag passes it to
		/// ParseTagInlineStyle.
		/// </summary>
		protected virtual string[] InlineAttributes { get { return _inlineAtts; } } // Attributes recognized for internal styling of our tags.
		private static string[] _inlineAtts = new string[] { "align", "dir" };

		internal static HtmlDiv CreateDiv(string tag, bool generatePdfTags = false)
		{
			HtmlDiv div = null;
			switch (tag)
			{
				case "ol":
				case "ul":
				case "menu":
				case "dir":
					div = new HtmlList();
					break;
				case "p":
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
			// Tags without a case, and a null tag, end up as HtmlParagraph. The given tag is still
			// stored, so Tag and OriginalTag report, for example, "h2" for a paragraph object.
			if (div == null)
				div = new HtmlParagraph();
			div._tag = tag;
			div.GeneratePdfTags = generatePdfTags;
			return div;
		}

		private string _tag;
		private int _currentBaseLineOffset;
		private bool _letterSpacingInherited;
		private int? _letterSpacing;

		/// <summary>
		/// Gets or sets a value that indicates whether to generate GDI+ comments which are used by C1.PdfDocument to generate structured pdf file.
		/// </summary>
		[DefaultValue(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GeneratePdfTags { get; set; }

		public virtual void Parse(HtmlParser parser)
		{
			// StartBlock here and FinishBlock at the end bracket the whole parse, so every exit
			// from the loop falls through to FinishBlock rather than returning.
			parser.StartBlock("div");
			_tag = parser.Tag;
			// A real block start has its attributes parsed and the tag consumed. Raw text or a
			// span start is not consumed; it only receives paragraph style, and the loop below
			// parses it.
			if (parser.IsDivStart)
			{
				ParseOpenTag(parser);
				parser.Read();
			}
			else if (parser.Tag == String.Empty || parser.IsSpanStart) // WebControl produces raw text for body
			{
				ParseOpenTag(parser, "p");
			}
			// owner receives the spans. It switches to a new paragraph once a display:block span
			// is met and stays there for the rest of this block.
			HtmlDiv owner = this;
			NextWrappable = false;
			while (!parser.EndOfFile())
			{
				// NextWrappable accumulates, so any skipped whitespace, or a nested block, marks
				// the next item as a wrap point.
				NextWrappable |= parser.SkipWhitespace();
				if (parser.IsContent || parser.IsSpanStart)
				{
					Style s = null;
					// A named style is passed down as a span copy, except inside table cells, so
					// the span starts from this block's styling.
					if (Style != null && !String.IsNullOrEmpty(Style.Name) && (!(this is HtmlCell)))
						s = Style.SpanClone(Style);
					s = parser.ParseTagStyle(s, this, parser.Tag);
					if (s != null && s.DisplayBlock)
					{
						// start a new paragraph and parent
						HtmlParagraph p = new HtmlParagraph();
						// The new paragraph centers its content vertically and takes the span's
						// style; s is cleared so the span itself does not apply the same style a
						// second time.
						s.VerticalAlignment = Alignment.Center;
						p.Style = s;
						owner.Children.Add(p);
						s = null;
						owner = p;
					}
					HtmlSpan.CreateSpan(parser.Tag, owner, s).Parse(parser);
				}
				else if (parser.IsDivStart)
				{
					// Stops without consuming the tag, so an enclosing block handles it and this
					// block is closed implicitly.
					if (!CanNestDiv(parser.Tag))
					{
						break;
					}
					NextWrappable = true;
					ParseChild(parser);
				}
				else if (parser.IsDivEnd)
				{
					// End-tag text carries one leading character before the name, so "div" matches
					// a four-character tag whose last three letters are div in any case. A
					// matching end tag is consumed; any other end tag stops this block and is left
					// for an ancestor.
					if (parser.Tag.Length == OriginalTag.Length + 1 &&
						String.Compare(parser.Tag, 1, OriginalTag, 0, OriginalTag.Length, true) == 0)
					{
						parser.Read();
						break;
					}
					else
					{
						break;
					}
				}
				else
				{
					// Any other token is skipped.
					parser.Read();
				}
			}
			// Text directly under an h1 has its first letter made upper case. An empty text child
			// is left as it is.
			if (_tag.Equals("h1"))
			{
				foreach (var child in Children)
				{
					if (child is TextElement)
					{
						var tex = (TextElement)child;
						string txt = tex.Text;
						if (!String.IsNullOrEmpty(txt) && (!Char.IsUpper(txt, 0)))
							tex.Text = txt.Substring(0, 1).ToUpper() + txt.Substring(1);
					}
				}
			}
			parser.FinishBlock("div");
		}

		/// <summary>
		/// Returning false makes Parse stop this block before the nested tag, so that tag becomes a
		/// sibling. A dt or dd inside a dt or dd closes the current one, and tr, td and th never
		/// nest under this method.
		/// </summary>
		public virtual bool CanNestDiv(string nestedDivTag)
		{
			if (Tag == "dd" || Tag == "dt")
			{
				// bug 24248 - if inside a dd or dt, don't recursively nest a new dt or dd 
				if (nestedDivTag == "dd" || nestedDivTag == "dt")
					return false;
			}
			if (nestedDivTag == "tr" || nestedDivTag == "td" || nestedDivTag == "th")
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Tag is virtual, so subclasses can report another name; OriginalTag always returns the
		/// name stored at creation or read in Parse.
		/// </summary>
		public virtual string Tag { get { return _tag; } }
		public string OriginalTag { get { return _tag; } }

		/// <summary>
		/// Creates the block for the current tag, lets it choose its container through Nesting, and
		/// parses it there. A container other than this that has no style yet first gets its own
		/// tag's style, parsed from the current opening tag.
		/// </summary>
		public void ParseChild(HtmlParser parser)
		{
			HtmlDiv child = CreateDiv(parser.Tag, GeneratePdfTags);
			HtmlDiv nesting = child.Nesting(this);
			if (!ReferenceEquals(nesting, this) && nesting.Style == null)
				nesting.ParseOpenTag(parser, nesting.OriginalTag);
			nesting.Children.Add(child);
			child.Parse(parser);
		}

		// Pseudo-super and sub scripting..
		public int CurrentBaseLineOffset
		{
			get { return _currentBaseLineOffset; }
			set { _currentBaseLineOffset = value; }
		}

		/// <summary>
		/// By default the container is the parent itself. An override can return another block, and
		/// ParseChild then parses styling for that block.
		/// </summary>
		public virtual HtmlDiv Nesting(HtmlDiv parent)
		{
			return parent;
		}

		protected virtual void ParseOpenTag(HtmlParser parser)
		{
			ParseOpenTag(parser, parser.Tag);
		}

		private void ParseOpenTag(HtmlParser parser, string tag)
		{
			Style s = Style;
			Hashtable atts;
			// inherit the horizontal alignment of the nearest aligned ancestor
			for (Element e = Parent; e != null; e = e.Parent)
			{
				if (e.Style != null && e.Style.HorizontalAlignment != default(Alignment))
				{
					// Cloning leaves the shared style unchanged. Only the first ancestor with a
					// non-default alignment is used, and then the search stops.
					s = s != null ? s.Clone() : Css.CreateNewStyle();
					s.HorizontalAlignment = e.Style.HorizontalAlignment;
					break;
				}
			}
			// Inline attributes such as align are applied first and the tag's CSS second. atts
			// carries the parsed attributes on to UpdateLetterSpacing.
			s = parser.ParseTagInlineStyle(s, this, InlineAttributes);
			s = parser.ParseTagStyle(s, this, tag, out atts);
			UpdateLetterSpacing(atts);
			if (s != null)
			{
				// Only positive sizes are copied, so a zero or negative width or height leaves the
				// element's own size in place.
				if (s.Width > 0)
				{
					Width = s.Width;
				}
				if (s.Height > 0)
				{
					Height = s.Height;
				}
				if (s.Cursor != null)
				{
					// A CSS cursor makes the block respond to hit tests.
					HitTestable = true;
				}
				if (s.EnforceRtl)
				{
					RightToLeft = s.RightToLeft;
				}
			}
			Style = s;
			parser.SkipWhitespace();
		}

		/// <summary>
		/// Together with BreakBeforeRtl and BreakAfter, this keeps each nested block on lines of
		/// its own in both text directions.
		/// </summary>
		protected override bool BreakBefore(Element e, int lineEnd, int width)
		{
			// other paragraph tags, new line for nicer nesting behaviour
			if (e is ParagraphElement)
			{
				return true;
			}
			return base.BreakBefore(e, lineEnd, width);
		}

		protected override bool BreakBeforeRtl(Element e, int lineStart, int start)
		{
			// other paragraph tags, new line for nicer nesting behaviour
			if (e is ParagraphElement)
			{
				return true;
			}
			return base.BreakBeforeRtl(e, lineStart, start);
		}

		protected override bool BreakAfter(Element e)
		{
			// break before other paragragh tags, new line for nicer nesting behaviour
			if (e is ParagraphElement)
			{
				// create new paragraph
				return true;
			}
			return base.BreakAfter(e);
		}

		/// <summary>
		/// Works out the spacing between two stacked children when at least one is a block, and
		/// margins take precedence. With a bottom margin of 12 and a top margin of 24, the result
		/// is -12, which is minus the smaller margin. Without margins, list neighbours get 0. A p
		/// on either side gets two thirds of the lower element's font height, so an 18 px font
		/// gives 12. Other blocks get 0.
		/// </summary>
		protected override int GetExtraSpacing(Element above, Element below)
		{
			if (above != null && below != null)
			{
				HtmlDiv aboveDiv = above as HtmlDiv;
				HtmlDiv belowDiv = below as HtmlDiv;
				if ((aboveDiv != null) || (belowDiv != null))
				{
					int aboveMargin = above.RenderStyle.Margins.Bottom;
					int belowMargin = below.RenderStyle.Margins.Top;
					if (aboveMargin > 0 || belowMargin > 0)
					{
						// bug 13742, there may be margin set by style,
						// although only 12px in current line, now enlarge it to be 24px
						return -Math.Min(aboveMargin, belowMargin);
					}
					bool aboveList = above is HtmlListItem || above.Parent is HtmlListItem;
					bool belowList = below is HtmlListItem || below.Parent is HtmlListItem;
					// bug 13742, we need not increase space if there is listitem when the div is div or list
					if ((aboveList && belowList) || (aboveList && below is HtmlList) || (belowList && above is HtmlList))
					{
						return 0;
					}
					if ((aboveDiv != null && aboveDiv.Tag == "p") ||
						(belowDiv != null && belowDiv.Tag == "p"))
					{
						return GetFont(below).Height * 2 / 3;
					}
					else
					{
						return 0;
					}
				}
			}
			// Without a pair of stacked children, a positive ChildSpacing height sets the gap
			// relative to this block's font: ChildSpacing 20 with a 16 px font gives 4.
			if (Style != null)
			{
				if (Style.ChildSpacing.Height > 0)
				{
					return Style.ChildSpacing.Height - GetFont(this).Height;
				}
			}
			return 0;
		}

		/// <summary>
		/// Text inside sub or sup, where the offset is non-zero, becomes a BaseLineTextElement,
		/// which is never wrappable whatever the wrappable argument says.
		/// </summary>
		protected override void AddTextElement(Style s, string text, bool wrappable)
		{
			if (_currentBaseLineOffset == 0)
			{
				Children.Add(new ItemHtmlTextElement(this, s, text, wrappable));
			}
			else
			{
				Children.Add(new BaseLineTextElement(this, s, text, _currentBaseLineOffset));
			}
		}

		/// <summary>
		/// Shifts a text run by changing its reported line descent: a base descent of 5 with offset
		/// 4 reports 1, and with offset -4 reports 9.
		/// </summary>
		internal class BaseLineTextElement : ItemHtmlTextElement
		{
			private int _baseLineOffset;

			public BaseLineTextElement(HtmlDiv owner, Style style, string text, int baseLineOffset)
				: base(owner, style, text, false)
			{
				_baseLineOffset = baseLineOffset;
			}

			public override int LineDescent
			{
				get
				{
					return base.LineDescent - _baseLineOffset;
				}
			}
		}

		/// <summary>
		/// When the spacing is inherited and the element is dirty, the value is pulled from the
		/// nearest HtmlDiv ancestor, whose own getter may inherit in turn. The result is cached in
		/// _letterSpacing for later reads.
		/// </summary>
		internal int? LetterSpacing
		{
			get
			{
				if (_letterSpacingInherited && IsDirty)
				{
					var parent = GetParentOfType(typeof(HtmlDiv)) as HtmlDiv;
					if (parent != null)
					{
						_letterSpacing = parent.LetterSpacing;
					}
				}
				return _letterSpacing;
			}
			private set
			{
				_letterSpacing = value;
			}
		}

		/// <summary>
		/// Clears the spacing, then sets it from the letter-spacing attribute. A missing attribute
		/// leaves null, a key with a null value marks the spacing as inherited, and any other value
		/// must be a boxed int.
		/// </summary>
		private void UpdateLetterSpacing(Hashtable atts)
		{
			LetterSpacing = null;

			if (atts == null || !atts.ContainsKey(Css.StyleAttribute.LetterSpacing))
			{
				return;
			}

			var value = atts[Css.StyleAttribute.LetterSpacing];
			if (value == null)
			{
				_letterSpacingInherited = true;
				return;
			}

			LetterSpacing = (int)value;
		}

		#region custom-text-element

		/// <summary>
		/// Row text created for this block measures and draws with this block's letter spacing.
		/// </summary>
		internal override RowTextElement CreateRowTextElement(Style style, string text)
		{
			return new RowHtmlTextElement(this, style, text);
		}

		internal static class LetterSpacingHelper
		{
			/// <summary>
			/// The returned object keeps the spacing applied to the device context until it is
			/// disposed, so callers wrap their drawing in a using block.
			/// </summary>
			public static IDisposable CreateInitializer(Graphics g, string text, int? spacing, bool rtl, ref Rectangle bounds)
			{
				return new RenderInitializer(g, text, spacing, rtl, ref bounds);
			}

			/// <summary>
			/// Widens measured bounds by one spacing between each pair of characters: "abc" with
			/// spacing 2 adds 4 px, and spacing -2 removes 4. An element that is not its parent's
			/// last child gets one more spacing on its trailing side, which is the left side in
			/// right-to-left text.
			/// </summary>
			public static Rectangle Inflate(Rectangle baseBounds, TextElement element, int? letterSpacing)
			{
				// show bounds always increased in one spacing value, bounds shoud be decreased for negative spacing value.
				Rectangle result = baseBounds;

				if (letterSpacing != null && letterSpacing.Value != 0)
				{
					string strValue = element.GetValue() as string;
					if (!string.IsNullOrEmpty(strValue))
					{
						int spacing = letterSpacing.Value;
						Size bSize = result.Size;
						bSize.Width += ((strValue.Length - 1) * spacing);
						result.Size = bSize;

						// bug 10993: inflate inside div ignore last non-empty element
						if (element.Parent != null && element.Parent.Children.IndexOf(element) != element.Parent.Children.Count - 1)
						{
							var thickness = new Thickness(0, 0, spacing, 0);
							return element.RightToLeft
								? thickness.InflateRtl(result)
								: thickness.Inflate(result);
						}
					}
				}

				return result;
			}

			private class RenderInitializer : IDisposable
			{
				private int _oldSpacing;
				private bool _isActive;
				private Graphics _graphics;

				public RenderInitializer(Graphics g, string text, int? spacing, bool rtl, ref Rectangle bounds)
				{
					// With no Graphics, no spacing or fewer than two characters, the initializer
					// stays inactive and Dispose does nothing.
					if (g == null || !spacing.HasValue || string.IsNullOrEmpty(text) || text.Length < 2)
					{
						return;
					}

					var value = spacing.Value;
					var hdc = IntPtr.Zero;
					try
					{
						// The HDC is released in finally on every path, because the Graphics
						// cannot draw while the HDC is held. Only the Graphics is kept, and
						// Dispose takes a new HDC.
						hdc = g.GetHdc();
						if (hdc == IntPtr.Zero)
						{
							return;
						}

						this._oldSpacing = Win32.GetTextCharacterExtra(hdc);
						// The spacing already set is the same, so there is nothing to restore and
						// the initializer stays inactive.
						if (value == this._oldSpacing)
						{
							this.Reset();
							return;
						}

						Win32.SetTextCharacterExtra(hdc, value);
						this._graphics = g;
						this._isActive = true;
					}
					catch (Exception)
					{
						// Any failure leaves the initializer inactive, so Dispose restores
						// nothing.
						this.Reset();
					}
					finally
					{
						if (hdc != IntPtr.Zero)
						{
							g.ReleaseHdc(hdc);
						}
					}

					// negative letter-spacing
					if (this._isActive && value < 0)
					{
						// Negative spacing draws glyphs closer, so the bounds passed back by ref
						// are widened by the total: "abcd" at -2 gives 3 * 2 = 6 px.
						var width = (text.Length - 1) * -value;
						var thickness = new Thickness(0, 0, width, 0);

						bounds = rtl
							? thickness.InflateRtl(bounds)
							: thickness.Inflate(bounds);
					}
				}

				/// <summary>
				/// Restores the spacing read in the constructor, then resets, so a second Dispose
				/// does nothing.
				/// </summary>
				public void Dispose()
				{
					if (this._isActive)
					{
						var hdc = IntPtr.Zero;
						try
						{
							hdc = this._graphics.GetHdc();
							if (hdc != IntPtr.Zero)
							{
								Win32.SetTextCharacterExtra(hdc, this._oldSpacing);
							}
						}
						finally
						{
							if (hdc != IntPtr.Zero)
							{
								this._graphics.ReleaseHdc(hdc);
							}
							this.Reset();
						}
					}
				}

				private void Reset()
				{
					this._oldSpacing = 0;
					this._graphics = null;
					this._isActive = false;
				}
			}
		}

		internal class ItemHtmlTextElement : ParagraphElement.ItemTextElement
		{
			private HtmlDiv _owner;

			public ItemHtmlTextElement(HtmlDiv owner, Style style, string text, bool wrappable)
				: base(style, text, wrappable)
			{
				this._owner = owner;
			}

			internal override Rectangle MeasureContent(Graphics g)
			{
				// Measured bounds include the owner's letter spacing, so layout matches what
				// DrawText draws.
				return HtmlDiv.LetterSpacingHelper.Inflate(base.MeasureContent(g), this, this._owner.LetterSpacing);
			}

			internal override void DrawText(Graphics g, string text, Font font, Rectangle r, Style s, DynamicStyle ds)
			{
				// The using block restores the previous spacing after drawing, even if drawing
				// throws; r may be widened for negative spacing.
				using (HtmlDiv.LetterSpacingHelper.CreateInitializer(g, text, this._owner.LetterSpacing, this.RightToLeft, ref r))
				{
					base.DrawText(g, text, font, r, s, ds);
				}
			}
		}

		private class RowHtmlTextElement : ParagraphElement.RowTextElement
		{
			private HtmlDiv _owner;

			public RowHtmlTextElement(HtmlDiv owner, Style style, string text)
				: base(style, text)
			{
				this._owner = owner;
			}

			#region overrides

			public override void Layout(Graphics g)
			{
				// Only dirty elements are measured. With AutoWidth the width limit is -1,
				// otherwise it is the current content width; the size then grows by style padding
				// and then by letter spacing. The dirty flag is cleared even without AutoSize.
				if (this.IsDirty)
				{
					if (this.AutoSize)
					{
						Style style = RenderStyle;
						Rectangle r = ContentBounds;
						r.Size = Measure(style, g, GetValue(), AutoWidth ? -1 : r.Width);
						r = style.Inflate(r);
						r = HtmlDiv.LetterSpacingHelper.Inflate(r, this, this._owner.LetterSpacing);
						SetSize(r.Size);
					}
					SetDirty(false);
				}
			}

			internal override void DrawText(Graphics g, string text, Font font, Rectangle r, Style s, DynamicStyle ds)
			{
				using (HtmlDiv.LetterSpacingHelper.CreateInitializer(g, text, this._owner.LetterSpacing, this.RightToLeft, ref r))
				{
					base.DrawText(g, text, font, r, s, ds);
				}
			}

			#endregion
		}
		#endregion

		#region pdf-tag-grenerate

		public override void Render(Graphics g, Rectangle r)
		{
			base.Render(g, r);

			// Any tag that begins with h or H followed by a digit qualifies. For "h3" containing
			// "Intro ", the comment is "%PDFHdr|3|Intro". Only direct ItemTextElement children
			// contribute text.
			if (GeneratePdfTags && OriginalTag != null && OriginalTag.Length > 1
				&& char.ToLower(OriginalTag[0]) == 'h' && char.IsDigit(OriginalTag[1]))
			{
				var level = OriginalTag[1] - '0';
				var text = string.Empty;
				foreach (var child in Children)
				{
					var cld = child as ItemTextElement;
					if (cld != null)
					{
						text += cld.Text;
					}
				}
				var pdfHdr = string.Format("%PDFHdr|{0}|{1}", level, text.Trim());
				AddGdiComment(g, r, pdfHdr);
			}
		}

		/// <summary>
		/// Page-break comments come before and after the rendered children, depending on the
		/// style's flags. Link comments are added after the children are drawn, and nothing extra
		/// is written when GeneratePdfTags is off.
		/// </summary>
		public override void RenderChildren(Graphics g, Rectangle r)
		{
			if (GeneratePdfTags && Style != null && (Style.Flags & StyleFlags.PageBreakBefore) != 0)
				AddGdiComment(g, r, "%PDFPageBreak");

			base.RenderChildren(g, r);

			if (!GeneratePdfTags)
			{
				return;
			}

			// rendering: recursively search and render all children elements
			if (HasChildren)
			{
				AddGdiComments(g, r.Location, Children);
			}

			if (Style != null && (Style.Flags & StyleFlags.PageBreakAfter) != 0)
				AddGdiComment(g, r, "%PDFPageBreak");
		}

		/// <summary>
		/// Walks the tree depth first, handling an element's children before the element itself. A
		/// start HyperlinkElement with an href or a name sets pdfComment. That comment is then
		/// written with the bounds of each following visible sibling until the next
		/// HyperlinkElement, such as the end marker, clears it. Each level of recursion has its own
		/// pdfComment.
		/// </summary>
		private void AddGdiComments(Graphics g, Point location, ElementList children)
		{
			string pdfComment = null;
			foreach (Element child in children)
			{
				if (child == null) {
					continue;
				}

				if (child.HasChildren)
				{
					AddGdiComments(g, location, child.Children);
				}

				var link = child as HyperlinkElement;
				if (link != null)
				{
					pdfComment = null;
					if (link.Start)
					{
						if (!string.IsNullOrEmpty(link.HRef))
						{
							// a HRef dictionary pair.
							pdfComment = string.Format("%PDFLink|{0}", link.HRef);
						}
						else if (!string.IsNullOrEmpty(link.Name))
						{
							// a Name label.
							pdfComment = string.Format("%PDFName|{0}", link.Name);
						}
					}
				}

				if (child.Visible && !string.IsNullOrEmpty(pdfComment))
				{
					// Bounds are moved by the given location and by the parent's location before
					// the visibility test.
					var rc = child.Bounds;
					rc.Offset(location);
					if (child.Parent != null)
					{
						rc.Offset(child.Parent.Location);
					}

					if (g.IsVisible(rc))
					{
						// add a gdiComment to the record link only if the child is visible.
						var result = AddGdiComment(g, rc, pdfComment);
						// A failed write clears the comment, so the rest of this run of siblings
						// is skipped.
						if (!result)
						{
							pdfComment = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Record layout is a fixed uint constant, the rectangle as four ints (left, top, right,
		/// bottom), the comment length in characters, and then the comment as UTF-16 bytes. Returns
		/// false instead of throwing when AddMetafileComment fails.
		/// </summary>
		private bool AddGdiComment(Graphics g, Rectangle rc, string gdiComment)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(ms))
				{
					writer.Write(0x88880001u);
					writer.Write(rc.Left);
					writer.Write(rc.Top);
					writer.Write(rc.Right);
					writer.Write(rc.Bottom);
					writer.Write(gdiComment.Length);
					writer.Write(System.Text.Encoding.Unicode.GetBytes(gdiComment));
					writer.Flush();
					try
					{
						g.AddMetafileComment(ms.ToArray());
						return true;
					}
					catch
					{
						return false;
					}
				}
			}
		}
		#endregion
	}
}
