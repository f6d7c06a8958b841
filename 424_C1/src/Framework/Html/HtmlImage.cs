/*
 * Parses an img tag into an ImageElement, adds it to the parent div, builds its style from inline
 * attributes and tag styles, and then loads the image named by src. The image is taken first from
 * the nearest HtmlElement's image dictionary, then from HtmlLoader. HtmlLoader is called directly
 * when not connected or when QuickLoad allows it; otherwise a shared error image is shown while a
 * background thread loads the real one. Load failures are swallowed, so the element keeps whatever
 * image it already had.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace C1.Framework.Html
{
    /// <summary>
    /// HtmlImage class.
    /// </summary>
    internal class HtmlImage : HtmlSpan
    {
        // ** fields
        // Only these attributes are parsed on the inline style.
        static string[] _inlineAtts = new string[] { "border", "width", "height", "hspace", "vspace", "dir" };
        /// <summary>
        /// Created in Parse, so Parse must run before LoadImage or SetImage can use it.
        /// </summary>
        private ImageElement _img;
        /// <summary>
        /// Shared by every instance and created on first use by ErrorImage.
        /// </summary>
        private static Image _errImage;

        // ** object model
        public HtmlImage(HtmlDiv parent, C1.Framework.Style style)
            : base(parent, style)
        {
        }
        public override void Parse(HtmlParser parser)
        {
            // start image
            parser.StartBlock("img");

            // create image element
            _img = new ImageElement();
            _div.Children.Add(_img);

            // get CSS style
            Style style = Css.CreateNewStyle();
            // Only the attributes listed in _inlineAtts are read here, and the style this returns
            // is passed on to ParseTagStyle.
            style = parser.ParseTagInlineStyle(style, _div, _inlineAtts);
            style = parser.ParseTagStyle(style, _div);
            _img.Style = style;

            // get size
            if (_img.Style.Width > 0)
                _img.Width = _img.Style.Width;
            // Sizes are copied only when positive, so a zero or missing style value leaves the
            // element's own width or height untouched.
            if (_img.Style.Height > 0)
                _img.Height = _img.Style.Height;

            // Load images on html.
            string src = parser.Attributes["src"] as string;
            // A missing or empty src skips loading, leaving the element without an image.
            if (src != null && src.Length > 0)
            {
                LoadImage(parser, src);
            }

            // done
            parser.Read();
            parser.FinishBlock("img");
        }
        private void LoadImage(HtmlParser parser, string src)
        {
            // get parent for URL
            HtmlElement parentForUrl = _div.GetParentOfType(typeof(HtmlElement)) as HtmlElement;

            // try to load from dictionary
            if (parentForUrl != null && parentForUrl.ImageDictionary != null)
            {
                string imgKey = src.StartsWith("res://") ? src.Substring(6) : src; // remove prefix if present
                Image img = parentForUrl.ImageDictionary[imgKey] as Image;
                if (img != null)
                {
                    SetImage(img);
                    return;
                }
            }

            // get url and connected state
            string url = parentForUrl != null ? parentForUrl.Url : string.Empty;
            bool connected = parentForUrl != null ? parentForUrl.Connected : false;
            // When not connected the image is always loaded at once; when connected,
            // HtmlLoader.QuickLoad decides.
            bool quickLoad = !connected || HtmlLoader.QuickLoad(url, src);
            if (quickLoad)
            {
                // set the image directly
                try
                {
                    // An exception from GetImage is swallowed, so a failed synchronous load leaves
                    // no image set.
                    SetImage(HtmlLoader.GetImage(url, src, true));
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // show the error image while load
                _img.Image = ErrorImage;

                // load the image in background
                ThreadedLoader l = new ThreadedLoader(this, src, url);
                // Returns as soon as the thread starts, so parsing goes on while the error image
                // is displayed.
                l.LoadImage();
            }
        }
        private static Image ErrorImage
        {
            get
            {
                if (_errImage == null)
                {
                    // Base64 string generated from a PNG file.
                    string pngData = "iVBORw0KGgoAAAANSUhEUgAAABwAAAAeCAMAAAAIG46tAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAwBQTFRFAAAAMwAAZgAAmQAAzAAA/wAAADMAMzMAZjMAmTMAzDMA/zMAAGYAM2YAZmYAmWYAzGYA/2YAAJkAM5kAZpkAmZkAzJkA/5kAAMwAM8wAZswAmcwAzMwA/8wAAP8AM/8AZv8Amf8AzP8A//8AAAAzMwAzZgAzmQAzzAAz/wAzADMzMzMzZjMzmTMzzDMz/zMzAGYzM2YzZmYzmWYzzGYz/2YzAJkzM5kzZpkzmZkzzJkz/5kzAMwzM8wzZswzmcwzzMwz/8wzAP8zM/8zZv8zmf8zzP8z//8zAABmMwBmZgBmmQBmzABm/wBmADNmMzNmZjNmmTNmzDNm/zNmAGZmM2ZmZmZmmWZmzGZm/2ZmAJlmM5lmZplmmZlmzJlm/5lmAMxmM8xmZsxmmcxmzMxm/8xmAP9mM/9mZv9mmf9mzP9m//9mAACZMwCZZgCZmQCZzACZ/wCZADOZMzOZZjOZmTOZzDOZ/zOZAGaZM2aZZmaZmWaZzGaZ/2aZAJmZM5mZZpmZmZmZzJmZ/5mZAMyZM8yZZsyZmcyZzMyZ/8yZAP+ZM/+ZZv+Zmf+ZzP+Z//+ZAADMMwDMZgDMmQDMzADM/wDMADPMMzPMZjPMmTPMzDPM/zPMAGbMM2bMZmbMmWbMzGbM/2bMAJnMM5nMZpnMmZnMzJnM/5nMAMzMM8zMZszMmczMzMzM/8zMAP/MM//MZv/Mmf/MzP/M///MAAD/MwD/ZgD/mQD/zAD//wD/ADP/MzP/ZjP/mTP/zDP//zP/AGb/M2b/Zmb/mWb/zGb//2b/AJn/M5n/Zpn/mZn/zJn//5n/AMz/M8z/Zsz/mcz/zMz//8z/AP//M///Zv//mf//zP//////AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA3jnFswAAAFJJREFUOE9jaMQN1jA0XscJBq8kqocgHoC7FtlHaxjoJ8nKev06CGO3kxUIwK7E6iCwHBk68dsJjVm6BcIaJIDuTwYUgBYI2JLgYEx9yB5EYwMAMKpxfJ5EspMAAAAASUVORK5CYII=";
                    // Decoded only once; later calls return the cached image.
                    _errImage = ResourceLoader.DecodeImage(pngData);
                }
                return _errImage;
            }
        }
        internal void SetImage(Image img)
        {
            _img.Image = img;
            // Every image set through here, whether from the dictionary, a direct load or the
            // background thread, is stretched to the element.
            _img.Style.ImageScaling = ImageScaling.Stretch;
        }

        // ** utilities: load images async
        class ThreadedLoader
        {
            HtmlImage _owner;
            string _src;
            string _url;
            SynchronizationContext _context;

            public ThreadedLoader(HtmlImage owner, string src, string url)
            {
                _owner = owner;
                _src = src;
                _url = url;
                // Captured on the constructing thread; if that thread has no context this is null,
                // and SetImage then runs on the worker thread.
                _context = SynchronizationContext.Current;
            }
            public void LoadImage()
            {
                // Each call creates a new thread, which is a foreground thread by default.
                Thread t = new Thread(new ThreadStart(threadStart));
                t.Start();
            }
            private void threadStart()
            {
                // Any exception while loading or setting is swallowed, so a failed background load
                // leaves the error image showing.
                try
                {
                    // SetImage is posted back to the thread that parsed the HTML when it has a context.
                    Image img = HtmlLoader.GetImage(_url, _src, true);
                    if (_context != null)
                        _context.Post(delegate { _owner.SetImage(img); }, null);
                    else
                        _owner.SetImage(img);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
