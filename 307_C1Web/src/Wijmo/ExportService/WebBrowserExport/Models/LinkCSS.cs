namespace C1.Web.Wijmo.ExportService.WebBrowserExport.Models
{
    /// <summary>
    /// Link css info and wijmple css.
    /// </summary>
    public class LinkCSS
    {
        /// <summary>
        /// The #classname{ .....} in css.
        /// </summary>
        public string ClassName { get; set; }
        /// <summary>
        /// Related href attribute in head tag.
        /// </summary>
        public string Href { get; set; }
        /// <summary>
        /// Related rel attribute in head tag.
        /// </summary>
        public string Rel { get; set; }
        /// <summary>
        /// Related type attribute in head tag.
        /// </summary>
        public string LinkType { get; set; }
    }
}
