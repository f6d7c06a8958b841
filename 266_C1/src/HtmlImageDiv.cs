/*
 * Builds an image element for an img tag inside inline content. ParseSpanContent creates the
 * ImageElement, applies style and size from the tag, and passes src to SetImage. SetImage first
 * looks in the host HtmlElement's image dictionary, then loads on the calling thread when it can;
 * otherwise it shows a placeholder while an ImageLoader thread fetches the picture. Every load
 * path ends in ApplyImage, which stretches the picture to the element's bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Framework;
using C1.Framework.Html;

internal class HtmlImageDiv : InlineSpanBuilder
{
	/// <summary>
	/// Placeholder shown while a background load is pending, and kept if that load fails.
	/// </summary>
	private static Image _defaultImage = ResourceLoader.DecodeImage("iVBORw0KGgoAAAANSUhEUgAAABwAAAAeCAMAAAAIG46tAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAwBQTFRFAAAAMwAAZgAAmQAAzAAA/wAAADMAMzMAZjMAmTMAzDMA/zMAAGYAM2YAZmYAmWYAzGYA/2YAAJkAM5kAZpkAmZkAzJkA/5kAAMwAM8wAZswAmcwAzMwA/8wAAP8AM/8AZv8Amf8AzP8A//8AAAAzMwAzZgAzmQAzzAAz/wAzADMzMzMzZjMzmTMzzDMz/zMzAGYzM2YzZmYzmWYzzGYz/2YzAJkzM5kzZpkzmZkzzJkz/5kzAMwzM8wzZswzmcwzzMwz/8wzAP8zM/8zZv8zmf8zzP8z//8zAABmMwBmZgBmmQBmzABm/wBmADNmMzNmZjNmmTNmzDNm/zNmAGZmM2ZmZmZmmWZmzGZm/2ZmAJlmM5lmZplmmZlmzJlm/5lmAMxmM8xmZsxmmcxmzMxm/8xmAP9mM/9mZv9mmf9mzP9m//9mAACZMwCZZgCZmQCZzACZ/wCZADOZMzOZZjOZmTOZzDOZ/zOZAGaZM2aZZmaZmWaZzGaZ/2aZAJmZM5mZZpmZmZmZzJmZ/5mZAMyZM8yZZsyZmcyZzMyZ/8yZAP+ZM/+ZZv+Zmf+ZzP+Z//+ZAADMMwDMZgDMmQDMzADM/wDMADPMMzPMZjPMmTPMzDPM/zPMAGbMM2bMZmbMmWbMzGbM/2bMAJnMM5nMZpnMmZnMzJnM/5nMAMzMM8zMZszMmczMzMzM/8zMAP/MM//MZv/Mmf/MzP/M///MAAD/MwD/ZgD/mQD/zAD//wD/ADP/MzP/ZjP/mTP/zDP//zP/AGb/M2b/Zmb/mWb/zGb//2b/AJn/M5n/Zpn/mZn/zJn//5n/AMz/M8z/Zsz/mcz/zMz//8z/AP//M///Zv//mf//zP//////AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA3jnFswAAAFJJREFUOE9jaMQN1jA0XscJBq8kqocgHoC7FtlHaxjoJ8nKev06CGO3kxUIwK7E6iCwHBk68dsJjVm6BcIaJIDuTwYUgBYI2JLgYEx9yB5EYwMAMKpxfJ5EspMAAAAASUVORK5CYII=");

	public HtmlImageDiv(HtmlDiv block, Style defaultStyle) : base(block, defaultStyle)
	{
	}

	/// <summary>
	/// The tag attributes passed to ParseTagInlineStyle for images.
	/// </summary>
	private static string[] _HtmlAttributes = new string[]
	{
		"border",
		"width",
		"height",
		"hspace",
		"vspace",
		"dir"
	};

	private ImageElement _image;

	public override void ParseSpanContent(HtmlParser parser)
	{
		parser.StartBlock("img");
		_image = new ImageElement();
		owner.Children.Add(_image);
		// Style is built from defaults, then from the listed HTML attributes, then from the tag's
		// own style, in that order.
		Style style = CssStyleParser.CreateDefaultStyle();
		style = parser.ParseTagInlineStyle(style, owner, _HtmlAttributes);
		style = parser.ParseTagStyle(style, owner);
		_image.Style = style;
		// Only a positive width or height sets an explicit size; otherwise the element keeps its
		// own size in that dimension.
		if (style.Width > 0)
		{
			_image.Width = style.Width;
		}
		if (style.Height > 0)
		{
			_image.Height = style.Height;
		}
		if (style.EnforceRtl)
		{
			_image.RightToLeft = style.RightToLeft;
		}
		string src = parser.Attributes["src"] as string;
		if (src != null && src.Length > 0)
		{
			SetImage(parser, src);
		}
		parser.Read();
		parser.FinishBlock("img");
	}
	void SetImage(HtmlParser parser, string src)
	{
		HtmlElement htmlCtl = owner.GetParentOfType(typeof(HtmlElement)) as HtmlElement;

		// look for this resource in our HTML document collection
		if ( htmlCtl != null && htmlCtl.ImageDictionary != null )
		{
			string key = ( src.StartsWith( "res://" ) ) ? src.Substring( 6 ) : src;
			Image img = htmlCtl.ImageDictionary[ key ] as Image;
			if ( img != null )
			{
				ApplyImage( img );
				return;
			}
		}

		// look for this image in the HTML cache:
		string url = ( htmlCtl != null ) ? htmlCtl.Url : String.Empty;
		// Loads on the calling thread when there is no host element, the host is not connected, or
		// the resolved URL is local or already cached; a failed load is swallowed and leaves the
		// element with no image.
		if ( htmlCtl == null || !htmlCtl.Connected || ContentLoader.CanLoadSynchronously( url, src ) )
		{
			try
			{
				ApplyImage( ContentLoader.GetImage( url, src, true ) );
			}
			catch ( Exception )
			{
			}
		}
		// or load the image on a thread so we don't block the UI
		else
		{
			// A web URL not yet cached gets the placeholder and is fetched on a separate thread.
			_image.Image = _defaultImage;
			ImageLoader thr = new ImageLoader( this, src, url );
			thr.Start();
		}
	}
	internal void ApplyImage(Image image)
	{
		_image.Image = image;
		// Stretch scaling makes the picture fill the element's bounds, which width or height may
		// have set.
		_image.Style.ImageScaling = ImageScaling.Stretch;
	}

	private class ImageLoader
	{
		private HtmlImageDiv _element;
		private string _url;
		private string _baseUrl;

		public ImageLoader(HtmlImageDiv element, string url, string baseUrl)
		{
			_element = element;
			_url = url;
			_baseUrl = baseUrl;
		}

		public void Start()
		{
			System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(Execute));
			t.Start();
		}

		/// <summary>
		/// Runs on the worker thread and calls ApplyImage there; any failure is ignored and the
		/// placeholder stays.
		/// </summary>
		private void Execute()
		{
			try
			{
				_element.ApplyImage(ContentLoader.GetImage(_baseUrl, _url, true));
			}
			catch (Exception)
			{
			}
		}
	}
}
