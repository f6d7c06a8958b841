namespace Markup.Framework.Html
{
    using C1.Framework;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Threading;

    internal class ImageTag : HtmlControl
    {
        /// <summary>
        /// The tag's own border, size and spacing attributes are merged into the box style by the
        /// reader call that takes this array.
        /// </summary>
        private static string[] imageAttributes = new string[] { "border", "width", "height", "hspace", "vspace" };
        private ImageBox imageBox;
        /// <summary>
        /// This placeholder is shared by every ImageTag and is created the first time it is needed.
        /// </summary>
        private static Image loadingImage;

        public ImageTag(HtmlContext A_0, HtmlAttributes A_1) : base(A_0, A_1)
        {
        }

        public override void Render(HtmlReader A_0)
        {
            A_0.b("img");
            this.imageBox = new ImageBox();
            // The box is added to the collection from f_css.n() before styling, so it stays in
            // place even when no image loads.
            this.f_css.n().Add(this.imageBox);
            HtmlAttributes style = StyleParser.CreateDefaultStyle();
            style = A_0.a(style, (HtmlNode) this.f_css, (string[]) imageAttributes);
            style = A_0.a(style, (HtmlNode) this.f_css);
            this.imageBox.a(style);
            // Only positive values from ai().ah() and ai().q() are passed to the box through g and
            // f, so zero or negative values leave the box unchanged.
            if (this.imageBox.ai().ah() > 0)
            {
                this.imageBox.g(this.imageBox.ai().ah());
            }
            if (this.imageBox.ai().q() > 0)
            {
                this.imageBox.f(this.imageBox.ai().q());
            }
            string str = A_0.f()["src"] as string;
            // A missing or empty src skips loading, which leaves the box styled but without an
            // image.
            if ((str != null) && (str.Length > 0))
            {
                this.LoadImage(A_0, str);
            }
            A_0.e();
            A_0.c("img");
        }

        private void LoadImage(HtmlReader A_0, string A_1)
        {
            HtmlDocument document = this.f_css.a(typeof(HtmlDocument)) as HtmlDocument;
            if ((document != null) && (document.i() != null))
            {
                string str = A_1.StartsWith("res://") ? A_1.Substring(6) : A_1;
                Image image = document.i()[str] as Image;
                if (image != null)
                {
                    this.RenderImage(image);
                    return;
                }
            }
            // Without a document, the base URL is empty and loading runs synchronously.
            string baseUrl = (document != null) ? document.b() : string.Empty;
            bool asyncLoad = (document != null) ? document.l() : false;
            if (!asyncLoad || HtmlUtil.b(baseUrl, A_1))
            {
                // Any exception is ignored, so a bad source leaves the box without an image
                // instead of stopping the render.
                try
                {
                    this.RenderImage(HtmlUtil.a(baseUrl, A_1, asyncLoad));
                }
                catch (Exception)
                {
                }
                return;
            }
            // The placeholder appears immediately and is later replaced when the downloader calls
            // RenderImage.
            this.imageBox.a(GetLoadingImage());
            new ImageDownloader(this, A_1, baseUrl).StartAsyncLoad();
        }

        internal void RenderImage(Image A_0)
        {
            this.imageBox.a(A_0);
            // The load state is set to LoadState.b only after the image is assigned, whether this
            // runs from the render path or from the download thread.
            this.imageBox.ai().a(LoadState.b);
        }

        private static Image GetLoadingImage()
        {
            if (loadingImage == null)
            {
                // The embedded string is decoded only once, and the result is cached in
                // loadingImage.
                string str = "iVBORw0KGgoAAAANSUhEUgAAABwAAAAeCAMAAAAIG46tAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAwBQTFRFAAAAMwAAZgAAmQAAzAAA/wAAADMAMzMAZjMAmTMAzDMA/zMAAGYAM2YAZmYAmWYAzGYA/2YAAJkAM5kAZpkAmZkAzJkA/5kAAMwAM8wAZswAmcwAzMwA/8wAAP8AM/8AZv8Amf8AzP8A//8AAAAzMwAzZgAzmQAzzAAz/wAzADMzMzMzZjMzmTMzzDMz/zMzAGYzM2YzZmYzmWYzzGYz/2YzAJkzM5kzZpkzmZkzzJkz/5kzAMwzM8wzZswzmcwzzMwz/8wzAP8zM/8zZv8zmf8zzP8z//8zAABmMwBmZgBmmQBmzABm/wBmADNmMzNmZjNmmTNmzDNm/zNmAGZmM2ZmZmZmmWZmzGZm/2ZmAJlmM5lmZplmmZlmzJlm/5lmAMxmM8xmZsxmmcxmzMxm/8xmAP9mM/9mZv9mmf9mzP9m//9mAACZMwCZZgCZmQCZzACZ/wCZADOZMzOZZjOZmTOZzDOZ/zOZAGaZM2aZZmaZmWaZzGaZ/2aZAJmZM5mZZpmZmZmZzJmZ/5mZAMyZM8yZZsyZmcyZzMyZ/8yZAP+ZM/+ZZv+Zmf+ZzP+Z//+ZAADMMwDMZgDMmQDMzADM/wDMADPMMzPMZjPMmTPMzDPM/zPMAGbMM2bMZmbMmWbMzGbM/2bMAJnMM5nMZpnMmZnMzJnM/5nMAMzMM8zMZszMmczMzMzM/8zMAP/MM//MZv/Mmf/MzP/M///MAAD/MwD/ZgD/mQD/zAD//wD/ADP/MzP/ZjP/mTP/zDP//zP/AGb/M2b/Zmb/mWb/zGb//2b/AJn/M5n/Zpn/mZn/zJn//5n/AMz/M8z/Zsz/mcz/zMz//8z/AP//M///Zv//mf//zP//////AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA3jnFswAAAFJJREFUOE9jaMQN1jA0XscJBq8kqocgHoC7FtlHaxjoJ8nKev06CGO3kxUIwK7E6iCwHBk68dsJjVm6BcIaJIDuTwYUgBYI2JLgYEx9yB5EYwMAMKpxfJ5EspMAAAAASUVORK5CYII=";
                loadingImage = ResourceLoader.DecodeImage(str);
            }
            return loadingImage;
        }

        /// <summary>
        /// Holds what a background load needs: the owning tag, the source and the base URL.
        /// </summary>
        private class ImageDownloader
        {
            private string source;
            private string baseUrl;
            private ImageTag owner;

            public ImageDownloader(ImageTag A_0, string A_1, string A_2)
            {
                this.owner = A_0;
                this.source = A_1;
                this.baseUrl = A_2;
            }

            public void StartAsyncLoad()
            {
                // A new thread is started for each image, and nothing waits for it to finish.
                Thread thread = new Thread(new ThreadStart(this.Load));
                thread.Start();
            }

            private void Load()
            {
                try
                {
                    // True is passed as the async flag, and if this fails the placeholder stays in
                    // the box.
                    this.owner.RenderImage(HtmlUtil.a(this.baseUrl, this.source, true));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
