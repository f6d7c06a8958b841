using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Framework.Html
{
	/// <summary>
	/// Implements a rendering object for HTML elements.
	/// </summary>
	public class HtmlElement : HtmlDiv
    {
		private string _url;							// HTML url
		private string _html;							// HTML source string
		private bool _showHotKeys;						// convert ampersands to hot keys in HTML
		private Style _defaultStyle;					// default style for HTML element
		private bool _connected;						// connect to the internet to get resources
		private IDictionary _imageDictionary;			// resource dictionary
		private ArrayList _animatedImages;				// special list of images for animation
		private static Style _hotKeyStyle;				// style for showing hot keys
		private static Style _htmlStyle;				// style for HTML elements
		
		static HtmlElement()
		{
			_htmlStyle = Css.CreateNewStyle();
			// This default style is shared and Locked, so each element gets a clone when no style
			// is passed in.
			_htmlStyle.Font = new Font("Times New Roman", 12);
			_htmlStyle.Padding = new Thickness(12);
			_htmlStyle.Locked = true;

			_hotKeyStyle = new Style();
			_hotKeyStyle.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
		}

		/// <summary>
		/// Initializes a new instance of an <see cref="HtmlElement"/>.
		/// </summary>
		/// <param name="style">Default <see cref="Style"/> for the element.</param>
		/// <param name="html">HTML source string <see cref="String"/>.</param>
		/// <param name="rtl">True to render right-to-left.</param>
		/// <param name="width">Size of the <see cref="HtmlDiv"/>.</param>
		public HtmlElement(Style style, string html, bool rtl, int width)
		{
			this.Style = style;
			RightToLeft = rtl;
			// A width of -1, used by the shorter constructors, is passed to the parser unchanged.
			Width = width;

			_defaultStyle = style != null ? style : _htmlStyle.Clone();
			_animatedImages = new ArrayList();
			// Html is assigned last because parsing needs the default style, the animation list
			// and the width set above.
			this.Html = html;
		}
		/// <summary>
		/// Initializes a new instance of an <see cref="HtmlElement"/>.
		/// </summary>
		/// <param name="style">Default <see cref="Style"/> for the element.</param>
		/// <param name="html">HTML source string <see cref="String"/>.</param>
		/// <param name="rtl">True to render right-to-left.</param>
		public HtmlElement(Style style, string html, bool rtl) :
			this(style, html, rtl, -1)
		{
		}
		/// <summary>
		/// Initializes a new instance of an <see cref="HtmlElement"/>.
		/// </summary>
		/// <param name="html">HTML source string <see cref="String"/>.</param>
		/// <param name="rtl">True to render right-to-left.</param>
		public HtmlElement(string html, bool rtl)
			: this(null, html, rtl, -1)
		{
		}
		/// <summary>
		/// Initializes a new instance of an <see cref="HtmlElement"/>.
		/// </summary>
		/// <param name="style">Default <see cref="Style"/> for the element.</param>
		/// <param name="rtl">True to render right-to-left.</param>
		public HtmlElement(Style style, bool rtl)
			: this(style, null, rtl, -1)
		{
		}
		/// <summary>
		/// Initializes a new instance of an <see cref="HtmlElement"/>.
		/// </summary>
		/// <param name="rtl">True to render right-to-left.</param>
		public HtmlElement(bool rtl)
			: this(null, null, rtl, -1)
		{
		}


		/// <summary>
		/// Gets or sets URL associated with the HTML element.
		/// </summary>
		public string Url
		{
			get
			{
				if (_url == null)
					return string.Empty;
				return _url;
			}
			set
			{
				if (_url != value)
				{
					_url = value;
					// Changing the URL reloads the HTML, and uses the Connected value in force at
					// that moment.
					this.Html = HtmlLoader.GetText(value, _connected);
				}
			}
		}

		/// <summary>
		/// Gets or sets HTML string that represents the element's content.
		/// </summary>
		public string Html
        {
            get { return _html; }
            set
            {
				if (value != _html)
                {
					_html = value;
					// Clear restores the default style, so any body or html tag styling comes only
					// from the new parse.
					Clear();

					if (_html != null && _html.Length > 0)
                    {
						HtmlParser parser = new HtmlParser(this);
						parser.SkipWhitespace();
						parser.Width = Width;
						parser.Read();
						Parse(parser);

						// Animated images and hot-key styles are collected after parsing and are
						// redone on every parse.
						GetAnimatedImages(_animatedImages, this);
						if (_showHotKeys)
                        {
							ShowHotKeyPrefix(this);
                        }
                    }
					this.Invalidate();
                }
            }
        }

		/// <summary>
		/// Clears out all elements and resets the element height.
		/// </summary>
		public void Clear()
		{
			_animatedImages.Clear();
			this.Children.Clear();
			this.Style = _defaultStyle;
			Height = -1; // reset height so it can be recalculated
		}

		/// <summary>
		/// Gets or sets whether to treat ampersands as hot keys or not.
		/// </summary>
		public bool ShowHotKeys
		{
			get { return _showHotKeys; }
			set
			{
				if (value != _showHotKeys)
				{
					_showHotKeys = value;
					if (_html != null && _html.Length > 0)
					{
						string temp = _html;
						// Setting _html to null makes the Html setter see a change, so the same
						// source is parsed again.
						_html = null; // forces re-parse
						this.Html = temp;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to connect to the internet if 
		/// an image, frame or other resource is not available locally.
		/// </summary>
		public bool Connected
		{
			get { return _connected; }
			set { _connected = value; }
		}

		/// <summary>
		/// Gets or sets an image dictionary to search for resouces before going 
		/// to the file system or the internet.
		/// </summary>
		public IDictionary ImageDictionary
		{
			get { return _imageDictionary; }
			set 
			{
				if (_imageDictionary != value)
				{
					string h = this.Html;
					// The HTML is cleared before the dictionary is swapped, so the re-parse loads
					// images from the new dictionary.
					this.Html = String.Empty;
					_imageDictionary = value;
					this.Html = h;
				}
			}
		}

		/// <summary>
		/// Gets whether this object contains animated images.
		/// </summary>
		public bool HasAnimatedImages
		{
			get { return _animatedImages.Count > 0; }
		}

		/// <summary>
		/// Animates the images contained in this element.
		/// </summary>
		/// <param name="frameIndex">Index of the image frame to display.</param>
		public void AnimateImages(int frameIndex)
		{
			foreach (Image img in _animatedImages)
			{
				FrameDimension d = new FrameDimension(img.FrameDimensionsList[0]);
				int count = img.GetFrameCount(d);
				// The modulo lets the caller pass an ever-growing counter; for example, frame 7 of
				// a 3-frame image shows frame 1.
				img.SelectActiveFrame(d, frameIndex % count);
			}
		}

		/// <summary>
		/// Resets the IsDirty property once the element has been rendered.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> object that renders the content.</param>
		/// <param name="r">The <see cref="Rectangle"/> area that receives the output.</param>
		public override void Render(Graphics g, Rectangle r)
        {
			base.Render(g, r);
			if (this.IsDirty)
				SetDirty(false);
		}

		/// <summary>
		/// Lays out the element's contents.
		/// </summary>
		public override void Layout(Graphics g)
		{
			base.Layout(g);
			// The first pass measures with auto width. The layout then runs again at a fixed
			// width, and the flag is restored.
			if (AutoWidth)
			{
				this.SetFlags(ElementFlags.AutoWidth, false);
				SetDirty(true);
				base.Layout(g);
				this.SetFlags(ElementFlags.AutoWidth, true);
            }
		}

		/// <summary>
		/// Parse HTML elements.
		/// </summary>
		/// <param name="parser"></param>
		public override void Parse(HtmlParser parser)
		{
			while (!parser.EndOfFile())
			{
				if (parser.Tag == "body" || parser.Tag == "html")
				{
					ParseOpenTag(parser);
					parser.Read();
				}
				else if (parser.IsDivStart || parser.IsSpanStart)
				{
					HtmlDiv div = HtmlDiv.CreateDiv(parser.Tag, this.GeneratePdfTags);
					this.Children.Add(div);
					div.Parse(parser);
				}
				else if (parser.IsContent && (parser.Tag.Length > 0 || parser.Text.Trim().Length > 0))
				{
					HtmlDiv div = HtmlDiv.CreateDiv(parser.Tag, this.GeneratePdfTags);
					this.Children.Add(div);
					div.Parse(parser);
				}
				else
				{
					parser.Read();
				}
			}
		}

		/// <summary>
		/// Parses opening HTML tag.
		/// </summary>
		/// <param name="parser"></param>
		protected override void ParseOpenTag(HtmlParser parser)
		{
			// These legacy body attributes are read in place of the usual align/dir list.
			string[] _inlineAtts = { "bgcolor", "leftmargin", "topmargin", "rightmargin", "bottommargin", "dir" };	//from IE Behavior
			// parse style
			this.Style = parser.ParseTagInlineStyle(this.Style, this, _inlineAtts);
			this.Style = parser.ParseTagStyle(this.Style, this);

			// direction
			if (this.Style != null && this.Style.EnforceRtl)
				RightToLeft = this.Style.RightToLeft;

			parser.SkipWhitespace();
		}

		/// <summary>
		/// Recursively sets the styles to show hot key prefixes.
		/// </summary>
		/// <param name="e"></param>
		void ShowHotKeyPrefix(Element e)
		{
			if (e != null)
			{
				if (e.Style == null)
					e.Style = _hotKeyStyle;
				else
					e.Style = e.Style.Clone();

				e.Style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;

				if (e.HasChildren)
				{
					foreach (Element child in e.Children)
						ShowHotKeyPrefix(child);
				}
			}
		}

		/// <summary>
		/// Recursively collects a list of images that are animated.
		/// </summary>
		/// <param name="list"></param>
		/// <param name="e"></param>
		static void GetAnimatedImages(ArrayList list, Element e)
		{
			// check if this element is animated
			ImageElement ie = e as ImageElement;
			if (ie != null && ie.Image != null)
			{
				FrameDimension d = new FrameDimension(ie.Image.FrameDimensionsList[0]);
				// Only images with more than one frame are kept; the same Image object is never
				// listed twice.
				if (ie.Image.GetFrameCount(d) > 1 && !list.Contains(ie.Image))
					list.Add(ie.Image);
			}

			// process children
			if (e != null && e.HasChildren)
			{
				foreach (Element child in e.Children)
					GetAnimatedImages(list, child);
			}
		}
	}
}
