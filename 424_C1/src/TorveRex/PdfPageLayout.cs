namespace C1.TorveRex
{
    /// <summary>
    /// Specifies the Page Layout pane behavior; how page are arranged.
    /// </summary>
    public enum PageLayoutEnum
    {
        /// <summary>
        /// Uses current setting in the Application for the Page Layout mode
        /// </summary>
        ViewerDefault = 0,

        /// <summary>
        /// Display one page at a time
        /// </summary>
        SinglePage = 1,

        /// <summary>
        /// Display the pages in one continues column
        /// </summary>
        OneColumn = 2,

        /// <summary>
        /// Display the pages in continues fashion for two columns, with odd-numbered pages on the left side
        /// </summary>
        TwoColumnLeft = 3,

        /// <summary>
        /// Display the pages in continues fashion for two columns, with odd-numbered pages on the right side
        /// </summary>
        TwoColumnRight = 4,
    }

    /// <summary>
    /// Specifies the Page Mode pane behavior; which panel to display.
    /// </summary>
    public enum PageModeEnum
    {
        /// <summary>
        /// Automatically choose the best available panel.
        /// </summary>
        Automatic = 0,

        /// <summary>
        /// Neither document outline nor thumbnails visible
        /// </summary>
        UseNone = 1,

        /// <summary>
        /// Document outline visible
        /// </summary>
        UseOutlines = 2,

        /// <summary>
        /// Thumbnails visible
        /// </summary>
        UseThumbs = 3,

        /// <summary>
        /// Full-screen mode, with no menu bar, window controls, or any other window visible
        /// </summary>
        FullScreen = 4
    }

}
