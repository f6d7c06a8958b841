using System;
using C1.Web.Wijmo.ExportService.Models;

namespace C1.Web.Wijmo.ExportService.WebBrowserExport.Models
{
    /// <summary>
    /// The WebBrowserSource as parameter for our HTTPController.
    /// </summary>
    public class WebBrowserSource
    {
        private float _width;
        private float _height;
        private string _initMarkup;
        private string _content;

        /// <summary>
        /// The width of the HTML.
        /// </summary>
        public float Width
        {
            get { return _width == 0 ? 800 : _width; }
            set { _width = value; }
        }
        /// <summary>
        /// The height of the HTML.
        /// </summary>
        public float Height
        {
            get { return _height == 0 ? 600 : _height; }
            set { _height = value; }
        }
        /// <summary>
        /// The widget name that need export.
        /// </summary>
        public string WidgetName { get; set; }
        /// <summary>
        /// The options of the widget.
        /// </summary>
        public string Options { get; set; }
        /// <summary>
        /// the tag of &lt;div&gt; to put the widget
        /// </summary>
        public string InitMarkupTag
        {
            get { return _initMarkup ?? (_initMarkup = "div"); }
            set { _initMarkup = value; }
        }
        /// <summary>
        /// The export type, support Pdf/Png/Bmp/Gif/Jpeg/Tiff.
        /// </summary>
        public ExportFileType Type { get; set; }

        /// <summary>
        /// The content for export.
        /// </summary>
        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// The export file name the user specified
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Customizes the settings of the pdf document. It is applied in PDF export only. 
        /// </summary>
        public PdfSetting PdfSettings { get; set; }

        /// <summary>
        /// Theset styles in &lt;style&gt; for extend
        /// </summary>
        public string StyleString { get; set; }


        /// <summary>
        /// The LinkCSS info about #classname{.....} in css.
        /// </summary>
        public LinkCSS[] LinkList { get; set; }

        /// <summary>
        /// The theme about jquery.
        /// </summary>
        public string Theme { get; set; }

    }
}
