using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Framework.Html
{
	#region HtmlDiv

	/// <summary>
	/// Block element for an HTML container tag; it parses its own content into children and lays
	/// out paragraph children on separate lines.
	/// </summary>
	public class HtmlDiv : ParagraphElement
	{
		/// <summary>
		/// Tags the parser treats as block starts. Parse uses entry 0 and entry 1, so "div" and "p"
		/// must keep the first two slots.
		/// </summary>
		internal static string[] BlockTags = { "div", "p", "h1", "h2", "h3", "h4", "h5", "h6", "center", "pre", "blockquote",
													 "ol", "ul", "menu", "dir", "li", "dl", "dt", "dd","table", "tr", "td", "th",
													 "form","select","input","textarea"};

		private static string[] DIVATTRIBUTES = { "align", "dir" };

		#region HtmlDiv fabric

		// Private field
		private string m_tag;
		private int m_currentBaseLineOffset;
		// Whether whitespace was skipped before the current content; set while parsing (also by InlineSpanBuilder).
		internal bool SkippedWhitespace;

		/// <summary>
		/// Maps a tag to its block type. Any tag not listed, including unknown ones, gets a
		/// ParagraphDiv, so the result is never null.
		/// </summary>
		internal static HtmlDiv CreateForTag(string tag, bool generatePdfTags = false)
		{
			HtmlDiv result = null;
			switch (tag)
			{
				case "ol":
				case "ul":
				case "menu":
				case "dir":
					result = new HtmlListDiv();
					break;
				case "p":
				case "":
					result = new ParagraphDiv();
					break;
				case "pre":
					result = new PreformattedParagraphDiv();
					break;
				case "li":
					result = new ListItemDiv();
					break;
				case "table":
					result = new HtmlTable();
					break;
				case "dl":
				case "dt":
				case "dd":
				case "div":
					result = new HtmlDiv();
					break;
				case "form":
					result = new FormDiv();
					break;
				case "input":
					result = new InputElement();
					break;
				case "select":
					result = new HtmlSelectElement();
					break;
				case "textarea":
					result = new TextAreaDiv();
					break;
			}

			if (result == null)
				result = new ParagraphDiv();

			// Set after construction so every subclass records the tag it was created for, even
			// though Parse reads the tag again later.
			result.m_tag = tag;
			result.GeneratePdfTags = generatePdfTags;

			return result;
		}
		#endregion

		#region pdf
        private bool m_generatePdfTags = false;

		/// <summary>
		/// Gets or sets a value indicating whether pdf markup tags are to be generated in the html content.
		/// </summary>
		[DefaultValue(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool GeneratePdfTags
        {
			get
			{
				return m_generatePdfTags;
			}
			set
			{
				m_generatePdfTags = value;
			}
		}
		#endregion pdf

		#region Parser

		/// <summary>
		/// Consumes the parser stream up to this block's end tag, or up to a nested block this
		/// element cannot hold. In the second case the stopping tag is left unread for the parent
		/// to handle.
		/// </summary>
		public virtual void Parse(HtmlParser parser)
		{
			// StartBlock and FinishBlock must stay paired around the whole loop, including early
			// breaks.
			parser.StartBlock(BlockTags[0]);
			m_tag = parser.Tag;

			if (parser.IsDivStart)
			{
				ParseOpenTag(parser);
				parser.Read();
			}
			else if (parser.Tag == string.Empty || parser.IsSpanStart)
				ParseInlineStyle(parser, BlockTags[1]);

			HtmlDiv parent = this;
			SkippedWhitespace = false;
			while (!parser.EndOfFile())
			{
				SkippedWhitespace |= parser.SkipWhitespace();
				if (parser.IsContent || parser.IsSpanStart)
				{
                    // create children
					Style childStyle = null;
					// Clone style from this (div style) to child and assign
                    if (Style != null && !string.IsNullOrEmpty(Style.Name) && !(this is HtmlTableCell))
                    {
						childStyle = Framework.Style.SpanClone(Style);
                    }
					childStyle = parser.ParseTagStyle(childStyle, this);
					// An inline element styled display:block gets its own centred paragraph. All
					// later inline content in this block is added to that paragraph rather than to
					// this element.
					if (childStyle != null && childStyle.DisplayBlock)
					{
						ParagraphDiv par = new ParagraphDiv();
						childStyle.VerticalAlignment = Alignment.Center;
						par.Style = childStyle;
						parent.Children.Add(par);
						childStyle = null;
						parent = par;
					}

					InlineSpanBuilder.CreateForTag(parser.Tag, parent, childStyle).ParseSpanContent(parser);
				}
				else if (parser.IsDivStart)
				{
					// An element that cannot nest here ends this block without being consumed, so
					// an ancestor parses it as a sibling.
					if (!CanNestDiv(parser.Tag))
						break;

					SkippedWhitespace = true;
					ParseChild(parser);
				}
				else if (parser.IsDivEnd)
				{
					// Compares the end tag without its leading character (presumably '/') to this
					// element's tag, ignoring case. Only a matching end tag is consumed; any other
					// end tag stops the loop and is left for an ancestor.
					if (parser.Tag.Length == OriginalTag.Length + 1 &&
						string.Compare(parser.Tag, 1, OriginalTag, 0, OriginalTag.Length, true) == 0)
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
					parser.Read();
				}
			}
			// Capitalises the first letter of each direct text child of an h1. An empty text child
			// is skipped, as index 0 needs one character.
			if (m_tag.Equals("h1"))
			{
				foreach(object o in this.Children)
				{
					if (o is TextElement)
					{
						string s = ((TextElement)o).Text;
						if (s.Length > 0 && !char.IsUpper(s, 0))
						{
							((TextElement)o).Text = s.Substring(0, 1).ToUpper() + s.Substring(1);
						}
					}
				}
			}
			parser.FinishBlock(BlockTags[0]);
		}

		/// <summary>
		/// A dd or dt cannot contain another dd or dt, and table rows or cells never nest inside a
		/// generic block. Either case closes the current block.
		/// </summary>
		public virtual bool CanNestDiv(string nestedDivTag)
		{
			if ((Tag == "dd" || Tag == "dt") && (nestedDivTag == "dd" || nestedDivTag == "dt")
				|| nestedDivTag == "tr" || nestedDivTag == "td" || nestedDivTag == "th")
			{
				return false;
			}
			return true;
		}
		#endregion Parser

		#region Properties

		public virtual string Tag => m_tag;

        public string OriginalTag => m_tag;

        public bool IsPar => this is ParagraphDiv;
		#endregion Properties

		#region Methods

		#region nesting

		/// <summary>
		/// Nesting lets the child pick a different container, such as an implied wrapper. A
		/// container other than this one gets an inline style only if it has none yet.
		/// </summary>
		public void ParseChild(HtmlParser parser)
		{
			HtmlDiv child = CreateForTag(parser.Tag, GeneratePdfTags);
			HtmlDiv nested = child.Nesting(this);
			if (!object.ReferenceEquals(nested, this) && nested.Style == null)
				nested.ParseInlineStyle(parser, nested.OriginalTag);
			nested.Children.Add(child);
			child.Parse(parser);
		}

		public virtual HtmlDiv Nesting(HtmlDiv parent)
		{
			return parent;
		}
		#endregion nesting

		#region baseline offset

		public int CurrentBaseLineOffset
		{
			get
			{
				return m_currentBaseLineOffset;
			}
			set
			{
				m_currentBaseLineOffset = value;
			}
		}
		#endregion baseline offset

		#region Layout

		#region breaks

		/// <summary>
		/// Any paragraph-level child always starts on a new line and ends its line, whatever the
		/// available width.
		/// </summary>
		protected override bool BreakBefore(Element e, int lineEnd, int width)
		{
			if (e is ParagraphElement)
				return true;
			return base.BreakBefore(e, lineEnd, width);
		}

		protected override bool BreakBeforeRtl(Element e, int lineStart, int start)
		{
			if (e is ParagraphElement)
				return true;
			return base.BreakBeforeRtl(e, lineStart, start);
		}

		protected override bool BreakAfter(Element e)
		{
			if (e is ParagraphElement)
				return true;
			return base.BreakAfter(e);
		}
		#endregion breaks

		/// <summary>
		/// Collapses adjacent margins. When either margin is positive, returning minus the smaller
		/// one leaves only the larger gap; for example 10 and 6 give -6, leaving a 10 pixel gap.
		/// Items inside lists, and runs of non-paragraph divs, get no extra space. Otherwise the
		/// gap is two thirds of the lower element's font height.
		/// </summary>
		protected override int GetExtraSpacing(Element above, Element below)
		{
			if (above != null && below != null)
			{
				HtmlDiv da = above as HtmlDiv;
				HtmlDiv db = below as HtmlDiv;
				if (da != null || db != null)
				{
					// get margin: max(margin,otherMargin) - otherMargin
					int margin = above.RenderStyle.Margins.Bottom;
					int otherMargin = below.RenderStyle.Margins.Top;
					if (margin > 0 || otherMargin > 0)
					{
						return -Math.Min(margin, otherMargin);
					}

					bool li1 = above is ListItemDiv || above.Parent is ListItemDiv;
					bool li2 = below is ListItemDiv || below.Parent is ListItemDiv;
					bool li = li1 & li2;
					bool ul = (li1 && below is HtmlListDiv) || (li2 && above is HtmlListDiv);
					if (li || ul)
					{
						return 0;
					}
					if ((da == null || !da.IsPar) && (db == null || !db.IsPar))
					{
						// several divs in a row
						return 0;
					}
					return GetFont(below).Height * 2 / 3;
				}
			}
			if (Style != null)
			{
				// Style.ChildSpacing is a total line pitch, so the font height already used is
				// subtracted. For example, 20 with a 15 pixel font gives 5.
				if (Style.ChildSpacing.Height > 0)
					return Style.ChildSpacing.Height - GetFont(this).Height;
			}
			return 0;
		}

		protected override void AddTextElement(Style s, string text, bool wrappable)
		{
			// A nonzero baseline offset, set by sub or sup, produces a non-wrappable element
			// shifted from the baseline.
			if (m_currentBaseLineOffset == 0)
				Children.Add(new HtmlTextElement(this, s, text, wrappable));
			else
				Children.Add(new OffsetTextElement(this, s, text, m_currentBaseLineOffset));
		}

		internal override ParagraphElement.RtlTextElement CreateRtlTextElement(Style s, string text)
		{
			return new AutoSizeElement2(this, s, text);
		}

		public override void Render(Graphics g, Rectangle r)
		{
			base.Render (g, r);
			// For h1 to h6 headings, writes a heading record carrying the level and the trimmed
			// text of its wrappable text children. The level is the digit character minus the code
			// of '0', so "h3" gives 3.
			if (GeneratePdfTags && OriginalTag != null && OriginalTag.Length > 1)
			{
				// We need to add metafile comment into pdf file if this div is header
				if (char.ToLower(OriginalTag[0]) == 'h' && char.IsDigit(OriginalTag[1]))
				{
					int index = Convert.ToInt32(OriginalTag[1]) - 48/*CharCode of '0'*/;
					string sText = string.Empty;
					foreach (Object o in this.Children)
					{
						if (o is ParagraphElement.WrappableTextElement)
						{
							sText += ((ParagraphElement.WrappableTextElement)o).Text;
						}
					}
					string headerRecord = "%PDFHdr|" + index + "|" + sText.Trim();
					InsertComment(g, r, headerRecord);
				}
			}
		}

		/// <summary>
		/// This method overrides base class method. Renders children.
		/// Draws comment(s) to pdf page record for pdf tagger if Generate pdf tags mode is enabled.
		/// Adds page break comment before drawing if PageBreakBefore flag is set to the Element.
		/// Adds page break comment after drawing if PageBreakAfter flag is set to the Element.
		/// </summary>
		/// <param name="g">Render graphics.</param>
		/// <param name="r">Render rectangle</param>
		public override void RenderChildren(Graphics g, Rectangle r)
		{
			// Page-break records are written before and after the children, so they bracket the
			// block's content in the metafile.
			if (GeneratePdfTags && Style != null && ((Style.Flags & StyleFlags.PageBreakBefore) != 0))
			{
				InsertComment(g, r, "%PDFPageBreak");
			}
			base.RenderChildren(g, r);
			if (GeneratePdfTags)
			{
				if (HasChildren)
					InsertCommentRec(g, r.Location, Children);
				if (Style != null && ((Style.Flags & StyleFlags.PageBreakAfter) != 0))
				{
					InsertComment(g, r, "%PDFPageBreak");					
				}
			}
		}

		/// <summary>
		/// Writes link and anchor records only for the opening hyperlink marker, using its bounds
		/// moved into page coordinates. Records outside the visible clip are skipped.
		/// </summary>
		private void InsertCommentRec(Graphics g, Point offset, ElementList children)
		{
			string sComment = null;
			foreach (Element e in children)
			{
				if (e != null)
				{
					if (e.HasChildren)
					{
						InsertCommentRec(g, offset, e.Children);
					}
					HyperlinkElement hre;
					hre = e as HyperlinkElement;
					if (hre != null)
					{
						sComment = null;
						if (hre.Start == true)
						{
							if (!string.IsNullOrEmpty(hre.HRef))
							{
								sComment = string.Format("%PDFLink|{0}", hre.HRef);
							}
							else if (!string.IsNullOrEmpty(hre.Name))
							{
								sComment = string.Format("%PDFName|{0}", hre.Name);
							}
						}
					}

					if (e.Visible && !string.IsNullOrEmpty(sComment))
					{
						Rectangle r = e.Bounds;
						r.Offset(offset);
						if (e.Parent != null)
						{
							r.Offset(e.Parent.Location);
						}
						if (g.IsVisible(r))
						{
							if (!InsertComment(g,r, sComment))
							{
								sComment = null;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// We'll use this comment to add info needed for tagger to properly generate hyperlinks.
		/// </summary>
		/// <param name="g">g</param>
		/// <param name="r">element rectangle in g coordinates system</param>
		/// <param name="data">String to be inserted as linkInfo into record.</param>
		private bool InsertComment(Graphics g, Rectangle r, string data)
		{
			// Record layout: a fixed 32-bit marker, then left, top, right and bottom, then the
			// character count, then UTF-16 text. Failure to add the comment is swallowed and
			// reported as false.
			using(MemoryStream memoryData = new MemoryStream())
			{
				using(BinaryWriter writer = new BinaryWriter(memoryData))
				{
					writer.Write(2290614273u);
					writer.Write(r.Left);
					writer.Write(r.Top);
					writer.Write(r.Right);
					writer.Write(r.Bottom);
					writer.Write(data.Length);
					writer.Write(Encoding.Unicode.GetBytes(data));
					writer.Flush();
					try
					{
						g.AddMetafileComment(memoryData.ToArray());
						return true;
					}
					catch
					{
					}
					return false;
				}
			}
		}
		#endregion layout

		#region Inline Attributes
		protected virtual string[] InlineAttributes => DIVATTRIBUTES;

		protected virtual void ParseOpenTag(HtmlParser parser)
		{
			ParseInlineStyle(parser, parser.Tag);
		}

		/// <summary>
		/// Starts from the nearest ancestor alignment that is not Left, cloning so that a shared
		/// style is never changed. It then applies inline attributes and stylesheet classes.
		/// Explicit width and height, a cursor, and a forced right-to-left setting all carry
		/// through to the element.
		/// </summary>
		private void ParseInlineStyle(HtmlParser parser, string tag)
		{
			#region parser.ParseTagInlineStyle(s, this, InlineAttributes);

			Style s = Style;
			for (Element e = Parent; e != null; e = e.Parent)
				if (e.Style != null && e.Style.HorizontalAlignment != Alignment.Near)
				{
					s = s != null ? s.Clone() : CssStyleParser.CreateDefaultStyle();
					s.HorizontalAlignment = e.Style.HorizontalAlignment;
					break;
				}

			s = parser.ParseTagInlineStyle(s, this, InlineAttributes);

			#endregion parser.ParseTagInlineStyle(s, this, InlineAttributes);

			#region Styles

			Hashtable classes;
			s = parser.ResolveTagStyle(s, this, tag, out classes);

			ApplyClasses(classes);

			if (s != null)
			{
				if (s.Width > 0)
					Width = s.Width;
				if (s.Height > 0)
					Height = s.Height;
				if (s.Cursor != null)
					HitTestable = true;
				if (s.EnforceRtl)
					RightToLeft = s.RightToLeft;
			}

			#endregion Styles

			Style = s;

			parser.SkipWhitespace();
		}

		#region DynamicStyle

		private int? m_characterSpacing;
		private bool m_inheritSpacing = false;

		/// <summary>
		/// A null letter-spacing class means inherit. The value is then re-read from the nearest
		/// HtmlDiv ancestor while this element is dirty, and cached between layouts.
		/// </summary>
		internal int? CharacterSpacing
		{
			get
			{
				if (m_inheritSpacing && IsDirty)
				{
					HtmlDiv hd = GetParentOfType(typeof(HtmlDiv)) as HtmlDiv;
					if (hd != null)
						m_characterSpacing = hd.CharacterSpacing;
				}

				return m_characterSpacing;
			}
			private set
			{
				m_characterSpacing = value;
			}
		}

		private void ApplyClasses(Hashtable classes)
		{
			CharacterSpacing = null;

			if (classes == null || !classes.ContainsKey(CssStyleParser.StyleKey.LetterSpacing))
				return;

			object o = classes[CssStyleParser.StyleKey.LetterSpacing];
			if (o == null)
				m_inheritSpacing = true;
			else
				CharacterSpacing = (int)o;
		}
		#endregion DynamicStyle
		#endregion Inline Attributes

		#region Content

		internal class OffsetTextElement : HtmlTextElement
		{
			private int _offset;
			public OffsetTextElement(HtmlDiv djv, Style style, string text, int offset)
				: base(djv, style, text, false)
			{
				_offset = offset;
			}

			/// <summary>
			/// Moves the text away from the baseline. A positive offset (sup) lowers the descent
			/// and raises the text.
			/// </summary>
			public override int LineDescent => base.LineDescent - _offset;
		}

		internal class HtmlTextElement : ParagraphElement.WrappableTextElement
		{
			HtmlDiv _djv;
			public HtmlTextElement(HtmlDiv djv, Style style, string text, bool wrappable)
				: base(style, text, wrappable)
			{
				_djv = djv;
			}

			internal override Rectangle MeasureTextBounds(Graphics g)
			{
				Rectangle r = base.MeasureTextBounds(g);
				return SpacingHelper.ApplyCharacterSpacing(r, this, _djv.CharacterSpacing);
			}

			internal override void DrawTextLine(Graphics g, string text, Font font, Rectangle r, Style s, DynamicStyle dyst)
			{
				using (SpacingHelper.BeginCharacterSpacing(g, text, _djv.CharacterSpacing, RightToLeft, ref r))
					base.DrawTextLine(g, text, font, r, s, dyst);
			}
		}

		private class AutoSizeElement2 : ParagraphElement.RtlTextElement
		{
			HtmlDiv _djv;
			public AutoSizeElement2(HtmlDiv djv, Style style, string text)
				: base(style, text)
			{
				_djv = djv;
			}

			/// <summary>
			/// Character spacing widens the measured size, so it is applied after padding and
			/// margins are added.
			/// </summary>
			public override void Layout(Graphics g)
			{
				if (IsDirty)
				{
					if (AutoSize)
					{
						Style s = RenderStyle;
						Rectangle r = ContentBounds;
						r.Size = Measure(s, g, GetValue(), AutoWidth ? -1 : r.Width);
						r = s.Inflate(r);
						r = SpacingHelper.ApplyCharacterSpacing(r, this, _djv.CharacterSpacing);
						SetSize(r.Size);
					}
					SetDirty(false);
				}
			}

			internal override void DrawTextLine(Graphics g, string text, Font font, Rectangle r, Style s, DynamicStyle dyst)
			{
				using (SpacingHelper.BeginCharacterSpacing(g, text, _djv.CharacterSpacing, RightToLeft, ref r))
					base.DrawTextLine(g, text, font, r, s, dyst);
			}
		}
#endregion Content
		#endregion Methods

		#region SpacingHelper
		internal static class SpacingHelper
		{
			/// <summary>
			/// Sets the GDI inter-character spacing for a single draw and restores the previous
			/// value on Dispose. Nothing changes for null spacing, for text shorter than 2
			/// characters, or when the value already matches.
			/// </summary>
			private class SpacingScope : IDisposable
			{
				private int m_cex;
				private bool init;
				private Graphics g_graphics;

				public SpacingScope(Graphics g, string t, int? dyst, bool rtl, ref Rectangle r)
				{
					if (g == null || !dyst.HasValue || string.IsNullOrEmpty(t) || t.Length < 2)
						return;

					var cex = dyst.Value;
					IntPtr hdc = IntPtr.Zero;
					try
					{
						hdc = g.GetHdc();
						if (hdc == IntPtr.Zero) return;
						m_cex = Win32.GetTextCharacterExtra(hdc);
						if (cex != m_cex)
						{
							Win32.SetTextCharacterExtra(hdc, cex);
							g_graphics = g;
							init = true;
						}
						else
							Clear();
					}
					catch (Exception)
					{
						Clear();
					}
					finally
					{
						if (hdc != IntPtr.Zero)
							g.ReleaseHdc(hdc);
					}

					if (!init)
						return;

					// Negative spacing makes the text narrower. The rectangle is widened by
					// (length-1)*|spacing|, for example 5 characters at -2 add 8 pixels, because
					// the bounding rectangle cannot shrink.
					if (cex < 0)
					{
						// we can't shrink a bounding rect
						var n = (t.Length - 1) * -cex;
						var m = new Thickness(0, 0, n, 0);
						r = rtl ? m.InflateRtl(r) : m.Inflate(r);
					}
				}

				public void Dispose()
				{
					if (init)
					{
						IntPtr hdc = IntPtr.Zero;
						try
						{
							hdc = g_graphics.GetHdc();
							if (hdc != IntPtr.Zero)
								Win32.SetTextCharacterExtra(hdc, m_cex);
						}
						finally
						{
							if (hdc != IntPtr.Zero)
								g_graphics.ReleaseHdc(hdc);
							Clear();
						}
					}
				}

				void Clear()
				{
					m_cex = 0;
					g_graphics = null;
					init = false;
				}
			}

			public static IDisposable BeginCharacterSpacing(Graphics g, string t, int? dyst, bool rtl, ref Rectangle r)
			{
				return new SpacingScope(g, t, dyst, rtl, ref r);
			}

			/// <summary>
			/// Adds (length-1)*spacing to the width, for example 4 characters at 3 add 9 pixels. A
			/// child that is not last also gets one extra gap before its next sibling.
			/// </summary>
			public static Rectangle ApplyCharacterSpacing(Rectangle contentBounds, TextElement te, int? dyst)
			{
				var r = contentBounds;
				if (dyst.HasValue)
				{
					var cex = dyst.GetValueOrDefault();
					if (cex != 0)
					{
						var tv = te.GetValue() as string;
						if (tv != null && !string.IsNullOrEmpty(tv))
						{
							var s = r.Size;
							s.Width += (tv.Length - 1) * cex;
							r.Size = s;

							// this assume that the text element is to the left of its sibling
							if (te.Parent != null && te.Parent.Children.IndexOf(te) != te.Parent.Children.Count - 1)
							{
								var m = new Thickness(0, 0, cex, 0);
								return te.RightToLeft ? m.InflateRtl(r) : m.Inflate(r);
							}
						}
					}
				}
				return r;
			}
		}
		#endregion SpacingHelper
	}
	#endregion HtmlDiv

	#region HtmlElement
	/// <summary>
	/// Root element. Setting Html, Url, ShowHotKeys or ImageDictionary rebuilds the whole child
	/// tree.
	/// </summary>
	public class HtmlElement : HtmlDiv
	{
		// Private fields
		private string _url;
		private string _html;
		private bool _ShowHotKeys;
		private Style _defaultStyle;
		private static readonly Style _s = CssStyleParser.CreateDefaultStyle();
		private static readonly Style _shk = new Style() { HotkeyPrefix = HotkeyPrefix.Show };
		private bool _bWebConnected = false;
		private System.Collections.IDictionary _dic = null;
		private ArrayList m_animatedImages;

		/// <summary>
		/// Static constructor. Initializes a new instance of the C1.Framework.Html.HtmlElement class
		/// using default style, font and other style attributes. 
		/// </summary>
		static HtmlElement()
		{
			// Empty style object to set the padding, fonts etc.
			_s.Font       = new System.Drawing.Font("Times New Roman", 12);
			_s.Padding    = new Thickness(12);
			_s.Locked     = true;
		}

		/// <summary>
		/// Public constructor. Initializes a new instance of the C1.Framework.Html
		/// class with the specified style, html text, elements text direction andwidth.
		/// </summary>
		/// <param name="style">Style for the element.</param>
		/// <param name="html">Html text specififed to initialize the element.</param>
		/// <param name="rtl">Indicates the text direction of the html text.</param>
		/// <param name="width">Width of the element.</param>
		public HtmlElement(Style style, string html, bool rtl, int width)
		{
			Style = style;
			RightToLeft = rtl;
			Width    = width;
			// Clear resets Style to this default. Without a style argument, it is a clone of the
			// shared locked default.
			_defaultStyle       = style ?? _s.Clone();
			m_animatedImages = new ArrayList();
			// Assigned last because the Html setter parses immediately and needs the width and the
			// image list already set.
			Html       = html;
		}

		/// <summary>
		/// Public constructor. Initializes a new instance of the C1.Framework.Html
		/// class with the specified style, html text and text direction.
		/// </summary>
		/// <param name="style">Style for the element.</param>
		/// <param name="html">Html text specififed to initialize the element.</param>
		/// <param name="rtl">Indicates the text direction of the html text.</param>
		public HtmlElement(Style style, string html, bool rtl) : this(style, html, rtl, -1)
		{
		}
		
		/// <summary>
		/// Public constructor. Initializes a new instance of the C1.Framework.Html
		/// class with the specified html text and text direction.
		/// </summary>
		/// <param name="html">Html text specififed to initialize the element.</param>
		/// <param name="rtl">Indicates the text direction of the html text.</param>
		public HtmlElement(string html, bool rtl) : this(null, html, rtl, -1)
		{
		}

		/// <summary>
		/// Public constructor. Initializes a new instance of the C1.Framework.Html
		/// class with the specified style and text direction.
		/// </summary>
		/// <param name="style">Style for the element.</param>
		/// <param name="rtl">Indicates the text direction of the html text.</param>
		public HtmlElement(Style style, bool rtl) : this(style, null, rtl, -1)
		{
		}

		/// <summary>
		/// Public constructor. Initializes a new instance of the C1.Framework.Html
		/// class with the specified text direction.
		/// </summary>
		/// <param name="rtl">Indicates the text direction of the html text.</param>
		public HtmlElement(bool rtl) : this(null, null, rtl, -1)
		{
		}

		/// <summary>
		/// Gets or sets the url used for naviaging.
		/// </summary>
		public string Url
		{
			get { return (_url == null) ? string.Empty : _url; }
			set
			{
				if (_url != value)
				{
					_url = value;
					Html = ContentLoader.LoadText(value, _bWebConnected);
				}
			}
		}
		/// <summary>
		/// Gets or sets the html string for the element.
		/// Setting this property will parse the content of
		/// the string and build the contained element
		/// tree accordingly.
		/// </summary>
		public String Html
		{
			get { return _html;	}
			set 
			{ 
				if (value != _html)
				{
					_html = value;
					Clear();

					// Width is given to the parser before the first Read, so images loaded on
					// demand can size themselves.
					if (_html != null && _html.Length > 0) // We might not be able to parse!
					{
						HtmlParser parser = new HtmlParser(this);
						parser.SkipWhitespace();
						// set the width in parser for on-demand images
						parser.Width = Width;
						parser.Read();
						Parse(parser);
						// Recursively search the element list to find any images
                        CheckForAnimatedImages(m_animatedImages, this);

						// Processing as a special step
						if (_ShowHotKeys)
							SetHotKeys(this);
					}
					// trigger resize and repaint
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets unformatted text out of html content.
		/// </summary>
		public string PlaneText => System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(this.Html ?? string.Empty, "<br\\s*/?>", " ", System.Text.RegularExpressions.RegexOptions.IgnoreCase), @"<.*?>", "");

		/// <summary>
		/// Clears the collection of Elements specified for this
		/// container.
		/// </summary>
		public void Clear()
		{
			// Clear extracted images
            m_animatedImages.Clear();
			// Clear contained elements
			Children.Clear();
			// Clear style
			Style = _defaultStyle;
			// Force resize 
			Height = -1;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the element shows hotkeys.
		/// </summary>
		public bool ShowHotKeys
		{
			get { return _ShowHotKeys; }
			set
			{
				if (value != _ShowHotKeys)
				{
					_ShowHotKeys = value;
					if (_html != null && _html.Length > 0)
					{
						// to regenerate Elements Collection
						// retain the current string locally
						string sTemp = _html;

						// Then clear the Elements
						_html = null;
						// and invoke the Html property to re-query
						Html = sTemp;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Web Connected.
		/// </summary>
		public bool Connected
		{
			get { return _bWebConnected; }
			set { _bWebConnected = value; }
		}

		/// <summary>
		/// Holds dictionnary for all the images loaded in this document
		/// </summary>
		public System.Collections.IDictionary ImageDictionary
		{
			get { return _dic; }
			set
			{
				if (!object.ReferenceEquals(_dic, value))
				{
					string strHtml = this.Html;
					// Empty protects vs animations in current content
					this.Html = string.Empty;
					_dic = value;
					this.Html = strHtml;
				}
			}
		}

        /// <summary>
        /// Indicates if content contains any animated images
        /// </summary>
        public bool HasAnimatedImages
        {
            get
            {
                return m_animatedImages.Count > 0;
            }
        }
        /// <summary>
        /// This method should be called after the Control's timer elapses
        /// </summary>
        /// <param name="frameIndex"></param>
        public void AnimateImages(int frameIndex)
        {               
            foreach (System.Drawing.Image image in this.m_animatedImages)
            {
                // Only the first frame dimension is used. The index wraps, so any non-negative
                // counter works; for example, index 7 over 3 frames selects frame 1.
                FrameDimension f = new FrameDimension(image.FrameDimensionsList[0]);
                int framecount = image.GetFrameCount(f);
                image.SelectActiveFrame(new FrameDimension(image.FrameDimensionsList[0]), frameIndex % framecount);
            }
        }

		/// <summary>
		/// RenderElement.
		/// </summary>
		/// <param name="g">Graphics object</param>
		/// <param name="r">Rectangle object</param>
		public override void Render(Graphics g, Rectangle r)
		{
			// Call Render method in HtmlDiv.
			base.Render (g,r);
			// If IsDirty is true set it to false
			if (IsDirty)
			{
                SetDirty(false);
			}
		}

		/// <summary>
		/// Recalculates the display of the element and assigns the result
		/// to the appropriate properties.
		/// </summary>
		/// <param name="g">A Graphics object.</param>
		public override void Layout(Graphics g)
		{
			base.Layout (g);
			// An auto-width pass measures the natural width. A second pass with auto-width turned
			// off wraps the content to that width, and the flag is then put back.
			if (AutoWidth)
			{
				SetFlags(ElementFlags.AutoWidth, false);
				SetDirty(true);
				base.Layout(g);
				SetFlags(ElementFlags.AutoWidth, true);
			}
		}
		#region Parser
		#region Blocks
		/// <summary>
		/// Parses Html text
		/// </summary>
		/// <param name="parser">HtmlParser</param>
		public override void Parse(HtmlParser parser)
		{
			// html and body tags only add their attributes to this root. Whitespace-only content
			// is skipped rather than turned into an empty paragraph.
			while (!parser.EndOfFile())
			{
				if (parser.Tag == "body" || parser.Tag == "html")
				{
					ParseOpenTag(parser);
					parser.Read();
				}
				else
				{
					if (parser.IsDivStart || parser.IsSpanStart)
					{
						HtmlDiv child = CreateForTag(parser.Tag, GeneratePdfTags);
						Children.Add(child);
						child.Parse(parser);
					}
					else if (parser.IsContent && (parser.Tag.Length > 0 || parser.Text.Trim().Length > 0))
					{
						HtmlDiv child = CreateForTag(parser.Tag, GeneratePdfTags);
						Children.Add(child);
						child.Parse(parser);
					}
					else
						parser.Read();
				}
			}
		}

		/// <summary>
		/// Parses the open tag attributes
		/// </summary>
		/// <param name="parser">HtmlParser</param>
		protected override void ParseOpenTag(HtmlParser parser)
		{
			string[] attr = { "bgcolor", "leftmargin", "topmargin", "rightmargin", "bottommargin", "dir" };

			// Style
			Style = parser.ParseTagInlineStyle(Style, this, attr);
			// StyleSheet
			Style = parser.ParseTagStyle(Style, this);

			// Alignment
			if (Style != null && Style.EnforceRtl)
				RightToLeft = Style.RightToLeft;
			// Skip to after the tag
			parser.SkipWhitespace();
		}

		/// <summary>
		/// Recursively turns on hotkey display for an element and its children.
		/// </summary>
		/// <param name="e">Element</param>
		private void SetHotKeys(Element e)
		{
			if (e != null)
			{
				// Elements with no style share a single static style object, so hotkey display is
				// global among them.
				if (e.Style == null)
					e.Style = _shk;
				else
					e.Style = e.Style.Clone();
				e.Style.HotkeyPrefix = HotkeyPrefix.Show;
				if (e.HasChildren)
					foreach(Element child in e.Children)
						SetHotKeys(child);
			}
		}

		/// <summary>
		/// Recursively search the element tree to find any images
		/// </summary>
		private static void CheckForAnimatedImages(ArrayList arrAnimatedImages, Element e)
		{
			// ImageElement type initialized with image property
            // 1>Check the image instance hold animated image or a static image
            // 2>Check this is a new image then add in animation list
			if (e is ImageElement ie && ie.Image != null)
			{
				FrameDimension f = new FrameDimension(ie.Image.FrameDimensionsList[0]);
				// Only images with more than one frame are kept, each at most once, even when
				// several elements share the image.
				if (ie.Image.GetFrameCount(f) > 1 && !arrAnimatedImages.Contains(ie.Image))
				{
					arrAnimatedImages.Add(ie.Image);
				}
			}
				
			if (e != null && e.HasChildren)
				foreach(Element child in e.Children)
                    CheckForAnimatedImages(arrAnimatedImages, child);
		}
		#endregion Blocks

		#endregion Parser
    }
	#endregion HtmlElement
}
