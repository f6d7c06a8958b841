namespace C1.TalleRen
{
    /// <summary>
    /// Specifies on which pages the picture should be rendered.
    /// </summary>
    public enum PictureShowEnum
    {
        /// <summary>
        /// The picture is not rendered on any page.
        /// </summary>
        NoPages,

        /// <summary>
        /// The picture is rendered on all pages.
        /// </summary>
        AllPages,

        /// <summary>
        /// The picture is rendered only on the first page.
        /// </summary>
        FirstPage,

        /// <summary>
        /// The picture is rendered on all pages except the first one.
        /// </summary>
        AllButFirstPage,
    }
}
