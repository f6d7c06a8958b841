using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Text;

namespace C1.Framework.Html
{
	/// <summary>
	/// Root object for representing HTML content.
	/// </summary>
	public class HtmlElement : HtmlDiv
	{
		/// <summary>
		/// A default style used when the caller gives none. It is locked, and each instance clones
		/// it.
		/// </summary>
		static HtmlElement()
		{
			_htmlStyle = Css.CreateNewStyle();
			_htmlStyle.Font = new System.Drawing.Font("Times New Roman", 12, FontStyle.Regular);
			_htmlStyle.Padding = new Thickness(12);
			_htmlStyle.Locked = true;
			_hotKeyStyle = new Style();
			_hotKeyStyle.HotkeyPrefix = HotkeyPrefix.Show;
		}

		/// <summary>
		/// Initializes a new instance of the HtmlElement class.
		/// </summary>
		/// <param name="style">The style to adopt for conversion from HTML to different format.</param>
		/// <param name="html">The HTML fragment to start with.</param>
		/// <param name="rtl">Controls right-to-left mode, the <see cref="RightToLeft"/> property.</param>
		/// <param name="width">Width of the resultant format, say the width of an image.</param>
		public HtmlElement(Style style, string html, bool rtl, int width)
		{
			this.Style = style;
			this.RightToLeft = rtl;
			this.Width = width;
			// The default style is kept so Clear can restore it between reparses.
			this._defaultStyle = style ?? _htmlStyle.Clone();

			_animatedImages = new ArrayList();
			this.Html = html;
		}

