namespace C1.Win.NormeRel
{
    /// <summary>
    /// Types of WYSIWYG editor's dialogs
    /// </summary>
    public enum DialogType
    {
        /// <summary>
        /// Dialog for editing tables
        /// </summary>
        NewTable,

        /// <summary>
        /// Dialog for editing image
        /// </summary>
        Image,

        /// <summary>
        /// Dialog for editing flash movie
        /// </summary>
        FlashMovie,

        /// <summary>
        /// Dialog for editing hyperlink
        /// </summary>
        Hyperlink,

        /// <summary>
        /// Dialog for editing bookmar
        /// </summary>
        Bookmark,

        /// <summary>
        /// Dialog for find function
        /// </summary>
        Find,

        /// <summary>
        /// Dialog for replace function
        /// </summary>
        Replace,

        /// <summary>
        /// Dialog for formatting text
        /// </summary>
        Format,

        /// <summary>
        /// Dialog for changing page layout
        /// </summary>
        PageSetup
    }
}
