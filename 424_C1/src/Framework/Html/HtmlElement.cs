/*
 * Hosts a whole HTML document as the root element of a tree. Setting Html clears the tree and
 * reparses it, then collects multi-frame images for AnimateImages and, if enabled, applies the
 * hotkey-prefix style down the tree. Url loads text through HtmlLoader and sets Html. ShowHotKeys
 * and ImageDictionary force a reparse of the current markup. Layout runs a second pass without the
 * paragraph flag when the width is automatic.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Framework.Html
{
	internal class HtmlElement : HtmlDiv
	{
		private string		_url;
		private string		_html;
		private bool		_showHotKeys;
		/// <summary>
		/// Style that Clear restores before each reparse: the constructor's style, or a private
		/// clone of the shared HTML default.
		/// </summary>
		private Style		_defaultStyle;
		private bool		_connected;
		private IDictionary	_imageDictionary;

		private ArrayList	_animatedImages;

		/// <summary>
		/// Created on first use and shared by all instances; _htmlStyle is locked and only ever
		/// cloned.
		/// </summary>
		static private Style _hotKeyStyle;
		static private Style _htmlStyle;

		// ** initialization
		public HtmlElement(Style style, string html)
		{
			// apply style
			Style = style;
			if (_htmlStyle == null)
			{
				_htmlStyle = Css.CreateNewStyle();
				_htmlStyle.Font = new Font("Times New Roman", 12);
				_htmlStyle.Padding = new Thickness(12);
				_htmlStyle.Locked = true;
			}
			_defaultStyle = style != null ? style : _htmlStyle.Clone();

			// initialize animation list
			_animatedImages = new ArrayList();

			// set html
			Html = html;
		}
		public HtmlElement(string html) : this(null, html)
		{
		}
		public HtmlElement(Style style) : this(style, null)
		{
		}
		public HtmlElement() : this(null, null)
		{
		}

		//------------------------------------------------------
		#region ** object model

		public string Url
		{
			get { return _url != null ? _url : string.Empty; }
			set
			{
				if (_url != value)
				{
					_url = value;
					// Connected is read when the URL is set, so it has to be set first to take
					// effect.
					Html = HtmlLoader.GetText(value, _connected);
				}
			}
		}

		public string Html
		{
			get { return _html; }
			set
			{
				// Assigning the same string does nothing, so callers that need a reparse must
				// change or null _html first.
				if (value != _html)
				{
					// save html
					_html = value;
					Clear();

					// add new html content
					if (_html != null && _html.Length > 0)
					{
						// parse html
						HtmlParser parser = new HtmlParser(this);
						// The parser is positioned on the first token before the recursive Parse
						// runs.
						parser.SkipWhitespace();
						parser.Read();
						Parse(parser);

						// get the animated images
						GetAnimatedImages(_animatedImages, this);

						// show hotkey prefix as appropariate
						if (_showHotKeys)
						{
							ShowHotKeyPrefix(this);
						}
					}

					// and refresh
					Invalidate();
				}
			}
		}

		public void Clear()
		{
			// remove images and content
			_animatedImages.Clear();
			Children.Clear();

			// back to default (no borders, font, padding)
			Style = _defaultStyle;

			// clear absolute size
			Width = Height = -1;
		}
		#endregion

		//------------------------------------------------------
		#region ** properties

		public bool ShowHotKeys
		{
			get { return _showHotKeys; }
			set
			{
				if (value != _showHotKeys)
				{
					_showHotKeys = value;

					// apply or remove style to existing hotkeys as appropariate
					if (_html != null && _html.Length > 0)
					{
						// _html is nulled so the equality check in Html lets the same markup
						// reparse with the new setting.
						string html = _html;
						_html = null;
						Html = html;
					}
				}
			}
		}

		public bool Connected
		{
			get { return _connected; }
			set 
			{
				_connected = value; 
			}
		}

		public IDictionary ImageDictionary
		{
			get { return _imageDictionary; }
			set 
			{
				if (_imageDictionary != value)
				{
					// The tree is cleared with an empty string before the dictionary changes, then
					// the saved markup is reparsed against the new dictionary.
					string html = Html;
					Html = string.Empty;
					_imageDictionary = value;
					Html = html;
				}
			}
		}

		public bool HasAnimatedImages
		{
			get 
			{
				return _animatedImages.Count > 0;
			}
		}

		/// <summary>
		/// Each image shows frame frameIndex modulo its own frame count in its first frame
		/// dimension, e.g. index 7 with 3 frames selects frame 1.
		/// </summary>
		public void AnimateImages(int frameIndex)
		{
			foreach (System.Drawing.Image image in _animatedImages)
			{
				FrameDimension fd = new FrameDimension(image.FrameDimensionsList[0]);
				int temp = image.GetFrameCount(fd);
				image.SelectActiveFrame(fd, frameIndex % temp);
			}
		}
		#endregion

		//------------------------------------------------------
		#region ** overrides

		public override void Render(Graphics g, Rectangle r)
		{
			// render
			base.Render (g, r);

			// since we are simulating artificial animated images
			// we have to reset the dirty flag.
			if (IsDirty)
				SetDirty(false);
		}

		public override void Layout(Graphics g)
		{
			// do base layout
			base.Layout (g);

			// if there is no width specified, lay out again
			// with the paragraph flag turned off.
			if (AutoWidth)
			{
				// The second pass needs the dirty flag set to lay out again; the paragraph flag is
				// restored afterwards.
				SetFlags(ElementFlags.IsParagraph, false);
				SetDirty(true);
				base.Layout (g);
				SetFlags(ElementFlags.IsParagraph, true);
			}
		}

		/// <summary>
		/// Body and html tags only style the root; block starts, span starts and content that has a
		/// tag or non-blank text each become a child div. Whitespace-only bare text is skipped.
		/// </summary>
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
					HtmlDiv div = HtmlDiv.CreateDiv(parser.Tag);
					Children.Add(div);
					div.Parse(parser);
				}
				else if (parser.IsContent)
				{
					if (parser.Tag.Length > 0 || parser.Text.Trim().Length > 0)
					{
						HtmlDiv div = HtmlDiv.CreateDiv(parser.Tag);
						Children.Add(div);
						div.Parse(parser);
						// The child has consumed its tokens, so the loop goes on without reading.
						continue;
					}
					parser.Read();
				}
				else
				{
					parser.Read();
				}
			}
		}

		protected override void ParseOpenTag(HtmlParser parser)
		{
			// The root accepts body-level attributes such as margins and background colour.
			string [] atts = new string [] {"bgcolor", "leftmargin", "topmargin", "rightmargin", "bottommargin", "dir"};
			Style = parser.ParseTagInlineStyle(Style, this, atts);
			Style = parser.ParseTagStyle(Style, this);

			// ignore any whitespace/comments after the tag
			parser.SkipWhitespace();
		}

		#endregion

		//------------------------------------------------------
		#region ** implementation

		// show the hotkey prefix on an element and all its children
		private void ShowHotKeyPrefix(Element e)
		{
			// Elements with no style share one static hotkey style; styled elements get a clone,
			// so shared styles are not changed. Recurses through all descendants.
			if (e != null)
			{
				// style all kids
				if (e.Style == null)
				{
					if (_hotKeyStyle == null)
					{
						_hotKeyStyle = new Style();
						_hotKeyStyle.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
					}
					e.Style = _hotKeyStyle;
				}
				else
				{
					e.Style = e.Style.Clone();
					e.Style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				}

				// style children
				if (e.HasChildren)
				{
					foreach (Element kid in e.Children)
					{
						ShowHotKeyPrefix(kid);
					}
				}
			}
		}

		/// <summary>
		/// Depth-first walk that adds each image with more than one frame only once, even when
		/// several elements use it.
		/// </summary>
		private static void GetAnimatedImages (ArrayList list, Element e)
		{
			ImageElement image = e as ImageElement;
			if (image != null && image.Image != null)
			{
				FrameDimension fd = new FrameDimension(image.Image.FrameDimensionsList[0]);
				if ((image.Image.GetFrameCount(fd) > 1) && !list.Contains(image.Image))
					list.Add(image.Image);
			}

			if (e != null && e.HasChildren)
			{
				foreach (Element child in e.Children)
				{
					GetAnimatedImages(list, child);
				}
			}
		}
		#endregion
	}
}