		/// <summary>
		/// Initializes a new instance of the HtmlElement class.
		/// </summary>
		/// <param name="style">The style to adopt for conversion from HTML to different format.</param>
		/// <param name="html">The HTML fragment to start with.</param>
		/// <param name="rtl">Controls right-to-left mode, the <see cref="RightToLeft"/> property.</param>
		public HtmlElement(Style style, string html, bool rtl)
			: this(style, html, rtl, -1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the HtmlElement class.
		/// </summary>
		/// <param name="html">The HTML fragment to start with.</param>
		/// <param name="rtl">Controls right-to-left mode, the <see cref="RightToLeft"/> property.</param>
		public HtmlElement(string html, bool rtl)
			: this(null, html, rtl, -1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the HtmlElement class.
		/// </summary>
		/// <param name="style">The style to adopt for conversion from HTML to different format..</param>
		/// <param name="rtl">Controls right-to-left mode, the <see cref="RightToLeft"/> property.</param>
		public HtmlElement(Style style, bool rtl)
			: this(style, null, rtl, -1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the HtmlElement class.
		/// </summary>
		/// <param name="rtl">Controls right-to-left mode, the <see cref="RightToLeft"/> property.</param>
		public HtmlElement(bool rtl)
			: this(null, null, rtl, -1)
		{
		}

		private string _url;
		private string _html;
		private bool _showHotKeys;
		private Style _defaultStyle;
		private bool _connected;
		private IDictionary _imageDictionary;
		private ArrayList _animatedImages;
		private static Style _hotKeyStyle;
		private static Style _htmlStyle;

		/// <summary>
		/// Gets or sets the current URL from which to load HTML content.
		/// </summary>
		/// <remarks>
		/// The URL may be set more than once, each time resetting the HTML.  The URL may be a file, web page or
		/// resource path, as described by an Uri.  The class implements the following URL types:
		/// <list type="bullet">
		/// <item><description>Embedded resources in an assembly, identified via "Resource://". The host portion of the URL is an assembly name.</description></item>
		/// <item><description>File locations, identified via "file://".</description></item>
		/// <item><description>Web pages, identified thus "http://".</description></item>
		/// </list>
		/// If the URL is not one of the above, the URL's MediaType is checked against the set of known text types.
		/// If the URL represents text, it is loaded from the URL source and output as is.
		/// </remarks>
		public string Url
		{
			get
			{
				if (this._url == null)
				{
					return string.Empty;
				}
				return this._url;
			}
			set
			{
				if (this._url != value)
				{
					this._url = value;
					// Setting a new URL loads its content right away and replaces the HTML.
					// Connected is read at that moment, so it must be set first.
					this.Html = HtmlLoader.GetText(value, this._connected);
				}
			}
		}

		/// <summary>
		/// Gets or sets the current state of the HTML content as a string.
		/// </summary>
		/// <remarks>
		/// <para>HTML content may be set for multiple replacements. The content can be plain text.
		/// For example:
		/// <code>
		/// this.MyControl.Text = "The quick red fox [jumps/skips] over the lazy brown dog.";
		/// </code>
		/// Results in: <i>The quick red fox [jumps/skips] over the lazy brown dog.</i>
		/// Additionally, the property produces the following transcriptions from HTML:
		/// <list type="bullet">
		/// <item><description>CRLFs are normalized to just LFs</description></item>
		/// <item><description>Multiple white spaces are collapsed</description></item>
		/// <item><description>Displayable character entities, such as </description>
		/// <code>&amp;copy;&amp;uuml;&amp;szlig;&amp;thorn;&amp#xA9;</code> are converted to unicode for output </item>
		/// <item><description>Bullets are not suppressed on lists </description></item>
		/// <item><description>The place holder &amp;nbsp;  is preserved in output</description></item>
		/// <item><description>Plain text returns are preserved resulting in similar output to a CTextRenderBox in that lines are auto-terminated until boundary is reached.</description></item>
		/// </list>
		///<note>Any HTML tags present in any text are ignored, except those denoted below.
		///Note that the tags are not case sensitive and the tag beginnings "&lt;" and terminators "&gt;" must not be adjacent.
		///<list type="bullet">
		///<item><description>&amp;amp; - Literal ampersand is displayed as one</description></item>
		///<item><description>&amp;lt; - Literal less-than is displayed as one</description></item>
		///<item><description>&amp;gt; - Literal greater-than is displayed as one</description></item>
		///<item><description>&lt;hr&gt;, &lt;hr/&gt; - Horizontal rule is reproduced in any direction</description></item>
		///<item><description>Raw text: &lt;pre&gt;End&lt;/pre&gt; or &lt;pre/&gt; tags surround the HTML that is not to be processed.  The output
		///is mostly as it appears.</description></item>
		///</list>
		///All tags except those above require a closing tag, even if the tag is empty.
		///For strict XML transcription, each tag must be closed by either &lt;/tag&gt; or &lt;tag/&gt;, but not both.
		///In the C1BrowserView, &lt;tag/&gt; takes the place of &lt;tag&gt;&lt;/tag&gt;
		/// </note>
		/// </para>
		/// <para>
		/// Supported html tags:
		/// </para>
		/// Tag | Function | Text Effect
		///---- | ---- | ------
		///p | simple paragraph|paragraphs are separated by blank lines
		///h1-h6 | headers, where h1 is bigger than h2, etc.|in standard text, h1 is bold and bigger than h2, etc, h6 is tiniest
		///pre | Raw tag, preformatted (ex. program script) | preserves lines returns and blank lines (+added blank line)
		///div | <em>most newlines are treated as spaces; div does not implicitly add blank lines.</em>| 
		///blockquote | Quotations are indented from left text margin| Indented block of text.
		///ol, ul, menu, dir | ordered, unordered lists (numerical, bulleted and simple lists, max 100), other similar tags | lists
		///li | list items | successive items are numbered/bulleted, resets.
		///table, tr, td | Tables, rows, and cells | Produces an expandable table, the outline is a table style, cells are element styles if any
		///form, input, select, textarea | Produces a simulated html form | Suitable for print preview only.
		///a | embedded hyperlink |simulated appearance (no associated UI), Stores the Url with format = "a|db:" + url, color lightblue and underlines.
		///center | alignment tag that sets Horizontal alignment to center | centers the text
		///sup, sub | superscript, subscript | for superscripts, subscript and exponents
		///font | font tag |
		///b, strong | bold tag | makes text bold
		///small | smaller font | decreases font size by 15%, max decrease of 5 times from browser defaults.
		///i, em | italic format | makes the text italicized (also known as oblique font)
		///u, ins | underline format | puts lines under the text
		///strike, del, s | strikeout | puts a line through the text
		///blink | flashing text | makes the text flash (don't overuse)
		///span | Controls text appearance |  span is a transparent container tag, such as one would use to control style e.g. <div class="fries">french fries</div>
		///br | hard line break | breaks a text line
		///hr | horizontal line | puts a horizontal line after the text
		/// <seealso cref="HtmlDiv"/>
		public string Html
		{
			get
			{
				return this._html;
			}
			set
			{
				// Only a changed value causes a reparse. Setting the same string again does
				// nothing.
				if (value != this._html)
				{
					this._html = value;
					this.Clear();
					if (this._html != null && this._html.Length > 0)
					{
						HtmlParser p = new HtmlParser(this);
						p.SkipWhitespace();
						// The parser is given the width before the first Read.
						p.Width = Width;
						p.Read();
						this.Parse(p);
						// Animated images and hot key styles are worked out again after every
						// parse, because Clear drops the tree they were attached to.
						HtmlElement.GetAnimatedImages(this._animatedImages, this);
						if (this._showHotKeys)
							ShowHotKeyPrefix(this);
					}
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Clears the text from the control, restoring the initial state.
		/// </summary>
		public void Clear()
		{
			this._animatedImages.Clear();
			this.Children.Clear();
			Style = this._defaultStyle;
			Height = -1;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show hot key indicators.
		/// </summary>
		public bool ShowHotKeys
		{
			get
			{
				return this._showHotKeys;
			}
			set
			{
				if (value != this._showHotKeys)
				{
					this._showHotKeys = value;
					if (this._html != null && this._html.Length > 0)
					{
						// _html is cleared first so the Html setter sees a change and reparses
						// with the new hot key setting.
						string html = this._html;
						this._html = null;
						this.Html = html;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to reload content from URL during conversion.
		/// </summary>
		/// <value>
		/// <c>true</c> if the conversion should reload content from URL; otherwise, <c>false</c>.
		/// </value>
		public bool Connected
		{
			get
			{
				return this._connected;
			}
			set
			{
				this._connected = value;
			}
		}

		public IDictionary ImageDictionary
		{
			get
			{
				return this._imageDictionary;
			}
			set
			{
				if (!ReferenceEquals(this._imageDictionary, value))
				{
					// Html is cleared and set again around the change, so images are looked up in
					// the new dictionary.
					string html = this.Html;
					this.Html = string.Empty;
					this._imageDictionary = value;
					this.Html = html;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the element has animated images like animated gifs.
		/// </summary>
		/// <value><c>true</c> if has animated images; otherwise, <c>false</c>.</value>
		public bool HasAnimatedImages
		{
			get
			{
				return this._animatedImages.Count > 0;
			}
		}

		/// <summary>
		/// Each image's frame index is wrapped by its own frame count, so one shared counter works
		/// for GIFs of different lengths.
		/// </summary>
		public void AnimateImages(int frameIndex)
		{
			foreach (Image image in this._animatedImages)
			{
				var dimension = new FrameDimension(image.FrameDimensionsList[0]);
				int c = image.GetFrameCount(dimension);
				image.SelectActiveFrame(dimension, frameIndex % c);
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			base.Render(g, r);
			if (IsDirty)
			{
				SetDirty(false);
			}
		}

		/// <summary>
		/// The first pass sizes to content. The second pass, with AutoWidth off, lays out again at
		/// that width so wrapping and alignment use the final width. The flag is put back after.
		/// </summary>
		public override void Layout(Graphics g)
		{
			base.Layout(g);
			if (this.AutoWidth)
			{
				// re-layout html element without auto-width
				SetFlags(ElementFlags.AutoWidth, false);
				SetDirty(true);
				base.Layout(g);
				SetFlags(ElementFlags.AutoWidth, true);
			}
		}

		public override void Parse(HtmlParser parser)
		{
			// <HTML>...</HTML> or <BODY>...</BODY>
			// Try to be neutral regardless of the incoming contents by skipping the wrapper tags
			// and parse as if we were in a span.
			while (!parser.EndOfFile())
			{
				// html/body wrappers are absorbed into the root's style rather than becoming
				// children.
				if (parser.Tag == "body" || parser.Tag == "html")
				{
					ParseOpenTag(parser);
					parser.Read();
				}
				else if (parser.IsDivStart || parser.IsSpanStart)
				{
					HtmlDiv div = HtmlDiv.CreateDiv(parser.Tag, GeneratePdfTags);
					Children.Add(div);
					div.Parse(parser);
				}
				else
				{
					// Plain text
					if (parser.IsContent && (parser.Tag.Length > 0 || parser.Text.Trim().Length > 0))
					{
						// create a synthetic paragraph to parse the rest of HTML
						HtmlDiv div = HtmlDiv.CreateDiv(parser.Tag, GeneratePdfTags);
						Children.Add(div);
						div.Parse(parser);
					}
					else
					{
						parser.Read();
					}
				}
			}
		}

		protected override void ParseOpenTag(HtmlParser parser)
		{
			// <BODY .. >
			// If <HTML attrbutes="..">, check for, and set the rtl flag on the body's controller element
			string[] inlineAtts = new string[] { "bgcolor", "leftmargin", "topmargin", "rightmargin", "bottommargin", "dir" };
			this.Style = parser.ParseTagInlineStyle(this.Style, this, inlineAtts);
			this.Style = parser.ParseTagStyle(this.Style, this);
			if (this.Style != null && this.Style.EnforceRtl)
			{
				this.RightToLeft = this.Style.RightToLeft;
			}
			parser.SkipWhitespace();
		}

		private void ShowHotKeyPrefix(Element e)
		{
			if (e != null)
			{
				// Elements with no style share one static style; an existing style is cloned first,
				// so the default style and a caller's style are left as they were.
				if (e.Style == null)
				{
					e.Style = _hotKeyStyle;
				}
				else
				{
					e.Style = e.Style.Clone();
				}
				e.Style.HotkeyPrefix = HotkeyPrefix.Show;
				if (e.HasChildren)
				{
					foreach (Element e2 in e.Children)
					{
						this.ShowHotKeyPrefix(e2);
					}
				}
			}
		}

		private static void GetAnimatedImages(ArrayList list, Element e)
		{
			var image = e as ImageElement;
			if (image != null && image.Image != null)
			{
				// Only images with more than one frame are kept. Each Image object is added once,
				// even if several elements share it.
				var dimension = new FrameDimension(image.Image.FrameDimensionsList[0]);
				int c = image.Image.GetFrameCount(dimension);
				if (c > 1 && !list.Contains(image.Image))
				{
					list.Add(image.Image);
				}
			}
			if (e != null && e.HasChildren)
			{
				foreach (Element e2 in e.Children)
				{
					HtmlElement.GetAnimatedImages(list, e2);
				}
			}
		}
	}
}
