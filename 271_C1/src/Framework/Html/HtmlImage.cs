using System;
using System.Drawing;

namespace C1.Framework.Html
{
	/// <summary>
	/// Implements a rendering object for IMG elements.
	/// </summary>
    internal class HtmlImage : HtmlSpan
    {
        private ImageElement _img;
		private static Image _errImage;
		private static string[] _inlineAtts;

		static HtmlImage()
		{
			_inlineAtts = new string[]{ "border", "width", "height", "hspace", "vspace", "dir" };
			_errImage = ResourceLoader.DecodeImage("iVBORw0KGgoAAAANSUhEUgAAABwAAAAeCAMAAAAIG46tAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAwBQTFRFAAAAMwAAZgAAmQAAzAAA/wAAADMAMzMAZjMAmTMAzDMA/zMAAGYAM2YAZmYAmWYAzGYA/2YAAJkAM5kAZpkAmZkAzJkA/5kAAMwAM8wAZswAmcwAzMwA/8wAAP8AM/8AZv8Amf8AzP8A//8AAAAzMwAzZgAzmQAzzAAz/wAzADMzMzMzZjMzmTMzzDMz/zMzAGYzM2YzZmYzmWYzzGYz/2YzAJkzM5kzZpkzmZkzzJkz/5kzAMwzM8wzZswzmcwzzMwz/8wzAP8zM/8zZv8zmf8zzP8z//8zAABmMwBmZgBmmQBmzABm/wBmADNmMzNmZjNmmTNmzDNm/zNmAGZmM2ZmZmZmmWZmzGZm/2ZmAJlmM5lmZplmmZlmzJlm/5lmAMxmM8xmZsxmmcxmzMxm/8xmAP9mM/9mZv9mmf9mzP9m//9mAACZMwCZZgCZmQCZzACZ/wCZADOZMzOZZjOZmTOZzDOZ/zOZAGaZM2aZZmaZmWaZzGaZ/2aZAJmZM5mZZpmZmZmZzJmZ/5mZAMyZM8yZZsyZmcyZzMyZ/8yZAP+ZM/+ZZv+Zmf+ZzP+Z//+ZAADMMwDMZgDMmQDMzADM/wDMADPMMzPMZjPMmTPMzDPM/zPMAGbMM2bMZmbMmWbMzGbM/2bMAJnMM5nMZpnMmZnMzJnM/5nMAMzMM8zMZszMmczMzMzM/8zMAP/MM//MZv/Mmf/MzP/M///MAAD/MwD/ZgD/mQD/zAD//wD/ADP/MzP/ZjP/mTP/zDP//zP/AGb/M2b/Zmb/mWb/zGb//2b/AJn/M5n/Zpn/mZn/zJn//5n/AMz/M8z/Zsz/mcz/zMz//8z/AP//M///Zv//mf//zP//////AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA3jnFswAAAFJJREFUOE9jaMQN1jA0XscJBq8kqocgHoC7FtlHaxjoJ8nKev06CGO3kxUIwK7E6iCwHBk68dsJjVm6BcIaJIDuTwYUgBYI2JLgYEx9yB5EYwMAMKpxfJ5EspMAAAAASUVORK5CYII=");
		}

		/// <summary>
		/// Initializes a new instance of an <see cref="HtmlImage"/>.
		/// </summary>
		/// <param name="parent"><see cref="HtmlDiv"/> parent of this <see cref="HtmlImage"/>.</param>
		/// <param name="style"><see cref="Style"/> to use with this element.</param>
		public HtmlImage(HtmlDiv parent, Style style)
            : base(parent, style)
        {
        }
		/// <summary>
		/// Parses the IMG element and loads its image.
		/// </summary>
		/// <param name="parser"></param>
		public override void Parse(HtmlParser parser)
		{
			parser.StartBlock("img");
			_img = new ImageElement();
            _div.Children.Add(_img);

			Style style = Css.CreateNewStyle();
			style = parser.ParseTagInlineStyle(style, _div, _inlineAtts);
			style = parser.ParseTagStyle(style, _div);

			_img.Style = style;
            if (style.Width > 0)
            {
                _img.Width = style.Width;
            }
            if (style.Height > 0)
            {
                _img.Height = style.Height;
            }

			if (style.EnforceRtl)
				_img.RightToLeft = style.RightToLeft;

			string source = parser.Attributes["src"] as string;
			if (source != null && source.Length > 0)
			{
                LoadImage(parser, source);
			}

            parser.Read();
			parser.FinishBlock("img");
		}

		/// <summary>
		/// Loads the image from the image dictionary, immediately, or asynchronously on a worker thread.
		/// </summary>
		/// <param name="parser"><see cref="HtmlParser"/> for the incoming HTML source.</param>
		/// <param name="src"><see cref="String"/> the source URL.</param>
        void LoadImage(HtmlParser parser, string src)
        {
			// check image dictionary first
			HtmlElement root = _div.GetParentOfType(typeof(HtmlElement)) as HtmlElement;
			if (root != null && root.ImageDictionary != null)
			{
				string resName = src.StartsWith("res://") ? src.Substring(6) : src;
				Image image = root.ImageDictionary[resName] as Image;
				if (image != null)
				{
					SetImage(image);
					return;
				}
			}

			// image not in dictionary, load normally
			string url = root != null ? root.Url : String.Empty;
			// When the root is offline, or a quick load succeeds, the image loads right away; a
			// failure leaves the element with no image.
			if (root == null || !root.Connected || HtmlLoader.QuickLoad(url, src) == true)
			{
				try
				{
					// attempt to load image immediately
					SetImage(HtmlLoader.GetImage(url, src, true));
				}
				catch (System.Exception)
				{
				}
			}
			else
			{
				// initialize image to err state
				_img.Image = _errImage;

				// thread-load image asynchronously
				ThreadedLoader tl = new ThreadedLoader(this, src, url);
				tl.LoadImage();
            }
        }

        internal void SetImage(Image img)
        {
            _img.Image = img;
            _img.Style.ImageScaling = ImageScaling.Stretch;
        }

        #region ** Threaded Image Loader

        private class ThreadedLoader
        {
            private HtmlImage _owner;
            private string _src;
            private string _url;
            private System.Threading.SynchronizationContext _context;

            public ThreadedLoader(HtmlImage owner, string src, string url)
            {
                _owner = owner;
                _src = src;
                _url = url;
                _context = System.Threading.SynchronizationContext.Current;
            }
            public void LoadImage()
            {
				System.Threading.ThreadStart ts = new System.Threading.ThreadStart(threadStart);
				System.Threading.Thread t = new System.Threading.Thread(ts);
                t.Start();
            }
			private void threadStart()
			{
				try
				{
					// create image and display it, on the thread that parsed the HTML when it has a context
					Image img = HtmlLoader.GetImage(_url, _src, true);
					if (_context != null)
						_context.Post(delegate { _owner.SetImage(img); }, null);
					else
						_owner.SetImage(img);
				}
				catch (System.Exception) { }
			}
		}

        #endregion
	}
}
